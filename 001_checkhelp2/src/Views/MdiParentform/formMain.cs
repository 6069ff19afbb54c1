/*
 * A small dialog that checks for newer help manuals once it is shown and closes itself on every
 * path. On Shown it configures FtpLib and asks it for the server manuals newer than the newest
 * local one, for both the user language and the default language. Unless Program.silentMode is
 * set, it asks for confirmation, then starts FtpLib.Download on the worker. The completion handler
 * logs and reports FtpLib.DownloadResult and closes the form, so the window never stays open after
 * a download.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using checkhelp2.Properties;
using checkhelp2.Views.InputDialogs;

namespace checkhelp2.Views.MdiParentform
{
    /// <summary>
    /// Compares the newest local manual of each language with the server's, asks (unless silent),
    /// downloads the newer ones into the data-dir doc folder with progress, reports, and closes.
    /// </summary>
    public class formMain : Form
    {
        /// <summary>
        /// Handed to FtpLib.Download, which runs the download on it; its RunWorkerCompleted event
        /// is what finally closes this form.
        /// </summary>
        readonly BackgroundWorker backgroundWorker_download = new BackgroundWorker();
        readonly ProgressBar progressBar_download = new ProgressBar();
        readonly Label label_main = new Label();
        /// <summary>
        /// Shared by the handlers: ConfigureDownload must succeed before GetFilesToDownload and
        /// Download, and DownloadResult is only read once the worker has completed.
        /// </summary>
        readonly FtpLib ftpLib = new FtpLib();

        public formMain()
        {
            Text = Program.GetString("ID_TITLE");
            Icon = Resources.checkhelp;
            ClientSize = new Size(400, 70);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            progressBar_download.Dock = DockStyle.Bottom;
            label_main.Dock = DockStyle.Fill;
            label_main.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(label_main);
            Controls.Add(progressBar_download);
            Shown += formMain_Shown;
        }

        static Manual GetLatestLocalManual(string lang, string code)
        {
            // Manuals from the install folder and the data folder are merged into one list, and
            // GetLatestManualFromList picks from it against the running program version.
            CheckHelpLib library = new CheckHelpLib();
            List<Manual> manuals = library.GetInstallDirManualList(lang, code);
            manuals.AddRange(library.GetDataDirManualList(lang, code));
            return library.GetLatestManualFromList(manuals, Program.g_version.ToString());
        }

        List<Manual> GetFilesToDownload(string lang, string code)
        {
            Manual local = GetLatestLocalManual(lang, code);
            Program.log_tracer.Trace_Information("Local manual " + lang + ": " + local.ManualName);
            // The local manual's version and revision are what the server list is compared with.
            return ftpLib.GetFilesToDownload(Settings.Default.FTP_ADDRESS, Settings.Default.FTP_MANUAL_TYPE, lang, code,
                Program.g_version, local.Version, local.Revision);
        }

        DialogResult ShowMessage(string message, Form_MessageYesNo.TipoMessaggio type)
        {
            using (Form_MessageYesNo box = new Form_MessageYesNo(Text, message, type))
                return box.ShowDialog(this);
        }

        void formMain_Shown(object sender, EventArgs e)
        {
            string error = ftpLib.ConfigureDownload(Settings.Default.FTP_ADDRESS, Settings.Default.FTP_MANUAL_TYPE,
                Settings.Default.FTP_USER, Settings.Default.FTP_PASSWORD);
            // Any non-empty string is an error message, and the form closes without trying to list
            // or download anything.
            if (error != String.Empty)
            {
                if (!Program.silentMode)
                    ShowMessage(error, Form_MessageYesNo.TipoMessaggio.Errore);
                Close();
                return;
            }

            string code = Program.g_ralmetec4Code.ToString();
            List<Manual> listLang = GetFilesToDownload(Program.g_lang, code);
            List<Manual> listLang2 = GetFilesToDownload(Program.g_defaultLang, code);
            // Nothing is newer in either language, so the form closes quietly, even outside silent
            // mode.
            if (listLang.Count + listLang2.Count == 0)
            {
                Close();
                return;
            }
            // When one list is empty, the joined text starts or ends with a newline. For example,
            // nothing for the user language and one manual A for the default gives a newline then
            // A, which Trim below turns into just A.
            string names = String.Join("\n", listLang.ConvertAll(m => m.ManualName).ToArray()) + "\n"
                + String.Join("\n", listLang2.ConvertAll(m => m.ManualName).ToArray());
            // In silent mode the && stops before the dialog and the download goes ahead; otherwise
            // only OK lets it continue.
            if (!Program.silentMode && ShowMessage(Program.GetString("ID_DOMANDA", new List<string> { names.Trim() }),
                Form_MessageYesNo.TipoMessaggio.Domanda) != DialogResult.OK)
            {
                Close();
                return;
            }

            label_main.Text = Program.GetString("ID_DOWNLOAD");
            string docDir = Path.Combine(Program.brandyLiteVariable.BRAND_Current_DataDir_Paths.Lang, "doc");
            // Created if missing, so Download always has a target folder.
            Directory.CreateDirectory(docDir);
            ftpLib.Download(docDir, listLang, listLang2, backgroundWorker_download, progressBar_download, label_main);
            // Attached after Download, so FtpLib's own handler has set DownloadResult first.
            backgroundWorker_download.RunWorkerCompleted += backgroundWorker_download_RunWorkerCompleted;
        }

        void backgroundWorker_download_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Program.log_tracer.Trace_Information("Download result: " + ftpLib.DownloadResult);
            if (!Program.silentMode)
            {
                if (ftpLib.DownloadResult)
                    ShowMessage(Program.GetString("ID_DOWNLOAD_OK"), Form_MessageYesNo.TipoMessaggio.Informazione);
                else
                    ShowMessage(Program.GetString("ID_DOWNLOAD_KO"), Form_MessageYesNo.TipoMessaggio.Errore);
            }
            Close();
        }
    }
}
