/*
 * Exercises split, joined and shared ports through the control, starting from the base class
 * state: no ports, program enabled, and physical ports 1, 2 and 3. Each test creates ports with
 * the plain calls (default settings) or the Ex calls (explicit structs), then reads them back
 * through Enum, Get by index, and Get...Info by port number. FtSpsStubOpen makes a port look
 * opened by another process, so the tests can check process lists and Opened flags. The last test
 * checks that failed calls throw FTSPSException carrying the library's error code and message.
 */
using System;
using Xunit;

namespace SelroLix.SPS.Tests
{
    public class PortTests : ControlTest
    {
        [Fact]
        public void ListPhysicalPorts()
        {
            // The base class sets FTSPS_PHYSICAL_PORTS to "1,2,3", so enumeration gives three
            // ports, and indexes 0 to 2 map to port numbers 1 to 2 to 3.
            Assert.Equal(3u, Sps.EnumPhysical());
            Assert.Equal(new uint[] { 1, 2, 3 }, new[] { Sps.GetPhysical(0), Sps.GetPhysical(1), Sps.GetPhysical(2) });
        }

        [Fact]
        public void SplitPortsReadBack()
        {
            // Split uses defaults, and SplitEx takes explicit settings. Port 1 should read back
            // 9600 baud, 8 data bits and ReadAllWriteEarliest true, and its virtual port 10 should
            // have Write true and Signal false. For port 2, PrioritySignalPort = 20 makes virtual
            // port 20 the signal port. Write = false sets only that flag, and Read still reads
            // back true.
            Sps.Split(1, 10);
            FTSPSSplitPhysical physical = new FTSPSSplitPhysical { PortNo = 2, BaudRate = 19200, PrioritySignalPort = 20, ReadAllWriteEarliest = false, Parity = FTSPSParity.ftspsParityEven };
            FTSPSSplitVirtual virtualPort = new FTSPSSplitVirtual { PortNo = 20, Write = false };
            Sps.SplitEx(ref physical, ref virtualPort);

            // The two split physical ports are expected at indexes 0 and 1 as ports 1 and 2, the
            // order in which they were split.
            Assert.Equal(2u, Sps.EnumSplitPhysical());
            Assert.Equal(1u, Sps.GetSplitPhysical(0));
            Assert.Equal(2u, Sps.GetSplitPhysical(1));
            FTSPSSplitPhysicalInfo info = new FTSPSSplitPhysicalInfo();
            // The same info struct is reused for port 2 below, and each call overwrites the fields
            // that are asserted.
            Sps.GetSplitPhysicalInfo(1, ref info);
            Assert.True(info.Exists);
            Assert.Equal(9600u, info.PortConfig.BaudRate);
            Assert.Equal(FTSPSDataBits.ftspsDataBits8, info.PortConfig.DataBits);
            Assert.True(info.PortConfig.ReadAllWriteEarliest);
            Sps.GetSplitPhysicalInfo(2, ref info);
            Assert.Equal(19200u, info.PortConfig.BaudRate);
            Assert.Equal(FTSPSParity.ftspsParityEven, info.PortConfig.Parity);
            Assert.False(info.PortConfig.ReadAllWriteEarliest);

            Assert.Equal(1u, Sps.EnumSplitVirtual(2));
            Assert.Equal(20u, Sps.GetSplitVirtual(2, 0));
            FTSPSSplitVirtualInfo virtualInfo = new FTSPSSplitVirtualInfo();
            Sps.GetSplitVirtualInfo(20, ref virtualInfo);
            Assert.Equal(20u, virtualInfo.PortConfig.PortNo);
            Assert.True(virtualInfo.Read);
            Assert.False(virtualInfo.Write);
            // Signal is true for port 20 only because SplitEx named it PrioritySignalPort. Port
            // 10, created by plain Split, reads back Signal false below.
            Assert.True(virtualInfo.Signal);
            Assert.True(virtualInfo.Enabled);
            Assert.False(virtualInfo.Opened);
            Sps.GetSplitVirtualInfo(10, ref virtualInfo);
            Assert.True(virtualInfo.Write);
            Assert.False(virtualInfo.Signal);
        }

        [Fact]
        public void ReconfigureSplitPhysical()
        {
            Sps.Split(1, 10);
            // SetSplitPhysical changes an existing split in place, selected by PortNo 1. The
            // virtual port 10 stays in place, and all four changed fields must read back.
            FTSPSSplitPhysical config = new FTSPSSplitPhysical { PortNo = 1, BaudRate = 115200, FixedBaudRate = true, StopBits = FTSPSStopBits.ftspsStopBitsTwo, FlowControl = FTSPSFlowControl.ftspsFlowNone };
            Sps.SetSplitPhysical(ref config);
            FTSPSSplitPhysicalInfo info = new FTSPSSplitPhysicalInfo();
            Sps.GetSplitPhysicalInfo(1, ref info);
            Assert.Equal(115200u, info.PortConfig.BaudRate);
            Assert.True(info.PortConfig.FixedBaudRate);
            Assert.Equal(FTSPSStopBits.ftspsStopBitsTwo, info.PortConfig.StopBits);
            Assert.Equal(FTSPSFlowControl.ftspsFlowNone, info.PortConfig.FlowControl);
        }

        [Fact]
        public void RemoveSplitPorts()
        {
            Sps.Split(1, 10);
            Sps.Split(1, 11);
            Sps.Split(2, 20);
            // Removing virtual port 10 leaves 11 at index 0 under physical port 1. Removing
            // physical port 1 then drops that whole split, so port 2 moves to index 0.
            Sps.RemoveSplitVirtual(10);
            Assert.Equal(1u, Sps.EnumSplitVirtual(1));
            Assert.Equal(11u, Sps.GetSplitVirtual(1, 0));
            Sps.RemoveSplitPhysical(1);
            Assert.Equal(1u, Sps.EnumSplitPhysical());
            Assert.Equal(2u, Sps.GetSplitPhysical(0));
        }

        [Fact]
        public void JoinedPortsReadBack()
        {
            // JoinEx creates virtual port 30 joined to physical port 1 with Write false and
            // SignalPort 2. Join(30, 2) then adds physical port 2 to the existing virtual port
            // instead of creating a second one. The Signal flag follows SignalPort: port 2 reads
            // true and port 1 reads false.
            FTSPSJoinedVirtual virtualPort = new FTSPSJoinedVirtual { PortNo = 30, SignalPort = 2 };
            FTSPSJoinedPhysical physical = new FTSPSJoinedPhysical { PortNo = 1, Write = false };
            Sps.JoinEx(ref virtualPort, ref physical);
            Sps.Join(30, 2);

            Assert.Equal(1u, Sps.EnumJoinedVirtual());
            Assert.Equal(30u, Sps.GetJoinedVirtual(0));
            FTSPSJoinedVirtualInfo info = new FTSPSJoinedVirtualInfo();
            Sps.GetJoinedVirtualInfo(30, ref info);
            Assert.Equal(2u, info.PortConfig.SignalPort);
            Assert.True(info.Enabled);
            // Joined physical ports are listed under virtual port 30 in the order they were added,
            // 1 then 2.
            Assert.Equal(2u, Sps.EnumJoinedPhysical(30));
            Assert.Equal(1u, Sps.GetJoinedPhysical(30, 0));
            Assert.Equal(2u, Sps.GetJoinedPhysical(30, 1));
            FTSPSJoinedPhysicalInfo physicalInfo = new FTSPSJoinedPhysicalInfo();
            Sps.GetJoinedPhysicalInfo(1, ref physicalInfo);
            Assert.True(physicalInfo.Exists);
            Assert.True(physicalInfo.Read);
            Assert.False(physicalInfo.Write);
            Assert.False(physicalInfo.Signal);
            Sps.GetJoinedPhysicalInfo(2, ref physicalInfo);
            Assert.True(physicalInfo.Write);
            Assert.True(physicalInfo.Signal);
        }

        [Fact]
        public void ReconfigureJoinedVirtual()
        {
            Sps.Join(30, 1);
            Sps.Join(30, 2);
            // Changing SignalPort to 1 with SetJoinedVirtual must move the Signal flag to physical
            // port 1.
            FTSPSJoinedVirtual config = new FTSPSJoinedVirtual { PortNo = 30, SignalPort = 1 };
            Sps.SetJoinedVirtual(ref config);
            FTSPSJoinedVirtualInfo info = new FTSPSJoinedVirtualInfo();
            Sps.GetJoinedVirtualInfo(30, ref info);
            Assert.Equal(1u, info.PortConfig.SignalPort);
            FTSPSJoinedPhysicalInfo physicalInfo = new FTSPSJoinedPhysicalInfo();
            Sps.GetJoinedPhysicalInfo(1, ref physicalInfo);
            Assert.True(physicalInfo.Signal);
        }

        [Fact]
        public void RemoveJoinedPorts()
        {
            Sps.Join(30, 1);
            Sps.Join(30, 2);
            Sps.Join(31, 3);
            // RemoveJoinedPhysical takes a physical port number. Removing port 1 leaves port 2 at
            // index 0 of virtual port 30, and removing virtual port 30 then leaves only 31.
            Sps.RemoveJoinedPhysical(1);
            Assert.Equal(1u, Sps.EnumJoinedPhysical(30));
            Assert.Equal(2u, Sps.GetJoinedPhysical(30, 0));
            Sps.RemoveJoinedVirtual(30);
            Assert.Equal(1u, Sps.EnumJoinedVirtual());
            Assert.Equal(31u, Sps.GetJoinedVirtual(0));
        }

        [Fact]
        public void SharedPortReadsBack()
        {
            // Plain Share uses default line settings, 9600 baud and 8 data bits, and the port
            // starts enabled and not opened.
            Sps.Share(1);
            Assert.Equal(1u, Sps.EnumShared());
            Assert.Equal(1u, Sps.GetShared(0));
            FTSPSSharedInfo info = new FTSPSSharedInfo();
            Sps.GetSharedInfo(1, ref info);
            Assert.True(info.Exists);
            Assert.True(info.Enabled);
            Assert.False(info.Opened);
            Assert.Equal(1u, info.PortConfig.PortNo);
            Assert.Equal(9600u, info.PortConfig.BaudRate);
            Assert.Equal(FTSPSDataBits.ftspsDataBits8, info.PortConfig.DataBits);
        }

        [Fact]
        public void ShareExKeepsLineSettings()
        {
            // ShareEx takes its struct by value, unlike SplitEx and JoinEx, which take theirs by
            // ref. Every line setting passed in must read back unchanged.
            Sps.ShareEx(new FTSPSShared { PortNo = 2, FixedLineControl = true, DataBits = FTSPSDataBits.ftspsDataBits7, Parity = FTSPSParity.ftspsParityOdd, StopBits = FTSPSStopBits.ftspsStopBitsTwo, FlowControl = FTSPSFlowControl.ftspsFlowXonXoff, MultipleOpenPerProcess = true });
            FTSPSSharedInfo info = new FTSPSSharedInfo();
            Sps.GetSharedInfo(2, ref info);
            Assert.True(info.PortConfig.FixedLineControl);
            Assert.Equal(FTSPSDataBits.ftspsDataBits7, info.PortConfig.DataBits);
            Assert.Equal(FTSPSParity.ftspsParityOdd, info.PortConfig.Parity);
            Assert.Equal(FTSPSStopBits.ftspsStopBitsTwo, info.PortConfig.StopBits);
            Assert.Equal(FTSPSFlowControl.ftspsFlowXonXoff, info.PortConfig.FlowControl);
            Assert.True(info.PortConfig.MultipleOpenPerProcess);
        }

        [Fact]
        public void ProcessesOnSharedPort()
        {
            Sps.Share(1);
            // Two processes open port 1 in turn. They are listed by index in opening order, and
            // only the first one, PID 1234, reads back Signal true.
            Assert.True(FtSpsStubOpen(1, 1234, "/usr/bin/terminal"));
            Assert.True(FtSpsStubOpen(1, 5678, "/usr/bin/logger"));
            Assert.Equal(2u, Sps.EnumSharedApp(1));
            FTSPSSharedApp app = new FTSPSSharedApp();
            Sps.GetSharedApp(1, 0, ref app);
            Assert.Equal(1234u, app.Pid);
            Assert.Equal("/usr/bin/terminal", app.AppPath);
            Assert.True(app.Signal);
            Sps.GetSharedApp(1, 1, ref app);
            Assert.Equal(5678u, app.Pid);
            Assert.Equal("/usr/bin/logger", app.AppPath);
            Assert.False(app.Signal);
        }

        [Fact]
        public void StopSharing()
        {
            Sps.Share(1);
            Sps.Share(2);
            // Removing shared port 1 moves port 2 from index 1 to index 0.
            Sps.RemoveShared(1);
            Assert.Equal(1u, Sps.EnumShared());
            Assert.Equal(2u, Sps.GetShared(0));
        }

        [Fact]
        public void OpenedPortsReportOpened()
        {
            Sps.Split(1, 10);
            Sps.Join(30, 2);
            Sps.Share(3);
            // Split and joined ports are opened through their virtual port numbers (10 and 30),
            // and a shared port through its own number (3). The physical side of a split or join
            // must still report Opened, and the virtual info reports the opener's PID.
            Assert.True(FtSpsStubOpen(10, 100, "/usr/bin/a"));
            Assert.True(FtSpsStubOpen(30, 200, "/usr/bin/b"));
            Assert.True(FtSpsStubOpen(3, 300, "/usr/bin/c"));

            FTSPSSplitPhysicalInfo split = new FTSPSSplitPhysicalInfo();
            Sps.GetSplitPhysicalInfo(1, ref split);
            Assert.True(split.Opened);
            FTSPSSplitVirtualInfo splitVirtual = new FTSPSSplitVirtualInfo();
            Sps.GetSplitVirtualInfo(10, ref splitVirtual);
            Assert.True(splitVirtual.Opened);
            Assert.Equal(100u, splitVirtual.Pid);
            FTSPSJoinedPhysicalInfo joined = new FTSPSJoinedPhysicalInfo();
            Sps.GetJoinedPhysicalInfo(2, ref joined);
            Assert.True(joined.Opened);
            FTSPSJoinedVirtualInfo joinedVirtual = new FTSPSJoinedVirtualInfo();
            Sps.GetJoinedVirtualInfo(30, ref joinedVirtual);
            Assert.Equal(200u, joinedVirtual.Pid);
            FTSPSSharedInfo shared = new FTSPSSharedInfo();
            Sps.GetSharedInfo(3, ref shared);
            Assert.True(shared.Opened);
        }

        /// <summary>
        /// Checks the exact message text as well as the code, so a wrapper that changed the
        /// library's message would fail.
        /// </summary>
        private static void AssertFails(FTSPSErrorCode code, string message, Action call)
        {
            FTSPSException e = Assert.Throws<FTSPSException>(call);
            Assert.Equal(code, e.ErrorCode);
            Assert.Equal(message, e.Message);
        }

        [Fact]
        public void FailedCallsThrowTheLibrarysCodeAndMessage()
        {
            Sps.Split(1, 10);
            Sps.Share(2);
            // The enumeration reports one split physical port, so index 1 is past the end and
            // gives NoMoreItems. The other three cases are port number 0, sharing port 2 a second
            // time, and removing virtual port 11, which was never created.
            Sps.EnumSplitPhysical();
            AssertFails(FTSPSErrorCode.ftspsErrorNoMoreItems, "There is no object (possible reason: index is too high).", () => Sps.GetSplitPhysical(1));
            AssertFails(FTSPSErrorCode.ftspsErrorInvalidParameter, "Invalid parameter.", () => Sps.Split(1, 0));
            AssertFails(FTSPSErrorCode.ftspsErrorPortAlreadyExists, "This port (or ports pair) already exists.", () => Sps.Share(2));
            AssertFails(FTSPSErrorCode.ftspsErrorNoSuchPort, "There is no such port (or ports pair).", () => Sps.RemoveSplitVirtual(11));
        }
    }
}
