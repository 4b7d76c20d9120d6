/*
 * Holds a virtual port number and a SignalPort number as plain public fields.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSJoinedVirtual class")]
    public class FTSPSJoinedVirtual
    {
        public uint PortNo;
        public uint SignalPort;
    }
}
