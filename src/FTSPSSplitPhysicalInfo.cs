/*
 * Read-only view of a split physical port, with Exists and Opened flags that only this assembly
 * can set.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSSplitPhysicalInfo class")]
    public class FTSPSSplitPhysicalInfo
    {
        internal bool FExists;
        internal bool FOpened;
        internal FTSPSSplitPhysical FPortConfig;

        /// <summary>
        /// PortConfig is created up front, so callers can read it without a null check.
        /// </summary>
        public FTSPSSplitPhysicalInfo()
        {
            FPortConfig = new FTSPSSplitPhysical();
        }

        public bool Exists { get { return FExists; } }
        public bool Opened { get { return FOpened; } }
        public FTSPSSplitPhysical PortConfig { get { return FPortConfig; } }
    }
}
