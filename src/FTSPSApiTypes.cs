using System;
using System.Runtime.InteropServices;
using System.Security;    
using System.Diagnostics;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Text;

namespace SelroLix.SPS
{
	/// <summary>
	/// Sequential layout gives two 4-byte fields, 8 bytes in all. A port number of zero marks the
	/// entry as disabled, so valid port numbers start at 1.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	[Description("Contains configuration for joined virtual serial port.")]
	internal struct FTSPS_JOINEDVIRTUAL
	{
		/// <summary>
		/// Port number. Zero value means that this port is disabled.
		/// </summary>
		public uint unPortNo;

		/// <summary>
		/// Signal port (physical!)
		/// </summary>
		public uint unSignalPort;
	}//end FTSPS_JOINEDVIRTUAL
	
	/// <summary>
	/// bool marshals as a 4-byte BOOL, so this struct is 12 bytes. A port number of zero marks it
	/// as disabled.
	/// </summary>
	[Description("Contains configuration for joined physical serial port.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_JOINEDPHYSICAL
	{
		/// <summary>
		/// Port number. Zero value means that this port is disabled.
		/// </summary>
		public uint unPortNo;

		/// <summary>
		/// Read from port.
		/// </summary>
		public bool bRead;

		/// <summary>
		/// Write to port. Not available for signal port.
		/// </summary>
		public bool bWrite;
	}//end FTSPS_JOINEDPHYSICAL
	
	/// <summary>
	/// The nested configuration is inlined first (8 bytes), then BOOL, BOOL, uint and BOOL at 4
	/// bytes each, 24 bytes in all. Field order must match the native struct.
	/// </summary>
	[Description("Contains the current state of split physical serial port.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_JOINEDVIRTUALINFO
	{
		/// <summary>
		/// Virtual port configuration.
		/// </summary>
		public FTSPS_JOINEDVIRTUAL PortConfig;

		/// <summary>
		/// Is port currently enabled? (for example, physical port can be disabled due to license key limitations).
		/// </summary>
		public bool bEnabled;

		/// <summary>
		/// Is port currently opened? (by anyone).
		/// </summary>
		public bool bOpened;

		/// <summary>
		/// Process identifier (PID) which has opened port.
		/// </summary>
		public uint ulPid;

		/// <summary>
		/// Is port overlapped?
		/// </summary>
		public bool bOverlapped;
	}//end FTSPS_JOINEDVIRTUALINFO

	/// <summary>
	/// The 12-byte nested configuration is followed by five 4-byte BOOLs, 32 bytes in all. The
	/// top-level bRead and bWrite are separate fields from those inside PortConfig, and both pairs
	/// are marshalled.
	/// </summary>
	[Description("Contains the current state of joined physical serial port.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_JOINEDPHYSICALINFO
	{
		/// <summary>
		/// Joined physical port configuration.
		/// </summary>
		public FTSPS_JOINEDPHYSICAL PortConfig;

		/// <summary>
		/// Is port physically exists?
		/// </summary>
		public bool bExists;

		/// <summary>
		/// Read from port.
		/// </summary>
		public bool bRead;

		/// <summary>
		/// Write to port.
		/// </summary>
		public bool bWrite;

		/// <summary>
		/// Is port marked as signal port
		/// </summary>
		public bool bSignal;
		
		/// <summary>
		/// Is port currently opened? (by anyone).
		/// </summary>
		public bool bOpened;
	}//end FTSPS_JOINEDPHYSICALINFO

	/// <summary>
	/// Each bool here marshals as a 4-byte Win32 BOOL, and each enum is backed by uint, so every
	/// one of the 13 fields takes 4 bytes, 52 in total. The native struct must keep this exact
	/// field order. Inserting a field anywhere, or changing a bool to a 1-byte type, misaligns
	/// everything after it.
	/// </summary>
	[Description("Contains configuration for split physical serial port.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_SPLITPHYSICAL
	{
		/// <summary>
		/// Port number. Zero value means that this port is disabled.
		/// </summary>
		public uint unPortNo;

		/// <summary>
		/// Is ReadAll+WriteEarliest policy selected? If selected, priority read ports will be ignored. 
		/// </summary>
		public bool bReadAllWriteEarliest;

		/// <summary>
		/// Priority signal data port.
		/// </summary>
		public uint unPrioritySignalPort;

		/// <summary>
		/// If true, baud rate will be fixed for this port.
		/// </summary>
		public bool bFixedBaudRate;

		/// <summary>
		/// Baud rate.
		/// </summary>
		public uint unBaudRate;

		/// <summary>
		/// If true, line control will be fixed for this port.
		/// </summary>
		public bool bFixedLineControl;

		/// <summary>
		/// Data bits.
		/// </summary>
		public FTSPSDataBits DataBits;

		/// <summary>
		/// Parity.
		/// </summary>
		public FTSPSParity Parity;

		/// <summary>
		/// Stop bits.
		/// </summary>
		public FTSPSStopBits StopBits;

		/// <summary>
		/// If true, flow control will be fixed for this port.
		/// </summary>
		public bool bFixedFlowControl;

		/// <summary>
		/// Flow control.
		/// </summary>
		public FTSPSFlowControl FlowControl;

		/// <summary>
		/// When phidget service is on, calling SetupComm function for port returns FALSE.  Internal variable tp. 
		/// </summary>
		public bool bHandleBtDisappear;

		/// <summary>
		/// Turns on - handling USB disconnection for RS232 ports. 
		/// </summary>
		public bool bUsbToComTroubleShooting;
	}//end FTSPS_SPLITPHYSICAL

	/// <summary>
	/// The existence and open flags come before the nested configuration here, the reverse of the
	/// joined and split virtual info structs. The order must follow the native declaration, giving
	/// 4 + 4 + 52 = 60 bytes.
	/// </summary>
	[Description("Contains the current state of split physical serial port.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_SPLITPHYSICALINFO
	{
		/// <summary>
		/// Is port physically exists?
		/// </summary>
		public bool bExists;

		/// <summary>
		/// Is port currently opened? (by anyone).
		/// </summary>
		public bool bOpened;

		/// <summary>
		/// Split physical port configuration.
		/// </summary>
		public FTSPS_SPLITPHYSICAL PortConfig;
	}//end FTSPS_SPLITPHYSICALINFO

	/// <summary>
	/// This has the same 12-byte shape as the joined physical configuration, and a port number of
	/// zero again means disabled.
	/// </summary>
	[Description("Contains configuration for split virtual serial port.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_SPLITVIRTUAL
	{
		/// <summary>
		/// Port number. Zero value means that this port is disabled.
		/// </summary>
		public uint unPortNo;

		/// <summary>
		/// Read from port.
		/// </summary>
		public bool bRead;

		/// <summary>
		/// Write to port.
		/// </summary>
		public bool bWrite;
	}//end FTSPS_SPLITVIRTUAL

	/// <summary>
	/// This carries the nested 12-byte configuration, then six BOOL flags and the PID, 40 bytes in
	/// all. The bRead and bWrite flags reflect the current state, while the copies inside
	/// PortConfig hold the configured values, so the two pairs can differ.
	/// </summary>
	[Description("Contains configuration for split virtual serial port.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_SPLITVIRTUALINFO
	{
		/// <summary>
		/// Virtual port configuration.
		/// </summary>
		public FTSPS_SPLITVIRTUAL PortConfig;

		/// <summary>
		/// Is port currently enabled? (for example, virtual port can be disabled due to license key limitations).
		/// </summary>
		public bool bEnabled;

		/// <summary>
		/// Read from port.
		/// </summary>
		public bool bRead;

		/// <summary>
		/// Write to port.
		/// </summary>
		public bool bWrite;

		/// <summary>
		/// Return DCD, DSR, CTS and RING values to caller in DCB structure of GetCommState function?
		/// </summary>
		public bool bSignal;

		/// <summary>
		/// Is port currently opened? (by anyone).
		/// </summary>
		public bool bOpened;

		/// <summary>
		/// Process identifier (PID) which has opened port. Possible PID values: DRIVERS_PID (4), SPLIT_WHOLE_INTERCEPTED_PID (0xFFFFFFFF)
		/// </summary>
		public uint ulPid;

		/// <summary>
		/// Is port overlapped?
		/// </summary>
		public bool bOverlapped;
	}//end FTSPS_SPLITVIRTUALINFO

	/// <summary>
	/// Three 4-byte fields make 12 bytes. PortType is marshalled as its uint value, so values
	/// outside the declared enum pass through unchecked.
	/// </summary>
	[Description("Contains the port settings.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_PORTSETTINGS
	{
		/// <summary>
		/// Physical port number.
		/// </summary>
		public uint unPhysicalPortNo;

		/// <summary>
		/// Virtual port number.
		/// </summary>
		public uint unVirtualPortNo;

		/// <summary>
		/// Port type.
		/// </summary>
		public FTSPSPortType PortType;
	}//end FTSPS_PORTSETTINGS

	/// <summary>
	/// These two BOOL flags take 4 bytes each, 8 bytes in all.
	/// </summary>
	[Description("Contains the program state.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_PROGRAMSTATE
	{
		/// <summary>
		/// Is busses and devices enabled?
		/// </summary>
		public bool bEnabled;

		/// <summary>
		/// Is limit for current licensed number of ports exceeding?
		/// </summary>
		public bool bLicenseExceeding;
	}//end FTSPS_PROGRAMSTATE


	/// <summary>
	/// These are twelve 4-byte fields (uints, BOOL-marshalled bools and uint enums), 48 bytes in
	/// all. The field order resembles the split physical configuration but is not identical, since
	/// bMultipleOpenPerProcess sits between the two trailing flags. The two structs therefore
	/// cannot be copied field by field in order.
	/// </summary>
	[Description("Contains configuration for shared serial port.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_SHARED
	{
		/// <summary>
		/// Port number. Zero value means that this port is disabled.
		/// </summary>
		public uint unPortNo;

		/// <summary>
		/// If true, baud rate will be fixed for this port.
		/// </summary>		
		public bool bFixedBaudRate;

		/// <summary>
		/// Baud rate.
		/// </summary>
		public uint unBaudRate;

		/// <summary>
		/// If true, line control will be fixed for this port.
		/// </summary>
		public bool bFixedLineControl;

		/// <summary>
		/// Data bits.
		/// </summary>
		public FTSPSDataBits DataBits;

		/// <summary>
		/// Parity.
		/// </summary>
		public FTSPSParity Parity;

		/// <summary>
		/// Stop bits.
		/// </summary>
		public FTSPSStopBits  StopBits;

		/// <summary>
		/// If true, flow control will be fixed for this port.
		/// </summary>
		public bool bFixedFlowControl;

		/// <summary>
		/// Flow control.
		/// </summary>
		public FTSPSFlowControl FlowControl;

		/// <summary>
		/// When phidget service is on, calling SetupComm function for port returns FALSE.  Internal variable tp. 
		/// </summary>
		public bool bHandleBtDisappear;

		/// <summary>
		/// If true, shared driver allows to open an already opened port (in the current process).
		/// </summary>
		public bool bMultipleOpenPerProcess;

		/// <summary>
		/// Turns on - handling USB disconnection for RS232 ports. 
		/// </summary>
		public bool bUsbToComTroubleShooting;
	}//end FTSPS_SHARED

	/// <summary>
	/// Three BOOL flags precede the inlined 48-byte configuration, 60 bytes in all, and the order
	/// must match the native struct.
	/// </summary>
	[Description("Contains configuration for shared serial port.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_SHAREDINFO
	{
		/// <summary>
		/// Is port physically exists?
		/// </summary>
		public bool bExists;

		/// <summary>
		/// Is port currently opened? (by anyone).
		/// </summary>
		public bool bOpened;

		/// <summary>
		/// Is port enabled?
		/// </summary>
		public bool bEnabled;

		/// <summary>
		/// Configuration for shared serial port.
		/// </summary>
		public FTSPS_SHARED PortConfig;
	}//end FTSPS_SHAREDINFO

	/// <summary>
	/// Field order and types must match the native layout exactly, because Sequential layout
	/// marshals fields in declaration order. With CharSet.Ansi, cAppPath is copied inline as 255
	/// single-byte characters, not 510 bytes. With the default packing that gives 4 + 4 + 255 = 263
	/// bytes, rounded up to 264. The path is only as long as the native side fills it, so trailing
	/// characters past the terminator should be ignored when turning it into a string.
	/// </summary>
	[Description("Contains configuration for opened shared port.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPS_SHAREDAPP
	{
		/// <summary>
		/// Outgoing signals available?
		/// </summary>
		public bool bSignal;

		/// <summary>
		/// Process ID.
		/// </summary>
		public uint unPid;

		/// <summary>
		/// Process path.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public char[] cAppPath;
	}//end FTSPS_SHAREDAPP

	/// <summary>
	/// Sequential layout means the native struct must list the same fields in the same order. The
	/// nested Version block is inlined: 16 bytes of numbers plus 32 characters, 48 bytes in all.
	/// The three text buffers are inline Ansi byte arrays of 255, 255 and 64 characters. The total
	/// comes to 48 + 4 + 8 + 574 = 634 bytes, padded to 636 under the default packing. Resizing any
	/// SizeConst shifts every later field.
	/// </summary>
	[Description("Contains information about program version and license type.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPSInfo
	{
		/// <summary>
		/// Version information.
		/// </summary>
		public FTSPSVersionInfo Version;

		/// <summary>
		/// License type.
		/// </summary>
		public FTSPSLicenseType LicenseType;

		/// <summary>
		/// Number of licensed users.
		/// </summary>
		public uint unNumberOfLicenses;

		/// <summary>
		/// Number of licensed ports.
		/// </summary>
		public uint unNumberOfPorts;

		/// <summary>
		/// Licensed user name.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public char[] cLicensedUser;

		/// <summary>
		/// Licensed user compamy.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public char[] cLicensedCompany;

		/// <summary>
		/// Expiration date for trial, upgrade period (not for full version).
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public char[] cExpirationDate;
	}//end FTSPSInfo

	/// <summary>
	/// The four version numbers come first as 4-byte values, followed by 32 inline Ansi characters,
	/// so the struct takes 48 bytes. Reordering fields or changing the 32 changes the size of every
	/// struct that embeds this one.
	/// </summary>
	[Description("Extended program version information.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPSVersionInfo
	{
		/// <summary>
		/// Service version.
		/// </summary>
		public UInt32 lServiceVersion;
		
		/// <summary>
		/// Service version - added for compatibility with old versions of the program.
		/// </summary>
		public UInt32 lBusVersion;
		
		/// <summary>
		/// Service version - added for compatibility with old versions of the program.
		/// </summary>
		public UInt32 lFuncVersion;
		
		/// <summary>
		/// Configuration utility version.
		/// </summary>
		public UInt32 lAppVersion;
		
		/// <summary>
		/// Configuration utility version.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]		
		public char[] cAppVersion;
	}//end FTSPSVersionInfo

	/// <summary>
	/// This is 4 bytes of numeric version followed by 32 inline Ansi characters, 36 bytes in all.
	/// The string form is read from the character array, which may contain trailing characters
	/// after the terminator.
	/// </summary>
	[Description("Api version information.")]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct FTSPSApiVersion
	{
		/// <summary>
		/// Api version information.
		/// </summary>
		public UInt32 lApiVersion;
		
		/// <summary>
		/// Api version - string representation.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]		
		public char[] cApiVersion;
	}//end FTSPSApiVersion

	/// <summary>
    /// Api functions return codes.
    /// </summary>    
	[Description("FTSPSErrorCode")]
    public enum FTSPSErrorCode : uint
	{
		/// <summary>
		/// Ok.
		/// </summary>
		[Description("OK")]
		ftspsErrorOk = 0,

		/// <summary>
		/// The API cannot connect to the service. 
		/// </summary>
		[Description("Service is not available. It seems it has not been started successfully or been stopped.")]
		ftspsErrorServiceUnavailable = 1,

		/// <summary>
		/// Internal service error.
		/// </summary>
		[Description("Internal service error.")]
		ftspsErrorServiceInternalError = 2,

		/// <summary>
		/// Internal API error.
		/// </summary>
		[Description("Internal API error.")]
		ftspsErrorApiInternalError = 3,

		/// <summary>
		/// Invalid parameter. A parameter vialoates its limits.
		/// </summary>
		[Description("Invalid parameter.")]
		ftspsErrorInvalidParameter = 4,

		/// <summary>
		/// The API is already initialized.
		/// </summary>
		[Description("API is already initialized.")]
		ftspsErrorAlreadyInitialized = 5,

		/// <summary>
		/// Trial period is expired. Program is disabled now.
		/// </summary>
		[Description("Trial period is expired. Program is disabled now.")]
		ftspsErrorTrialExpired = 100,

		/// <summary>
		/// The number of registered ports is equal to the maximum number of ports allowed by the current license.
		/// </summary>
		[Description("Current license key allows to add specified number of virtual ports only.")]
		ftspsErrorLicenseQuotaExceeded = 101,

		/// <summary>
		/// Since version 3.4 this event can be also returned from another machine on the network 
		/// (warning comes from the network driver located on another machine with SPS inaccurate configuration or with the trial component).
		/// </summary>
		[Description("Program has detected excess of allowed number of licenses in the network. Program is disabled now.")]
		ftspsErrorPortLimitExceeded = 102,

		/// <summary>
		/// There are no more items with the specified index.
		/// </summary>
		[Description("There is no object (possible reason: index is too high).")]
		ftspsErrorNoMoreItems = 200,

		/// <summary>
		/// This port (or ports pair) already exists.
		/// </summary>
		[Description("This port (or ports pair) is already exists.")]
		ftspsErrorPortAlreadyExists = 201,
		
		/// <summary>
		/// There is no such port (or ports pair).
		/// </summary>
		[Description("There is no such port (or ports pair).")]
		ftspsErrorNoSuchPort = 202,

		/// <summary>
		/// Api version incompatible with service.
		/// </summary>
		[Description("Api version incompatible with service.")]
		ftspsErrorIncompatibleApiVersion = 203
	};


	/// <summary>
    /// License types.
    /// </summary>    
	[Description("FTSPSLicenseType")]
    public enum FTSPSLicenseType
    {
		/// <summary>
		/// Demo license.
		/// </summary>
		[Description("Demo license.")]
		ftspsLicenseDemo = 0,
		
		/// <summary>
		/// Full license.
		/// </summary>
		[Description("Full license.")]
		ftspsLicenseFull = 1,
		
		/// <summary>
		/// OEM license.
		/// </summary>
		[Description("OEM license.")]
		ftspsLicenseOem = 2,
		
		/// <summary>
		/// Site license.
		/// </summary>
		[Description("Site license.")]
		ftspsLicenseSite = 3,
		
		/// <summary>
		/// Monthly license.
		/// </summary>
		[Description("Monthly license.")]
		ftspsLicenseMonthly = 4
	};

	/// <summary>
	/// Data bits.
    /// </summary>    	
	[Description("FTSPSDataBits")]
	public enum FTSPSDataBits : uint
	{
		/// <summary>
		/// Data bits 5.
		/// </summary>
		ftspsDataBits5 = 5,
		
		/// <summary>
		/// Data bits 6.
		/// </summary>
		ftspsDataBits6  = 6,
		
		/// <summary>
		/// Data bits 7.
		/// </summary>
		ftspsDataBits7  = 7,

		/// <summary>
		/// Data bits 8.
		/// </summary>
		ftspsDataBits8  = 8
	};

	/// <summary>
    /// Parity types.
    /// </summary>    	
	[Description("FTSPSParity")]
    public enum FTSPSParity : uint
    {
		/// <summary>
		/// Parity none.
		/// </summary>
		ftspsParityNone = 0,
		
		/// <summary>
		/// Parity odd.
		/// </summary>
		ftspsParityOdd = 1,
		
		/// <summary>
		/// Parity even.
		/// </summary>
		ftspsParityEven = 2,
		
		/// <summary>
		/// Parity mark.
		/// </summary>
		ftspsParityMark = 3,
		
		/// <summary>
		/// Parity space.
		/// </summary>
		ftspsParitySpace = 4
	};

	/// <summary>
    /// Stop bits.
    /// </summary>    	
	[Description("FTSPSStopBits")]
    public enum FTSPSStopBits : uint
	{
		/// <summary>
		/// Stop bit one.
		/// </summary>
		ftspsStopBitsOne = 0,
		
		/// <summary>
		/// Stop bit one and one halt.
		/// </summary>
		ftspsStopBitsOne5 = 1,
		
		/// <summary>
		/// Stop bit two.
		/// </summary>
		ftspsStopBitsTwo = 2
	};

	/// <summary>
    /// Flow control options.
    /// </summary>    	
	[Description("FTSPSFlowControl")]
    public enum FTSPSFlowControl : uint
	{
		/// <summary>
		/// Flow control hardware. Options: RTS, DTR.
		/// </summary>
		ftspsFlowHardware = 0,
		
		/// <summary>
		/// Flow control XOn/XOff.
		/// </summary>
		ftspsFlowXonXoff = 1,
		
		/// <summary>
		/// Flow not specified.
		/// </summary>
		ftspsFlowNone = 2
    };

	/// <summary>
    /// Port types.
    /// </summary>    	
	[Description("FTSPSPortType")]
    public enum FTSPSPortType : uint
    {
		/// <summary>
		/// Physical port (real serial hardware).
		/// </summary>
		ftspsPortTypePhysical = 0,

		/// <summary>
		/// Serial ports pair 
		/// </summary>
		ftspsPortTypeJoined = 1,

		/// <summary>
		/// Serial port splitter.
		/// </summary>
		ftspsPortTypeSplitter = 2,

		/// <summary>
		/// Shared serial port.
		/// </summary>
		ftspsPortTypeShared = 3
	};

	/// <summary>
	/// Api callback events.
	/// </summary>
	[Description("Callback events")]
	public enum FTSPSEvents : uint
	{
		/// <summary>
		/// General callback.
		/// </summary>
		ftspsEventGeneral = 0,

		/// <summary>
		/// Program state (started, stopped).
		/// </summary>
		ftspsEventAppState = 1,

		/// <summary>
		/// Port has been opened or closed (by anyone) or changed an exists state.
		/// </summary>
		ftspsEventPortState = 2,

		/// <summary>
		/// Split(physical), joined, shared port settings changed (net update from another pc - SPS network feature).
		/// </summary>
		ftspsEventPortSettings = 3,

		/// <summary>
		/// Serial numbers amount exceeds license (all virtual ports are disabled).
		/// </summary>
		ftspsEventLicense = 4
	};

	/// <summary>
    /// Contains information about license key status.
    /// </summary>    		
	[Description("FTSPSLicenseKeyStatus")]
    public enum FTSPSLicenseKeyStatus : uint
	{
		/// <summary>
		/// Correct license key.
		/// </summary>
		ftspsLicenseKeyOk = 0,

		/// <summary>
		/// License key is blocked.
		/// </summary>
		ftspsLicenseKeyBlocked = 1,

		/// <summary>
		/// License key is expired.
		/// </summary>
		ftspsLicenseKeyExpired = 2,

		/// <summary>
		/// The upgrade period for the current license key has expired, and the key can be used for the current version only.
		/// </summary>
		ftspsLicenseKeyUpgradePeriodExpired = 3,

		/// <summary>
		/// The license key is invalid.
		/// </summary>
		ftspsLicenseKeyInvalid = 4,

		/// <summary>
		/// Version of the license key is invalid.
		/// </summary>
		ftspsLicenseKeyInvalidVersion = 5
	};
}
