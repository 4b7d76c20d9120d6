/*
 * Covers program-wide behaviour of the control: two controls running at once, version and licence
 * properties, a refused licence key, and the events raised by Enable and Split. It also checks
 * RemoveAll, the embedded toolbox bitmap, release of a control left to the finalizer, and how Fire
 * delivers to each subscriber of a delegate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using Xunit;

namespace SelroLix.SPS.Tests
{
    public class ProgramTests : ControlTest
    {
        [Fact]
        public void SecondControlStartsAndBothReceiveEvents()
        {
            // The second control is opened while the base class's control is still live. A single
            // Enable on the first control must raise OnAppState on both, so received reaches 2.
            using (FTSPSControl second = new FTSPSControl())
            {
                int received = 0;
                Sps.OnAppState += state => received++;
                second.OnAppState += state => received++;
                Sps.Enable(true);
                Assert.Equal(2, received);
            }
        }

        [Fact]
        public void ProgramAndLicenceInformation()
        {
            // The expected licence is a demo licence with empty user, company and expiry, and zero
            // licence and port counts.
            Assert.Equal("1.0", Sps.Version);
            Assert.Equal(FTSPSLicenseType.ftspsLicenseDemo, Sps.LicenseType);
            Assert.Equal("", Sps.LicensedUser);
            Assert.Equal("", Sps.LicensedCompany);
            Assert.Equal("", Sps.ExpirationDate);
            Assert.Equal(0u, Sps.NumberOfLicenses);
            Assert.Equal(0u, Sps.NumberOfPorts);
        }

        [Fact]
        public void ApiVersions()
        {
            Assert.Equal("1.0", Sps.ApiVersion);
            Assert.Equal("1.0", Sps.RequiredApiVersion);
        }

        [Fact]
        public void ApplyKeyIsRefused()
        {
            // status starts at Ok, so the later assert proves ApplyKey wrote Invalid through ref
            // even though it threw. The licence type must remain Demo afterwards.
            FTSPSLicenseKeyStatus status = FTSPSLicenseKeyStatus.ftspsLicenseKeyOk;
            FTSPSException e = Assert.Throws<FTSPSException>(() => Sps.ApplyKey("ABCD-EFGH", ref status));
            Assert.Equal(FTSPSErrorCode.ftspsErrorInvalidParameter, e.ErrorCode);
            Assert.Equal(FTSPSLicenseKeyStatus.ftspsLicenseKeyInvalid, status);
            Assert.Equal(FTSPSLicenseType.ftspsLicenseDemo, Sps.LicenseType);
        }

        [Fact]
        public void EnableAndDisableRaiseAppState()
        {
            // The asserts follow Enable directly, so the handler must already have run when Enable
            // returns.
            FTSPSProgramState last = null;
            Sps.OnAppState += state => last = state;
            Sps.Enable(false);
            Assert.False(last.Enabled);
            Assert.False(last.LicenseExceeding);
            Assert.False(Sps.IsEnabled());
            Sps.Enable(true);
            Assert.True(last.Enabled);
            Assert.True(Sps.IsEnabled());
        }

        [Fact]
        public void SplitRaisesPortSettings()
        {
            FTSPSPortInfo info = null;
            Sps.OnPortSettings += port => info = port;
            Sps.Split(1, 10);
            Assert.Equal(1u, info.PhysicalPortNo);
            Assert.Equal(10u, info.VirtualPortNo);
            Assert.Equal(FTSPSPortType.ftspsPortTypeSplitter, info.PortType);
        }

        [Fact]
        public void RemoveAllRemovesEveryPort()
        {
            Sps.Split(1, 10);
            Sps.Join(30, 2);
            Sps.Share(3);
            Sps.RemoveAll();
            Assert.Equal(0u, Sps.EnumSplitPhysical());
            Assert.Equal(0u, Sps.EnumJoinedVirtual());
            Assert.Equal(0u, Sps.EnumShared());
        }

        [Fact]
        public void ToolboxBitmapIsEmbedded()
        {
            // The bitmap is read through TypeDescriptor, so the attribute must be declared on
            // FTSPSControl. GetImage must find a 16 by 16 image in the assembly.
            ToolboxBitmapAttribute attribute = (ToolboxBitmapAttribute)TypeDescriptor.GetAttributes(typeof(FTSPSControl))[typeof(ToolboxBitmapAttribute)];
            Image image = attribute.GetImage(typeof(FTSPSControl));
            Assert.Equal(new Size(16, 16), image.Size);
        }

        /// <summary>
        /// NoInlining keeps the new control inside a frame that has returned before GC.Collect
        /// runs, so nothing in the test method still holds it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartAndDrop()
        {
            new FTSPSControl();
        }

        [Fact]
        public void ControlLeftToTheFinalizerIsReleased()
        {
            StartAndDrop();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // The stand-in still serves the controls that remain.
            Sps.Split(1, 10);
            Assert.Equal(1u, Sps.EnumSplitPhysical());
        }

        /// <summary>
        /// InvokeRequired is always true, and Invoke counts calls and runs the delegate on the
        /// caller's thread. BeginInvoke throws, so the test passes only if Fire uses Invoke.
        /// </summary>
        private class OtherThread : ISynchronizeInvoke
        {
            public int Invoked;
            public bool InvokeRequired { get { return true; } }
            public object Invoke(Delegate method, object[] args) { Invoked++; return method.DynamicInvoke(args); }
            public IAsyncResult BeginInvoke(Delegate method, object[] args) { throw new NotSupportedException(); }
            public object EndInvoke(IAsyncResult result) { throw new NotSupportedException(); }
            public void OnGeneral() { }
        }

        [Fact]
        public void FireMarshalsEachSubscriberByItsOwnTarget()
        {
            OtherThread form = new OtherThread();
            int plain = 0;
            // The first handler's target is the ISynchronizeInvoke object, and the lambda's target
            // is not. Fire must route only the first through Invoke, and call each handler exactly
            // once.
            FTSPSControl._ONGENERAL handlers = form.OnGeneral;
            handlers += () => plain++;
            FTSPSControl.Fire(handlers, true);
            Assert.Equal(1, form.Invoked);
            Assert.Equal(1, plain);
        }
    }
}
