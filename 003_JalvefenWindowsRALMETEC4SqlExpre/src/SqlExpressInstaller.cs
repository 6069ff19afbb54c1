/*
 * Provisions a SQL Server LocalDB instance for a set of .mdf files. It runs the LocalDB installer,
 * unpacks .trm archives with SevenZip, attaches the .mdf files, relocates their .ldf logs, and
 * later detaches or deletes them and removes the instance. The constructor builds the instance
 * name from a configured prefix and a product id, and every later step connects through that name
 * with Windows authentication. Each method rescans DbFilesFolder for the databases, and sqllocaldb
 * commands run through a temporary Task Scheduler task. Log moves use ALTER DATABASE on attached
 * databases, so attaching must come first. Extraction deletes the instance when .mdf files already
 * exist, so attaching follows extraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Xml;
using Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Enums;
using System.Security.AccessControl;
using Microsoft.Win32.TaskScheduler;
using System.Threading;
using SevenZip;


namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator
{
    /// <summary>
    /// Holds per-run state, meaning the computed instance name, loaded configuration, saved
    /// security descriptors and the extraction queue. Because of this, one object is expected to
    /// drive a single install or uninstall sequence.
    /// </summary>
    internal class SqlExpressInstaller
    {
        #region placeholders
        /// <summary>
        /// Brace-delimited tokens. The *_DB_NAME_ ones are embedded inside the per-database
        /// connection string constants further down, next to the instance-name token.
        /// </summary>
        const string _AUDACON_PRIMARY_CONN_STR_PH_ = "{PRIMARY_CONN_STR}";
        const string _AUDACON_GRAPHIC_CONN_STR_PH_ = "{GRAPHIC_CONN_STR}";
        const string _AUDACON_ADDON_CONN_STR_PH_ = "{ADDON_CONN_STR}";
        const string _AUDACON_PRIMARY_DB_FILENAME_ = "{PRIMARY_DB_FILENAME}";
        const string _AUDACON_ADDON_DB_FILENAME_ = "{ADDON_DB_FILENAME}";
        const string _AUDACON_GRAPHIC_DB_FILENAME_ = "{GRAPHIC_DB_FILENAME}";
        const string _AUDACON_PRIMARY_DB_NAME_ = "{PRIMARY_DB_NAME}";
        const string _AUDACON_ADDON_DB_NAME_ = "{ADDON_DB_NAME}";
        const string _AUDACON_GRAPHIC_DB_NAME_ = "{GRAPHIC_DB_NAME}";
        const string _AUDACON_IMAGE_FOLDER_PATH_PH_ = "{IMAGE_FOLDER_PATH}";
        const string _AUDACON_RESOURCES_FOLDER_PATH_PH_ = "{RESOURCES_FOLDER_PATH}";
        #endregion
        #region strings
        /// <summary>
        /// Replaced with _sqlInstanceName wherever a connection string is built. For an instance
        /// named P_42, _BASE_CONN_STRING_ becomes Server=(LocalDb)\P_42; Integrated Security=True;.
        /// </summary>
        const string _SQL_EXPRESS_INSTANCE_NAME_PH_ = "{SQL_EXPRESS_INSTANCE_NAME}";

        /// <summary>
        /// Has no Initial Catalog, so statements run in the login's default database. The attach,
        /// detach, ALTER DATABASE and sysdatabases statements in this class all name their target
        /// database explicitly, so they work from there. Integrated Security means the Windows
        /// account running this process is the login.
        /// </summary>
        const string _BASE_CONN_STRING_ = @"Server=(LocalDb)\" + _SQL_EXPRESS_INSTANCE_NAME_PH_ +  "; Integrated Security=True;";
        /// <summary>
        /// Per-database variants that carry two tokens, the instance name and a database name. Both
        /// must be replaced before the string can be used to connect.
        /// </summary>
        const string _AUDACON_PRIMARY_CONN_STR_ = @"Server=(LocalDb)\" + _SQL_EXPRESS_INSTANCE_NAME_PH_ + "; Initial Catalog="
            + _AUDACON_PRIMARY_DB_NAME_ + "; Integrated Security=True;";
        const string _AUDACON_ADDON_CONN_STR_ = @"Server=(LocalDb)\" + _SQL_EXPRESS_INSTANCE_NAME_PH_ + "; Initial Catalog="
            + _AUDACON_ADDON_DB_NAME_ + "; Integrated Security=True;";
        const string _AUDACON_GRAPHIC_CONN_STR_ = @"Server=(LocalDb)\" + _SQL_EXPRESS_INSTANCE_NAME_PH_ + "; Initial Catalog="
            + _AUDACON_GRAPHIC_DB_NAME_ + "; Integrated Security=True;";
        /// <summary>
        /// Setup arguments for a full SQL Server Express instance whose engine, agent and sysadmin
        /// account are all the local SYSTEM account. The instance token inside has to be replaced
        /// first.
        /// </summary>
        const string _SQL_EXPRESS_INSTALL_CMD_
            = "/qs /ACTION=Install /FEATURES=SQL /INSTANCENAME=" + _SQL_EXPRESS_INSTANCE_NAME_PH_
            + " /SQLSVCACCOUNT=\"NT AUTHORITY\\SYSTEM\" /SQLSYSADMINACCOUNTS=\"NT AUTHORITY\\SYSTEM\" /AGTSVCACCOUNT=\"NT AUTHORITY\\SYSTEM\" /IACCEPTSQLSERVERLICENSETERMS";
        const string _SQL_EXPRESS_UNINSTALL_CMD_
            = "/qs /ACTION=Uninstall /FEATURES=SQL /INSTANCENAME=" + _SQL_EXPRESS_INSTANCE_NAME_PH_;
        #endregion

        #region private vars
        /// <summary>
        /// Archive paths still waiting to be extracted. One is dequeued each time
        /// extractor_ExtractionFinished runs.
        /// </summary>
        Queue<string> _archivesToExtract;
        string _sqlInstanceName = "";
        /// <summary>
        /// Instance name saved by an earlier AttachDBs run in the file at
        /// PathManager.OldSqlInstanceName. It stays empty when that file does not exist.
        /// </summary>
        string _oldSqlInstanceName = "";
        /// <summary>
        /// Saved security descriptors keyed by path. Values are FileSecurity for files and
        /// DirectorySecurity for folders, boxed as object, so the cast on restore must match the
        /// kind of path used as the key.
        /// </summary>
        Dictionary<string, object> _oldDs;
        Log _log;
        /// <summary>
        /// Filled by _loadConfigurations. A key is absent when its node, or any node read before
        /// it, could not be loaded.
        /// </summary>
        Dictionary<ConfigurationNodes, string> _configurations;
        /// <summary>
        /// Extractor for the archive currently being unpacked. It is replaced, and the old one
        /// disposed, for every archive.
        /// </summary>
        SevenZipExtractor _zipExtractor;
        /// <summary>
        /// Manual-reset handle that ExtractTecrmiDBs blocks on until the extraction chain ends,
        /// either by success or by a failure to start an archive. Nothing in this class resets it,
        /// so after the first Set any later WaitOne returns at once.
        /// </summary>
        EventWaitHandle _waitForTheEnd;
        /// <summary>
        /// Outcome of the extraction chain. It is written by the callback before the handle is set
        /// and read by ExtractTecrmiDBs after the wait.
        /// </summary>
        bool _dbsExtractedCorrectly;
        #endregion

        /// <summary>
        /// Order matters here, because the instance name is built from the prefix that
        /// configuration loading provides. Failures in either step are only logged, which leaves
        /// _sqlInstanceName empty, and the public methods check for that case.
        /// </summary>
        public SqlExpressInstaller(Log log)
        {
            _log = log;
            _oldDs = new Dictionary<string, object>();
            _configurations = new Dictionary<ConfigurationNodes, string>();
            _archivesToExtract = new Queue<string>();
            _waitForTheEnd = new EventWaitHandle(false, EventResetMode.ManualReset);

            _loadConfigurations();
            _log.WriteToLog("Configuration loaded...");
            Program.UserFeedback("Configuration loaded...", 1000);
            Program.WriteDebug("Configuration loaded...", false, 1000);
            _getSqlInstanceName();
            _log.WriteToLog("Instance name calculated...(" + _sqlInstanceName + ")");
            Program.WriteDebug("Instance name calculated...(" + _sqlInstanceName + ")", false, 1000);
            Program.UserFeedback("Instance name calculated...(" + _sqlInstanceName + ")", 1000);

            // The whole file content is taken as the name, with no trimming. AttachDBs writes this
            // file with File.WriteAllText, so it holds exactly what was written there.
            if (File.Exists(PathManager.OldSqlInstanceName))
            {
                _oldSqlInstanceName = File.ReadAllText(PathManager.OldSqlInstanceName);
            }
        }

        /// <summary>
        /// Runs the LocalDB installer passively and waits for it. A missing installer returns
        /// SQL_LOCALDB_INSTALLER_NOT_FOUND.
        /// Any other result is the installer's own exit code.
        /// </summary>
        public int InstallLocalDB()
        {
            Program.UserFeedback("Start installing localdb...", 1000);
            Program.WriteDebug("Start installing localdb...", false, 1000);
            _log.WriteToLog("Start installing localdb...");

            if (!File.Exists(PathManager.SqlLocalDbInstaller))
            {
                Program.WriteDebug("Could not find '" + PathManager.SqlLocalDbInstaller + "'", false, 1000);
                _log.WriteToLog("Could not find '" + PathManager.SqlLocalDbInstaller + "'");
                return (int)InstallerReturnValues.SQL_LOCALDB_INSTALLER_NOT_FOUND;
            }
            // /passive runs without prompts while showing progress. The license property is
            // accepted on the command line so no dialog waits for input.
            string args = "/passive IACCEPTSQLLOCALDBLICENSETERMS=YES";
            _log.WriteToLog("Starting '" + PathManager.SqlLocalDbInstaller + "'. Args: " + args);
            Program.WriteDebug("Starting '" + PathManager.SqlLocalDbInstaller + "'. Args: " + args, false, 0);
            ProcessStartInfo pInfo = new ProcessStartInfo(PathManager.SqlLocalDbInstaller, args);
            // WaitForExit has no timeout, so this call blocks for as long as the installer runs.
            Process p = Process.Start(pInfo);
            _log.WriteToLog("Waiting for installer to finish...");
            Program.WriteDebug("Waiting for installer to finish...", false, 0);
            p.WaitForExit();
            _log.WriteToLog("Installer ended... return code: " + p.ExitCode);
            Program.WriteDebug("Installer ended... return code: " + p.ExitCode, false, 0);
            
            // Exit code 3010 is returned straight away, skipping the finish messages. Any other
            // non-zero code is logged as an error but still falls through to the finish messages
            // and is returned, so callers must inspect the value rather than rely on the feedback
            // text.
            if (p.ExitCode == 3010)
                return 3010;
            else if (p.ExitCode != 0)
            {
                Program.WriteDebug("Sql express installation error. Return code: " + p.ExitCode, false, 1000);
                _log.WriteToLog("Sql express installation error. Return code: " + p.ExitCode);
            }
            Program.UserFeedback("Localdb installation finished!", 1000);
            _log.WriteToLog("Localdb installation finished!");
            Program.WriteDebug("Localdb installation finished!", false, 1000);
            return p.ExitCode;
        }

        /// <summary>
        /// Makes sure the instance answers, then attaches every database file found in
        /// DbFilesFolder. Returns false as soon as one attach fails, once the folder's
        /// "Everyone" rule is removed again.
        /// </summary>
        public bool AttachDBs()
        {
            _log.WriteToLog("Attaching dbs to installed sqlInstance...");
            Program.WriteDebug("Attaching dbs to installed sqlInstance...", false, 1000);
            Program.UserFeedback("Attaching dbs to installed sqlInstance...", 1000);

            // An empty name means the constructor could not read the prefix or the product id.
            if (string.IsNullOrEmpty(_sqlInstanceName))
            {
                Program.WriteDebug("Could not attach db cause sql instance name is null or empty", false, 1000);
                _log.WriteToLog("Could not attach db cause sql instance name is null or empty");
                return false;
            }

            //check if sql instance exists. If not, than create
            if (!_sqlInstanceExists(_sqlInstanceName))
            {
                Program.WriteDebug("Could not attach dbs. Error: SQL instance '" + _sqlInstanceName + "' not found.", false, 1000);
                _log.WriteToLog("Could not attach dbs. Error: SQL instance '" + _sqlInstanceName + "' not found.");
                // An old instance is removed only when its name differs from the current one. For
                // example, an old file holding P_41 with a current name of P_42 stops and deletes
                // P_41 before P_42 is created. With an equal name nothing is deleted.
                if (!string.IsNullOrEmpty(_oldSqlInstanceName) && _oldSqlInstanceName != _sqlInstanceName)
                {
                    _log.WriteToLog("Old sql instance found... deleting old instance...");
                    Program.WriteDebug("Old sql instance found... deleting old instance...", false, 1000);
                    _runSqlLocalDbCommand("stop " + _oldSqlInstanceName);
                    _runSqlLocalDbCommand("delete " + _oldSqlInstanceName);
                    Program.WriteDebug("Old instance deleted!", false, 1000);
                    _log.WriteToLog("Old instance deleted!");
                }
                // Recorded before creation is attempted, so the next run sees this name as the old
                // one even if the create below fails.
                File.WriteAllText(PathManager.OldSqlInstanceName, _sqlInstanceName);
                _log.WriteToLog("Set current sql instance name as old sql instance name");
                Program.WriteDebug("Set current sql instance name as old sql instance name", false, 1000);

                _log.WriteToLog("Creating and starting instance '" + _sqlInstanceName + "'....");
                Program.WriteDebug("Creating and starting instance '" + _sqlInstanceName + "'....", false, 0);
                // -s also starts the new instance. The call returns after the scheduled task stops
                // running or cannot be found, and any error inside it is only logged.
                _runSqlLocalDbCommand("create " + _sqlInstanceName + " -s");//create instance
                
                //wait for the instance to answer
                int i = 0;
                // Up to 10 checks, with a one-second pause after each failed one. Setting i to 10
                // on success makes the next i++ < 10 test false and ends the loop. Each failed
                // check can also take up to the connection timeout, 15 seconds by default, so the
                // wait may be much longer than 10 seconds.
                while (i++ < 10)
                {
                    if (_sqlInstanceExists(_sqlInstanceName))
                        i = 10;
                    else
                        System.Threading.Thread.Sleep(1000);
                }
                // One final check decides. An instance that still does not answer aborts before
                // any folder permissions are touched.
                if (_sqlInstanceExists(_sqlInstanceName))
                {
                    Program.WriteDebug("Instance '" + _sqlInstanceName + "' created and started correctly!", false, 1000);
                    _log.WriteToLog("Instance '" + _sqlInstanceName + "' created and started correctly!");
                }
                else
                    return false;
            }
            try
            {
                // Only PlatformNotSupportedException is caught here. _setFullPermissionsToFolder
                // handles its own errors after reading the descriptor, but an exception from that
                // first read leaves AttachDBs.
                _setFullPermissionsToFolder(PathManager.DbFilesFolder);
            }
            catch (PlatformNotSupportedException e)
            {
                // Folder access rules are not available on every platform; the attach goes on without them.
                _log.WriteToLog("Could not change directory permissions. Error: " + e.Message);
            }
            // An empty dictionary attaches nothing and the method still reports success.
            Dictionary<DbType, string> dbFileNames = _loadDBFileNames();
            bool allAttached = true;
            foreach (string dbFilePath in dbFileNames.Values)
            {
                string dbName = Path.GetFileNameWithoutExtension(dbFilePath);
                // The database name is the file name without extension. For example
                // "123.primary.JALVEFEN.mdf" attaches as "123.primary.JALVEFEN".
                if (!_attachDB(dbName, dbFilePath))
                {
                    allAttached = false;
                    // Stops at the first failure. Databases attached earlier in the loop remain
                    // attached.
                    break;
                }
            }
            try
            {
                // Runs after the loop whether or not every attach succeeded, so the temporary
                // Everyone rule is taken off in both outcomes.
                _removePermissionsToFolder(PathManager.DbFilesFolder);
            }
            catch (PlatformNotSupportedException e)
            {
                _log.WriteToLog("Could not restore directory permissions. Error: " + e.Message);
            }
            if (!allAttached)
                return false;
            _log.WriteToLog("Dbs attached!");
            Program.UserFeedback("Dbs attached!", 1000);
            Program.WriteDebug("Dbs attached!", false, 1000);
            return true;
        }

        /// <summary>
        /// Points each database's log file at LogDbsFilesFolder, then moves the physical .ldf file
        /// there. A failure for one database is logged, the others are still moved, and the method
        /// returns false.
        /// </summary>
        public bool MoveDBLogFiles()
        {
            bool allMoved = true;
            Program.UserFeedback("Moving files...", 1000);
            _log.WriteToLog("Changing db files paths...");
            Program.WriteDebug("Changing db files paths...", false, 1000);

            // The scan happens before the folder checks below. A db folder that does not exist yet
            // therefore yields no databases only if the scan itself succeeds.
            Dictionary<DbType, string> dbFileNames = _loadDBFileNames();
            string dbFilesFolder = PathManager.DbFilesFolder;
            if (!Directory.Exists(dbFilesFolder))
                Directory.CreateDirectory(dbFilesFolder);

            // Created in advance because ALTER DATABASE and File.Move both need the target folder
            // to exist.
            string newLogsFilesFolder = PathManager.LogDbsFilesFolder;
            if (!Directory.Exists(newLogsFilesFolder))
                Directory.CreateDirectory(newLogsFilesFolder);

            foreach (string dbPath in dbFileNames.Values)
            {
                // A fresh connection per database, disposed when that database's work ends,
                // whether it succeeded or failed.
                using (SqlConnection conn = new SqlConnection(_BASE_CONN_STRING_.Replace(_SQL_EXPRESS_INSTANCE_NAME_PH_, _sqlInstanceName)))
                {
                    string dbName = Path.GetFileNameWithoutExtension(dbPath);
                    string logPath = Path.Combine(newLogsFilesFolder, dbName + "_log.ldf");
                    // The logical log name is assumed to be the database name plus "_log". For
                    // "123.primary.JALVEFEN" the target is
                    // LogDbsFilesFolder\123.primary.JALVEFEN_log.ldf. Double quotes are doubled in
                    // the identifiers and single quotes in the path literal, so names containing
                    // them stay inside their quoting.
                    string query = @"ALTER DATABASE """ + dbName.Replace("\"", "\"\"") + @""" MODIFY FILE ( NAME = """ + dbName.Replace("\"", "\"\"") + @"_log"", FILENAME = '" + logPath.Replace("'", "''") + @"')";
                    try
                    {

                        // Up to 10 attempts with a 1.5 second pause after every failed one,
                        // including the last. Ten failures therefore add 10 × 1.5 = 15 seconds of
                        // waiting before giving up.
                        bool querySucceded = false;
                        int numRetry = 0;
                        int maxRetry = 10;
                        int waitTime = 1500;//1.5sec
                        string lastException = "";
                        while (!querySucceded && numRetry < maxRetry)
                        {
                            // Open is outside the inner try. A failed Open skips the remaining
                            // retries and goes straight to the outer catch for this database.
                            conn.Open();
                            _log.WriteToLog("Changing ldf file path to '" + logPath + "'");
                            Program.WriteDebug("Changing ldf file path to '" + logPath + "'", false, 1000);
                            //change log path
                            try
                            {
                                using (SqlCommand comm = conn.CreateCommand())
                                {
                                    comm.CommandText = query;
                                    comm.ExecuteNonQuery();
                                    querySucceded = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Program.WriteDebug("Query to change db log file path failed: " + ex.Message, false, 1000);
                                _log.WriteToLog("Query to change db log file path failed: " + ex.Message);
                                lastException = ex.Message;
                            }
                            conn.Close();
                            numRetry++;

                            if (!querySucceded)
                            {
                                System.Threading.Thread.Sleep(waitTime);
                            }
                        }

                        // Only the last error text is carried out of the loop; earlier ones were
                        // logged as they happened.
                        if (!querySucceded)
                            throw new Exception(lastException);
                        _log.WriteToLog("Ldf file path changed!!");
                        Program.WriteDebug("Ldf file path changed!!", false, 1000);
                        // MODIFY FILE only changes the path recorded in the catalog and does not
                        // move the file. The physical .ldf is then moved by hand. It is expected
                        // beside the .mdf, named after the .mdf with _log.ldf appended.
                        string originalLdfFilePath = Path.Combine(Path.GetDirectoryName(dbPath), Path.GetFileNameWithoutExtension(dbPath) + "_log.ldf");
                        // The same counters are reused for the file move, with the same 10
                        // attempts and 1.5 second pauses.
                        numRetry = 0;
                        querySucceded = false;
                        lastException = "";
                        while (!querySucceded && numRetry < maxRetry)
                        {
                            try
                            {
                                
                                _log.WriteToLog("Trying to move ldf file from '" + originalLdfFilePath + "' to '" + logPath + "'");
                                Program.WriteDebug("Trying to move ldf file from '" + originalLdfFilePath + "' to '" + logPath + "'", false, 1000);
                                // An existing file at the target is deleted first because
                                // File.Move throws when the destination already exists.
                                if (File.Exists(logPath))
                                    File.Delete(logPath);
                                // The move fails while another process holds the file open. Each
                                // failure is logged and retried after the pause.
                                File.Move(originalLdfFilePath, logPath);
                                querySucceded = true;
                                _log.WriteToLog("Ldf file moved to the new location (" + logPath + ")");
                                Program.WriteDebug("Ldf file moved to the new location (" + logPath + ")", false, 1000);
                            }
                            catch (Exception ex)
                            {
                                _log.WriteToLog("File move failed: " + ex.Message);
                                lastException = ex.Message;
                            }

                            numRetry++;
                            if (!querySucceded)
                            {
                                System.Threading.Thread.Sleep(waitTime);
                            }
                        }
                        if (!querySucceded)
                            throw new Exception(lastException);
                    }
                    catch (Exception e)
                    {
                        // The failure is recorded and the loop goes on with the next database, so
                        // one bad database does not stop the others from being moved.
                        allMoved = false;
                        Program.WriteDebug("Could not change db files path: " + e.Message, false, 0);
                        _log.WriteToLog("Could not change db files path: " + e.Message);
                        if (e.InnerException != null)
                        {
                            Program.WriteDebug(e.InnerException.Message, false, 1000);
                            _log.WriteToLog(e.InnerException.Message);
                        }
                    }
                }
            }
            if (!allMoved)
                return false;
            _log.WriteToLog("Db files path changed correctly");
            Program.WriteDebug("Db files path changed correctly", false, 1000);
            Program.UserFeedback("Files moved correctly!", 1000);
            return true;
        }

        /// <summary>
        /// Detaches every database found in DbFilesFolder and, when deleteDbs is true, deletes each
        /// .mdf and its .ldf in LogDbsFilesFolder. Detach and delete failures are only logged. It
        /// returns false only for an empty instance name, and true otherwise.
        /// </summary>
        public bool DetachDBs(bool deleteDbs)
        {
            // The scan runs before the instance-name check, so it happens even when the method
            // returns false right after.
            Dictionary<DbType, string> dbFileNames = _loadDBFileNames();
            string conn_str = _BASE_CONN_STRING_.Replace(_SQL_EXPRESS_INSTANCE_NAME_PH_, _sqlInstanceName);

            Program.UserFeedback("Start detaching dbs...", 1000);
            _log.WriteToLog("Detaching dbs...");
            Program.WriteDebug("Detaching dbs...", false, 1000);

            if (string.IsNullOrEmpty(_sqlInstanceName))
            {
                Program.WriteDebug("Could not detach db cause sql instance name is null or empty", false, 1000);
                _log.WriteToLog("Could not detach db cause sql instance name is null or empty");
                return false;
            }
            // An instance that does not answer counts as nothing to detach. The method returns
            // success without deleting any files, even when deleteDbs is true.
            if (!_sqlInstanceExists(_sqlInstanceName))
                return true;

            foreach (string oldDBPath in dbFileNames.Values)
            {
                string dbName = Path.GetFileNameWithoutExtension(oldDBPath);
                Program.WriteDebug("Trying to detach db '" + dbName + "'", false, 1000);
                _log.WriteToLog("Trying to detach db '" + dbName + "'");
                if (string.IsNullOrEmpty(dbName))
                {
                    Program.WriteDebug("Could not detach db cause db name is null or empty", false, 1000);
                    _log.WriteToLog("Could not detach db cause db name is null or empty");
                    continue;
                }

                // Open is outside the try, so a failure to connect leaves DetachDBs with an
                // exception instead of being logged for this one database.
                SqlConnection conn = new SqlConnection(conn_str);
                conn.Open();
                try
                {
                    using (SqlCommand comm = conn.CreateCommand())
                    {
                        // The name is passed as a parameter value, so dots or quotes in it need no
                        // escaping. A failed detach is only logged, and the file deletion below is
                        // still attempted.
                        comm.CommandText = "sp_detach_db @dbname=@dbname";
                        comm.Parameters.AddWithValue("@dbname", dbName);
                        comm.ExecuteNonQuery();
                    }
                    conn.Dispose();
                    conn.Close();
                    Program.WriteDebug(dbName + " detach succeded!!", false, 0);
                    _log.WriteToLog(dbName + " detach succeded!!");
                }
                catch (Exception e)
                {
                    Program.WriteDebug("Error while detach db '" + dbName + "'. Error: " + e.Message, false, 1000);
                    _log.WriteToLog("Error while detach db '" + dbName + "'. Error: " + e.Message);
                    conn.Dispose();
                    conn.Close();
                }

                // Each delete loop ends as soon as the file is gone or after 10 failed deletes,
                // with one second between failures. For example, success on the third try leaves i
                // at 2, and 10 failures leave i at 10, which triggers the message below.
                if (deleteDbs)
                {
                    int i = 0;
                    Program.WriteDebug("Trying to delete old db '" + oldDBPath + "'", false, 1000);
                    _log.WriteToLog("Trying to delete old db '" + oldDBPath + "'");
                    do
                    {
                        if (File.Exists(oldDBPath))
                        {
                            try
                            {
                                File.Delete(oldDBPath);
                                _log.WriteToLog("File deleted!");
                            }
                            catch (Exception ex)
                            {
                                Program.WriteDebug("Could not delete old db '" + oldDBPath + "'. " + ex.Message, false, 1000);
                                _log.WriteToLog("Could not delete old db '" + oldDBPath + "'. " + ex.Message);
                                i++;
                                Thread.Sleep(1000);
                            }
                        }
                        else
                        {
                            Program.WriteDebug("File not found!", false, 1000);
                            _log.WriteToLog("File not found!");
                        }
                    } while (File.Exists(oldDBPath) && i < 10);
                    if (i == 10)
                    {
                        Program.WriteDebug("Exceeded the max number of tries...", false, 1000);
                        _log.WriteToLog("Exceeded the max number of tries...");
                    }
                    i = 0;
                    string dbFileNameWithoutExt = Path.GetFileNameWithoutExtension(oldDBPath);
                    // Built the same way as the target path in MoveDBLogFiles, so it finds a log
                    // that was moved there. A log still lying beside the .mdf is not touched.
                    string oldDbLogPath = Path.Combine(PathManager.LogDbsFilesFolder, dbFileNameWithoutExt + "_log.ldf");
                    Program.WriteDebug("Trying to delete old db log '" + oldDbLogPath + "'", false, 1000);
                    _log.WriteToLog("Trying to delete old db log '" + oldDbLogPath + "'");
                    do
                    {
                        if (File.Exists(oldDbLogPath))
                        {
                            try
                            {
                                File.Delete(oldDbLogPath);
                                _log.WriteToLog("File deleted!");
                            }
                            catch (Exception ex)
                            {
                                Program.WriteDebug("Could not delete old db log '" + oldDBPath + "'. " + ex.Message, false, 1000);
                                _log.WriteToLog("Could not delete old db log '" + oldDBPath + "'. " + ex.Message);
                                i++;
                                Thread.Sleep(1000);
                            }
                        }
                        else
                        {
                            Program.WriteDebug("File not found!", false, 1000);
                            _log.WriteToLog("File not found!");
                        }
                    } while (File.Exists(oldDbLogPath) && i < 10);
                    if (i == 10)
                    {
                        Program.WriteDebug("Exceeded the max number of tries...", false, 1000);
                        _log.WriteToLog("Exceeded the max number of tries...");
                    }
                }
            }
            Program.UserFeedback("Dbs detach finished!", 1000);
            _log.WriteToLog("All dbs detached correctly!");
            Program.WriteDebug("All dbs detached correctly!", false, 1000);
            return true;
        }

        /// <summary>
        /// Stops and deletes the instance, as AttachDBs does for an old one. Fails when the
        /// instance name is unknown or the instance still answers afterwards.
        /// </summary>
        public bool UninstallSqlInstance()
        {
            Program.UserFeedback("Uninstalling sql instance...", 1000);
            _log.WriteToLog("Uninstalling sql instance '" + _sqlInstanceName + "'...");
            Program.WriteDebug("Uninstalling sql instance '" + _sqlInstanceName + "'...", false, 1000);

            if (string.IsNullOrEmpty(_sqlInstanceName))
            {
                Program.WriteDebug("Could not uninstall cause sql instance name is null or empty", false, 1000);
                _log.WriteToLog("Could not uninstall cause sql instance name is null or empty");
                return false;
            }
            // stop runs first so delete acts on a stopped instance. _runSqlLocalDbCommand reports
            // nothing back, so success is judged only by whether a connection can still be opened.
            _runSqlLocalDbCommand("stop " + _sqlInstanceName);
            _runSqlLocalDbCommand("delete " + _sqlInstanceName);
            if (_sqlInstanceExists(_sqlInstanceName))
                return false;

            Program.UserFeedback("Sql instance uninstalled!", 1000);
            _log.WriteToLog("Sql instance uninstalled!");
            Program.WriteDebug("Sql instance uninstalled!", false, 1000);
            return true;
        }

        /// <summary>
        /// Queues every .trm file in the top level of dbsSrcFolder, starts the extraction chain and
        /// blocks until it ends. A folder with no .trm files returns true at once. A missing folder
        /// makes Directory.GetFiles throw.
        /// </summary>
        public bool ExtractTecrmiDBs(string dbsSrcFolder)
        {
            var files = Directory.GetFiles(dbsSrcFolder, "*.trm");
            Program.WriteDebug("Start extracting archives...", false, 500);
            _log.WriteToLog("Start extracting archives...");
            Program.UserFeedback("Extracting archives...", 1000);
            foreach (string f in files)
            {
                _archivesToExtract.Enqueue(f);
            }
            // Calling the handler directly with a null sender starts the first extraction. Each
            // later one is started by the extractor's own ExtractionFinished event firing this
            // handler again.
            extractor_ExtractionFinished(null, EventArgs.Empty);

            // Blocks the calling thread without a timeout until the chain sets the handle.
            _waitForTheEnd.WaitOne();
            return _dbsExtractedCorrectly;
        }

        #region private methods

        /// <summary>
        /// Drives the archive chain: each call takes the next queued archive and starts its
        /// asynchronous extraction, and that extraction's finish event calls back in here. An empty
        /// queue on entry marks the whole chain as successful.
        /// </summary>
        void extractor_ExtractionFinished(object sender, EventArgs e)
        {
            if (_archivesToExtract.Count == 0)
            {
                Program.UserFeedback("Archives have been extracted!", 1000);
                _log.WriteToLog("All archives have been extracted!");
                Program.WriteDebug("All archives have been extracted!", false, 1000);
                // This is the only place that sets the result to true. The flag is written before
                // Set so the waiting thread reads the final value.
                _dbsExtractedCorrectly = true;
                _waitForTheEnd.Set();
                return;
            }
            string f = "";
            // Queued paths whose file has vanished are logged and skipped until an existing one is
            // found.
            do
            {
                if (_archivesToExtract.Count > 0)
                    f = _archivesToExtract.Dequeue();
                else
                    return;
                if (!File.Exists(f))
                {
                    Program.WriteDebug("Archive '" + f + "' does not exist!", false, 1000);
                    _log.WriteToLog("Archive '" + f + "' does not exist!");
                }
            } while (!File.Exists(f));

            // Checked before every archive. While .mdf files are present, the instance is stopped
            // and deleted, and AttachDBs later recreates it when it finds the instance missing.
            if (Directory.Exists(PathManager.DbFilesFolder) && Directory.GetFiles(PathManager.DbFilesFolder, "*.mdf").Length > 0)
            {
                _runSqlLocalDbCommand("stop " + _sqlInstanceName);
                _runSqlLocalDbCommand("delete " + _sqlInstanceName);
            }
            _log.WriteToLog("Start extracting archive '" + f + "'...");
            Program.WriteDebug("Start extracting archive '" + f + "'...", false, 1000);
            try
            {

                // One extractor per archive. The previous one is disposed before the next is
                // created, and the last one stays referenced in _zipExtractor.
                if (_zipExtractor != null)
                    _zipExtractor.Dispose();
                _zipExtractor = new SevenZipExtractor(f);
                _zipExtractor.ExtractionFinished += extractor_ExtractionFinished;
                _zipExtractor.Extracting += extractor_Extracting;
                // BeginExtractArchive returns immediately. Completion is reported only through the
                // ExtractionFinished event wired up just above, which continues the chain.
                _zipExtractor.BeginExtractArchive(PathManager.RalmetecFolder);
            }
            catch (Exception ex)
            {
                Program.WriteDebug("Error while trying to extract archive '" + f + "'", false, 1000);
                _log.WriteToLog("Error while trying to extract archive '" + f + "'");
                Program.WriteDebug("Error message: " + ex.Message, false, 1000);
                _log.WriteToLog("Error message: " + ex.Message);
                _dbsExtractedCorrectly = false;
                _waitForTheEnd.Set();
            }
        }

        void extractor_Extracting(object sender, ProgressEventArgs e)
        {
            try
            {
                // The progress arguments are cast to PercentDoneEventArgs, and any exception from
                // the cast or the drawing is swallowed so progress output cannot interrupt
                // extraction.
                Program.drawTextProgressBar(((PercentDoneEventArgs)e).PercentDone, 100);
            }
            catch { }
        }

        /// <summary>
        /// Saves the file's current descriptor in _oldDs, then adds an Everyone full-control allow
        /// rule. If adding fails, the saved descriptor is written back and forgotten.
        /// </summary>
        void _setFullPermissionsToFile(string file)
        {
            Program.WriteDebug("Setting full permissions to file '" + file + "'", false, 1000);
            _log.WriteToLog("Setting full permissions to file '" + file + "'");

            if (!_oldDs.ContainsKey(file))
                _oldDs.Add(file, null);
            // Read before the try, so a failure to read the descriptor is not caught here and
            // propagates to the caller.
            _oldDs[file] = File.GetAccessControl(file);

            try
            {
                FileSecurity ds = File.GetAccessControl(file);
                ds.AddAccessRule(new FileSystemAccessRule("Everyone",
                                                   FileSystemRights.FullControl,
                                                   AccessControlType.Allow));
                File.SetAccessControl(file, ds);
                Program.WriteDebug("Full permissions set!!", false, 1000);
                _log.WriteToLog("Full permissions set!!");
            }
            catch (Exception e)
            {
                _log.WriteToLog("Could not set full permissions to file '" + file + "'. Error: " + e.Message);
                Program.WriteDebug("Could not set full permissions to file '" + file + "'. Error: " + e.Message, false, 1000);
                File.SetAccessControl(file, (FileSecurity)_oldDs[file]);
                _oldDs.Remove(file);
            }
        }

        /// <summary>
        /// Removes the Everyone full-control allow rule instead of writing back the saved
        /// descriptor, then drops the saved entry.
        /// </summary>
        void _removeFullPermissionsToFile(string file)
        {
            _log.WriteToLog("Setting old permissions to file '" + file + "'");
            Program.WriteDebug("Setting old permissions to file '" + file + "'", false, 1000);
            FileSecurity fs = File.GetAccessControl(file);
            fs.RemoveAccessRule(
                            new FileSystemAccessRule("Everyone",
                            FileSystemRights.FullControl, AccessControlType.Allow)
                        );
            File.SetAccessControl(file, fs);
            _oldDs.Remove(file);
            Program.WriteDebug("Old permissions set!!", false, 1000);
            _log.WriteToLog("Old permissions set!!");
        }

        /// <summary>
        /// Folder counterpart of _setFullPermissionsToFile. The rule carries container and object
        /// inheritance, so it reaches the folder, its subfolders and the files inside, such as the
        /// .mdf files to attach.
        /// </summary>
        void _setFullPermissionsToFolder(string folder)
        {
            Program.WriteDebug("Setting full permissions to folder '" + folder + "'", false, 1000);
            _log.WriteToLog("Setting full permissions to folder '" + folder + "'");
            string account = "Everyone";

            if (!_oldDs.ContainsKey(folder))
                _oldDs.Add(folder, null);
            _oldDs[folder] = Directory.GetAccessControl(folder);

            try
            {
                DirectorySecurity ds = Directory.GetAccessControl(folder,
                                                AccessControlSections.All);
                ds.AddAccessRule(new FileSystemAccessRule(account,
                                                   FileSystemRights.FullControl,
                                                   InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                   PropagationFlags.None,
                                                   AccessControlType.Allow));
                Directory.SetAccessControl(folder, ds);
                Program.WriteDebug("Full permissions set!!", false, 1000);
                _log.WriteToLog("Full permissions set!!");
            }
            catch (Exception e)
            {
                _log.WriteToLog("Could not change directory permissions. Error: " + e.Message);
                Program.WriteDebug("Could not change directory permissions. Error: " + e.Message, false, 1000);
                // Restores the descriptor captured before the try, so the folder keeps its
                // previous rules after a failed change.
                Directory.SetAccessControl(folder, (DirectorySecurity)_oldDs[folder]);
                _oldDs.Remove(folder);
            }
        }

        /// <summary>
        /// Builds the same rule as _setFullPermissionsToFolder, with the same account, rights,
        /// inheritance and propagation flags, so RemoveAccessRule can match and remove it.
        /// </summary>
        void _removePermissionsToFolder(string folder)
        {
            Program.WriteDebug("Setting old permissions to folder '" + folder + "'", false, 1000);
            _log.WriteToLog("Setting old permissions to folder '" + folder + "'");
            string account = "Everyone";

            DirectorySecurity ds = Directory.GetAccessControl(folder);
            ds.RemoveAccessRule(
                new FileSystemAccessRule(account,
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow));
            Directory.SetAccessControl(folder, ds);
            _oldDs.Remove(folder);
            Program.WriteDebug("Old permissions set!!", false, 1000);
            _log.WriteToLog("Old permissions set!!");
        }

        /// <summary>
        /// Counts rows in master.dbo.sysdatabases with the given name. Only a count of exactly 1
        /// means attached. A query or connection error is logged and reported as not attached, so
        /// _attachDB would then try to attach.
        /// </summary>
        bool _isDbAttached(string dbName)
        {
            SqlConnection conn = new SqlConnection(_BASE_CONN_STRING_.Replace(_SQL_EXPRESS_INSTANCE_NAME_PH_, _sqlInstanceName));
            string command
                = @"select count(*) from master.dbo.sysdatabases where name=@dbname";
            try
            {
                conn.Open();
                Program.WriteDebug("Checking if db '" + dbName + "' is attached to '" + _sqlInstanceName + "'", false, 1000);
                _log.WriteToLog("Checking if db '" + dbName + "' is attached to '" + _sqlInstanceName + "'");
                using (SqlCommand comm = conn.CreateCommand())
                {
                    comm.CommandText = command;
                    comm.Parameters.AddWithValue("@dbname", (object)dbName ?? DBNull.Value);
                    // count(*) comes back boxed as an int, which is why the direct cast works.
                    int response = (int)comm.ExecuteScalar();
                    if (response == 1)
                    {
                        _log.WriteToLog("Db '" + dbName + "' is already attached!!");
                        Program.WriteDebug("Db '" + dbName + "' is already attached!!", false, 1000);
                        conn.Dispose();
                        conn.Close();
                        return true;
                    }
                    else
                    {
                        Program.WriteDebug("Db '" + dbName + "' is not attached!!", false, 1000);
                        _log.WriteToLog("Db '" + dbName + "' is not attached!!");
                    }
                }
            }
            catch (Exception e)
            {
                Program.WriteDebug("Db attach check failed. Reason: " + e.Message, false, 1000);
                _log.WriteToLog("Db attach check failed. Reason: " + e.Message);
            }
            conn.Dispose();
            return false;
        }

        /// <summary>
        /// Opens its own connection and then calls _isDbAttached, which opens a second one. A
        /// database that is already attached counts as success, so AttachDBs can be run again
        /// safely. Only the data file path is passed to sp_attach_db.
        /// </summary>
        bool _attachDB(string dbName, string dbFilePath)
        {
            SqlConnection conn = new SqlConnection(_BASE_CONN_STRING_.Replace(_SQL_EXPRESS_INSTANCE_NAME_PH_, _sqlInstanceName));
            string command
                = @"sp_attach_db @dbname=@dbname, @filename1=@filename1";
            try
            {
                conn.Open();
                Program.WriteDebug("Attaching db '" + dbFilePath + "' to the sql instance " + _sqlInstanceName, false, 1000);
                _log.WriteToLog("Attaching db '" + dbFilePath + "' to the sql instance " + _sqlInstanceName);
                if (_isDbAttached(dbName))
                {
                    conn.Dispose();
                    return true;
                }
                using (SqlCommand comm = conn.CreateCommand())
                {
                    comm.CommandText = command;
                    comm.Parameters.AddWithValue("@dbname", (object)dbName ?? DBNull.Value);
                    comm.Parameters.AddWithValue("@filename1", (object)dbFilePath ?? DBNull.Value);
                    comm.ExecuteNonQuery();
                }
                conn.Dispose();
                conn.Close();
                Program.WriteDebug("Db attached!", false, 1000);
                _log.WriteToLog("Db attached!");
            }
            catch (Exception e)
            {
                Program.WriteDebug("Could not attach db '" + dbName + "'. Error:  " + e.Message, false, 1000);
                _log.WriteToLog("Could not attach db '" + dbName + "'. Error:  " + e.Message);
                conn.Dispose();
                conn.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the instance name as prefix, underscore, then the idp attribute of the first
        /// product element in the id file. For example prefix "RALMETEC" and idp "42" give "RALMETEC_42". Any
        /// failure leaves the name empty.
        /// </summary>
        void _getSqlInstanceName()
        {
            try
            {
                string prefix = "";
                //gets prefix
                if (_configurations.ContainsKey(ConfigurationNodes.Prefix))
                {
                    prefix = _configurations[ConfigurationNodes.Prefix];
                }
                else
                {
                    throw new Exception("Could not get prefix value");
                }
                string idFile = PathManager.IdFile;
                if (!File.Exists(idFile))
                {
                    throw new Exception("Could not find " + idFile);
                }
                XmlDocument doc = new XmlDocument();
                doc.Load(idFile);
                // The XPath selects the first child of the root element named product that has an
                // idp attribute. The attribute value is used unchecked, so characters such as & in
                // it make _runSqlLocalDbCommand skip every create, stop and delete for this
                // instance.
                XmlNode node = doc.DocumentElement.SelectSingleNode(@"./product[@idp]");
                if (node == null)
                {
                    throw new Exception("Could not find product node inside id_file");
                }
                _sqlInstanceName = prefix + "_" + node.Attributes["idp"].Value;
            }
            catch (Exception e)
            {
                Program.WriteDebug("Could not get sql instance name: " + e.Message, false, 1000);
                _log.WriteToLog("Could not get sql instance name: " + e.Message);
            }
        }

        /// <summary>
        /// Reads prefix, imageFolderName and resFolderName in that order. The first missing node
        /// throws, so only the values read before it are kept. A missing prefix leaves the
        /// dictionary empty, and _getSqlInstanceName then fails. Add would throw on a second call,
        /// since keys are never cleared.
        /// </summary>
        void _loadConfigurations()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(PathManager.SqlConfigurationFile);
                XmlNode node = doc.DocumentElement.SelectSingleNode(@"./pipe/prefix");
                if (node == null)
                {
                    throw new Exception("Could not find prefix node inside document '" + PathManager.SqlConfigurationFile + "'");
                }
                _configurations.Add(ConfigurationNodes.Prefix, node.InnerText);
                node = doc.DocumentElement.SelectSingleNode(@"./folders/imageFolderName");
                if (node == null)
                {
                    throw new Exception("Could not find imageFolderName node inside document '" + PathManager.SqlConfigurationFile + "'");
                }
                _configurations.Add(ConfigurationNodes.ImageFolderName, node.InnerText);
                node = doc.DocumentElement.SelectSingleNode(@"./folders/resFolderName");
                if (node == null)
                {
                    throw new Exception("Could not find resFolderName node inside document '" + PathManager.SqlConfigurationFile + "'");
                }
                _configurations.Add(ConfigurationNodes.ResFolderName, node.InnerText);
            }
            catch (Exception e)
            {
                Program.WriteDebug("Could not load configuration file: " + e.Message, false, 1000);
                _log.WriteToLog("Could not load configuration file: " + e.Message);
            }
        }
        
        /// <summary>
        /// Treats the instance as present when a connection can be opened, and any failure counts
        /// as absent. The connection string is built from the _sqlInstanceName field, which is also
        /// what every shown caller passes as the argument.
        /// </summary>
        bool _sqlInstanceExists(string sqlInstanceToCheck)
        {
            string conn_str = _BASE_CONN_STRING_.Replace(_SQL_EXPRESS_INSTANCE_NAME_PH_, _sqlInstanceName);
            Program.WriteDebug("Checking if instance exists with connection string: " + conn_str, false, 1000);
            _log.WriteToLog("Checking if instance exists with connection string: " + conn_str);
            SqlConnection conn = new SqlConnection(conn_str);
            try
            {
                conn.Open();
                Program.WriteDebug("Instance exists!!", false, 1000);
                _log.WriteToLog("Instance exists!!");
                conn.Dispose();
                conn.Close();
            }
            catch (Exception e)
            {
                _log.WriteToLog(e.Message);
                // The true flag passed here differs from the false used elsewhere, so connection
                // failures go to Program.WriteDebug with that flag set.
                Program.WriteDebug(e.Message, true, 1000);
                if (e.InnerException != null)
                {
                    _log.WriteToLog(e.InnerException.Message);
                    Program.WriteDebug(e.InnerException.Message, true, 0);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs cmd.exe /C sqllocaldb &lt;command&gt; as a temporary scheduled task named
        /// LocalDbConfig, waits for it to stop running, then deletes the task. Errors are only
        /// logged, so callers learn nothing about success.
        /// </summary>
        void _runSqlLocalDbCommand(string command)
        {
            try
            {
                Program.WriteDebug("Running sqllocaldb command: '" + command + "'", false, 1000);
                _log.WriteToLog("Running sqllocaldb command: '" + command + "'");
                // Commands containing cmd.exe metacharacters, double quotes, percent signs or line
                // breaks are skipped. For example, an instance name A&B makes "stop A&B" be logged
                // and not run.
                if (command.IndexOfAny(new[] { '&', '|', '<', '>', '^', '"', '%', '\r', '\n' }) >= 0)
                {
                    Program.WriteDebug("Command '" + command + "' contains invalid characters.", false, 1000);
                    _log.WriteToLog("Command '" + command + "' contains invalid characters.");
                    return;
                }
                string taskName = "LocalDbConfig";
                using (TaskService ts = new TaskService())
                {
                    // Removes any leftover task with the same name. The false argument stops
                    // DeleteTask from throwing when no such task exists.
                    ts.RootFolder.DeleteTask(taskName, false);
                    // Create a new task definition and assign properties
                    TaskDefinition td = ts.NewTask();
                    td.RegistrationInfo.Description = "Run a sqllocaldb command";
                    // Both battery settings are off so the task starts, and keeps running, on a
                    // machine that is on battery power.
                    td.Settings.StopIfGoingOnBatteries = false;
                    td.Settings.DisallowStartIfOnBatteries = false;
                    td.Actions.Add(new ExecAction("cmd.exe", "/C sqllocaldb " + command, null));

                    // Register the task in the root folder
                    ts.RootFolder.RegisterTaskDefinition(taskName, td).Run(new string[] { "" });
                    Microsoft.Win32.TaskScheduler.Task task = null;
                    // Polls once a second while the task reports Running. The true argument makes
                    // FindTask search subfolders too. A task that cannot be found also ends the
                    // wait.
                    do
                    {
                        task = ts.FindTask(taskName, true);
                        Thread.Sleep(1000);
                    } while (task != null && task.State == TaskState.Running);
                    // The task is deleted after the wait so the next call registers a fresh
                    // definition under the same name.
                    ts.RootFolder.DeleteTask(taskName, false);
                }
            }
            catch (Exception e)
            {
                _log.WriteToLog("Error while running command '" + command + "'.");
                Program.WriteDebug("Error while running command '" + command + "'.", false, 1000);
                _log.WriteToLog("Error message: " + e.Message);
                Program.WriteDebug("Error message: " + e.Message, false, 1000);
                if (e.InnerException != null)
                {
                    Program.WriteDebug("Inner Exception: " + e.InnerException.Message, false, 1000);
                    _log.WriteToLog("Inner Exception: " + e.InnerException.Message);
                }
            }
        }

        /// <summary>
        /// Maps each .mdf in DbFilesFolder to its database type by file name. An example is
        /// "123.primary.JALVEFEN.mdf". Unmatched files are ignored. Two files of the same type make
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        Dictionary<DbType, string> _loadDBFileNames()
        {
            Dictionary<DbType, string> fileNamesByDbType = new Dictionary<DbType, string>();

            // Each pattern needs one or more leading digits. The patterns differ only in the
            // middle word, so a file can match at most one of them.
            Regex primaryDbRegex = new Regex(@"^\d+.primary.JALVEFEN.mdf$");
            Regex addonDbRegex = new Regex(@"^\d+.addon.JALVEFEN.mdf$");
            Regex graphicDbRegex = new Regex(@"^\d+.graphic.JALVEFEN.mdf$");

            string dbFolder = PathManager.DbFilesFolder;
            Program.WriteDebug("Searching for db files in " + dbFolder + "...", false, 1000);
            _log.WriteToLog("Searching for db files in " + dbFolder + "...");
            // Only the top level of the folder is scanned. A missing folder makes
            // Directory.GetFiles throw, and that exception reaches the caller.
            var files = Directory.GetFiles(dbFolder, "*.mdf").ToList();

            _log.WriteToLog("DB files found : " + files.Count);
            Program.WriteDebug("DB files found : " + files.Count, false, 0);
            foreach (string s in files)
            {
                if (primaryDbRegex.IsMatch(Path.GetFileName(s)))
                    fileNamesByDbType.Add(DbType.PRIMARY, s);
                if (graphicDbRegex.IsMatch(Path.GetFileName(s)))
                    fileNamesByDbType.Add(DbType.GRAPHIC, s);
                if (addonDbRegex.IsMatch(Path.GetFileName(s)))
                    fileNamesByDbType.Add(DbType.ADDON, s);
            }

            return fileNamesByDbType;
        }
        #endregion
    }
}
