using System;
using System.IO;
using System.Threading;
using Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Checker;
using Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Enums;

namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator
{
    /// <summary>
    /// Runs the switches given on the command line in their lifecycle order and stops at the first
    /// failure, whose InstallerReturnValues code becomes the exit code.
    /// </summary>
    static class Program
    {
        const string _LOG_FILE_NAME_ = "SqlExpressConfigurator.log";

        static MessageOutputMode _outputMode = MessageOutputMode.UserFeedback;

        static int Main(string[] args)
        {
            try
            {
                Arguments arguments = new Arguments(args);
                if (arguments.HasCmd(CommandLine.Debug))
                    _outputMode = MessageOutputMode.Debug;

                // The log starts in the temp folder and moves to the brand log folder once it is known.
                Log log = new Log(Path.Combine(Path.GetTempPath(), _LOG_FILE_NAME_));
                PathManager.Init(log);
                if (!String.IsNullOrEmpty(PathManager.DataDir_Log))
                    log.ChangeLogPath(Path.Combine(PathManager.DataDir_Log, _LOG_FILE_NAME_));

                SqlExpressInstaller installer = new SqlExpressInstaller(log);

                if (arguments.HasCmd(CommandLine.Install))
                {
                    PlatformChecker checker = new PlatformChecker(log);
                    if (checker.IsEarlierThanXP)
                        return (int)InstallerReturnValues.OLD_PLATFORM;
                    if (!checker.IsSupportedOs)
                        return (int)InstallerReturnValues.OS_NOT_SUPPORTED;
                    if (checker.IsMachineNameEqualToUserName)
                        return (int)InstallerReturnValues.MACHINENAME_EQUALSTO_USERNAME;

                    int result = installer.InstallLocalDB();
                    if (result == (int)InstallerReturnValues.SQL_LOCALDB_INSTALLER_NOT_FOUND)
                        return (int)InstallerReturnValues.SQL_LOCALDB_INSTALLER_NOT_FOUND;
                    if (result != 0 && result != 3010)
                        return (int)InstallerReturnValues.INSTALLATION_ERROR;
                }
                if (arguments.HasCmd(CommandLine.ExtractDbs) && !installer.ExtractTecrmiDBs((string)arguments[CommandLine.ExtractDbs]))
                    return (int)InstallerReturnValues.ERROR_EXTRACTING_DBS;
                if (arguments.HasCmd(CommandLine.AttachDbs) && !installer.AttachDBs())
                    return (int)InstallerReturnValues.ERROR_ATTACHING_DBS;
                if (arguments.HasCmd(CommandLine.MoveDbFiles) && !installer.MoveDBLogFiles())
                    return (int)InstallerReturnValues.ERROR_MOVING_DBS;
                if (arguments.HasCmd(CommandLine.DetachDbs) && !installer.DetachDBs(arguments[CommandLine.DetachDbs].ToString().ToLower() == "true"))
                    return (int)InstallerReturnValues.ERROR_DETACHING_DBS;
                if (arguments.HasCmd(CommandLine.Uninstall) && !installer.UninstallSqlInstance())
                    return (int)InstallerReturnValues.UNINSTALLATION_ERROR;

                return (int)InstallerReturnValues.EVERYTHING_OK;
            }
            catch (Exception e)
            {
                WriteDebug("Unhandled exception: " + e, true, 0);
                UserFeedback("Unhandled exception: " + e.Message, 0);
                return (int)InstallerReturnValues.UNHANDLED_EXCEPTION;
            }
        }

        /// <summary>
        /// A message for the user, shown unless the run is in debug mode; the pause leaves time to read it.
        /// </summary>
        public static void UserFeedback(string message, int pauseMs)
        {
            if (_outputMode != MessageOutputMode.UserFeedback)
                return;
            Console.WriteLine(message);
            Thread.Sleep(pauseMs);
        }

        /// <summary>
        /// A debug message, shown only with -Debug; errors are written in red.
        /// </summary>
        public static void WriteDebug(string message, bool isError, int pauseMs)
        {
            if (_outputMode != MessageOutputMode.Debug)
                return;
            if (isError)
                Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(message);
            if (isError)
                Console.ResetColor();
            Thread.Sleep(pauseMs);
        }

        /// <summary>
        /// Redraws a one-line bar of 50 cells on the console, ending the line when progress reaches total.
        /// </summary>
        public static void drawTextProgressBar(int progress, int total)
        {
            int filled = total > 0 ? Math.Min(50, progress * 50 / total) : 50;
            Console.Write("\r[" + new string('#', filled) + new string(' ', 50 - filled) + "] " + progress + "/" + total);
            if (progress >= total)
                Console.WriteLine();
        }
    }
}
