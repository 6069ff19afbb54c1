// Stand-in for the vendor layout library TGResize3: only the members 001 calls. The Resizer reads
// the design size of the layout (<layout width=".." height=".."/>) from the brand layout file, or
// else from the orientation file that fits the size and the reading direction, and scales forms
// from that design size to the application size; with no layout file the scale is 1. Missing
// files never throw.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using LogTracerPack;

namespace TGResize3
{
    public class Resizer
    {
        readonly SizeF _scale = new SizeF(1, 1);
        readonly bool _rtl;

        public Resizer(string layoutXml, int width, int height, string landscapeLTR, string landscapeRTL,
            string portraitLTR, string portraitRTL, string imagesPath, LogTracer log, bool rtl, string language)
        {
            Current_Size = new Size(width, height);
            _rtl = rtl;
            string orientation = width >= height ? (rtl ? landscapeRTL : landscapeLTR) : (rtl ? portraitRTL : portraitLTR);
            foreach (string file in new[] { layoutXml, orientation })
            {
                if (!File.Exists(file))
                    continue;
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(file);
                    XmlElement layout = doc.DocumentElement;
                    _scale = new SizeF(width / Convert.ToSingle(layout.GetAttribute("width")), height / Convert.ToSingle(layout.GetAttribute("height")));
                    log.Trace_Information("Layout: " + file);
                    break;
                }
                catch (Exception e) when (e is XmlException || e is FormatException || e is IOException)
                {
                    log.Trace_Error("Layout '" + file + "' not read: " + e.Message);
                }
            }
        }

        public Size Current_Size { get; private set; }

        public void ResizeAllComponents(Form form)
        {
            form.Scale(_scale);
        }

        public void ResizeForm(Form form)
        {
            form.Size = new Size((int)(form.Width * _scale.Width), (int)(form.Height * _scale.Height));
        }

        /// <summary>In a right-to-left layout the buttons docked to one side move to the other.</summary>
        public void ReorderButtonConcat(Form form, bool concat)
        {
            if (_rtl)
                Mirror(form);
        }

        static void Mirror(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is ButtonBase && child.Dock == DockStyle.Right)
                    child.Dock = DockStyle.Left;
                else if (child is ButtonBase && child.Dock == DockStyle.Left)
                    child.Dock = DockStyle.Right;
                Mirror(child);
            }
        }
    }

    public static class Monitor
    {
        public static Size GetMonitorSize() { return Screen.PrimaryScreen.Bounds.Size; }
    }

    public static class Utility
    {
        public static Point GetFormPositionCenteredInMonitor(Size size)
        {
            Size monitor = Monitor.GetMonitorSize();
            return new Point((monitor.Width - size.Width) / 2, (monitor.Height - size.Height) / 2);
        }
    }
}

namespace TGResize3.Forms
{
    public interface ITGR3SizedForm
    {
        void ResizeForm();
        void MoveToStartPositionFormContainerDialog();
    }

    public interface ITGR3FormDialog { }

    public interface ITGR3FormContainer { }
}

namespace TGResize3.Controls
{
    public enum StileTestoLabel { Personalizzato }

    public class TGR3Panel : Panel { }

    public class TGR3LabelRALMETEC4 : Label
    {
        public StileTestoLabel StileTesto { get; set; }
    }

    public class TGR3ButtonRALMETEC4 : Button { }
}
