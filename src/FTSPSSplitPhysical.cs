/*
 * Settings for the physical side of a split, set through public fields.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSSplitPhysical class")]
    public class FTSPSSplitPhysical
    {
        public uint PortNo;
        /// <summary>
        /// BaudRate defaults to 9600 and DataBits to 8; the other fields use the language defaults.
        /// </summary>
        public uint BaudRate = 9600;
        public FTSPSDataBits DataBits = FTSPSDataBits.ftspsDataBits8;
        public uint PrioritySignalPort;
        /// <summary>
        /// ReadAllWriteEarliest is the only flag that starts true.
        /// </summary>
        public bool ReadAllWriteEarliest = true;
        public bool FixedBaudRate;
        public bool FixedLineControl;
        public FTSPSParity Parity;
        public FTSPSStopBits StopBits;
        public bool FixedFlowControl;
        public FTSPSFlowControl FlowControl;
        public bool HandleBtDisappear;
        public bool UsbToComTroubleShooting;
    }
}
