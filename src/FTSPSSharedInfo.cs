/*
 * Read-only view of a shared port: this assembly sets the internal flags, and PortConfig holds the
 * port's settings.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSSharedInfo class")]
    public class FTSPSSharedInfo
    {
        internal bool FExists;
        internal bool FOpened;
        internal bool FEnabled;
        internal FTSPSShared FPortConfig;

        /// <summary>
        /// PortConfig is created here, so it is never null; Exists, Opened and Enabled start false.
        /// </summary>
        public FTSPSSharedInfo()
        {
            FPortConfig = new FTSPSShared();
        }

        public FTSPSShared PortConfig { get { return FPortConfig; } }
        public bool Exists { get { return FExists; } }
        public bool Opened { get { return FOpened; } }
        public bool Enabled { get { return FEnabled; } }
    }
}
