/*
 * Read-only view of a split virtual port. Other code in this assembly fills its internal state
 * fields, and callers read them through getters along with PortConfig.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSSplitVirtualInfo class")]
    public class FTSPSSplitVirtualInfo
    {
        /// <summary>
        /// These fields are internal, not private, so code elsewhere in the assembly can set them
        /// directly without setters.
        /// </summary>
        internal bool FEnabled;
        internal bool FRead;
        internal bool FWrite;
        internal bool FSignal;
        internal bool FOpened;
        internal uint FPid;
        internal bool FOverlapped;
        internal FTSPSSplitVirtual FPortConfig;

        /// <summary>
        /// PortConfig is created here and is never null; every flag starts false and Pid starts at
        /// zero.
        /// </summary>
        public FTSPSSplitVirtualInfo()
        {
            FPortConfig = new FTSPSSplitVirtual();
        }

        public FTSPSSplitVirtual PortConfig { get { return FPortConfig; } }
        public bool Enabled { get { return FEnabled; } }
        public bool Read { get { return FRead; } }
        public bool Write { get { return FWrite; } }
        public bool Signal { get { return FSignal; } }
        public bool Opened { get { return FOpened; } }
        public uint Pid { get { return FPid; } }
        public bool Overlapped { get { return FOverlapped; } }
    }
}
