/*
 * Exposes a native serial-port library, loaded by P/Invoke from ftspsapi.dll, as a designer-aware
 * Component that reads license and version data and enumerates, splits, joins, shares and removes
 * ports. Most public wrappers make one native call and copy fields one by one between the managed
 * FTSPS* types and the native FTSPS_* structs. When a call returns false, the wrapper passes
 * FtSpsGetLastError to CreateExceptionAndError, which throws FTSPSException for any code but
 * ftspsErrorOk. At runtime the constructor registers a static callback with a COM IUnknown pointer
 * to the instance. The library hands that pointer back to FNSPSEvents, which finds the instance
 * again and raises its events through Fire. The finalizer unregisters through ApiUninit with the
 * same stored context.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace SelroLix.SPS
{
	#region "FTSPSControl"
	//------------------------------------------------------

	/// <summary>
    /// FTSPSControl class derivated from Component class
    /// </summary>
    [Description("FTSPSControl class"), 
    ToolboxBitmapAttribute(typeof(FTSPSControl), "sps-16")]
	public class FTSPSControl :  Component
	{
		#region "structs, events, and delegates for SPS events"
		//------------------------------------------------------

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void LPFNSPSEVENTS(FTSPSEvents Event, IntPtr ulValue, IntPtr Context);
		#endregion

		/// <summary>
		/// Every DllImport below binds to this one library name with the Cdecl convention and
		/// SetLastError set, so all wrappers share a single native module.
		/// </summary>
		const string DLL_FILE = "ftspsapi.dll";
		/// <summary>
		/// Holds the delegate passed to FtSpsApiInit as the native callback. Keeping it in a field
		/// keeps it reachable as long as this instance is, because the garbage collector does not
		/// track the function pointer the native side holds.
		/// </summary>
		LPFNSPSEVENTS lpFnSpsEvents;
		/// <summary>
		/// Becomes true only after FtSpsApiInit reports ftspsErrorOk or
		/// ftspsErrorAlreadyInitialized, and false again only when FtSpsApiUninit returns true.
		/// ApiInit and ApiUninit both test it, so registration and unregistration each happen at
		/// most once per change of state.
		/// </summary>
		bool bApiInitialized;
		/// <summary>
		/// The context registered with FtSpsApiInit, kept so that ApiUninit, which may run on the
		/// finalizer thread, needs no interop call to find it again.
		/// </summary>
		IntPtr FContext;

	    #region "Functions"
	    //------------------------------------------------------
	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern FTSPSErrorCode FtSpsApiInit(LPFNSPSEVENTS lpfnOnEvent, IntPtr Context);
        /// <summary>
        /// ApiUninit treats a true result as proof that the registration for Context is gone, and
        /// clears its flag only then.
        /// </summary>
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool FtSpsApiUninit(IntPtr Context);
        /// <summary>
        /// Fills one FTSPSInfo struct in place. The Version, LicenseType, NumberOfLicenses,
        /// NumberOfPorts, LicensedUser, LicensedCompany and ExpirationDate getters each make their
        /// own call, so every property read reaches the library again.
        /// </summary>
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetInfo(ref FTSPSInfo lpInfo);
        /// <summary>
        /// Returns the library's own error code rather than a Win32 code. Every failure path in the
        /// class hands it to CreateExceptionAndError.
        /// </summary>
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern FTSPSErrorCode FtSpsGetLastError();
        /// <summary>
        /// CreateExceptionAndError passes a buffer of 250 characters and builds the message from as
        /// many characters as this return value gives, treating zero as no message.
        /// </summary>
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint FtSpsGetErrorMessageW(FTSPSErrorCode ErrorCode, IntPtr ErrorMessage, uint MessageLength);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsRemoveAll();
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsEnable(Boolean bEnable);
        /// <summary>
        /// With default marshalling the Boolean passed by ref is a four-byte Win32 BOOL, and the
        /// managed bool reflects what the library wrote.
        /// </summary>
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsIsEnabled(ref Boolean Enabled);
        /// <summary>
        /// Each Enum call reports a count through its ref argument. The matching Get call then
        /// reads port numbers by index from the list that the Enum call's Description says it
        /// refreshes.
        /// </summary>
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsEnumPhysical(ref uint lpunPortsCount);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetPhysical(uint unIndex, ref uint lpunPortNo);
        /// <summary>
        /// The key is marshalled as a null-terminated UTF-16 string, and KeyStatus is passed by
        /// reference so the library can write into it.
        /// </summary>
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsApplyTextKey([MarshalAs(UnmanagedType.LPWStr)] string Key, ref FTSPSLicenseKeyStatus KeyStatus);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetApiVersion(ref FTSPSApiVersion ver);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetRequiredApiVersion(ref FTSPSApiVersion ver);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsEnumSplitPhysical(ref uint lpunPortsCount);
   	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetSplitPhysical(uint unIndex, ref uint lpunPortNo);
   	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetSplitPhysicalInfo(uint unPhysicalPortNo, ref FTSPS_SPLITPHYSICALINFO lpPortInfo);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsEnumSplitVirtual(uint PhysicalPortNo, ref uint lpunVirtualPortsCount);
   	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetSplitVirtual(uint unPhysicalPortNo, uint unIndex, ref uint lpunVirtualPortNo);
   	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetSplitVirtualInfo(uint unVirtualPortNo, ref FTSPS_SPLITVIRTUALINFO lpPortInfo);
   	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsSplit(uint unPhysicalPortNo, uint unVirtualPortNo);
   	    /// <summary>
   	    /// Takes the physical struct first and the virtual struct second, which SplitEx follows.
   	    /// FtSpsJoinEx takes its pair in the opposite order, virtual first.
   	    /// </summary>
   	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsSplitEx(ref FTSPS_SPLITPHYSICAL PhysicalPort, ref FTSPS_SPLITVIRTUAL VirtualPort);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsSetSplitPhysical(ref FTSPS_SPLITPHYSICAL PortConfig);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsRemoveSplitPhysical(uint unPortNo);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsRemoveSplitVirtual(uint unPortNo);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsEnumJoinedVirtual(ref uint lpunPortsCount);
	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetJoinedVirtual(uint unIndex, ref uint lpunPortNo);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetJoinedVirtualInfo(uint unVirtualPortNo, ref FTSPS_JOINEDVIRTUALINFO lpPortInfo);
	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsEnumJoinedPhysical(uint unVirtualPortNo, ref uint lpunPhysicalPortsCount);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetJoinedPhysical(uint unVirtualPortNo, uint unIndex, ref uint lpunPhysicalPortNo);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetJoinedPhysicalInfo(uint unPhysicalPortNo, ref FTSPS_JOINEDPHYSICALINFO lpPortInfo);
	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsJoin(uint unVirtualPortNo, uint unPhysicalPortNo);
	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsJoinEx(ref FTSPS_JOINEDVIRTUAL VirtualPort, ref FTSPS_JOINEDPHYSICAL PhysicalPort);
	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsSetJoinedVirtual(ref FTSPS_JOINEDVIRTUAL PortConfig);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsRemoveJoinedVirtual(uint unPortNo);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsRemoveJoinedPhysical(uint unPortNo);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsEnumShared(ref uint lpunPortsCount);
	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetShared(uint unIndex, ref uint lpunPortNo);
	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetSharedInfo(uint unPortNo, ref FTSPS_SHAREDINFO lpPortInfo);
	    [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsEnumSharedApp(uint unPhysicalPortNo, ref uint lpunAppCount);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsGetSharedApp(uint unPhysicalPortNo, uint unIndex, ref  FTSPS_SHAREDAPP lpSharedApp);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsShare(uint unPortNo);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsShareEx(ref FTSPS_SHARED Port);
        [DllImport(DLL_FILE, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean FtSpsRemoveShared(uint PortNo);
        #endregion

		#region "Internal functions"
		//--------------------------
        private bool ApiInit()
        {
            // Once registration has succeeded, further calls do nothing, so FtSpsApiInit is not
            // reached again while the flag stays set.
            if (!bApiInitialized)
            {
                // Wraps this instance in a COM IUnknown pointer that the library passes back with
                // every event. FNSPSEvents turns it back into the instance with
                // Marshal.GetObjectForIUnknown.
                FContext = Marshal.GetIUnknownForObject(this);
                FTSPSErrorCode ftspsEC = FtSpsApiInit(lpFnSpsEvents, FContext);
                // ftspsErrorAlreadyInitialized is accepted like ftspsErrorOk. A library that is
                // already initialized, for example by another instance in the same process, still
                // lets this instance set its flag and work normally.
                switch (ftspsEC)
                {
                    case FTSPSErrorCode.ftspsErrorOk:
                    case FTSPSErrorCode.ftspsErrorAlreadyInitialized:
                        break;
                    default:
                        // Any other code throws from CreateExceptionAndError, unless the library's
                        // last error reads ftspsErrorOk. In that case alone the false return is
                        // reached and the flag stays clear, so a later ApiInit call would try
                        // again.
                        CreateExceptionAndError(FtSpsGetLastError());
                        return false;
                 }
                // Only the two accepted codes get past the switch, so the flag is never set after
                // a rejected init.
                bApiInitialized = true;
            }
            // Returns true both for a fresh registration and when an earlier registration by this
            // instance is still in place.
            return true;
        }

        private void ApiUninit()
        {
            if (bApiInitialized)
            {
                // If unregistration fails the flag stays set. A later call, such as the one in the
                // finalizer, then retries with the same FContext.
                if (FtSpsApiUninit(FContext))
                {
                    bApiInitialized = false;
                }
            }
        }

        /// <summary>
        /// At runtime a failing FtSpsApiInit throws FTSPSException out of the constructor, so no
        /// half-initialized instance reaches the caller. The only exception is when the library's
        /// last error reads ftspsErrorOk.
        /// </summary>
        public FTSPSControl()
        {
            bApiInitialized = false;
            // Must run before ApiInit, which passes this delegate to FtSpsApiInit as the callback.
            lpFnSpsEvents = new LPFNSPSEVENTS(FNSPSEvents);
            // LicenseManager.UsageMode is Designtime while a visual designer hosts the component.
            // Only running programs register the callback, so dropping the component on a form
            // does not touch the library.
            if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
            {
                ApiInit();

            }
            else
            {
                ApiUninit();
            }
        }
        /// <summary>
        /// Unregisters the callback when the instance is collected, using the context stored at
        /// init rather than creating a new IUnknown wrapper on the finalizer thread.
        /// </summary>
        ~FTSPSControl()
        {
            ApiUninit();
        }

        /// <summary>
        /// The library calls this static entry point with an event code, an event-specific pointer
        /// and the context registered in ApiInit. Each case first checks that a handler exists, and
        /// only then reads ulValue and builds arguments.
        /// </summary>
        private static void FNSPSEvents(FTSPSEvents Event, IntPtr ulValue, IntPtr Context)
        {
            // The cast relies on Context being the pointer this class passed to FtSpsApiInit,
            // which maps back to the FTSPSControl that registered it.
            FTSPSControl ftsc = (FTSPSControl)Marshal.GetObjectForIUnknown(Context);
            // An event code without a case here falls through the switch and raises nothing.
            switch (Event)
            {
                case FTSPSEvents.ftspsEventGeneral:
                    // General, license and port-state events carry no data, so ulValue is not read
                    // for them.
                    if (ftsc.OnGeneral != null) Fire(ftsc.OnGeneral, true);
                    break;

                case FTSPSEvents.ftspsEventAppState:
                    // For app-state events ulValue points to a native FTSPS_PROGRAMSTATE. A zero
                    // pointer suppresses the event rather than raising it with empty data.
                    if (ftsc.OnAppState != null)
                        if (ulValue != IntPtr.Zero)
                        {
                            // PtrToStructure copies the native struct into a managed value, so the
                            // event argument no longer depends on the native memory once the copy
                            // is made.
                            FTSPS_PROGRAMSTATE ftspspg = (FTSPS_PROGRAMSTATE)Marshal.PtrToStructure(ulValue, typeof(FTSPS_PROGRAMSTATE));
                            FTSPSProgramState ftspsProg = new FTSPSProgramState(ref ftspspg);
                            Fire(ftsc.OnAppState, true, ftspsProg);
                        }
                    break;

                case FTSPSEvents.ftspsEventLicense:
                    if (ftsc.OnLicense != null) Fire(ftsc.OnLicense, true);
                    break;

                case FTSPSEvents.ftspsEventPortSettings:
                    // Follows the same pattern as app state. ulValue must point to an
                    // FTSPS_PORTSETTINGS, which is copied and wrapped in FTSPSPortInfo before
                    // OnPortSettings is raised, and a zero pointer raises nothing.
                    if (ftsc.OnPortSettings != null)
                        if (ulValue != IntPtr.Zero)
                        {
                            FTSPS_PORTSETTINGS ftspspcs = (FTSPS_PORTSETTINGS)Marshal.PtrToStructure(ulValue, typeof(FTSPS_PORTSETTINGS));
                            FTSPSPortInfo PortInfo = new FTSPSPortInfo(ref ftspspcs);
                            Fire(ftsc.OnPortSettings, true, PortInfo);
                        }
                    break;

                case FTSPSEvents.ftspsEventPortState:
                    if (ftsc.OnPortState != null) Fire(ftsc.OnPortState, true);
                    break;
            }
        }

        // Fires an event on all the sinks that are registered
        public static void Fire(Delegate del, bool async, params object[] args) 
        {
            // A null delegate means no handler was ever added. Returning early avoids calling
            // GetInvocationList on null.
            if (del == null) 
            {
                // No one is listening to this event, return
                return;
            }

            // Handlers are taken from the invocation list one at a time so that each can be sent
            // to its own thread. An exception from one handler leaves Fire at once, and the
            // handlers after it are not called.
            Delegate[] delegates = del.GetInvocationList();

            if (delegates == null || delegates.Length == 0)
            {
                return;
            }

            for (int i = 0; i < delegates.Length; i++) 
            {
                Delegate d = delegates[i];
                // If the target, for example a Windows Forms control, reports InvokeRequired, the
                // handler runs through target.Invoke. That blocks the calling thread, here the
                // native callback thread, until the owning thread has run it. Otherwise
                // DynamicInvoke runs the handler on the calling thread.
                ISynchronizeInvoke target = null;

                try 
                {
                    // A static handler has a null Target, which casts to null. A target that does
                    // not implement ISynchronizeInvoke throws InvalidCastException, which the
                    // catch turns into null so the handler is invoked directly.
                    target = (ISynchronizeInvoke) d.Target;
                } 
                catch 
                {
                    target = null;
                }

                // The object doesn't support "ISynchronizeInvoke" or no invoke is required... Just invoke the event
                if (target == null || !target.InvokeRequired) 
                {
                    // Prepare the arguments
                    d.DynamicInvoke(args);
                }
                else 
                {
                    // Call the method that should be executed on the form thread
                    target.Invoke(d, args);
                }
            }
        }
        #endregion

		#region "Properties"
		//--------------------------
        [Description("String containing program version number.")] public string Version
		{
			// Reads the whole info struct on each access and appends the text of each nonzero
			// element of cAppVersion in order. Zero elements are skipped rather than ending the
			// string, so elements A, 0, B give the text of A followed by B.
			get
			{
                FTSPSInfo ftsi = new FTSPSInfo();
                if(FtSpsGetInfo(ref ftsi) == true)
				{
					string sVer = "";
					//Set Version string
					for(int i = 0; i < ftsi.Version.cAppVersion.Length; i++)
					    if(ftsi.Version.cAppVersion[i] != 0) sVer += ftsi.Version.cAppVersion[i].ToString();
					return sVer;
				}
                // Reached only when FtSpsGetInfo fails. CreateExceptionAndError throws unless the
                // last error is ftspsErrorOk, so the empty string comes back only in that case.
                CreateExceptionAndError(FtSpsGetLastError());
				return "";
			}
		}
		//--------------------------

        [Description("License type.")]
        public FTSPSLicenseType LicenseType
        {
            // Returns the LicenseType field of a fresh FTSPSInfo. The ftspsLicenseDemo value below
            // is reached only after a failed call whose last error was ftspsErrorOk.
            get
            {
                FTSPSInfo ftsi = new FTSPSInfo();
                if (FtSpsGetInfo(ref ftsi) == true)
                {
                    return ftsi.LicenseType;
                }
                CreateExceptionAndError(FtSpsGetLastError());
                return FTSPSLicenseType.ftspsLicenseDemo;
            }
        }
		//--------------------------

        [Description("Number of computers that are allowed to install SPS to according to the license. If set to zero, the number of computers is unlimited.")] public uint NumberOfLicenses
		{
			// Per the Description, zero means an unlimited number of computers. The zero after a
			// failure is returned only when no exception was thrown.
			get
			{
                FTSPSInfo ftsi = new FTSPSInfo();
                if(FtSpsGetInfo(ref ftsi) == true)
				{
					return ftsi.unNumberOfLicenses;
				}
                CreateExceptionAndError(FtSpsGetLastError());
				return 0;
			}
		}
		//--------------------------

        [Description("Number of ports that are allowed to be created according to the license. If set to zero, the number of ports is unlimited.")] public uint NumberOfPorts
		{
			// Uses the same pattern as NumberOfLicenses: zero means unlimited ports per the
			// Description, and the failure fallback is also zero.
			get
			{
                FTSPSInfo ftsi = new FTSPSInfo();
                if(FtSpsGetInfo(ref ftsi) == true)
				{
					return ftsi.unNumberOfPorts;
				}
                CreateExceptionAndError(FtSpsGetLastError());
				return 0;
			}
		}
		//--------------------------

        [Description("Name of the person that is the owner of license. This string can be empty.")] public string LicensedUser
		{
			// Built like Version: zero elements are skipped rather than treated as an end marker,
			// so an unused zero tail of the fixed array adds nothing to the name.
			get
			{
                FTSPSInfo ftsi = new FTSPSInfo();
                if(FtSpsGetInfo(ref ftsi) == true)
				{
					string sLU = "";
					for(int i = 0; i < ftsi.cLicensedUser.Length; i++)
                        if (ftsi.cLicensedUser[i] != 0) sLU += ftsi.cLicensedUser[i].ToString();
					return sLU;
				}
                CreateExceptionAndError(FtSpsGetLastError());
				return "";
			}
		}
		//--------------------------

        [Description("Name of the company that is the owner of license. This string can be empty.")] public string LicensedCompany
		{
			// Uses the same skip-zero conversion over cLicensedCompany. An array with no nonzero
			// elements gives the empty string that the Description allows.
			get
			{
                FTSPSInfo ftsi = new FTSPSInfo();
                if(FtSpsGetInfo(ref ftsi) == true)
				{
					string sLC = "";
					for(int i = 0; i < ftsi.cLicensedCompany.Length; i++)
                        if (ftsi.cLicensedCompany[i] != 0) sLC += ftsi.cLicensedCompany[i].ToString();
					return sLC;
				}
                CreateExceptionAndError(FtSpsGetLastError());
				return "";
			}
		}
		//--------------------------

        [Description("String that contains date of trial expiration. Format of the date depends on system locale. If the string is empty, trial period is unlimited.")] public string ExpirationDate
		{
			// Per the Description, the empty string means an unlimited trial. It is also what the
			// failure path returns when no exception is thrown.
			get
			{
                FTSPSInfo ftsi = new FTSPSInfo();
                if(FtSpsGetInfo(ref ftsi) == true)
				{
					string sED = "";
					for(int i = 0; i < ftsi.cExpirationDate.Length; i++)
                        if (ftsi.cExpirationDate[i] != 0) sED += ftsi.cExpirationDate[i].ToString();
					return sED;
				}
                CreateExceptionAndError(FtSpsGetLastError());
				return "";
			}
		}
		//--------------------------

        [Description("String containing API version number.")] public string ApiVersion
		{
			// Unlike the info strings, this loop stops at the first zero element. For elements A,
			// B, 0, C the result is the text of A and B, and C is dropped.
			get
			{
                FTSPSApiVersion ftsa = new FTSPSApiVersion();
                if(FtSpsGetApiVersion(ref ftsa) == true)
				{
					string sApiVer = "";
					for(int i = 0; i < ftsa.cApiVersion.Length; i++)
					{
						if(ftsa.cApiVersion[i] == 0) break;
                        sApiVer += ftsa.cApiVersion[i].ToString();
					}
					return sApiVer;
				}
                CreateExceptionAndError(FtSpsGetLastError());
				return "";
			}
		}
		//--------------------------

        [Description("String containing API version number, which is required service.")] public string RequiredApiVersion
		{
			// Uses the same stop-at-first-zero conversion as ApiVersion, but fills the struct
			// through FtSpsGetRequiredApiVersion instead.
			get
			{
                FTSPSApiVersion ftsa = new FTSPSApiVersion();
                if(FtSpsGetRequiredApiVersion(ref ftsa) == true)
				{
					string sApiVer = "";
					for(int i = 0; i < ftsa.cApiVersion.Length; i++)
					{
						if(ftsa.cApiVersion[i] == 0) break;
                        sApiVer += ftsa.cApiVersion[i].ToString();
					}
					return sApiVer;
				}
                CreateExceptionAndError(FtSpsGetLastError());
				return "";
			}
		}
        #endregion

		// Internal funcions
		//------------------

		private void CreateExceptionAndError(FTSPSErrorCode EC)
		{
			// ftspsErrorOk is the only code that returns without throwing.
			if(EC == FTSPSErrorCode.ftspsErrorOk) return;//Don't check ftspsErrorOk error code.

			// sError stays null when the library returns no characters, which selects the fixed
			// fallback message below.
			string sError = null;
            // The length is in characters, and each wide character takes two bytes.
            int iALen = 250;//Max error message length
            // With 250 characters this allocates 500 bytes of unmanaged memory. It is released by
            // FreeHGlobal before either throw, so the exception paths do not hold it.
            IntPtr psBuffer = Marshal.AllocHGlobal(iALen * sizeof(char));
            // FtSpsGetErrorMessageW fills the buffer with wide characters.
            uint ulRead = FtSpsGetErrorMessageW(EC, psBuffer, (uint)iALen);

            if (ulRead > 0)
            {
                // ulRead is taken as a character count. On Windows PtrToStringAuto reads UTF-16,
                // which matches the W function, and it reads exactly that many characters without
                // looking for a terminator.
                sError = Marshal.PtrToStringAuto(psBuffer, (int)ulRead);
            }
            Marshal.FreeHGlobal(psBuffer);

			// Both branches throw FTSPSException carrying the original code EC, so past the
			// ftspsErrorOk check this method never returns normally.
			if(!string.IsNullOrEmpty(sError))
			{
				throw new FTSPSException(EC, sError);
			}
			else
			{
				throw new FTSPSException(EC, "!!!Error calling FtSpsGetErrorMessage API function!!!");
			}
		}
		// License Key Management
		//-----------------------

        public bool ApplyKey(string sKey, ref FTSPSLicenseKeyStatus KeyStatus)
        {
            // KeyStatus is passed straight to the library by ref, with no intermediate copy, so
            // the caller sees whatever the library writes into it.
            if (!FtSpsApplyTextKey(sKey, ref KeyStatus))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                // false is returned only when the failure left ftspsErrorOk as the last error. Any
                // other failure throws instead.
                return false;
            }

            return true;
        }
		// Port Management
		//----------------

		[Description("Refreshes information about physical serial ports (or third-party virtual serial ports) and returns their number.")]
		public uint EnumPhysical()
		{
            // Per its Description this call refreshes the library's list of physical ports.
            // GetPhysical then reads port numbers from that list by Index.
            uint unPC = 0;
            if (!FtSpsEnumPhysical(ref unPC))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unPC;
		}
		//-----------------------

		[Description("Retrieves information about physical serial port.")]
		public uint GetPhysical(uint Index)
		{
            // If the call fails and no exception is thrown, unPNo is returned as the library left
            // it, starting from zero.
            uint unPNo = 0;
            if (!FtSpsGetPhysical(Index, ref unPNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
            return unPNo;
        }
		//-----------------------

        [Description("Refreshes information about physical split serial ports and returns their number.")]
        public uint EnumSplitPhysical()
        {
            // Counts the split physical ports. Call it before GetSplitPhysical, whose Index
            // addresses the list this call refreshes.
            uint unPC = 0;
            if (!FtSpsEnumSplitPhysical(ref unPC))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unPC;
        }
		//-----------------------

        [Description("Retrieves the number of split physical split serial port by index.")]
        public uint GetSplitPhysical(uint Index)
        {
            // Returns zero after a failure that did not throw, so a zero port number can also mean
            // the lookup failed.
            uint unPNo = 0;
            if (!FtSpsGetSplitPhysical(Index, ref unPNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unPNo;
        }
		//-----------------------

        [Description("Retrieves information about split physical serial port.")]
        public void GetSplitPhysicalInfo(uint PhysicalPortNo, ref FTSPSSplitPhysicalInfo PortInfo)
        {
            // The native struct is filled first and copied into PortInfo only on success, so a
            // failed call leaves the caller's PortInfo unchanged.
            FTSPS_SPLITPHYSICALINFO fpsp = new FTSPS_SPLITPHYSICALINFO();
            if (!FtSpsGetSplitPhysicalInfo(PhysicalPortNo, ref fpsp))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return;
            }
			//--------------

            PortInfo.FExists = fpsp.bExists;
            PortInfo.FOpened = fpsp.bOpened;
			// The config fields are copied one by one under different member names, for example
			// unBaudRate to BaudRate and bFixedBaudRate to FixedBaudRate. A field added to these
			// structs must also be added here, in SplitEx and in SetSplitPhysical.
			PortInfo.PortConfig.BaudRate = fpsp.PortConfig.unBaudRate;
			PortInfo.PortConfig.DataBits = fpsp.PortConfig.DataBits;
			PortInfo.PortConfig.FixedBaudRate = fpsp.PortConfig.bFixedBaudRate;
			PortInfo.PortConfig.FixedFlowControl = fpsp.PortConfig.bFixedFlowControl;
			PortInfo.PortConfig.HandleBtDisappear = fpsp.PortConfig.bHandleBtDisappear;
			PortInfo.PortConfig.UsbToComTroubleShooting = fpsp.PortConfig.bUsbToComTroubleShooting;
			PortInfo.PortConfig.FixedLineControl = fpsp.PortConfig.bFixedLineControl;
			PortInfo.PortConfig.FlowControl = fpsp.PortConfig.FlowControl;
			PortInfo.PortConfig.Parity = fpsp.PortConfig.Parity;
			PortInfo.PortConfig.PortNo = fpsp.PortConfig.unPortNo;
			PortInfo.PortConfig.PrioritySignalPort = fpsp.PortConfig.unPrioritySignalPort;
			PortInfo.PortConfig.ReadAllWriteEarliest = fpsp.PortConfig.bReadAllWriteEarliest;
			PortInfo.PortConfig.StopBits = fpsp.PortConfig.StopBits;
        }
		//-----------------------

        [Description("Refreshes information about split virtual ports for specified split physical serial port and returns their number.")]
        public uint EnumSplitVirtual(uint PhysicalPortNo)
        {
            // Counts the virtual ports attached to one split physical port. GetSplitVirtual reads
            // them using the same PhysicalPortNo and an Index.
            uint unPC = 0;
            if (!FtSpsEnumSplitVirtual(PhysicalPortNo, ref unPC))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unPC;
        }
		//-----------------------

        [Description("Retrieves the number of split physical split serial port by index.")]
        public uint GetSplitVirtual(uint PhysicalPortNo, uint Index)
        {
            // Both the physical port number and the Index must match the list refreshed by
            // EnumSplitVirtual for that physical port.
            uint unPNo = 0;
            if (!FtSpsGetSplitVirtual(PhysicalPortNo, Index, ref unPNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unPNo;
        }
		//-----------------------

        [Description("Retrieves detailed information about split virtual serial port.")]
        public void GetSplitVirtualInfo(uint VirtualPortNo, ref FTSPSSplitVirtualInfo PortInfo)
        {
            // Follows the same pattern as GetSplitPhysicalInfo: PortInfo is written only after the
            // native call succeeds.
            FTSPS_SPLITVIRTUALINFO fpsv = new FTSPS_SPLITVIRTUALINFO();
            if (!FtSpsGetSplitVirtualInfo(VirtualPortNo, ref fpsv))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return;
            }

			//---------------
			PortInfo.FEnabled = fpsv.bEnabled;
			PortInfo.FOpened = fpsv.bOpened;
			PortInfo.FOverlapped = fpsv.bOverlapped;
			PortInfo.FPid = fpsv.ulPid;
			PortInfo.FRead = fpsv.bRead;
			PortInfo.FSignal = fpsv.bSignal;
			PortInfo.FWrite = fpsv.bWrite;
            // From the nested PortConfig only PortNo, Read and Write are copied. The flags set
            // above come from the top level of the native struct.
            PortInfo.FPortConfig.PortNo = fpsv.PortConfig.unPortNo;
            PortInfo.FPortConfig.Read = fpsv.PortConfig.bRead;
            PortInfo.FPortConfig.Write = fpsv.PortConfig.bWrite;
        }
		//-----------------------

        [Description("Adds new virtual serial port to split physical port.")]
        public void Split(uint PhysicalPortNo, uint VirtualPortNo)
        {
            // Passes only the two port numbers. SplitEx sends full physical and virtual settings
            // instead.
            if (!FtSpsSplit(PhysicalPortNo, VirtualPortNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Adds new virtual serial port to split physical port.")]
		public void SplitEx(ref FTSPSSplitPhysical PhysicalPort, ref FTSPSSplitVirtual VirtualPort)
		{
            // Builds fresh native structs from the managed arguments. Although both are passed by
            // ref here and to the library, nothing is copied back, so PhysicalPort and VirtualPort
            // are left unchanged.
            FTSPS_SPLITPHYSICAL fpsp = new FTSPS_SPLITPHYSICAL();
            fpsp.bFixedBaudRate = PhysicalPort.FixedBaudRate;
            fpsp.bFixedFlowControl = PhysicalPort.FixedFlowControl;
            fpsp.bHandleBtDisappear = PhysicalPort.HandleBtDisappear;
            fpsp.bUsbToComTroubleShooting = PhysicalPort.UsbToComTroubleShooting;
            fpsp.bFixedLineControl = PhysicalPort.FixedLineControl;
            fpsp.bReadAllWriteEarliest = PhysicalPort.ReadAllWriteEarliest;
            fpsp.DataBits = PhysicalPort.DataBits;
            fpsp.FlowControl = PhysicalPort.FlowControl;
            fpsp.Parity = PhysicalPort.Parity;
            fpsp.StopBits = PhysicalPort.StopBits;
            fpsp.unBaudRate = PhysicalPort.BaudRate;
            fpsp.unPortNo = PhysicalPort.PortNo;
            fpsp.unPrioritySignalPort = PhysicalPort.PrioritySignalPort;
            // Only Read, Write and PortNo are set on the virtual struct. Any fields not assigned
            // here keep the default values given by new.
            FTSPS_SPLITVIRTUAL fpsv = new FTSPS_SPLITVIRTUAL();
            fpsv.bRead = VirtualPort.Read;
            fpsv.bWrite = VirtualPort.Write;
            fpsv.unPortNo = VirtualPort.PortNo;

            if (!FtSpsSplitEx(ref fpsp, ref fpsv))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
		}
		//-----------------------

        [Description("Configure split physical serial port.")]
        public void SetSplitPhysical(ref FTSPSSplitPhysical PortConfig)
        {
            // Does the same physical-side conversion as SplitEx and sends the struct alone, so the
            // port number travels inside it as unPortNo rather than as a separate argument.
            FTSPS_SPLITPHYSICAL fpsp = new FTSPS_SPLITPHYSICAL();
            fpsp.bFixedBaudRate = PortConfig.FixedBaudRate;
            fpsp.bFixedFlowControl = PortConfig.FixedFlowControl;
            fpsp.bHandleBtDisappear = PortConfig.HandleBtDisappear;
            fpsp.bUsbToComTroubleShooting = PortConfig.UsbToComTroubleShooting;
            fpsp.bFixedLineControl = PortConfig.FixedLineControl;
            fpsp.bReadAllWriteEarliest = PortConfig.ReadAllWriteEarliest;
            fpsp.DataBits = PortConfig.DataBits;
            fpsp.FlowControl = PortConfig.FlowControl;
            fpsp.Parity = PortConfig.Parity;
            fpsp.StopBits = PortConfig.StopBits;
            fpsp.unBaudRate = PortConfig.BaudRate;
            fpsp.unPortNo = PortConfig.PortNo;
            fpsp.unPrioritySignalPort = PortConfig.PrioritySignalPort;
            if (!FtSpsSetSplitPhysical(ref fpsp))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Removes virtual serial port.")]
        public void RemoveSplitVirtual(uint PortNo)
        {
            // Removes one virtual port by number, while RemoveSplitPhysical below takes a physical
            // port number.
            if (!FtSpsRemoveSplitVirtual(PortNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Removes split physical serial port.")]
        public void RemoveSplitPhysical(uint PortNo)
        {
            if (!FtSpsRemoveSplitPhysical(PortNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Refreshes information about joined virtual serial ports and returns their number.")]
        public uint EnumJoinedVirtual()
        {
            // Counts the joined virtual ports. GetJoinedVirtual reads their numbers by Index from
            // the list this call refreshes.
            uint unPC = 0;
            if (!FtSpsEnumJoinedVirtual(ref unPC))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unPC;
        }
		//-----------------------

        [Description("Retrieves the number of virtual serial port number by index.")]
        public uint GetJoinedVirtual(uint Index)
        {
            // Returns zero after a failure that did not throw.
            uint unVNo = 0;
            if (!FtSpsGetJoinedVirtual(Index, ref unVNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unVNo;
        }
		//-----------------------

        [Description("Retrieves detailed information about joined virtual serial port.")]
        public void GetJoinedVirtualInfo(uint VirtualPortNo, ref FTSPSJoinedVirtualInfo PortInfo)
        {
            // Copies the state flags, the process id and the nested PortNo and SignalPort into
            // PortInfo, and only after a successful call.
            FTSPS_JOINEDVIRTUALINFO fjv = new FTSPS_JOINEDVIRTUALINFO();
            if (!FtSpsGetJoinedVirtualInfo(VirtualPortNo, ref fjv))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return;
            }
            //----------
            PortInfo.FEnabled = fjv.bEnabled;
            PortInfo.FOpened = fjv.bOpened;
            PortInfo.FOverlapped = fjv.bOverlapped;
            PortInfo.FPid = fjv.ulPid;
            PortInfo.FPortConfig.PortNo = fjv.PortConfig.unPortNo;
            PortInfo.FPortConfig.SignalPort = fjv.PortConfig.unSignalPort;
        }
		//-----------------------

        [Description("Refreshes information about joined physical ports for specified virtual serial port and returns their number.")]
        public uint EnumJoinedPhysical(uint VirtualPortNo)
        {
            // Counts the physical ports joined to one virtual port. GetJoinedPhysical reads them
            // using the same VirtualPortNo and an Index.
            uint unPC = 0;
            if (!FtSpsEnumJoinedPhysical(VirtualPortNo, ref unPC))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unPC;
        }
		//-----------------------

        [Description("Retrieves the number of joined physical serial port by index.")]
        public uint GetJoinedPhysical(uint VirtualPortNo, uint Index)
        {
            uint unPNo = 0;
            if (!FtSpsGetJoinedPhysical(VirtualPortNo, Index, ref unPNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unPNo;
        }
		//-----------------------

        [Description("Retrieves detailed information about physical serial port.")]
        public void GetJoinedPhysicalInfo(uint PhysicalPortNo, ref FTSPSJoinedPhysicalInfo PortInfo)
        {
            // PortInfo is written only on success. Its nested config receives PortNo, Read and
            // Write from the native PortConfig.
            FTSPS_JOINEDPHYSICALINFO fjp = new FTSPS_JOINEDPHYSICALINFO();
            if (!FtSpsGetJoinedPhysicalInfo(PhysicalPortNo, ref fjp))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return;
            }
            //----------
            PortInfo.FExists = fjp.bExists;
            PortInfo.FOpened = fjp.bOpened;
            PortInfo.FRead = fjp.bRead;
            PortInfo.FWrite = fjp.bWrite;
            PortInfo.FSignal = fjp.bSignal;
            PortInfo.FPortConfig.PortNo = fjp.PortConfig.unPortNo;
            PortInfo.FPortConfig.Read = fjp.PortConfig.bRead;
            PortInfo.FPortConfig.Write = fjp.PortConfig.bWrite;
        }
		//-----------------------

        [Description("Adds new physical serial port to virtual serial port.")]
        public void Join(uint VirtualPortNo, uint PhysicalPortNo)
        {
            // The argument order is virtual then physical, the reverse of Split, and it matches
            // FtSpsJoin.
            if (!FtSpsJoin(VirtualPortNo, PhysicalPortNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Adds new physical serial port to virtual serial port.")]
        public void JoinEx(ref FTSPSJoinedVirtual VirtualPort, ref FTSPSJoinedPhysical PhysicalPort)
        {
            // Converts both managed arguments into new native structs. FtSpsJoinEx receives the
            // virtual struct first even though the physical one is built first, and nothing is
            // copied back.
            FTSPS_JOINEDPHYSICAL fjp = new FTSPS_JOINEDPHYSICAL();
            fjp.unPortNo = PhysicalPort.PortNo;
            fjp.bRead = PhysicalPort.Read;
            fjp.bWrite = PhysicalPort.Write;
            FTSPS_JOINEDVIRTUAL fjv = new FTSPS_JOINEDVIRTUAL();
            fjv.unPortNo = VirtualPort.PortNo;
            fjv.unSignalPort = VirtualPort.SignalPort;
            
            if (!FtSpsJoinEx(ref fjv, ref fjp))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Configure joined virtual serial port.")]
        public void SetJoinedVirtual(ref FTSPSJoinedVirtual PortConfig)
        {
            // Only PortNo and SignalPort are converted, and the port number travels inside the
            // struct.
            FTSPS_JOINEDVIRTUAL fjv = new FTSPS_JOINEDVIRTUAL();
            fjv.unPortNo = PortConfig.PortNo;
            fjv.unSignalPort = PortConfig.SignalPort;
            if (!FtSpsSetJoinedVirtual(ref fjv))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Removes virtual serial port.")]
        public void RemoveJoinedVirtual(uint PortNo)
        {
            if (!FtSpsRemoveJoinedVirtual(PortNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Removes joined physical serial port.")]
        public void RemoveJoinedPhysical(uint PortNo)
        {
            if (!FtSpsRemoveJoinedPhysical(PortNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Refreshes information about shared physical serial ports and returns their number.")]
        public uint EnumShared()
        {
            // Counts the shared physical ports. GetShared reads their numbers by Index from the
            // list this call refreshes.
            uint unPC = 0;
            if (!FtSpsEnumShared(ref unPC))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unPC;
        }
		//-----------------------

        [Description("Retrieves the number of shared physical serial port by index.")]
        public uint GetShared(uint Index)
        {
            // Like GetPhysical, there is no explicit zero return here. unPNo is returned as the
            // library left it when a failure does not throw.
            uint unPNo = 0;
            if (!FtSpsGetShared(Index, ref unPNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
            return unPNo;
        }
		//-----------------------

        [Description("Retrieves detailed information about shared serial port.")]
        public void GetSharedInfo(uint PortNo, ref FTSPSSharedInfo PortInfo)
        {
            // PortInfo is written only after FtSpsGetSharedInfo succeeds.
            FTSPS_SHAREDINFO fsp = new FTSPS_SHAREDINFO();
            if (!FtSpsGetSharedInfo(PortNo, ref fsp))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return;
            }
			//-----------------------

            PortInfo.FExists = fsp.bExists;
            PortInfo.FOpened = fsp.bOpened;
            PortInfo.FEnabled = fsp.bEnabled;
			// The shared config copy includes MultipleOpenPerProcess, which the split config does
			// not have. It carries no ReadAllWriteEarliest or PrioritySignalPort.
			PortInfo.FPortConfig.BaudRate = fsp.PortConfig.unBaudRate;
			PortInfo.FPortConfig.DataBits = fsp.PortConfig.DataBits;
			PortInfo.FPortConfig.Parity = fsp.PortConfig.Parity;
			PortInfo.FPortConfig.StopBits = fsp.PortConfig.StopBits;
			PortInfo.FPortConfig.FlowControl = fsp.PortConfig.FlowControl;
			PortInfo.FPortConfig.FixedBaudRate = fsp.PortConfig.bFixedBaudRate;
			PortInfo.FPortConfig.FixedFlowControl = fsp.PortConfig.bFixedFlowControl;
			PortInfo.FPortConfig.HandleBtDisappear = fsp.PortConfig.bHandleBtDisappear;
			PortInfo.FPortConfig.MultipleOpenPerProcess = fsp.PortConfig.bMultipleOpenPerProcess;
			PortInfo.FPortConfig.UsbToComTroubleShooting = fsp.PortConfig.bUsbToComTroubleShooting;
			PortInfo.FPortConfig.FixedLineControl = fsp.PortConfig.bFixedLineControl;
			PortInfo.FPortConfig.PortNo = fsp.PortConfig.unPortNo;
        }
		//-----------------------

        [Description("Refreshes information about applications that use specified shared serial port and returns their number.")]
        public uint EnumSharedApp(uint PhysicalPortNo)
        {
            // Counts the applications that use one shared port. GetSharedApp reads them using the
            // same PhysicalPortNo and an Index.
            uint unAC = 0;
            if (!FtSpsEnumSharedApp(PhysicalPortNo, ref unAC))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return 0;
            }
            return unAC;
        }
		//-----------------------

        [Description("Retrieves application's PID for specified shared port by index.")]
        public void GetSharedApp(uint PhysicalPortNo, uint Index, ref FTSPSSharedApp SharedApp)
        {
            // SharedApp is written only on success. cAppPath goes through the skip-zero
            // conversion, so zero elements are skipped rather than ending the path.
            FTSPS_SHAREDAPP fspa = new FTSPS_SHAREDAPP();
            if (!FtSpsGetSharedApp(PhysicalPortNo, Index, ref fspa))
            {
                CreateExceptionAndError(FtSpsGetLastError());
                return;
            }
            SharedApp.Signal = fspa.bSignal;
            SharedApp.Pid = fspa.unPid;

            string sAP = "";
            for (int i = 0; i < fspa.cAppPath.Length; i++)
                if (fspa.cAppPath[i] != 0) sAP += fspa.cAppPath[i].ToString();
            SharedApp.AppPath = sAP;
        }
		//-----------------------

        [Description("Shares physical port.")]
        public void Share(uint PortNo)
        {
            if (!FtSpsShare(PortNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Shares physical port with advanced settings.")]
        public void ShareEx(FTSPSShared Port)
        {
			// Unlike the other Ex methods, Port is taken by value. Its fields are copied into a
			// new native struct, and only that struct is passed by ref.
			FTSPS_SHARED fsp = new FTSPS_SHARED();

            fsp.bFixedBaudRate = Port.FixedBaudRate;
            fsp.bFixedFlowControl = Port.FixedFlowControl;
            fsp.bHandleBtDisappear = Port.HandleBtDisappear;
            fsp.bMultipleOpenPerProcess = Port.MultipleOpenPerProcess;
            fsp.bUsbToComTroubleShooting = Port.UsbToComTroubleShooting;
            fsp.bFixedLineControl = Port.FixedLineControl;
            fsp.DataBits = Port.DataBits;
            fsp.FlowControl = Port.FlowControl;
            fsp.Parity = Port.Parity;
            fsp.StopBits = Port.StopBits;
            fsp.unBaudRate = Port.BaudRate;
            fsp.unPortNo = Port.PortNo;
            
            if (!FtSpsShareEx(ref fsp))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
		//-----------------------

        [Description("Removes sharing for shared serial port.")]
        public void RemoveShared(uint PortNo)
        {
            // Takes the same port number that Share or ShareEx was given.
            if (!FtSpsRemoveShared(PortNo))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }

        
		// Program Management
		//-------------------

        [Description("Enables/disables the program. When enabled, virtual serial port are active. When disabled, virtual serial ports are not active.")]
		public void Enable(bool Enable)
		{
            // The bool is marshalled as a Win32 BOOL. Per the Description it switches all virtual
            // ports on or off together.
            if (!FtSpsEnable(Enable))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
		}
		//--------

        [Description("Retrieves the current state of the program (whether program enabled or disabled).")]
        public bool IsEnabled()
        {
		    // bEnabled starts false and is returned as the library left it when a failure does not
		    // throw.
		    bool bEnabled = false;
            if (!FtSpsIsEnabled(ref bEnabled))
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
            return bEnabled;
        }
		//--------

        [Description("Removes all virtual serial ports and unshare all physical ports.")]
        public void RemoveAll()
        {
            // Per the Description, this removes every virtual port and unshares every physical
            // port in one native call.
            if (!FtSpsRemoveAll())
            {
                CreateExceptionAndError(FtSpsGetLastError());
            }
        }
        
        /// <summary>
        /// OnGeneral carries no data. FNSPSEvents raises it for ftspsEventGeneral, and handlers run
        /// through Fire on the callback thread unless their target requires Invoke.
        /// </summary>
        public delegate void _ONGENERAL();
        public event _ONGENERAL OnGeneral;

        /// <summary>
        /// Raised with a managed FTSPSProgramState copied from the native program-state struct. It
        /// is never raised when the native pointer is zero.
        /// </summary>
        public delegate void _ONAPPSTATE(FTSPSProgramState AppState);
        public event _ONAPPSTATE OnAppState;

        private delegate void _ONPORTSTATE();
        private event _ONPORTSTATE OnPortState;

        /// <summary>
        /// Raised with an FTSPSPortInfo built from the FTSPS_PORTSETTINGS that the event pointer
        /// refers to.
        /// </summary>
        public delegate void _ONPORTSETINGS(FTSPSPortInfo PortInfo);
        public event _ONPORTSETINGS OnPortSettings;

        /// <summary>
        /// OnLicense carries no data. FNSPSEvents raises it for ftspsEventLicense.
        /// </summary>
        public delegate void _ONLICENSE();
        public event _ONLICENSE OnLicense;
    }
    //---------------------------------------------------------
    #endregion
}
