/*
 * Detects, once in its constructor, which of several product installations are present, whether
 * the machine name matches the signed-in account name, and whether the Windows version is
 * supported, exposing each result as a read-only flag. Product detection opens HKEY_LOCAL_MACHINE
 * keys through _findKey and turns each into a flag with _keyFound, which closes the key once
 * tested. Each detected product and the machine and user names are written to the shared Log as
 * they are found. The setters are private and only the constructor assigns them, so a new instance
 * is needed to check again.
 */
using System;
using Microsoft.Win32;
using System.Security.Principal;

namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Checker
{
    public class PlatformChecker
    {
        private Log _log;
        public bool IsAxone3 { get; private set; }
        public bool IsPegasoMobile { get; private set; }
        public bool IsPegasoXP { get; private set; }
        public bool IsMultipegaso { get; private set; }
        public bool IsAxone4 { get; private set; }
        public bool IsMultiPegaso2_Diagnosi { get; private set; }
        public bool IsMultiPegaso2_Gas { get; private set; }
        public bool IsWindowsXP { get; private set; }
        public bool IsEarlierThanXP { get; private set; }
        public bool IsNewerThanXP { get; private set; }

        public bool IsSupportedOs { get; private set; }
        public bool IsMachineNameEqualToUserName { get; private set; }


        public PlatformChecker(Log log)
        {
            _log = log;

            IsWindowsXP = false;
            IsEarlierThanXP = false;
            IsNewerThanXP = false;

            // The four products below are subkeys of one parent key; when the parent is missing,
            // all four are false without further lookups.
            RegistryKey root = _findKey("SOFTWARE\\TEXAIDC3", RegistryHive.LocalMachine);
            if (root == null)
            {
                IsAxone3 = IsPegasoMobile = IsPegasoXP = IsMultipegaso = false;
            }
            else
            {
                // OpenSubKey yields null for a missing subkey, which _keyFound maps to false.
                IsAxone3 = _keyFound(root.OpenSubKey("Axone3"));
                IsPegasoMobile = _keyFound(root.OpenSubKey("PegasoMobile"));
                IsPegasoXP = _keyFound(root.OpenSubKey("PegasoXP"));
                IsMultipegaso = _keyFound(root.OpenSubKey("Multipegaso"));

                if (IsAxone3)
                    _log.WriteToLog("Mi trovo su Axone3...");
                if (IsPegasoMobile)
                    _log.WriteToLog("Mi trovo su PegasoMobile...");
                if (IsPegasoXP)
                    _log.WriteToLog("Mi trovo su PegasoXP...");
                if (IsMultipegaso)
                    _log.WriteToLog("Mi trovo su Multipegaso...");
                root.Close();
            }


            // _findKey splits on both slash kinds, so the forward slash here gives the same nested
            // lookup as the backslash paths below.
            IsAxone4 = _keyFound(_findKey("SOFTWARE/Axone4", RegistryHive.LocalMachine));
            IsMultiPegaso2_Diagnosi = _keyFound(_findKey("SOFTWARE\\MultiPegaso2_Diagnosi", RegistryHive.LocalMachine));
            IsMultiPegaso2_Gas = _keyFound(_findKey("SOFTWARE\\MultiPegaso2_Gas", RegistryHive.LocalMachine));

            if (IsAxone4)
                _log.WriteToLog("Mi trovo su Axone4...");
            if (IsMultiPegaso2_Diagnosi)
                _log.WriteToLog("Mi trovo su MultiPegaso2_Diagnosi...");
            if (IsMultiPegaso2_Gas)
                _log.WriteToLog("Mi trovo su MultiPegaso2_Gas...");
            
            // Check su nome utente e PC
            string machineName = Environment.MachineName;
            // If the name has no backslash, LastIndexOf returns -1 and the whole name is compared;
            // e.g. machine "PC01" with user "pc01\pc01" sets IsMachineNameEqualToUserName, since
            // case is ignored.
            string userName = WindowsIdentity.GetCurrent().Name;

            _log.WriteToLog("Machine name: " + machineName);
            _log.WriteToLog("Username: " + userName);


            // The identity name is "DOMAIN\user"; only the account name is compared.
            IsMachineNameEqualToUserName = String.Equals(machineName, userName.Substring(userName.LastIndexOf('\\') + 1), StringComparison.OrdinalIgnoreCase);

            Version os = Environment.OSVersion.Version;
            _log.WriteToLog("OS: " + Environment.OSVersion.VersionString + " - " + Environment.OSVersion.ServicePack);

            string sP = Environment.OSVersion.ServicePack;
            // Only major and minor form the key, so build numbers are ignored; e.g. 6.1.7601
            // becomes "6.1".
            string versionNo = os.Major.ToString() + "." + os.Minor.ToString();
            switch (versionNo)
            {
                // Version 6.0 counts as supported only with a service pack installed; without one,
                // neither IsNewerThanXP nor IsWindowsXP is set.
                case "6.0":
                    if (String.IsNullOrEmpty(sP))
                    {
                        IsSupportedOs = false;
                        break;
                    }
                    else
                    {
                        IsSupportedOs = true;
                        IsNewerThanXP = true;
                        break;
                    }
                case "6.1":
                case "6.2":
                case "6.3":
                    IsSupportedOs = true;
                    IsNewerThanXP = true;
                    break;
                // Version 5.1 sets IsWindowsXP only for the exact string "Service Pack 3"; any
                // other service pack text leaves the OS unsupported.
                case "5.1":
                    if (sP == "Service Pack 3")
                    {
                        IsSupportedOs = true;
                        IsWindowsXP = true;
                        break;
                    }
                    else
                    {
                        IsSupportedOs = false;
                        break;
                    }
                // Any major.minor pair not listed above lands here, setting IsEarlierThanXP and
                // marking the OS unsupported.
                default:
                    IsEarlierThanXP = true;
                    IsSupportedOs = false;
                    break;
            }


        }



        /// <summary>
        /// Opens each path segment in turn and returns null as soon as one is missing. Opened keys
        /// are read-only; each one but the last is closed once its subkey is open.
        /// </summary>
        private RegistryKey _findKey(string keyPath, RegistryHive hive)
        {
            RegistryKey rootKey = null;

            // Maps the hive enum to the matching predefined key; an unlisted value falls back to
            // HKEY_LOCAL_MACHINE.
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    rootKey = Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentConfig:
                    rootKey = Registry.CurrentConfig;
                    break;
                case RegistryHive.CurrentUser:
                    rootKey = Registry.CurrentUser;
                    break;
                case RegistryHive.DynData:
                    rootKey = Registry.DynData;
                    break;
                case RegistryHive.LocalMachine:
                    rootKey = Registry.LocalMachine;
                    break;
                case RegistryHive.PerformanceData:
                    rootKey = Registry.PerformanceData;
                    break;
                case RegistryHive.Users:
                    rootKey = Registry.Users;
                    break;
                default:
                    rootKey = Registry.LocalMachine;
                    break;
            }

            // Empty segments are dropped, so doubled or trailing separators are harmless; a path
            // with no segments returns the hive key itself.
            string[] nameParts = keyPath.Split("/\\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < nameParts.Length; i++)
            {
                if (rootKey == null) break;
                RegistryKey subKey = rootKey.OpenSubKey(nameParts[i]);
                // At i == 0 the key being replaced is the shared predefined hive from Registry, so
                // it is not closed; later iterations close the parent they opened.
                if (i > 0)
                    rootKey.Close();
                rootKey = subKey;
            }

            return rootKey;
        }

        /// <summary>
        /// True when the key was found; the key is closed.
        /// </summary>
        private bool _keyFound(RegistryKey key)
        {
            if (key == null)
                return false;
            key.Close();
            return true;
        }
    }
}
