/*
 * Declares shared wizard types: two delegate types, one carrying page event data, and two enums of
 * message-box buttons.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using PrineVio.Tools;

namespace Gui.Wizard
{
	public delegate void myDelegate();
	public delegate void PageEventHandler(object sender, PageEventArgs e);
	/// <summary>
	/// The zero value here is OK, not NONE.
	/// </summary>
	public enum defaultButtons{
        OK,
		CANCEL,
        YES,
        NO,
        RETRY,
		NONE
    }
	public enum TypeButtons{
		NONE,
		OK,
		SI,
		NO,
		CANCEL,
		ANNULLA,
	}
	
}
