// Namespaces that the files name in using lines only; nothing of theirs is used.
namespace PrineVio.Pages { }
namespace PrineVio.Wizard { }
namespace PrineVio.FlashTeloUI { }
namespace Controls.MscUtils { }
namespace Gui.WinControls { }
namespace CATAPI { }
