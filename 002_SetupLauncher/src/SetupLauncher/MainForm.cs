/*
 * Builds the launcher window and fills it with one SetupItem row per setup element of an XML list
 * kept under the brand's install configuration folder. Each row's start event reaches
 * item_avviaApplicazione. That handler looks up the row's source folder in sources and, when the
 * folder exists, copies it beside the setup program. It then runs the program while the loading
 * window shows and the UI keeps pumping messages, and sets the row's Installed flag from the exit
 * code. LoadSetups runs in the constructor, so the list must be readable before the window opens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using ConvertToUTF8;
using PrineVio.Tools;

namespace SetupLauncher
{
    /// <summary>
    /// The launcher: one row per setup of setuplauncher_setups.xml (beside the layout file); a
    /// row's button copies the setup's source folder first, when it has one, then runs the setup
    /// with the loading window and marks the row installed when it ends well.
    /// </summary>
    public class MainForm : Form
    {
        const string SETUPS_FILE = "setuplauncher_setups.xml";

        readonly ResourceManager _resourcemgr = new ResourceManager("SetupLauncher.SetupLauncherRes", typeof(MainForm).Assembly);
        readonly Log _log = new Log();
        readonly Label labelTitle = new Label();
        readonly FlowLayoutPanel panelControls = new FlowLayoutPanel();
        readonly Panel panelBottom = new Panel();
        readonly Button buttonExit = new Button();
        /// <summary>
        /// Keyed by the row object itself, so each button finds the raw source attribute of its own
        /// setup element; an empty string means there is no copy step.
        /// </summary>
        readonly Dictionary<SetupItem, string> sources = new Dictionary<SetupItem, string>();

        public MainForm()
        {
            Text = "SetupLauncher";
            ClientSize = new Size(600, 400);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            labelTitle.Text = _resourcemgr.GetString("Header");
            labelTitle.Dock = DockStyle.Top;
            labelTitle.Height = 50;
            labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            labelTitle.Font = new Font(Font.FontFamily, 14F, FontStyle.Bold);
            panelControls.Dock = DockStyle.Fill;
            panelControls.AutoScroll = true;
            panelControls.FlowDirection = FlowDirection.TopDown;
            panelControls.WrapContents = false;
            buttonExit.Text = _resourcemgr.GetString("Btn_Exit");
            buttonExit.Dock = DockStyle.Right;
            buttonExit.Width = 150;
            buttonExit.FlatStyle = FlatStyle.Flat;
            buttonExit.Click += delegate { Close(); };
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Height = 40;
            panelBottom.Controls.Add(buttonExit);
            // The Fill panel goes into Controls first, so when docking it takes only the space
            // left by the bottom panel and the title label.
            Controls.Add(panelControls);
            Controls.Add(panelBottom);
            Controls.Add(labelTitle);
            SetColors();
            LoadSetups();
            // CorrettoreSysEye runs when the form loads, after all rows already exist.
            Load += delegate { CorrettoreSysEye.Run(); };
        }

        /// <summary>Windows Vista (NT 6.0) or 7 (NT 6.1).</summary>
        public static bool isVistaOrSeven()
        {
            OperatingSystem os = Environment.OSVersion;
            // Only NT 6.0 and 6.1 give true; versions such as 5.1, 6.2 or 10.0 give false.
            return os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor <= 1;
        }

        void SetColors()
        {
            BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.MAIN_FORM_BKG);
            labelTitle.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.PNLTOP_LBLTITLE_BKG);
            labelTitle.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.PNLTOP_LBLTITLE_FORE);
            panelControls.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.PNLCONTROLS_BKG);
            panelBottom.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.PNLBOTTOM_BKG);
            buttonExit.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.PNLBOTTOM_BTN_BKG);
            buttonExit.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.PNLBOTTOM_BTN_FORE);
        }

        static string SetupsFile()
        {
            // The list lives at <install conf dir>\setuplauncher\setuplauncher_setups.xml, and
            // FullPath resolves relative paths against that folder.
            return Path.Combine(Path.Combine(BrandyMgr.Instance().GetBrandPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF), "setuplauncher"), SETUPS_FILE);
        }

        static string Attribute(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes[name];
            // A missing attribute yields an empty string rather than null, so every setter below
            // gets a string.
            return attribute == null ? "" : attribute.Value;
        }

        /// <summary>One row per &lt;setup&gt; of the list, the file first made UTF-8.</summary>
        void LoadSetups()
        {
            string file = SetupsFile();
            XmlConverter convert = new XmlConverter();
            convert.ANSItoUTF8(file);
            // The file + .tmp copy is moved over the list before loading, so XmlDocument reads the
            // converted text.
            convert.ReplaceFile(file + ".tmp", file);
            XmlDocument setups = new XmlDocument();
            setups.Load(file);
            // //setup matches setup elements at any depth in document order, and that order
            // becomes the order of the rows.
            foreach (XmlNode setup in setups.SelectNodes("//setup"))
            {
                SetupItem item = new SetupItem(_resourcemgr.GetString("Btn_Start"));
                item.setText(Attribute(setup, "caption"));
                item.setPrgCaption(Attribute(setup, "caption"));
                item.setPrgPath(Attribute(setup, "path"));
                item.setPrgParam(Attribute(setup, "param"));
                item.setPrgSource(Attribute(setup, "source"));
                item.setPrgStato(Attribute(setup, "stato"));
                item.setPrgCounter(Attribute(setup, "counter"));
                item.setPrgRequired(Attribute(setup, "required"));
                item.setPrgNdvd(Attribute(setup, "ndvd"));
                // Every row starts as not installed with its button shown; nothing here restores
                // earlier results.
                item.Installed = false;
                item.setBtnVisible(true);
                // Stored a second time in sources, so the start handler can find this row's source
                // folder.
                sources[item] = Attribute(setup, "source");
                item.avviaApplicazione += new SetupItem.Delegate_AvviaApplicazione(item_avviaApplicazione);
                panelControls.Controls.Add(item);
            }
        }

        /// <summary>A path of the list is taken from the list's own folder unless it is absolute.</summary>
        static string FullPath(string path)
        {
            // Path.Combine returns the second path unchanged when it is rooted. So C:\Setups\a.exe
            // stays as it is, while sub\a.exe becomes <list folder>\sub\a.exe.
            return Path.Combine(Path.GetDirectoryName(SetupsFile()), path);
        }

        void item_avviaApplicazione(object sender, string prgName, string prgParam, string stato, SetupItem currentBtn, string prgCaption)
        {
            string program = FullPath(prgName);
            string source;
            // The copy step runs only for a non-empty source that resolves to an existing folder;
            // otherwise the program is started directly.
            if (sources.TryGetValue(currentBtn, out source) && source != "" && Directory.Exists(FullPath(source)))
            {
                string from = FullPath(source);
                // Only the top-level file count of the source folder is passed, and the target is
                // the folder of the setup program.
                using (CopiaFileInCorso copy = new CopiaFileInCorso(Directory.GetFiles(from).Length, from, Path.GetDirectoryName(program), "Setuplauncher - Internet Upgrade"))
                    copy.ShowDialog(this);
            }

            _log.WriteLine("Start " + prgCaption + ": " + program + " " + prgParam);
            LoadingForm loading = new LoadingForm();
            loading.Show(this);
            int exitCode;
            try
            {
                // The program starts in its own folder, so relative paths it uses resolve beside
                // it.
                ProcessStartInfo info = new ProcessStartInfo(program, prgParam) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(program) };
                using (Process process = Process.Start(info))
                {
                    // Waiting in 100 ms steps with DoEvents keeps the window and the loading form
                    // painting while the setup runs.
                    while (!process.WaitForExit(100))
                        Application.DoEvents();
                    exitCode = process.ExitCode;
                }
            }
            catch (Exception e)
            {
                _log.WriteLine(prgCaption + ": " + e.Message);
                // A start failure is logged and counted as exit code -1, so it takes the failure
                // path below.
                exitCode = -1;
            }
            loading.ForceClose();
            _log.WriteLine(prgCaption + " ended with " + exitCode);

            // Only exit code 0 marks the row installed; any other code also shows the error box
            // with that code.
            currentBtn.Installed = exitCode == 0;
            if (exitCode != 0)
                MsgBoxExt.ShowMyMessagebox(this, prgCaption + ": " + _resourcemgr.GetString("msg_install_3") + " (" + exitCode + ")",
                    _resourcemgr.GetString("Msgbx_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
