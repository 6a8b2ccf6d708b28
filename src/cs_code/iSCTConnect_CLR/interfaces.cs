/*
 * Declares the native side of the agent interface. It holds the config IDs and the direction value
 * that choose what isctAccess returns, the sequential-layout structs that match the records the
 * native library writes, and the P/Invoke entry points. AgentConnect passes a pointer to one of
 * these structs, its sizeof and a config ID to isctAccess, which fills the struct in place.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;

namespace iSCT
{
	public enum _iSCT_CONFIG_ID
	{
		/// <summary>
		/// The IDs count up by one from 0, and the number is what crosses to native code.
		/// ISCT_CONFIG_PW_LAST_CYCLE is therefore 8, and inserting a member in the middle would
		/// shift every ID after it.
		/// </summary>
		ISCT_CONFIG_PW_LAST_ERROR = 0,
		ISCT_CONFIG_PW_PREVIOUS_ERROR,
		ISCT_CONFIG_ND_LAST_ERROR,
		ISCT_CONFIG_ND_PREVIOUS_ERROR,
		ISCT_CONFIG_RW_LAST_ERROR,
		ISCT_CONFIG_RW_PREVIOUS_ERROR,
		ISCT_CONFIG_PW_LAST_PERIODIC_WAKE_ERROR,
		ISCT_CONFIG_PW_PREVIOUS_PERIODIC_WAKE_ERROR,
		ISCT_CONFIG_PW_LAST_CYCLE,
		ISCT_CONFIG_PW_PREVIOUS_CYCLE,
		ISCT_CONFIG_CUSTOMER_REPORT_MECHANISM,
		ISCT_CONFIG_NIGHTTIME_MODE,
		ISCT_CONFIG_WEEKEND_MODE,
		ISCT_CONFIG_PW_SOFTWARE_UPDATE_DETAIL
	};

	public enum _ISCT_CONFIG_DIR
	{
		/// <summary>
		/// GET is the only direction declared, and every getter uses it.
		/// </summary>
		ISCT_CONFIG_DIR_GET = 0
	};

	/* Structs laid out as the native connect library passes them */

	[StructLayout(LayoutKind.Sequential)]
	public struct _ISCT_ERROR_DATA
	{
	  public Int64 ErrorTimeStamp;
	  public int ErrorCode;
	};

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct _GUID
	{
	  public uint Data1;
	  public ushort Data2;
	  public ushort Data3;
	  /// <summary>
	  /// Together, the four fields make the 16-byte layout of a GUID.
	  /// </summary>
	  public fixed byte Data4[8];
	};

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct _ISCT_CYCLE_DATA
	{
	  /// <summary>
	  /// Sequential layout inserts padding after runs of byte flags that precede Int32 fields.
	  /// Field order and types must therefore match the native struct exactly, or every later field
	  /// is read at the wrong offset.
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
	  public byte					HasNetworkConnection;
	  public byte					HasInternetConnection;
	  public byte					RadioStateOn;
	  public Int32					SystemPowerStateBeforeWakeup;
	  public Int32					ISCTStateBeforeSuspend;
	  public Int32					NicSelectedForRW;
	  public Int32					PowerSource;
	  public byte					RemoteWakeEnabled;
	  public byte					NetDetectEnabled;
	  public byte					PerioidicWakeEnabled;
	  public byte					OverTemperatureDetected;
	  public Int32					BatteryLevel;
	  public _GUID					SessionId;
	  /// <summary>
	  /// Each of these buffers is 256 two-byte chars, or 512 bytes.
	  /// </summary>
	  public fixed char				WakeRequestURI[256];
	  public fixed char				RegistrationServerName[256];
	  public fixed char				KeepAliveServerName[256];
	  public Int32					TimeToRegisterSession;
	  public Int32					PlatformWakeState;
	  public Int32					PlatformWakeSubstateLAN;
	  public Int32					PlatformWakeSubstateWLAN;
	  public Int32					PlatformWakeSubstateOther;
	};

	[StructLayout(LayoutKind.Sequential)]
	public struct _iSCT_OUTLOOK_UPDATE_DATA
	{
	  public uint TotalEmails;
	  public uint TotalUnreadEmails;
	  public uint EmailReceived;
	  public uint EmailSent;
	  public byte OutlookOnline;
	  public byte VPNUsed;
	};

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct _ISCT_CUSTOMER_REPORT_METHOD
	{
		public int ReportMethod;
		public fixed char ReportMedia[256];
	};

	[StructLayout(LayoutKind.Sequential)]
	public struct _ISCT_NIGHTTIME_MODE
	{
	  public byte			EnableState;
	  public int			SleepDuration;
	  public int			DuskMinutes;
	  public int			DawnMinutes;
	};

	[StructLayout(LayoutKind.Sequential)]
	public struct _ISCT_WEEKEND_MODE
	{
	  public byte			EnableState;
	  public int			DaysSelected;
	  public int			SleepDuration;
	};

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct _ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE
	{
	  public fixed char		VersionString[256];
	  public fixed char		DownloadUrl[256];
	};

	/* P/Invoke declarations of the agent's native connect library */

	internal static class NativeMethods
	{
		/// <summary>
		/// Both entry points load from the iSCTConnect library. Enum arguments and the returned
		/// status are marshaled as their underlying int values.
		/// </summary>
		[DllImport("iSCTConnect")]
		internal static extern unsafe ISCT_CONFIG_STATUS isctAccess(_iSCT_CONFIG_ID nConfigID, void *pClientData, Int32 nClientDataLength, void *pServerData, Int32 nServerDataLength, _ISCT_CONFIG_DIR nDirection);

		[DllImport("iSCTConnect")]
		internal static extern uint isctSetExternalErrorCode(int nErrorCode);
	};
}
