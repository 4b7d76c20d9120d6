/*
 * Describes one port as a physical number, a virtual number and a type. It is built either by
 * copying from the native settings struct or from defaults, and only this assembly can change it
 * afterwards.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSPortInfo class")]
    public class FTSPSPortInfo
    {
        private uint FPhysPortNo;
        private uint FVirtPortNo;
        private FTSPSPortType FPortType;

        /// <summary>
        /// The struct is passed by ref, but only its three fields are read.
        /// </summary>
        internal FTSPSPortInfo(ref FTSPS_PORTSETTINGS _struct)
        {
            FPhysPortNo = _struct.unPhysicalPortNo;
            FVirtPortNo = _struct.unVirtualPortNo;
            FPortType = _struct.PortType;
        }

        /// <summary>
        /// The default is physical with both numbers zero.
        /// </summary>
        public FTSPSPortInfo()
        {
            FPhysPortNo = 0;
            FVirtPortNo = 0;
            FPortType = FTSPSPortType.ftspsPortTypePhysical;
        }

        /// <summary>
        /// The setters are internal, so outside code can only read these values.
        /// </summary>
        public uint PhysicalPortNo { get { return FPhysPortNo; } internal set { FPhysPortNo = value; } }
        public uint VirtualPortNo { get { return FVirtPortNo; } internal set { FVirtPortNo = value; } }
        public FTSPSPortType PortType { get { return FPortType; } internal set { FPortType = value; } }
    }
}
