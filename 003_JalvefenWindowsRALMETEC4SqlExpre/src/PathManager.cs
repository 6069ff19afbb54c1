/*
 * Resolves the file and folder locations the configurator uses, in one of two modes chosen by
 * Init. When the brandy manager DLL is in the application base directory, Init loads it by
 * reflection and reads five base folders from it. It also reads the bridge executable name from
 * the XML configuration in the install conf folder, and most properties then build paths under
 * those folders. Otherwise the tool is taken to run from the DVD, and the properties return bare
 * or relative names, or "" where the value has no DVD location. All state is static, set by Init
 * and shared across the process.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Enums;

namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator
{
    static class PathManager
    {
        const string _SQL_CONFIGURATION_FILE_NAME_ = "tecrmiCommonConfig.xml";
        public const string _BRANDY_MANAGER_FILE_NAME_ = "brandymanagernet20-3.1.dll";

        /// <summary>
        /// Stays empty unless Init finds trm-exe-filename in the configuration file; read through
        /// TecrmiExeFile.
        /// </summary>
        static string _TecRMIBridge_EXE_FILE_ = "";

        const string _SQL_LOCALDB_X86_SETUP_FILE_NAME_ = "SqlLocaLDB_x86.MSI";
        const string _SQL_LOCALDB_X64_SETUP_FILE_NAME_ = "SqlLocaLDB_x64.MSI";

        /// <summary>
        /// Holds the default DVD value until Init runs, so properties read earlier behave as in DVD
        /// mode.
        /// </summary>
        static RunLocation RunLocation;

        /// <summary>
        /// Instance of the reflected brandy type, kept after Init; only its path getters are
        /// invoked here.
        /// </summary>
        static object _brandy;

        /// <summary>
        /// Filled by Init only in BinFolder mode; in DVD mode they stay null, and plain getters
        /// such as InstallDir_Data return that null.
        /// </summary>
        static string _installdir_confPath;
        static string _installdir_dataPath;
        static string _datadir_logPath;
        static string _datadir_confPath;
        static string _datadir_tempPath;

        public static void Init(Log log)
        {
            log.WriteToLog("Calculating brandy dll path...");
            // Carico la dll Brandy
            string brandyPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _BRANDY_MANAGER_FILE_NAME_);
            log.WriteToLog("Brandy path: " + brandyPath);
            // The presence of this DLL is the only test that selects BinFolder mode.
            if (System.IO.File.Exists(brandyPath))
            {
                log.WriteToLog("Brandy exists...");
                RunLocation = RunLocation.BinFolder;

                // If the type or a getter is missing, or a getter throws, nothing here catches the
                // exception, and it reaches Init's caller.
                Assembly brandyAssembly = Assembly.LoadFile(brandyPath);
                Type brandyType = brandyAssembly.GetType("BrandyManager.BrandyRALMETEC4Mgr");
                _brandy = Activator.CreateInstance(brandyType);

                log.WriteToLog("Brandy loaded...");
                // assegno le variabili...
                MethodInfo getInstallDirConfMethod = brandyType.GetMethod("Get_InstallDir_Conf");
                // Each getter is called with no arguments and its result is cast to string; the
                // five calls fill the base folders that the path properties combine.
                _installdir_confPath = (string)getInstallDirConfMethod.Invoke(_brandy, new object[0]);
                log.WriteToLog("Installdir conf path loaded: " + _installdir_confPath);

                MethodInfo getInstallDirDataMethod = brandyType.GetMethod("Get_InstallDir_Data");
                _installdir_dataPath = (string)getInstallDirDataMethod.Invoke(_brandy, new object[0]);
                log.WriteToLog("Installdir data path loaded: " + _installdir_dataPath);

                MethodInfo getDatadirLogMethod = brandyType.GetMethod("Get_DataDir_Log");
                _datadir_logPath = (string)getDatadirLogMethod.Invoke(_brandy, new object[0]);
                log.WriteToLog("Datadir log path loaded: " + _datadir_logPath);

                MethodInfo getDatadirTempMethod = brandyType.GetMethod("Get_DataDir_Temp");
                _datadir_tempPath = (string)getDatadirTempMethod.Invoke(_brandy, new object[0]);
                log.WriteToLog("Datadir temp path loaded: " + _datadir_tempPath);

                MethodInfo getDatadirConfMethod = brandyType.GetMethod("Get_DataDir_Conf");
                _datadir_confPath = (string)getDatadirConfMethod.Invoke(_brandy, new object[0]);
                log.WriteToLog("Datadir conf path loaded: " + _datadir_confPath);

                // Must follow the assignments above: SqlConfigurationFile depends on RunLocation
                // being BinFolder and on _installdir_confPath, e.g. "<installdir
                // conf>\tecrmiCommonConfig.xml".
                if (File.Exists(SqlConfigurationFile))
                {
                    XmlDocument configurationFile = new XmlDocument();
                    try
                    {
                        configurationFile.Load(SqlConfigurationFile);
                        // Paths are relative to the root element, so the name is read from
                        // root/files/trm-exe-filename; a missing node leaves the executable name
                        // empty.
                        XmlNode nTrm = configurationFile.DocumentElement.SelectSingleNode("./files/trm-exe-filename");
                        XmlNode nConf = configurationFile.DocumentElement.SelectSingleNode("./files/trm-config-filename");
                        if (nTrm != null)
                        {
                            _TecRMIBridge_EXE_FILE_ = nTrm.InnerText;
                        }
                    }
                    catch (Exception x)
                    {
                        log.WriteToLog("Error while loading '" + SqlConfigurationFile + "'");
                        log.WriteToLog("Error message: " + x.Message);
                    }

                    configurationFile = null;
                }
            }
            else
            {
                log.WriteToLog("Brandy doesn't exist...");
                RunLocation = RunLocation.DVD;
            }
        }

        public static string InstallDir_Data { get { return _installdir_dataPath; } }
        public static string InstallDir_Conf { get { return _installdir_confPath; } }
        public static string DataDir_Log { get { return _datadir_logPath; } }
        public static string DataDir_Conf { get { return _datadir_confPath; } }
        public static string DataDir_Temp { get { return _datadir_tempPath; } }
        /// <summary>
        /// Only BinFolder mode has a location for this file, under the data conf folder; DVD mode
        /// gets "".
        /// </summary>
        public static string OldSqlInstanceName
        {
            get
            {
                if (RunLocation == RunLocation.BinFolder)
                    return System.IO.Path.Combine(_datadir_confPath, "oldSqlInstanceName");
                else
                    return "";
            }
        }
        public static string SqlConfigurationFile
        {
            get
            {
                switch (RunLocation)
                {
                    // A bare file name, which file APIs resolve against the current working
                    // directory.
                    case RunLocation.DVD:
                        return _SQL_CONFIGURATION_FILE_NAME_;
                    case RunLocation.BinFolder:
                        return System.IO.Path.Combine(_installdir_confPath, PathManager._SQL_CONFIGURATION_FILE_NAME_);
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// Base for DbFilesFolder, so both are "" in DVD mode.
        /// </summary>
        public static string RalmetecFolder
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:
                        return System.IO.Path.Combine(_installdir_dataPath, "ralmetec");
                    case RunLocation.DVD:
                    default:
                        return "";
                }
            }
        }
        public static string DbFilesFolder
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:
                        // Builds on RalmetecFolder, e.g. "<installdir data>\ralmetec\tcrmi".
                        return System.IO.Path.Combine(RalmetecFolder, "tcrmi");
                    case RunLocation.DVD:
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// Sits under the data log folder, not beside the database files in DbFilesFolder.
        /// </summary>
        public static string LogDbsFilesFolder
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:
                        return System.IO.Path.Combine(DataDir_Log, "tcrmi");
                    case RunLocation.DVD:
                    default:
                        return "";
                }
            }
        }
        public static string SqlLocalDbUtility
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:
                        // PROCESSOR_ARCHITEW6432 is defined only for a 32-bit process running on
                        // 64-bit Windows, so its presence is the 64-bit test here.
                        bool is64bit = !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));
                        // From a 32-bit process on 64-bit Windows, ProgramFiles resolves to the
                        // x86 folder; ProgramW6432 names the 64-bit one.
                        if (is64bit)
                            return System.IO.Path.Combine(Environment.GetEnvironmentVariable("ProgramW6432"), 
                                "Microsoft SQL Server\\110\\Tools\\Binn\\SqlLocalDb.exe");
                        else
                            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), 
                                "Microsoft SQL Server\\110\\Tools\\Binn\\SqlLocalDb.exe");
                    case RunLocation.DVD:
                    default:
                        return "";

                }
            }
        }
        public static string SqlLocalDbInstaller
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.DVD:
                        // Same 64-bit test as SqlLocalDbUtility, picking the x64 or x86 MSI; the
                        // bare name is resolved against the current working directory.
                        bool is64bit = !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"));
                        if (is64bit)
                            return _SQL_LOCALDB_X64_SETUP_FILE_NAME_;
                        else
                            return _SQL_LOCALDB_X86_SETUP_FILE_NAME_;
                    case RunLocation.BinFolder:
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// Gives the text of the trm-exe-filename node as read, without combining it with any
        /// folder, and only in BinFolder mode.
        /// </summary>
        public static string TecrmiExeFile
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.DVD:
                        return "";
                    case RunLocation.BinFolder:
                        return _TecRMIBridge_EXE_FILE_;
                    default:
                        return "";
                }
            }
        }
        public static string IdFile
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.DVD:
                        // Relative to the working directory: up two levels, then into data; e.g.
                        // working in D:\a\b gives D:\data\id_file.
                        return @"..\..\data\id_file";
                    case RunLocation.BinFolder:
                        return System.IO.Path.Combine(_installdir_dataPath, "id_file");
                    default:
                        return "";
                }
            }
        }
        public static string ResourceFolder
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:
                        return System.IO.Path.Combine(_installdir_dataPath, @"tcrmiResources\res");
                    case RunLocation.DVD:
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// Images go under the data temp folder, while ResourceFolder points into the install data
        /// folder.
        /// </summary>
        public static string ImageFolder
        {
            get
            {
                switch (RunLocation)
                {
                    case RunLocation.BinFolder:
                        return System.IO.Path.Combine(DataDir_Temp, "tcrmiImages");
                    case RunLocation.DVD:
                    default:
                        return "";
                }
            }
        }
    }
}
