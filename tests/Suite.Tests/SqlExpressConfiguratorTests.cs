/*
 * Drives the SqlExpressConfigurator executable end to end through Programs.Run, and each test
 * starts from its own Programs.NewBrandRoot(). MakeArchiveFolder uses 7z to pack named .mdf and
 * _log.ldf pairs into dbs.trm. The tests then check where extraction, attach, move and detach
 * leave those files. Failure paths are checked by exit code, masked through Code. One test calls
 * SqlExpressInstaller in-process, changing the working folder and an environment variable and
 * restoring both afterward.
 */
using System;
using System.IO;
using Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator;
using Xunit;

namespace Suite.Tests
{
    public class SqlExpressConfiguratorTests
    {
        const string Exe = "SqlExpressConfigurator/SqlExpressConfigurator.exe";

        // Exit codes arrive truncated to 0-255 on Linux.
        static int Code(int value) { return value & 0xFF; }

        [Fact]
        public void ExtractDbs_UnpacksEveryTrmArchiveIntoTheRalmetecFolder()
        {
            string brand = Programs.NewBrandRoot(), archives = MakeArchiveFolder("1.primary.JALVEFEN");

            // Only extraction is requested, so no instance is involved and only the unpacked files
            // are checked.
            var run = Programs.Run(Exe, "-ExtractDbs " + archives, brand);

            Assert.Equal(0, run.Code);
            // The progress counter must reach 100 of 100 before the completion message is
            // accepted.
            Assert.Contains("] 100/100", run.Output);
            Assert.Contains("Archives have been extracted!", run.Output);
            string target = Path.Combine(brand, "install", "Data", "ralmetec", "tcrmi");
            // Each .mdf holds its base name and each _log.ldf holds the name plus " log", as
            // written by MakeArchiveFolder, so the content proves which entry landed in which
            // file.
            Assert.Equal("1.primary.JALVEFEN", File.ReadAllText(Path.Combine(target, "1.primary.JALVEFEN.mdf")));
            Assert.Equal("1.primary.JALVEFEN log", File.ReadAllText(Path.Combine(target, "1.primary.JALVEFEN_log.ldf")));
        }

        static string MakeArchiveFolder(params string[] names)
        {
            string source = Programs.NewFolder(), archives = Programs.NewFolder();
            // Entries sit under a tcrmi folder, matching the tcrmi folder that extraction writes
            // into.
            Directory.CreateDirectory(Path.Combine(source, "tcrmi"));
            foreach (string name in names)
            {
                File.WriteAllText(Path.Combine(source, "tcrmi", name + ".mdf"), name);
                File.WriteAllText(Path.Combine(source, "tcrmi", name + "_log.ldf"), name + " log");
            }
            // 7z runs with source as its working folder, so the relative path tcrmi keeps that
            // prefix inside dbs.trm; a nonzero code from 7z fails the test here.
            Assert.Equal(0, Programs.Exec("7z", "a -bd " + Path.Combine(archives, "dbs.trm") + " tcrmi", source).Code);
            return archives;
        }

        [Fact]
        public void Databases_AreAttachedMovedDetachedAndTheInstanceUninstalled()
        {
            string brand = Programs.NewBrandRoot(), archives = MakeArchiveFolder("7.primary.JALVEFEN", "7.addon.JALVEFEN");
            string instance = Path.Combine(brand, "localdb", "RALMETEC_42"), data = Path.Combine(brand, "install", "Data", "ralmetec", "tcrmi");
            string logs = Path.Combine(brand, "commondata", "Data", "Log", "tcrmi");

            // All three jobs run in one call: extract, attach to the instance, then move the log
            // files.
            Assert.Equal(0, Programs.Run(Exe, "-ExtractDbs " + archives + " -AttachDbs -MoveDbFiles", brand).Code);
            Assert.True(File.Exists(Path.Combine(instance, "running")));
            // The first run records the instance's name, so a later name change removes it.
            Assert.Equal("RALMETEC_42", File.ReadAllText(Path.Combine(brand, "commondata", "Conf", "oldSqlInstanceName")));
            // The instance records the attached addon database as its .mdf path in the data folder
            // and its log path in the logs folder, so the record follows the moved log.
            Assert.Equal(new[] { Path.Combine(data, "7.addon.JALVEFEN.mdf"), Path.Combine(logs, "7.addon.JALVEFEN_log.ldf") },
                File.ReadAllLines(Path.Combine(instance, "databases", "7.addon.JALVEFEN")));
            Assert.Equal("7.primary.JALVEFEN log", File.ReadAllText(Path.Combine(logs, "7.primary.JALVEFEN_log.ldf")));
            // The log was moved, not copied.
            Assert.False(File.Exists(Path.Combine(data, "7.primary.JALVEFEN_log.ldf")));

            // With "true", detaching also deletes the data and log files along with the instance's
            // records.
            Assert.Equal(0, Programs.Run(Exe, "-DetachDbs true", brand).Code);
            Assert.Empty(Directory.GetFiles(Path.Combine(instance, "databases")));
            Assert.Empty(Directory.GetFiles(data));
            Assert.Empty(Directory.GetFiles(logs));

            Assert.Equal(0, Programs.Run(Exe, "-Uninstall", brand).Code);
            Assert.False(Directory.Exists(instance));
        }

        [Fact]
        public void InstanceJobs_FailWithTheirCodes()
        {
            string brand = Programs.NewBrandRoot();
            // Extraction leaves files for the later jobs; its exit code is not checked here.
            Programs.Run(Exe, "-ExtractDbs " + MakeArchiveFolder("7.primary.JALVEFEN"), brand);

            // No instance runs: the log file cannot be moved.
            Assert.Equal(Code(-4), Programs.Run(Exe, "-MoveDbFiles", brand).Code);

            // Without the id file there is no instance name.
            File.Delete(Path.Combine(brand, "install", "Data", "id_file"));
            // Attach, detach and uninstall each fail with their own code; for example, -5 masked
            // to 0-255 is 251.
            Assert.Equal(Code(-5), Programs.Run(Exe, "-AttachDbs", brand).Code);
            Assert.Equal(Code(-6), Programs.Run(Exe, "-DetachDbs", brand).Code);
            Assert.Equal(Code(-7), Programs.Run(Exe, "-Uninstall", brand).Code);
        }

        [Fact]
        public void ExtractDbs_ReportsABadArchiveAndAMissingFolder()
        {
            string brand = Programs.NewBrandRoot(), archives = Programs.NewFolder();
            // Plain text with the .trm extension, so 7z cannot open it.
            File.WriteAllText(Path.Combine(archives, "bad.trm"), "not an archive");

            var bad = Programs.Run(Exe, "-Debug -ExtractDbs " + archives, brand);
            Assert.Equal(Code(-11), bad.Code);
            Assert.Contains("Error while trying to extract archive", bad.Output);

            // A folder that does not exist gives its own code, distinct from a bad archive.
            var missing = Programs.Run(Exe, "-ExtractDbs " + Path.Combine(archives, "none"), brand);
            Assert.Equal(Code(-12), missing.Code);
        }

        [Fact]
        public void Install_IsRefusedOnAPlatformThatIsNotSupported()
        {
            // -1 arrives as 255 after masking.
            Assert.Equal(Code(-1), Programs.Run(Exe, "-Install", Programs.NewBrandRoot()).Code);
        }

        [Fact]
        public void InstallLocalDB_RunsTheInstallerFromTheWorkingFolderAndGivesItsCode()
        {
            string work = Programs.NewFolder(), msi = Path.Combine(work, "SqlLocaLDB_x86.MSI");
            string log = Path.Combine(work, "test.log");
            string previous = Environment.CurrentDirectory;
            try
            {
                // InstallLocalDB looks for the MSI in the current folder, so the test switches
                // into an empty one first.
                Environment.CurrentDirectory = work;
                PathManager.Init(new Log(log));
                SqlExpressInstaller installer = new SqlExpressInstaller(new Log(log));
                // This is an in-process call, so -9 is not masked; it is returned while the MSI is
                // absent.
                Assert.Equal(-9, installer.InstallLocalDB());

                File.Copy(Path.Combine(Programs.Root, "stubs", "localdb", "SqlLocaLDB_x86.MSI"), msi);
                // The stub MSI exits with this value and writes its arguments to a .args file
                // beside itself.
                Environment.SetEnvironmentVariable("LOCALDB_MSI_EXIT", "2");
                Assert.Equal(2, installer.InstallLocalDB());
                Assert.Equal("/passive IACCEPTSQLLOCALDBLICENSETERMS=YES", File.ReadAllText(msi + ".args").Trim());
            }
            finally
            {
                // These are reset in finally, so a failed assert cannot leave the variable or the
                // working folder changed for other tests.
                Environment.SetEnvironmentVariable("LOCALDB_MSI_EXIT", null);
                Environment.CurrentDirectory = previous;
            }
        }
    }
}
