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
            string brand = Programs.NewBrandRoot(), source = Programs.NewFolder(), archives = Programs.NewFolder();
            Directory.CreateDirectory(Path.Combine(source, "tcrmi"));
            File.WriteAllText(Path.Combine(source, "tcrmi", "1.primary.JALVEFEN.mdf"), "primary");
            File.WriteAllText(Path.Combine(source, "tcrmi", "1.primary.JALVEFEN_log.ldf"), "log");
            Assert.Equal(0, Programs.Exec("7z", "a -bd " + Path.Combine(archives, "dbs.trm") + " tcrmi", source).Code);

            var run = Programs.Run(Exe, "-ExtractDbs " + archives, brand);

            Assert.Equal(0, run.Code);
            Assert.Contains("] 100/100", run.Output);
            Assert.Contains("Archives have been extracted!", run.Output);
            string target = Path.Combine(brand, "install", "Data", "ralmetec", "tcrmi");
            Assert.Equal("primary", File.ReadAllText(Path.Combine(target, "1.primary.JALVEFEN.mdf")));
            Assert.Equal("log", File.ReadAllText(Path.Combine(target, "1.primary.JALVEFEN_log.ldf")));
        }

        [Fact]
        public void ExtractDbs_ReportsABadArchiveAndAMissingFolder()
        {
            string brand = Programs.NewBrandRoot(), archives = Programs.NewFolder();
            File.WriteAllText(Path.Combine(archives, "bad.trm"), "not an archive");

            var bad = Programs.Run(Exe, "-Debug -ExtractDbs " + archives, brand);
            Assert.Equal(Code(-11), bad.Code);
            Assert.Contains("Error while trying to extract archive", bad.Output);

            var missing = Programs.Run(Exe, "-ExtractDbs " + Path.Combine(archives, "none"), brand);
            Assert.Equal(Code(-12), missing.Code);
        }

        [Fact]
        public void Install_IsRefusedOnAPlatformThatIsNotSupported()
        {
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
                Environment.CurrentDirectory = work;
                PathManager.Init(new Log(log));
                SqlExpressInstaller installer = new SqlExpressInstaller(new Log(log));
                Assert.Equal(-9, installer.InstallLocalDB());

                File.Copy(Path.Combine(Programs.Root, "stubs", "localdb", "SqlLocaLDB_x86.MSI"), msi);
                Environment.SetEnvironmentVariable("LOCALDB_MSI_EXIT", "2");
                Assert.Equal(2, installer.InstallLocalDB());
                Assert.Equal("/passive IACCEPTSQLLOCALDBLICENSETERMS=YES", File.ReadAllText(msi + ".args").Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("LOCALDB_MSI_EXIT", null);
                Environment.CurrentDirectory = previous;
            }
        }
    }
}
