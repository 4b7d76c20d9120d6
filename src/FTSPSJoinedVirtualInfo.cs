/*
 * Read-only view of a joined virtual port: its state fields are internal, so only this assembly
 * fills them, and callers read them through getters.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSJoinedVirtualInfo class")]
    public class FTSPSJoinedVirtualInfo
    {
        internal bool FEnabled;
        internal bool FOpened;
        internal uint FPid;
        internal bool FOverlapped;
        internal FTSPSJoinedVirtual FPortConfig;

        /// <summary>
        /// PortConfig is created up front, so it is never null; the flags start false and Pid
        /// starts at zero.
        /// </summary>
        public FTSPSJoinedVirtualInfo()
        {
            FPortConfig = new FTSPSJoinedVirtual();
        }

        public FTSPSJoinedVirtual PortConfig { get { return FPortConfig; } }
        public bool Enabled { get { return FEnabled; } }
        public bool Opened { get { return FOpened; } }
        public uint Pid { get { return FPid; } }
        public bool Overlapped { get { return FOverlapped; } }
    }
}
