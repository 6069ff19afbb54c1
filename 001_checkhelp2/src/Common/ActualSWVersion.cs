/*
 * Holds the software version read for the application together with two integer sub-versions.
 * Program.InitSWVersion fills all three fields and then replaces the whole instance.
 */
namespace checkhelp2.Common
{
    public class ActualSWVersion
    {
        private SWVersion.SWVersion software_version = new SWVersion.SWVersion();
        private int alfa_version;
        private int beta_version;

        public SWVersion.SWVersion Software_Version
        {
            get { return software_version; }
            set { software_version = value; }
        }

        public int Alfa_Version
        {
            get { return alfa_version; }
            set { alfa_version = value; }
        }

        public int Beta_Version
        {
            get { return beta_version; }
            set { beta_version = value;}
        }

    }
}
