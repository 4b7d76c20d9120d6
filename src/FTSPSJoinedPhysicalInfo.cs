/*
 * Read-only view of a joined physical port: other code in this assembly sets the internal flags,
 * and PortConfig holds the port's settings.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSJoinedPhysicalInfo class")]
    public class FTSPSJoinedPhysicalInfo
    {
        internal bool FExists;
        internal bool FRead;
        internal bool FWrite;
        internal bool FSignal;
        internal bool FOpened;
        internal FTSPSJoinedPhysical FPortConfig;

        /// <summary>
        /// PortConfig is created here, so it is never null, even before any flag is set; every flag
        /// starts false.
        /// </summary>
        public FTSPSJoinedPhysicalInfo()
        {
            FPortConfig = new FTSPSJoinedPhysical();
        }

        public FTSPSJoinedPhysical PortConfig { get { return FPortConfig; } }
        public bool Exists { get { return FExists; } }
        public bool Read { get { return FRead; } }
        public bool Write { get { return FWrite; } }
        public bool Signal { get { return FSignal; } }
        public bool Opened { get { return FOpened; } }
    }
}
