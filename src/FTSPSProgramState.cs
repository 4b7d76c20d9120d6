/*
 * Holds two flags, Enabled and LicenseExceeding, either copied from the native program-state
 * struct or set to false by default.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSProgramState class")]
    public class FTSPSProgramState
    {
        private bool FEnabled;
        private bool FLicenseExceeding;

        /// <summary>
        /// Only the two booleans are copied; the struct itself is not kept.
        /// </summary>
        internal FTSPSProgramState(ref FTSPS_PROGRAMSTATE _struct)
        {
            FEnabled = _struct.bEnabled;
            FLicenseExceeding = _struct.bLicenseExceeding;
        }

        public FTSPSProgramState()
        {
            FEnabled = false;
            FLicenseExceeding = false;
        }

        /// <summary>
        /// The setters are internal, so only this assembly changes these values after construction.
        /// </summary>
        public bool Enabled { get { return FEnabled; } internal set { FEnabled = value; } }

        public bool LicenseExceeding { get { return FLicenseExceeding; } internal set { FLicenseExceeding = value; } }
    }
}
