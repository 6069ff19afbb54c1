/*
 * Strongly typed access to the assembly's embedded resources, with one property per image.
 */
namespace PrineVio.Properties
{
    /// <summary>The program's own images (Resources.resx).</summary>
    internal class Resources
    {
        static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The ResourceManager is created on first use and reused after that.
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("PrineVio.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap instrument_059_40
        {
            // GetObject returns null for a missing name, and the cast then yields null.
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("instrument_059_40"); }
        }
    }
}
