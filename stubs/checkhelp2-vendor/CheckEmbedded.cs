// Stand-in for the vendor library CheckEmbedded (detects the embedded instrument the program runs
// on): this machine is none of them, so every flag is false.
namespace CheckEmbedded
{
    public class CheckEmbedded
    {
        public bool IsAxone3 { get; private set; }
        public bool IsPegasoMobile { get; private set; }
        public bool IsMultipegaso { get; private set; }
        public bool IsAxone4 { get; private set; }
    }
}
