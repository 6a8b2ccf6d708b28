/*
 * Exposes the iSCT agent's status and settings to managed callers: error codes, state and reason
 * enums, and managed classes that mirror the native records. AgentConnect's public getters each
 * take a caller-owned pointer to a native struct and pass it, with a config ID, the struct's
 * sizeof and the GET direction, to NativeMethods.isctAccess, which fills it in place; the native
 * status comes back cast to uint. Most getters refuse a null pointer before calling native code.
 * The private Copy and Convert helpers move data between those native structs and the managed
 * classes, turning byte flags into bools and fixed char buffers into strings.
 */
using System;

#pragma warning disable 1591

//ENUMS

public enum ISCT_ERROR_CODE
{
	/// <summary>
	/// Codes fall into three blocks of a thousand: 1000-1999, 2000-2999 and 3000-3999. Each block
	/// ends with a *_LAST_ERROR_CODE member at its top value, so integer division finds a code's
	/// block: 2003 / 1000 = 2, the ND block.
	/// </summary>
	PW_ERROR_PERIODIC_WAKE_NOT_ENABLED		= 1000,
	PW_ERROR_OUTLOOK_SYNC_ERROR				= 1001,
	PW_ERROR_OUTLOOK_NOT_SUPPORTED			= 1002,
	PW_ERROR_VPN_SESSION_EXPIRED			= 1003,
	PW_ERROR_OUTLOOK_CONNECTION_FAILED		= 1004,
	PW_ERROR_MISSING_MODULES				= 1005,
	PW_ERROR_ISCT_ACPI_DRIVER_MISSING		= 1006,
	PW_ERROR_CREATE_WAKE_DURATION_TIMER		= 1007,
	PW_ERROR_CREATE_IP_TIMER				= 1008,
	PW_ERROR_CREATE_SLEEP_DURATION_TIMER	= 1009,
	PW_ERROR_FAILED_CREATE_EVENT			= 1010,
	PW_ERROR_BAD_HANDLES_IN_MAIN_SM			= 1011,
	PW_ERROR_UNRECOGNIZED_EVENT_IN_MAIN_SM	= 1012,
	PW_ERROR_UNABLE_TO_SUSPEND				= 1013,
	/// <summary>
	/// The member is split over two lines but is a single entry with the value 1014.
	/// </summary>
	PW_ERROR_UNABLE_TO_CREATE_ASYNC_INIT_THREAD
											= 1014,
	PW_ERROR_NWH_DLL_MISSING				= 1015,
	PW_ERROR_NWH_DLL_IS_WRONG				= 1016,
	PW_ERROR_OUTLOOK_NOT_RUNNING			= 1017,
	PW_ERROR_NO_NETWORK_CONNECTION			= 1018,
	PW_ERROR_OVER_TEMPERATURE_DETECTED		= 1019,
	PW_ERROR_BATTERY_LOW					= 1020,
	PW_ERROR_HIBERNATE_TIMER_TOO_SHORT		= 1021,
	PW_ERROR_LAST_ERROR_CODE				= 1999,


	ND_ERROR_INTIALIZATION_FAILED			= 2000,
	ND_ERROR_ENABLING_ND_FAILED				= 2001,
	ND_ERROR_INIT_NOT_FINISHED_INTIME		= 2002,
	ND_ERROR_NOT_CAPABLE					= 2003,
	ND_ERROR_WLAN_API_DLL_MISSING			= 2004,
	ND_ERROR_LAST_ERROR_CODE				= 2999,


	RW_ERROR_INITIALIZATION_FAILED			= 3000,
	RW_ERROR_UPGRADE_REQUIRED				= 3001,
	RW_ERROR_CERTIFICATE_FAILED				= 3002,
	RW_ERROR_DRIVER_UPGRADE_REQUIRED		= 3003,
	RW_ERROR_LAST_ERROR_CODE				= 3999
};

namespace iSCT
{

	public enum ISCT_CONFIG_STATUS 
	{
		/// <summary>
		/// Members after OK count up by one from 0, so ISCT_CONFIG_STATUS_INVALID_PARAMETER is 2.
		/// The getters in AgentConnect return these values cast to uint, so callers compare results
		/// against uint casts of this enum.
		/// </summary>
		ISCT_CONFIG_STATUS_OK = 0,
		ISCT_CONFIG_STATUS_FAILED,
		ISCT_CONFIG_STATUS_INVALID_PARAMETER,
		ISCT_CONFIG_STATUS_UNABLE_TO_OPEN_PIPE,
		ISCT_CONFIG_STATUS_PIPE_BUSY,
		ISCT_CONFIG_STATUS_UNABLE_TO_SET_STATE,
		ISCT_CONFIG_STATUS_PIPE_BROKEN,
		ISCT_CONFIG_STATUS_TIMEOUT,
		ISCT_CONFIG_STATUS_INVALID_ID,
		ISCT_CONFIG_STATUS_INVALID_DATA,
		ISCT_CONFIG_STATUS_OUT_OF_MEMORY,
		ISCT_CONFIG_STATUS_UNABLE_TO_UPDATE_REGISTRY,
		ISCT_CONFIG_STATUS_INVALID_ERROR_CODE,
		ISCT_CONFIG_STATUS_NO_MORE_DATA,
		ISCT_CONFIG_STATUS_INVALID
	};
	
	public enum ISCT_CUSTOMER_REPORT_METHOD_CHOICE
	{ 
		ISCT_CUSTOMER_REPORT_NOT_AVAILABLE,
		ISCT_CUSTOMER_REPORT_EMAIL,
		ISCT_CUSTOMER_REPORT_WEBSITE,
		ISCT_CUSTOMER_REPORT_PHONE,
		ISCT_CUSTOMER_REPORT_INVALID
	};
	
	public enum ISCT_WEEKDAY_SELECT
	{
		E_ISCT_WEEKDAY_NOT_SELECTED = 0,
		/// <summary>
		/// Each day is its own bit, so a selection is an OR of days: Saturday | Sunday = 64 | 1 =
		/// 65. The value 0 means no day is selected, and 0x8000 lies outside the seven day bits.
		/// </summary>
		E_ISCT_WEEKDAY_SUNDAY = 1,		/* 1 << sunday(0) */
		E_ISCT_WEEKDAY_MONDAY = 2,		/* 1 << monday(1) */
		E_ISCT_WEEKDAY_TUESDAY = 4,		/* 1 << tuesday(2) */ 
		E_ISCT_WEEKDAY_WENDNESDAY = 8,		/* 1 << wednesday(3) */
		E_ISCT_WEEKDAY_THURSDAY = 16,  		/* 1 << thursday(4) */
		E_ISCT_WEEKDAY_FRIDAY = 32,		/* 1 << friday(5) */
		E_ISCT_WEEKDAY_SATURDAY = 64,		/* 1 << saturday(6) */
		E_ISCT_WEEKDAY_INVALID = 0x8000,	/* Invalid data  */
	
	};
	
	public enum ISCT_STATES
	{
		/// <summary>
		/// These are plain sequential values from 0 to 4, not bits, so test them with equality
		/// rather than a mask.
		/// </summary>
		STATE_S0             =  0x0000,
		STATE_S0_ISCT        =  0x0001,
		STATE_S0_RW          =  0x0002,
		STATE_S3             =  0x0003,
		STATE_S0_UNKNOWN	 =  0x0004
	};
	
	public enum ISCT_BROADCAST_ENUM
	{
		/// <summary>
		/// These are distinct codes from 0 to 5 and are not meant to be combined.
		/// </summary>
		ISCT_INITIALIZED		 =	0x00000000,
		ISCT_ENTER_S0_ISCT_STATE = 	0x00000001,
		ISCT_ENTER_S0_RW_STATE	 =	0x00000002,
		ISCT_ENTER_S0_STATE		 =	0x00000003,
		ISCT_SUSPENDING			 =	0x00000004,
		ISCT_SERVICE_STOPPING	 =	0x00000005
	};
	
	public enum SystemPowerSource
	{
		E_ISCT_POWER_SOURCE_AC = 0,
		E_ISCT_POWER_SOURCE_DC = 1
	};
	
	/* BITMAP */
	public enum IsvAppLaunchCondition
	{
		/// <summary>
		/// Conditions combine as bits: AC | DAILY = 2 | 8 = 10. NONE is 0, and ERROR (0x8000) sits
		/// far above the highest condition bit, which is 64.
		/// </summary>
		E_ISCT_ISV_APP_LAUNCH_CONDITION_NONE = 0,
		E_ISCT_ISV_APP_LAUNCH_CONDITION_ANY = 1,
		E_ISCT_ISV_APP_LAUNCH_CONDITION_AC = 2,
		E_ISCT_ISV_APP_LAUNCH_CONDITION_DC = 4,
		E_ISCT_ISV_APP_LAUNCH_CONDITION_DAILY = 8,
		E_ISCT_ISV_APP_LAUNCH_CONDITION_WEEKLY = 16,
		E_ISCT_ISV_APP_LAUNCH_CONDITION_MONTHLY = 32,
		E_ISCT_ISV_APP_LAUNCH_CONDITION_QUARTERLY = 64,
		E_ISCT_ISV_APP_LAUNCH_CONDITION_ERROR = 0x8000
	};
	
	/* BITMAP */
	public enum RemoteWakeNicSelection
	{
		/// <summary>
		/// INVALID is 15, which has all four low bits set, so it also carries the LAN (1) and WLAN
		/// (2) bits. Check for 15 by equality before testing single bits with a mask.
		/// </summary>
		E_ISCT_RW_NIC_SELECT_NONE = 0,
		E_ISCT_RW_NIC_SELECT_LAN = 1,
		E_ISCT_RW_NIC_SELECT_WLAN = 2,
		E_ISCT_RW_NIC_SELECT_INVALID = 15,
	};
	
	/* BITMAP */
	public enum FeatureAvailability
	{    
		/// <summary>
		/// The feature bits are 1, 2 and 4, so PW | RW = 5. ERROR uses bit 128, well apart from
		/// them.
		/// </summary>
		E_ISCT_FEATURE_AVAILABLE_NONE    = 0,
		E_ISCT_FEATURE_AVAILABLE_PW      = 1,
		E_ISCT_FEATURE_AVAILABLE_ND      = 2,
		E_ISCT_FEATURE_AVAILABLE_RW      = 4,
		E_ISCT_FEATURE_AVAILABLE_ERROR   = 128
	};
	
	/* BITMAP */
	public enum FeatureCapability
	{
		/// <summary>
		/// Uses the same bit numbering as FeatureAvailability, so values of the two enums can be
		/// compared bit by bit.
		/// </summary>
		E_ISCT_FEATURE_CAPABLE_NONE      = 0,
		E_ISCT_FEATURE_CAPABLE_PW        = 1,
		E_ISCT_FEATURE_CAPABLE_ND        = 2,
		E_ISCT_FEATURE_CAPABLE_RW        = 4,
		E_ISCT_FEATURE_CAPABLE_ERROR     = 128
	};
	
	public enum ISCT_SUSPEND_REASON
	{
		/// <summary>
		/// These are sequential codes from 0 to 9 with UNKNOWN last, not bit flags.
		/// </summary>
		SUSPEND_USER             =  0x0000,
		SUSPEND_NO_IP            =  0x0001,
		SUSPEND_WHITELIST        =  0x0002,
		SUSPEND_MAX_WAKE_DURATION_TIMEOUT = 0x0003,
    	SUSPEND_NWH = 0x0004,
    	SUSPEND_RW = 0x0005,
    	SUSPEND_ISV = 0x0006,
    	SUSPEND_THERMAL = 0x0007,
    	SUSPEND_BATTERY = 0x0008,
    	SUSPEND_UNKNOWN = 0x0009
	};
	
	public enum ISCT_WAKEUP_REASON
	{
		/// <summary>
		/// These are sequential codes from 0 to 9 with UNKNOWN last. LAN and WLAN remote wakes get
		/// separate codes.
		/// </summary>
		WAKEUP_USER             =  0x0000,
		WAKEUP_RTC_TIMER        =  0x0001,
		WAKEUP_EXT_RTC_TIMER    =  0x0002,
		WAKEUP_BIOS_TIMER       =  0x0003,
		WAKEUP_NETDETECT        =  0x0004,
		WAKEUP_REMOTEWAKE_LAN			 = 0x0005,
		WAKEUP_REMOTEWAKE_WLAN			 = 0x0006,
  		WAKEUP_REMOTEWAKE_HOUSEKEEPING	 = 0x0007,
   		WAKEUP_REMOTEWAKE_DHCP_EXPIRED	 = 0x0008,
    	WAKEUP_UNKNOWN = 0x0009
	};
	
	/* Classes for managed code */
	
	public class ISCT_OUTLOOK_UPDATE_DATA_CLR
	{
	  /// <summary>
	  /// This is the managed input to CopyManagedToUnmanagedOutlookData. Its two bools become 0/1
	  /// bytes in _iSCT_OUTLOOK_UPDATE_DATA.
	  /// </summary>
	  public uint TotalEmails; 
	  public uint TotalUnreadEmails;
	  public uint EmailReceived;
	  public uint EmailSent;
	  public bool OutlookOnline;
	  public bool VPNUsed;
	};
	
	public class ISCT_ERROR_DATA_CLR
	{
	  public Int64 ErrorTimeStamp;         // The last error time stamp.
	  /// <summary>
	  /// CopyUnmanagedToManagedErrorData fills this from _ISCT_ERROR_DATA and stores the raw native
	  /// int unchanged.
	  /// </summary>
	  public int ErrorCode;
	};
	
	public class ISCT_CYCLE_DATA_CLR
	{
	  /// <summary>
	  /// This is the managed mirror of _ISCT_CYCLE_DATA, filled by CopyUnmanagedToManagedCycleData.
	  /// Native byte flags arrive here as bools, with any nonzero byte read as true. The native
	  /// GUID parts arrive as a Guid, and the fixed char buffers as strings.
	  /// </summary>
	  public Int64					SleepTimeStamp;
	  public Int64					WakeTimeStamp;
	  public Int32					WakeDuration;
	  public Int32					WakeReason;
	  public Int32					SleepReason;
	  public Int32					IPConnectionSeconds;
	  public Int32					OutlookEmailReceived;
	  public Int32					OutlookEmailSent;
	  public Int32					POP3PacketReceived;
	  public Int32					IMAPPacketReceived;
	  public Int32					MediaTrafficDetected;
	  public bool					HasNetworkConnection;
	  public bool					HasInternetConnection;
	  public bool					RadioStateOn;
	  public Int32					SystemPowerStateBeforeWakeup;
	  public Int32                      ISCTStateBeforeSuspend;
	  public Int32					NicSelectedForRW;
	  public Int32					PowerSource;
	  public bool					RemoteWakeEnabled;
	  public bool					NetDetectEnabled;
	  public bool					PerioidicWakeEnabled;
	  public bool					OverTemperatureDetected;
	  public Int32					BatteryLevel;
	  public Guid					SessionId;
	  public string					WakeRequestURI;
	  public string					RegistrationServerName;
	  public string					KeepAliveServerName;
	  public Int32					TimeToRegisterSession;
	  public Int32					PlatformWakeState;
	  public Int32					PlatformWakeSubstateLAN;
	  public Int32					PlatformWakeSubstateWLAN;
	  public Int32					PlatformWakeSubstateOther;
	
	  /// <summary>
	  /// This field has no counterpart in _ISCT_CYCLE_DATA and is not set by the cycle copy. It
	  /// therefore keeps whatever the object already held, which is 0 for a new instance.
	  /// </summary>
	  public Int32	KARate;
	};
	
	public class ISCT_CUSTOMER_REPORT_METHOD_CLR
	{
		/// <summary>
		/// This is cast straight from the native int with no range check. A number above 4 stays as
		/// an unnamed enum value.
		/// </summary>
		public ISCT_CUSTOMER_REPORT_METHOD_CHOICE ReportMethod;
		public string ReportMedia;
	};
	
	public class ISCT_WEEKEND_MODE_CLR
	{
	  public bool			EnableState;
	  /// <summary>
	  /// Holds an OR of ISCT_WEEKDAY_SELECT bits, such as 65 for Saturday and Sunday.
	  /// </summary>
	  public ISCT_WEEKDAY_SELECT	DaysSelected;
	  public uint			SleepDuration;
	};
	
	public class ISCT_NIGHTTIME_MODE_CLR
	{
	  public bool			EnableState;
	  /// <summary>
	  /// The three uint fields are plain ints on the native side. The Convert helpers cast between
	  /// the two types without checks.
	  /// </summary>
	  public uint			SleepDuration;
	  public uint			DuskMinutes;
	  public uint			DawnMinutes;
	};
	
	public class ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE_CLR
	{
	  /// <summary>
	  /// Both strings correspond to the 256-char buffers of
	  /// _ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE.
	  /// </summary>
	  public string			VersionString;
	  public string			DownloadUrl;
	};
}

namespace iSCT
{

	/// <summary>
	/// A static-only gateway: the private constructor prevents instances, and every public member
	/// is static.
	/// </summary>
	public class AgentConnect
	{
		private static unsafe void *m_hPipe = null;
	    /// <summary>
	    /// Starts at zero; isctGetNumberOfClients returns it as is.
	    /// </summary>
	    private static uint m_dwNumClients = 0;

		private AgentConnect()
		{
		}

		public static uint isctGetNumberOfClients()
		{
			return m_dwNumClients;
		}
		
		/// <summary>
		/// Returns a literal built into this wrapper rather than anything queried from the native
		/// library.
		/// </summary>
		public static string isctGetVersionClr()
		{
			return "5.0.10.2936";
		}
		
		public static uint isctSetExternalErrorCode(ISCT_ERROR_CODE nErrorCode)
		{
			// The enum is passed as its int value, so PW_ERROR_BATTERY_LOW goes across as 1020.
			// The native uint result is returned unchanged.
			return NativeMethods.isctSetExternalErrorCode((int)nErrorCode);
		}
		
		/// <summary>
		/// Takes the managed object first and the native struct second. It copies only when both
		/// are non-null; otherwise it does nothing and the object keeps its old values.
		/// </summary>
		private static unsafe void CopyUnmanagedToManagedErrorData(ISCT_ERROR_DATA_CLR pErrorDataClr, _ISCT_ERROR_DATA * pErrorData)
		{
		  if ((pErrorDataClr != null) && (pErrorData != null))
		  {
		    pErrorDataClr.ErrorTimeStamp = pErrorData->ErrorTimeStamp;
		    pErrorDataClr.ErrorCode = pErrorData->ErrorCode;
		  }
		}
	
		/// <summary>
		/// All error getters follow this pattern. The caller owns the _ISCT_ERROR_DATA buffer, no
		/// client data is sent (null with length 0), and the native side writes the record into the
		/// buffer. A null buffer never reaches native code and yields 2, INVALID_PARAMETER.
		/// </summary>
		public static unsafe uint isctGetLastError(_ISCT_ERROR_DATA * pErrorData)
		{
			if (pErrorData != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_PW_LAST_ERROR, null, 0, pErrorData, sizeof(_ISCT_ERROR_DATA), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
	
		public static unsafe uint isctGetPreviousError(_ISCT_ERROR_DATA * pErrorData)
		{
			if (pErrorData != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_PW_PREVIOUS_ERROR, null, 0, pErrorData, sizeof(_ISCT_ERROR_DATA), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
	
		/// <summary>
		/// The getters from here on repeat the same pattern. They differ only in the config ID,
		/// which picks the latest or the earlier record for ND, RW or periodic-wake errors.
		/// </summary>
		public static unsafe uint isctGetLastNetDetectError(_ISCT_ERROR_DATA * pErrorData)
		{
			if (pErrorData != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_ND_LAST_ERROR, null, 0, pErrorData, sizeof(_ISCT_ERROR_DATA), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
	
		public static unsafe uint isctGetPreviousNetDetectError(_ISCT_ERROR_DATA * pErrorData)
		{
			if (pErrorData != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_ND_PREVIOUS_ERROR, null, 0, pErrorData, sizeof(_ISCT_ERROR_DATA), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
	
		public static unsafe uint isctGetLastRemoteWakeError(_ISCT_ERROR_DATA * pErrorData)
		{
			if (pErrorData != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_RW_LAST_ERROR, null, 0, pErrorData, sizeof(_ISCT_ERROR_DATA), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
	
		public static unsafe uint isctGetPreviousRemoteWakeError(_ISCT_ERROR_DATA * pErrorData)
		{
			if (pErrorData != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_RW_PREVIOUS_ERROR, null, 0, pErrorData, sizeof(_ISCT_ERROR_DATA), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
	
		public static unsafe uint isctGetLastPeriodicWakeError(_ISCT_ERROR_DATA * pErrorData)
		{
			if (pErrorData != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_PW_LAST_PERIODIC_WAKE_ERROR, null, 0, pErrorData, sizeof(_ISCT_ERROR_DATA), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
	
		public static unsafe uint isctGetPreviousPeriodicWakeError(_ISCT_ERROR_DATA * pErrorData)
		{
			if (pErrorData != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_PW_PREVIOUS_PERIODIC_WAKE_ERROR, null, 0, pErrorData, sizeof(_ISCT_ERROR_DATA), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
		
		/// <summary>
		/// Byte flags become bools through != 0, so a stored 2 also reads as true. Every native
		/// field is copied, and does nothing if either argument is null.
		/// </summary>
		private static unsafe void CopyUnmanagedToManagedCycleData(ISCT_CYCLE_DATA_CLR pCycleDataClr, _ISCT_CYCLE_DATA * pCycleData)
		{
		  if ((pCycleDataClr != null) && (pCycleData != null))
		  {
		    pCycleDataClr.SleepTimeStamp = pCycleData->SleepTimeStamp;
		    pCycleDataClr.WakeTimeStamp = pCycleData->WakeTimeStamp;
		    pCycleDataClr.WakeDuration = pCycleData->WakeDuration;
		    pCycleDataClr.WakeReason = pCycleData->WakeReason;
		    pCycleDataClr.SleepReason = pCycleData->SleepReason;
		    pCycleDataClr.OutlookEmailReceived = pCycleData->OutlookEmailReceived;
		    pCycleDataClr.OutlookEmailSent = pCycleData->OutlookEmailSent;
		    pCycleDataClr.POP3PacketReceived = pCycleData->POP3PacketReceived;
		    pCycleDataClr.IMAPPacketReceived = pCycleData->IMAPPacketReceived;
		    pCycleDataClr.MediaTrafficDetected = pCycleData->MediaTrafficDetected;
		    pCycleDataClr.HasNetworkConnection = pCycleData->HasNetworkConnection != 0;
		    pCycleDataClr.HasInternetConnection = pCycleData->HasInternetConnection != 0;
		    pCycleDataClr.RadioStateOn = pCycleData->RadioStateOn != 0;
		    pCycleDataClr.SystemPowerStateBeforeWakeup = pCycleData->SystemPowerStateBeforeWakeup;
		    pCycleDataClr.ISCTStateBeforeSuspend = pCycleData->ISCTStateBeforeSuspend;
		    pCycleDataClr.NicSelectedForRW = pCycleData->NicSelectedForRW;
		    pCycleDataClr.PowerSource = pCycleData->PowerSource;
		    pCycleDataClr.RemoteWakeEnabled = pCycleData->RemoteWakeEnabled != 0;
		    pCycleDataClr.NetDetectEnabled = pCycleData->NetDetectEnabled != 0;
		    pCycleDataClr.PerioidicWakeEnabled = pCycleData->PerioidicWakeEnabled != 0;
		    pCycleDataClr.OverTemperatureDetected = pCycleData->OverTemperatureDetected != 0;
		    pCycleDataClr.BatteryLevel = pCycleData->BatteryLevel;
		    // Rebuilds the Guid from Data1, Data2, Data3 and the eight Data4 bytes, so it carries
		    // the same value as the native GUID.
		    pCycleDataClr.SessionId = new Guid(pCycleData->SessionId.Data1, pCycleData->SessionId.Data2, pCycleData->SessionId.Data3,
		        pCycleData->SessionId.Data4[0], pCycleData->SessionId.Data4[1], pCycleData->SessionId.Data4[2], pCycleData->SessionId.Data4[3],
		        pCycleData->SessionId.Data4[4], pCycleData->SessionId.Data4[5], pCycleData->SessionId.Data4[6], pCycleData->SessionId.Data4[7]);
		    // new string(char*) reads the fixed 256-char buffer up to its first '\0' character. A
		    // buffer that starts with '\0' gives an empty string.
		    pCycleDataClr.WakeRequestURI = new string(pCycleData->WakeRequestURI);
		    pCycleDataClr.RegistrationServerName = new string(pCycleData->RegistrationServerName);
		    pCycleDataClr.KeepAliveServerName = new string(pCycleData->KeepAliveServerName);
		    pCycleDataClr.TimeToRegisterSession = pCycleData->TimeToRegisterSession;
		    pCycleDataClr.PlatformWakeState = pCycleData->PlatformWakeState;
			pCycleDataClr.PlatformWakeSubstateLAN = pCycleData->PlatformWakeSubstateLAN;
			pCycleDataClr.PlatformWakeSubstateWLAN = pCycleData->PlatformWakeSubstateWLAN;
			pCycleDataClr.PlatformWakeSubstateOther = pCycleData->PlatformWakeSubstateOther;
			pCycleDataClr.IPConnectionSeconds = pCycleData->IPConnectionSeconds;
		  }
		}
	
		/// <summary>
		/// The whole record is written into the caller's buffer in native form. That includes three
		/// string buffers of 512 bytes each, because the chars are two bytes wide.
		/// </summary>
		public static unsafe uint isctGetLastCycle(_ISCT_CYCLE_DATA * pCycleData)
		{
			if (pCycleData != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_PW_LAST_CYCLE, null, 0, pCycleData, sizeof(_ISCT_CYCLE_DATA), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
	
		public static unsafe uint isctGetPreviousCycle(_ISCT_CYCLE_DATA * pCycleData)
		{
			if (pCycleData != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_PW_PREVIOUS_CYCLE, null, 0, pCycleData, sizeof(_ISCT_CYCLE_DATA), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
	
		/// <summary>
		/// Unlike the other Copy helpers, this one copies from managed to native. The bools become
		/// bytes of 1 or 0, and nothing happens when either argument is null.
		/// </summary>
		private static unsafe void CopyManagedToUnmanagedOutlookData(ISCT_OUTLOOK_UPDATE_DATA_CLR pOutlookClr, _iSCT_OUTLOOK_UPDATE_DATA * pOutlookData)
		{
		  if ((pOutlookClr != null) && (pOutlookData != null))
		  {
		    pOutlookData->TotalUnreadEmails = pOutlookClr.TotalUnreadEmails;
		    pOutlookData->TotalEmails = pOutlookClr.TotalEmails;
		    pOutlookData->EmailReceived = pOutlookClr.EmailReceived;
		    pOutlookData->EmailSent = pOutlookClr.EmailSent;
		    pOutlookData->OutlookOnline = (byte)(pOutlookClr.OutlookOnline ? 1 : 0);
		    pOutlookData->VPNUsed = (byte)(pOutlookClr.VPNUsed ? 1 : 0);
		  }
		}
	
		/// <summary>
		/// Only the native pointer is checked, so the managed object must not be null when this is
		/// called.
		/// </summary>
		private static unsafe void CopyUnmanagedToManagedCustomerReportMethodData(ISCT_CUSTOMER_REPORT_METHOD_CLR pCustomerReportMethodClr, _ISCT_CUSTOMER_REPORT_METHOD * pCustomerReportMethod)
		{
		  if(pCustomerReportMethod != null)
		  {
		    pCustomerReportMethodClr.ReportMethod = (ISCT_CUSTOMER_REPORT_METHOD_CHOICE)pCustomerReportMethod->ReportMethod;
		    pCustomerReportMethodClr.ReportMedia = new string(pCustomerReportMethod->ReportMedia);
		  }
		}
	
		/// <summary>
		/// Has the same shape as the error getters, but the buffer receives the report method as an
		/// int and its media text as 256 chars.
		/// </summary>
		public static unsafe uint isctGetCustomerReportMechanism(_ISCT_CUSTOMER_REPORT_METHOD *  pBugReportMethod)
		{
			if (pBugReportMethod != null)
			{
				return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_CUSTOMER_REPORT_MECHANISM, null, 0, pBugReportMethod, sizeof(_ISCT_CUSTOMER_REPORT_METHOD), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
			}
			return (uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER;
		}
	
		/// <summary>
		/// Takes the native struct first, the reverse of the Copy helpers. The int-to-uint casts
		/// keep the bits, so a native -1 reads as 4294967295.
		/// </summary>
		private static unsafe void ConvertUnmanagedNightModeToManaged(_ISCT_NIGHTTIME_MODE *pNightModeNative, ISCT_NIGHTTIME_MODE_CLR pNightModeClr)
		{
		  if((pNightModeNative != null) && (pNightModeClr != null))
		  {
		    pNightModeClr.EnableState = pNightModeNative->EnableState != 0;
		    pNightModeClr.SleepDuration = (uint)pNightModeNative->SleepDuration;
		    pNightModeClr.DawnMinutes = (uint)pNightModeNative->DawnMinutes;
		    pNightModeClr.DuskMinutes = (uint)pNightModeNative->DuskMinutes;
		  }
		}
	
		private static unsafe void ConvertUnmanagedWeekendModeToManaged(_ISCT_WEEKEND_MODE *pWeekendModeNative, ISCT_WEEKEND_MODE_CLR pWeekendModeClr)
		{
		  if((pWeekendModeNative != null) && (pWeekendModeClr != null))
		  {
		    pWeekendModeClr.EnableState = pWeekendModeNative->EnableState != 0;
		    // The int is cast to the enum unchanged, so combined days such as 65 survive the
		    // conversion.
		    pWeekendModeClr.DaysSelected = (ISCT_WEEKDAY_SELECT)pWeekendModeNative->DaysSelected;
		    pWeekendModeClr.SleepDuration = (uint)pWeekendModeNative->SleepDuration;
		  }
		}
	
		/// <summary>
		/// Converts managed to native. Casting uint to int keeps the bits, so values above
		/// int.MaxValue arrive negative: 3000000000 becomes -1294967296.
		/// </summary>
		private static unsafe void ConvertManagedNightModeToUnmanaged(ISCT_NIGHTTIME_MODE_CLR pNightModeClr, _ISCT_NIGHTTIME_MODE *pNightModeNative)
		{
		  if((pNightModeNative != null) && (pNightModeClr != null))
		  {
		    pNightModeNative->EnableState = (byte)(pNightModeClr.EnableState ? 1 : 0);
		    pNightModeNative->SleepDuration = (int)pNightModeClr.SleepDuration;
		    pNightModeNative->DawnMinutes = (int)pNightModeClr.DawnMinutes;
		    pNightModeNative->DuskMinutes = (int)pNightModeClr.DuskMinutes;
		  }
		}
	
		private static unsafe void ConvertManagedWeekendModeToUnmanaged(ISCT_WEEKEND_MODE_CLR pWeekendModeClr, _ISCT_WEEKEND_MODE *pWeekendModeNative)
		{
		  if((pWeekendModeNative != null) && (pWeekendModeClr != null))
		  {
		    pWeekendModeNative->EnableState = (byte)(pWeekendModeClr.EnableState ? 1 : 0);
		    pWeekendModeNative->DaysSelected = (int)pWeekendModeClr.DaysSelected;
		    pWeekendModeNative->SleepDuration = (int)pWeekendModeClr.SleepDuration;
		  }
		}
	
		/// <summary>
		/// Unlike the getters above, this getter and the next two do not test for null. The pointer
		/// goes straight to isctAccess, so the caller must pass a buffer at least as large as the
		/// struct.
		/// </summary>
		public static unsafe uint GetNighttimeMode(_ISCT_NIGHTTIME_MODE *pNighttimeMode)
		{
			return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_NIGHTTIME_MODE, null, 0, pNighttimeMode, sizeof(_ISCT_NIGHTTIME_MODE), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
		}
	
		public static unsafe uint GetWeekendMode(_ISCT_WEEKEND_MODE *pWeekendMode)
		{
			return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_WEEKEND_MODE, null, 0, pWeekendMode, sizeof(_ISCT_WEEKEND_MODE), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
		}
	
		/// <summary>
		/// sizeof here is 1024 bytes: two fixed buffers of 256 two-byte chars.
		/// </summary>
		public static unsafe uint GetSoftwareUpdateDetail(_ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE *pSoftwareUpdateDetail)
		{
			return (uint)NativeMethods.isctAccess(_iSCT_CONFIG_ID.ISCT_CONFIG_PW_SOFTWARE_UPDATE_DETAIL, null, 0, pSoftwareUpdateDetail, sizeof(_ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE), _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
		}

		/// <summary>
		/// Private GET wrappers that keep the ISCT_CONFIG_STATUS type instead of casting to uint.
		/// This overload also sends client data; the three-argument one sends none.
		/// </summary>
		private static unsafe ISCT_CONFIG_STATUS isctGet(_iSCT_CONFIG_ID nConfigID, void *pClientData, Int32 nClientDataLength, void *pServerData, Int32 nServerDataLength)
		{
			return NativeMethods.isctAccess(nConfigID, pClientData, nClientDataLength, pServerData, nServerDataLength, _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
		}
	
		private static unsafe ISCT_CONFIG_STATUS isctGet(_iSCT_CONFIG_ID nConfigID, void *pServerData, Int32 nDataLength)
		{
			return NativeMethods.isctAccess(nConfigID, null, 0, pServerData, nDataLength, _ISCT_CONFIG_DIR.ISCT_CONFIG_DIR_GET);
		}
	};
}
