/*
 * Settings for one shared port, set through public fields.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSShared class")]
    public class FTSPSShared
    {
        public uint PortNo;
        /// <summary>
        /// Only BaudRate (9600) and DataBits (8) have explicit defaults; every other field starts
        /// at false, zero or the enum's zero value.
        /// </summary>
        public uint BaudRate = 9600;
        public FTSPSDataBits DataBits = FTSPSDataBits.ftspsDataBits8;
        public bool FixedBaudRate;
        public bool FixedLineControl;
        public FTSPSParity Parity;
        public FTSPSStopBits StopBits;
        public bool FixedFlowControl;
        public FTSPSFlowControl FlowControl;
        public bool HandleBtDisappear;
        public bool MultipleOpenPerProcess;
        public bool UsbToComTroubleShooting;
    }
}
