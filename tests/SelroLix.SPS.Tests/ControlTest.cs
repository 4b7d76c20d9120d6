using System;
using System.Runtime.InteropServices;

namespace SelroLix.SPS.Tests
{
    /// <summary>
    /// Each test gets a control on a clean stand-in: no ports, program enabled, physical ports 1, 2 and 3.
    /// </summary>
    public abstract class ControlTest : IDisposable
    {
        protected readonly FTSPSControl Sps;

        // The stand-in's test call: another program opens the port.
        [DllImport("ftspsapi.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern bool FtSpsStubOpen(uint PortNo, uint Pid, string AppPath);

        protected ControlTest()
        {
            Environment.SetEnvironmentVariable("FTSPS_PHYSICAL_PORTS", "1,2,3");
            Sps = new FTSPSControl();
            Sps.RemoveAll();
            Sps.Enable(true);
        }

        public void Dispose()
        {
            Sps.Dispose();
        }
    }
}
