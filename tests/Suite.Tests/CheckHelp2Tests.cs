using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Suite.Tests
{
    /// <summary>Tests that show windows share the one Xvfb display, so they run one at a time.</summary>
    [CollectionDefinition("Display", DisableParallelization = true)]
    public class DisplayCollection { }

    [Collection("Display")]
    public class CheckHelp2Tests : IDisposable
    {
        const string Exe = "checkhelp2/checkhelp2.exe";
        readonly string brand = Programs.NewBrandRoot(), ftpRoot = Programs.NewFolder();
        readonly string docDir, traceLog;
        Process ftpServer;

        public CheckHelp2Tests()
        {
            docDir = Path.Combine(brand, "commondata", "Lang", "doc");
            traceLog = Path.Combine(brand, "commondata", "Data", "Log", "checkhelp2.log");
            Directory.CreateDirectory(Path.Combine(brand, "commondata", "Conf", "checkhelp2"));
            File.WriteAllText(Path.Combine(brand, "commondata", "Conf", "checkhelp2", "trace"), "");
            Directory.CreateDirectory(Path.Combine(ftpRoot, "manual"));
            File.WriteAllText(Path.Combine(ftpRoot, "manual", "manual_en-GB_123_5000.3.pdf"), "en 5000.3");
            File.WriteAllText(Path.Combine(ftpRoot, "manual", "manual_it-IT_123_5000.2.pdf"), "it 5000.2");
            File.WriteAllText(Path.Combine(ftpRoot, "manual", "manual_it-IT_123_6000.1.pdf"), "it 6000.1, newer than the software");
        }

        /// <summary>The FTP server of the program's default settings (127.0.0.1:2121, manual/manual).</summary>
        void StartFtpServer(string password = "manual")
        {
            ftpServer = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p 2121 -u manual -P " + password + " -d " + ftpRoot) { UseShellExecute = false, RedirectStandardError = true });
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", 2121)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            if (ftpServer != null && !ftpServer.HasExited)
            {
                ftpServer.Kill();
                ftpServer.WaitForExit();
            }
        }

        /// <summary>Waits until the trace log holds the text that many times, then lets the dialog settle.</summary>
        void WaitForTrace(string text, int count = 1)
        {
            for (int i = 0; i < 600; i++, Thread.Sleep(100))
                if (File.Exists(traceLog) && File.ReadAllText(traceLog).Split(new[] { text }, StringSplitOptions.None).Length > count)
                {
                    Thread.Sleep(1500);
                    return;
                }
            throw new TimeoutException(text);
        }

        /// <summary>Presses OK on the dialog in front: Cancel has the focus, Tab moves it to OK.</summary>
        static void PressOk() { Press("Tab Return"); }

        static void PressCancel() { Press("Escape"); }

        /// <summary>
        /// The keys go to the dialog once it shows (its title is the second window named like the main
        /// one), under the screen's centre where it opens, given the focus first: a window of an earlier
        /// test may have left the focus nowhere.
        /// </summary>
        static void Press(string keys)
        {
            Programs.Exec("sh", "-c \"for i in $(seq 100); do [ $(xdotool search --onlyvisible --name 'Manual update' | wc -l) -ge 2 ] && break; sleep 0.2; done; sleep 0.5; "
                + "xdotool mousemove 640 512; xdotool windowfocus $(xdotool getmouselocation --shell | sed -n s/WINDOW=//p); xdotool key " + keys + "\"", "/tmp");
        }

        System.Threading.Tasks.Task<(int Code, string Output)> Start(string args)
        {
            return System.Threading.Tasks.Task.Run(() => Programs.Run(Exe, args, brand));
        }

        [Fact]
        public void AsksThenDownloadsTheNewerManualOfBothLanguages_AndASecondInstanceExits()
        {
            StartFtpServer();
            var run = Start("-l en-GB -l2 it-IT -m 123 -v 5");
            WaitForTrace("FTP manuals count", 2);

            var second = Programs.Run(Exe, "-l en-GB -l2 it-IT -m 123 -v 5 -s", brand);
            Assert.Equal(0, second.Code);
            Assert.False(Directory.Exists(docDir) && Directory.GetFiles(docDir).Length > 0);

            PressOk();
            WaitForTrace("Download result: True");
            PressOk();
            Assert.Equal(0, run.Result.Code);
            Assert.Equal("en 5000.3", File.ReadAllText(Path.Combine(docDir, "manual_en-GB_123_5000.3.pdf")));
            Assert.Equal("it 5000.2", File.ReadAllText(Path.Combine(docDir, "manual_it-IT_123_5000.2.pdf")));
            Assert.False(File.Exists(Path.Combine(docDir, "manual_it-IT_123_6000.1.pdf")));
            // The brand's own layout file is the one the Resizer reads.
            Assert.Contains("checkhelp2_layout_42.xml", File.ReadAllText(traceLog));
        }

        [Fact]
        public void SilentMode_DownloadsWithoutAsking_AndNothingNewerDownloadsNothing()
        {
            StartFtpServer();
            string installDoc = Path.Combine(brand, "install", "Lang", "doc");
            Directory.CreateDirectory(installDoc);
            File.WriteAllText(Path.Combine(installDoc, "manual_en-GB_123_5000.3.pdf"), "installed");
            // Another module's manual, whose code holds this one's, is no local it-IT manual of 123.
            File.WriteAllText(Path.Combine(installDoc, "manual_it-IT_1234_5000.9.pdf"), "module 1234");

            Assert.Equal(0, Programs.Run(Exe, "-l en-GB -l2 it-IT -m 123 -v 5 -s", brand).Code);
            Assert.Equal(new[] { Path.Combine(docDir, "manual_it-IT_123_5000.2.pdf") }, Directory.GetFiles(docDir));

            File.Delete(traceLog);
            Assert.Equal(0, Programs.Run(Exe, "-l en-GB -l2 it-IT -m 123 -v 5", brand).Code);
            Assert.DoesNotContain("Download result", File.ReadAllText(traceLog));
        }

        [Fact]
        public void AWrongPasswordShowsTheServersError()
        {
            StartFtpServer("other");
            var run = Start("-l en-GB -l2 it-IT -m 123 -v 5");
            WaitForTrace("ERROR");
            PressCancel();
            Assert.Equal(0, run.Result.Code);
            Assert.Contains("530", File.ReadAllText(traceLog));
            Assert.False(Directory.Exists(docDir) && Directory.GetFiles(docDir).Length > 0);
        }

        [Fact]
        public void AMissingArgumentShowsTheFailure()
        {
            var run = Start("-l en-GB -l2 it-IT -v 5");
            Assert.Equal(0, Programs.Exec("xdotool", "search --sync --name \"checkhelp2 Error\"", "/tmp").Code);
            Thread.Sleep(1000);
            Programs.Exec("xdotool", "search --name \"checkhelp2 Error\" windowfocus key Return", "/tmp");
            Assert.Equal(0, run.Result.Code);
            Assert.False(File.Exists(traceLog));
        }
    }
}
