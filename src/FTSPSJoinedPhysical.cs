/*
 * Settings for one physical port in a join; Read and Write both start as true.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSJoinedPhysical class")]
    public class FTSPSJoinedPhysical
    {
        public uint PortNo;
        public bool Read = true;
        public bool Write = true;
    }
}
