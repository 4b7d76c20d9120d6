/*
 * Describes one application on a shared port: a signal flag, a process id and a path. The path is
 * rebuilt from the native struct's fixed-size array.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSSharedApp class")]
    public class FTSPSSharedApp
    {
        private bool FSignal;
        private uint FPid;
        private string FAppPath;

        internal FTSPSSharedApp(ref FTSPS_SHAREDAPP _struct)
        {
            FSignal = _struct.bSignal;
            FPid = _struct.unPid;
            // Zero elements are skipped wherever they appear, not just at the end, so any text
            // after an embedded zero is still added to the path.
            string str = "";
            for (int i = 0; i < _struct.cAppPath.Length; i++)
            {
                // Each non-zero element adds its ToString text, which builds a new string on every
                // pass.
                if (_struct.cAppPath[i] != 0)
                    str += _struct.cAppPath[i].ToString();
            }
            FAppPath = str;
        }

        /// <summary>
        /// The defaults are no signal, pid zero and an empty path, never null.
        /// </summary>
        public FTSPSSharedApp()
        {
            FSignal = false;
            FPid = 0;
            FAppPath = "";
        }

        public bool Signal { get { return FSignal; } internal set { FSignal = value; } }
        public uint Pid { get { return FPid; } internal set { FPid = value; } }
        public string AppPath { get { return FAppPath; } internal set { FAppPath = value; } }
    }
}
