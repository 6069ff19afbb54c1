/*
 * Tests for the setup launcher. One test drives MainForm in this process: it clicks every setup
 * row while a timer closes each message box and saves its text. The other tests run the built
 * launcher under mono with shutdown or hasp arguments, then check what it recorded and its exit
 * code. The constructor points BRAND_ROOT at a fresh brand root, which the form and the child
 * processes both read, and Dispose clears it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SetupLauncher;
using Xunit;

namespace Suite.Tests
{
    [Collection("Display")]
    public class SetupLauncherTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own brand root.
        /// </summary>
        readonly string brand = Programs.NewBrandRoot();

        public SetupLauncherTests()
        {
            Environment.SetEnvironmentVariable("BRAND_ROOT", brand);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BRAND_ROOT", null);
        }

        /// <summary>
        /// The child inherits a copy of this process's environment with four entries overridden.
        /// EXITWINDOWS_RECORD names the file the shutdown test reads its recorded calls from. The
        /// stubs/hasp folder is put first on a colon-separated PATH, so tools found there win over
        /// real ones.
        /// </summary>
        static Process Start(string args, string brandRoot, string record)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", Path.Combine(Programs.Root, "out", "SetupLauncher", "SetupLauncher.exe") + " " + args) { UseShellExecute = false };
            info.EnvironmentVariables["BRAND_ROOT"] = brandRoot;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["EXITWINDOWS_RECORD"] = record;
            info.EnvironmentVariables["PATH"] = Path.Combine(Programs.Root, "stubs", "hasp") + ":" + Environment.GetEnvironmentVariable("PATH");
            return Process.Start(info);
        }

        /// <summary>
        /// The colour of one pixel stands in for whichever picture the row shows; tests only
        /// compare these colours with each other.
        /// </summary>
        static System.Drawing.Color Picture(SetupItem row)
        {
            return ((System.Drawing.Bitmap)row.ctrlImage).GetPixel(14, 14);
        }

        [Fact]
        public void Launcher_RunsEachSetup_CopiesItsSourceFirst_AndTellsAFailure()
        {
            string setups = Path.Combine(brand, "install", "Conf", "setuplauncher", "setups");
            string boxes = "";
            using (MainForm form = new MainForm())
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // Answers the launcher's message box, noting its text.
                closer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f is MsgBoxExt).ToArray())
                    {
                        // Takes the Text of each top-level control and of its direct children, one
                        // level deep, so labels nested in panels are caught.
                        boxes += string.Join(" ", box.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Concat(new[] { c })).Select(c => c.Text));
                        box.Close();
                    }
                };
                closer.Start();
                form.Show();
                // Rows come back in the panel's display order, which the name check below depends
                // on.
                SetupItem[] rows = form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<SetupItem>().ToArray();
                Assert.Equal(new[] { "Diagnosis software", "Manuals update", "Drivers" }, rows.Select(r => r.text));

                // Drivers is expected to fail, so its colour before any click serves as the
                // not-installed reference for the other rows too.
                System.Drawing.Color notInstalled = Picture(rows[2]);
                Assert.Equal(notInstalled, Picture(rows[0]));
                // Each click runs its setup before returning; any failure box is modal and is
                // closed by the timer above.
                foreach (SetupItem row in rows)
                    row.Controls.OfType<Button>().Single().PerformClick();

                // The row's picture shows the installed setups.
                Assert.NotEqual(notInstalled, Picture(rows[0]));
                Assert.NotEqual(notInstalled, Picture(rows[1]));
                Assert.Equal(notInstalled, Picture(rows[2]));

                Assert.True(rows[0].Installed);
                // The last space-separated word the diagnosis setup logged must be /quiet, so it
                // ran silently.
                Assert.Equal("/quiet", File.ReadAllText(Path.Combine(setups, "diagnosis", "setup.log")).Split(' ').Last().Trim());
                Assert.True(rows[1].Installed);
                // The manuals setup copies its source, so this file's content shows that copy
                // happened.
                Assert.Equal("manual\n", File.ReadAllText(Path.Combine(setups, "manuals", "manual.pdf")));
                Assert.False(rows[2].Installed);
                Assert.Contains("Drivers", boxes);
            }

            // In its message box, Escape answers No to a question and Cancel to a retry.
            using (System.Windows.Forms.Timer escape = new System.Windows.Forms.Timer { Interval = 500 })
            {
                escape.Tick += delegate
                {
                    // Each tick handles at most one box, the first open one found.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is MsgBoxExt);
                    // What the form does with an Escape key press.
                    if (box != null)
                        typeof(Form).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { Keys.Escape });
                };
                escape.Start();
                // ShowMyMessagebox blocks in a modal loop, inside which the escape timer keeps
                // ticking.
                Assert.Equal(DialogResult.No, MsgBoxExt.ShowMyMessagebox(null, "Go on?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question));
                Assert.Equal(DialogResult.Cancel, MsgBoxExt.ShowMyMessagebox(null, "Try again?", "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand));
            }
        }

        [Fact]
        public void ShutdownMode_BroadcastsAndRecordsTheShutdownRequest()
        {
            // Each launcher writes to its own record file, so the two runs can't mix lines.
            string record = Path.Combine(Programs.NewFolder(), "shutdown.log"), noLanguage = record + ".nolang";
            // Without a language the request still goes out, in the default one.
            using (Process launcher = Start("-shutdown:1033", brand, record))
            using (Process withoutLanguage = Start("-shutdown:", brand, noLanguage))
            {
                Assert.True(launcher.WaitForExit(60000));
                Assert.Equal(0, launcher.ExitCode);
                // Only the exit of the run without a language is checked, not its exit code.
                Assert.True(withoutLanguage.WaitForExit(30000));
            }
            foreach (string file in new[] { record, noLanguage })
            {
                string[] lines = File.ReadAllLines(file);
                // Both records must start with the broadcast and then the ExitWindowsEx call, in
                // that order.
                Assert.Equal("§SHUTDOWN_AX3§ 0x0 0x0", lines[0]);
                Assert.Equal("ExitWindowsEx 0x5 0x0", lines[1]);
            }
        }

        [Fact]
        public void HaspMode_InstallsTheDriver_ThenGivesUpWithoutAKey()
        {
            string tools = Path.Combine(Programs.Root, "out", "SetupLauncher");
            // Removing the old log means the check at the end sees only calls from this run.
            File.Delete(Path.Combine(tools, "haspdinst.log"));
            using (Process launcher = Start("-hasp:1033:8.0.0.0", brand, Path.Combine(Programs.NewFolder(), "record.log")))
            {
                // The antivirus warning, then a key prompt for each try.
                for (int i = 0; i < 12 && !launcher.HasExited; i++)
                {
                    // Pressing Return on the "Data extraction" window answers the current prompt;
                    // the loop allows 12 answers, waiting up to 3 seconds after each.
                    Programs.Exec("xdotool", "search --name \"Data extraction\" windowfocus key Return", "/tmp");
                    launcher.WaitForExit(3000);
                }
                Assert.True(launcher.WaitForExit(30000));
                // 255 is the exit code the launcher gives when it runs out of tries without a key.
                Assert.Equal(255, launcher.ExitCode);
            }
            // The driver must be removed first and then installed, both without messages.
            Assert.Equal(new[] { "-fremove -nomsg", "-install -nomsg" }, File.ReadAllLines(Path.Combine(tools, "haspdinst.log")));
        }
    }
}
