/*
 * Splits one physical port into several virtual ports, then prints every split physical port with
 * its virtual ports. Version strings are printed first, then one Split call is made per virtual
 * port argument, then the listing runs. The listing walks the ports in enumeration order, from
 * count to index to port number to info. Exit code 2 means a usage error, 1 means the library
 * threw FTSPSException, and 0 means success.
 */
using System;

namespace SelroLix.SPS.Example
{
    /// <summary>
    /// Splits the physical port given first on the command line into the virtual ports given after it,
    /// then lists the split ports with their settings.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // With fewer than two arguments there is no virtual port to split into, so usage is
            // printed instead.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: SelroLix.SPS.Example PHYSICAL_PORT VIRTUAL_PORT...");
                return 2;
            }
            try
            {
                // The using block disposes the control before the catch below runs, whether the
                // listing finishes or a library call throws.
                using (FTSPSControl sps = new FTSPSControl())
                {
                    Console.WriteLine("Version " + sps.Version + ", API " + sps.ApiVersion);
                    uint physicalPortNo = uint.Parse(args[0]);
                    for (int i = 1; i < args.Length; i++)
                        sps.Split(physicalPortNo, uint.Parse(args[i]));

                    // Each Enum call returns a count, and each Get call takes an index from 0 to
                    // count minus 1 and returns a port number. The Info calls take that port
                    // number, not the index.
                    uint physicalCount = sps.EnumSplitPhysical();
                    for (uint i = 0; i < physicalCount; i++)
                    {
                        // A new struct is made on each pass and filled through ref by the Info
                        // call.
                        FTSPSSplitPhysicalInfo physical = new FTSPSSplitPhysicalInfo();
                        uint portNo = sps.GetSplitPhysical(i);
                        sps.GetSplitPhysicalInfo(portNo, ref physical);
                        Console.WriteLine("COM{0}: exists {1}, {2} baud, {3}", portNo, physical.Exists,
                            physical.PortConfig.BaudRate, physical.PortConfig.DataBits);

                        uint virtualCount = sps.EnumSplitVirtual(portNo);
                        for (uint j = 0; j < virtualCount; j++)
                        {
                            FTSPSSplitVirtualInfo virtualPort = new FTSPSSplitVirtualInfo();
                            uint virtualNo = sps.GetSplitVirtual(portNo, j);
                            sps.GetSplitVirtualInfo(virtualNo, ref virtualPort);
                            Console.WriteLine("  COM{0}: read {1}, write {2}, enabled {3}", virtualNo,
                                virtualPort.Read, virtualPort.Write, virtualPort.Enabled);
                        }
                    }
                }
            }
            catch (FTSPSException e)
            {
                // Only FTSPSException is caught here, because it is the type that carries the
                // library's error code.
                Console.WriteLine("Error " + e.ErrorCode + ": " + e.Message);
                return 1;
            }
            return 0;
        }
    }
}
