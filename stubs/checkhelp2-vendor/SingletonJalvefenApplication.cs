// Stand-in for the vendor library SingletonJalvefenApplication (single instance through a native
// DLL and a named Mutex, which Mono does not share between processes): a lock file in the temp
// folder holds the process id of the instance that runs; a live process there means another
// instance runs.
using System;
using System.Diagnostics;
using System.IO;

namespace SingletonJalvefenApplication
{
    public static class SingletonJalvefenApplication
    {
        public static bool CheckSingletonApplication(string name, out IntPtr library)
        {
            library = IntPtr.Zero;
            string lockFile = Path.Combine(Path.GetTempPath(), name + ".lock");
            int current = Process.GetCurrentProcess().Id, owner;
            if (File.Exists(lockFile) && Int32.TryParse(File.ReadAllText(lockFile), out owner) && owner != current)
            {
                try
                {
                    if (!Process.GetProcessById(owner).HasExited)
                        return false;
                }
                catch (ArgumentException) { }
            }
            File.WriteAllText(lockFile, current.ToString());
            return true;
        }
    }
}
