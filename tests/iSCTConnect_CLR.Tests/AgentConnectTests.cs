/*
 * The tests write raw struct bytes into files, one file per config id, then call AgentConnect
 * getters and compare what comes back field by field. They also cover how external error codes
 * that are set land in the last, previous and per-kind error records. Further checks cover which
 * statuses the getters return for a null pointer or an absent record. The constructor empties the
 * folder before each test and Dispose removes it, so no record carries over between tests.
 * PlaceRecord and PutString build the input records.
 */
using System;
using System.IO;
using iSCT;
using Xunit;

// The jobs of iSCT.AgentConnect, called through NativeMethods into the stand-in of stubs/iSCTConnect,
// whose records lie in the folder isct-state (one class, since the tests share it).
public unsafe class AgentConnectTests : IDisposable
{
	private const string StateDir = "isct-state";

	/// <summary>
	/// xUnit builds a new instance for every test, so this runs before each one, and a folder left
	/// behind by an aborted run is cleared too.
	/// </summary>
	public AgentConnectTests()
	{
		if (Directory.Exists(StateDir))
		{
			Directory.Delete(StateDir, true);
		}
		Directory.CreateDirectory(StateDir);
	}

	public void Dispose()
	{
		Directory.Delete(StateDir, true);
	}

	private static void PlaceRecord<T>(_iSCT_CONFIG_ID nConfigID, T record) where T : unmanaged
	{
		// The file name is the decimal config id, e.g. id 3 gives isct-state/3. Its content is the
		// struct's bytes exactly as laid out in memory, which the getter reads back as the same
		// struct.
		File.WriteAllBytes(Path.Combine(StateDir, ((int)nConfigID).ToString()), new ReadOnlySpan<byte>(&record, sizeof(T)).ToArray());
	}

	private static void PutString(char *pBuffer, string text)
	{
		// Copies at most 255 chars and writes no terminator, so it relies on the record being
		// zero-initialised. Longer text makes CopyTo throw.
		text.AsSpan().CopyTo(new Span<char>(pBuffer, 255));
	}

	[Fact]
	public void ExternalErrorCodesBecomeLastAndPreviousErrors()
	{
		// Taken before the first set, so together with the later now it brackets the stamp the
		// agent records, in whole seconds.
		long before = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Assert.Equal(0u, AgentConnect.isctSetExternalErrorCode(ISCT_ERROR_CODE.PW_ERROR_OUTLOOK_NOT_RUNNING));
		Assert.Equal(0u, AgentConnect.isctSetExternalErrorCode(ISCT_ERROR_CODE.PW_ERROR_BATTERY_LOW));
		Assert.Equal(0u, AgentConnect.isctSetExternalErrorCode(ISCT_ERROR_CODE.RW_ERROR_UPGRADE_REQUIRED));

		_ISCT_ERROR_DATA error;
		// The third set, a remote-wake code, did not displace the general last error, while the
		// two earlier codes became last and previous.
		Assert.Equal(0u, AgentConnect.isctGetLastError(&error));
		Assert.Equal((int)ISCT_ERROR_CODE.PW_ERROR_BATTERY_LOW, error.ErrorCode);
		Assert.InRange(error.ErrorTimeStamp, before, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		Assert.Equal(0u, AgentConnect.isctGetPreviousError(&error));
		Assert.Equal((int)ISCT_ERROR_CODE.PW_ERROR_OUTLOOK_NOT_RUNNING, error.ErrorCode);
		// That code sits only in the remote-wake pair and has no predecessor there, and the
		// net-detect pair was never written, hence NO_MORE_DATA.
		Assert.Equal(0u, AgentConnect.isctGetLastRemoteWakeError(&error));
		Assert.Equal((int)ISCT_ERROR_CODE.RW_ERROR_UPGRADE_REQUIRED, error.ErrorCode);
		Assert.Equal((uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_NO_MORE_DATA, AgentConnect.isctGetPreviousRemoteWakeError(&error));
		Assert.Equal((uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_NO_MORE_DATA, AgentConnect.isctGetLastNetDetectError(&error));

		// an undefined code is refused and changes no record
		Assert.Equal((uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_ERROR_CODE, AgentConnect.isctSetExternalErrorCode((ISCT_ERROR_CODE)4000));
		Assert.Equal(0u, AgentConnect.isctGetLastError(&error));
		Assert.Equal((int)ISCT_ERROR_CODE.PW_ERROR_BATTERY_LOW, error.ErrorCode);
		Assert.Equal(0u, AgentConnect.isctGetPreviousError(&error));
		Assert.Equal((int)ISCT_ERROR_CODE.PW_ERROR_OUTLOOK_NOT_RUNNING, error.ErrorCode);
	}

	[Fact]
	public void EachErrorGetterReadsItsOwnRecord()
	{
		delegate*<_ISCT_ERROR_DATA*, uint>[] getters =
		{
			&AgentConnect.isctGetLastError,
			&AgentConnect.isctGetPreviousError,
			&AgentConnect.isctGetLastNetDetectError,
			&AgentConnect.isctGetPreviousNetDetectError,
			&AgentConnect.isctGetLastRemoteWakeError,
			&AgentConnect.isctGetPreviousRemoteWakeError,
			&AgentConnect.isctGetLastPeriodicWakeError,
			&AgentConnect.isctGetPreviousPeriodicWakeError
		};
		// the getters' ids are numbered 0 to 7 in this order
		for (int i = 0; i < getters.Length; i++)
		{
			// Each id gets distinct values, e.g. i = 2 stores code 1002 and stamp 1700000002, so a
			// getter reading a neighbour's file would fail.
			PlaceRecord((_iSCT_CONFIG_ID)i, new _ISCT_ERROR_DATA { ErrorTimeStamp = 1700000000 + i, ErrorCode = 1000 + i });
		}

		for (int i = 0; i < getters.Length; i++)
		{
			_ISCT_ERROR_DATA error;
			Assert.Equal(0u, getters[i](&error));
			Assert.Equal(1000 + i, error.ErrorCode);
			Assert.Equal(1700000000 + i, error.ErrorTimeStamp);
			// Even after a good read, a null pointer must be refused with INVALID_PARAMETER.
			Assert.Equal((uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_INVALID_PARAMETER, getters[i](null));
		}
	}

	[Fact]
	public void LastCycleIsReadBackAndAMissingPreviousCycleGivesNoMoreData()
	{
		Guid sessionId = Guid.NewGuid();
		// Fields left out of the initializer, such as HasNetworkConnection, are zero, and they are
		// checked to come back zero.
		_ISCT_CYCLE_DATA placed = new _ISCT_CYCLE_DATA
		{
			SleepTimeStamp = 1700000100,
			WakeTimeStamp = 1700000000,
			WakeDuration = 100,
			WakeReason = (int)ISCT_WAKEUP_REASON.WAKEUP_RTC_TIMER,
			SleepReason = (int)ISCT_SUSPEND_REASON.SUSPEND_NO_IP,
			IPConnectionSeconds = 42,
			OutlookEmailReceived = 3,
			HasInternetConnection = 1,
			PowerSource = (int)SystemPowerSource.E_ISCT_POWER_SOURCE_DC,
			OverTemperatureDetected = 1,
			BatteryLevel = 87,
			PlatformWakeSubstateOther = 5
		};
		// Writes the Guid's 16 bytes straight into the fixed _GUID field; placed is a local, so
		// its address needs no pinning.
		sessionId.TryWriteBytes(new Span<byte>(&placed.SessionId, sizeof(_GUID)));
		PutString(placed.WakeRequestURI, "https://wake.example/request");
		PutString(placed.RegistrationServerName, "register.example");
		PutString(placed.KeepAliveServerName, "keepalive.example");
		PlaceRecord(_iSCT_CONFIG_ID.ISCT_CONFIG_PW_LAST_CYCLE, placed);

		_ISCT_CYCLE_DATA cycle;
		Assert.Equal(0u, AgentConnect.isctGetLastCycle(&cycle));
		Assert.Equal(1700000100, cycle.SleepTimeStamp);
		Assert.Equal(1700000000, cycle.WakeTimeStamp);
		Assert.Equal(100, cycle.WakeDuration);
		Assert.Equal((int)ISCT_WAKEUP_REASON.WAKEUP_RTC_TIMER, cycle.WakeReason);
		Assert.Equal((int)ISCT_SUSPEND_REASON.SUSPEND_NO_IP, cycle.SleepReason);
		Assert.Equal(42, cycle.IPConnectionSeconds);
		Assert.Equal(3, cycle.OutlookEmailReceived);
		Assert.Equal(0, cycle.HasNetworkConnection);
		Assert.Equal(1, cycle.HasInternetConnection);
		Assert.Equal((int)SystemPowerSource.E_ISCT_POWER_SOURCE_DC, cycle.PowerSource);
		Assert.Equal(1, cycle.OverTemperatureDetected);
		Assert.Equal(87, cycle.BatteryLevel);
		Assert.Equal(5, cycle.PlatformWakeSubstateOther);
		Assert.Equal(sessionId, new Guid(new ReadOnlySpan<byte>(&cycle.SessionId, sizeof(_GUID))));
		Assert.Equal("https://wake.example/request", new string(cycle.WakeRequestURI));
		Assert.Equal("register.example", new string(cycle.RegistrationServerName));
		Assert.Equal("keepalive.example", new string(cycle.KeepAliveServerName));

		// Only the last-cycle file was placed, so the previous-cycle read finds no record.
		Assert.Equal((uint)ISCT_CONFIG_STATUS.ISCT_CONFIG_STATUS_NO_MORE_DATA, AgentConnect.isctGetPreviousCycle(&cycle));
	}

	[Fact]
	public void CustomerReportMechanismIsRead()
	{
		_ISCT_CUSTOMER_REPORT_METHOD placed = new _ISCT_CUSTOMER_REPORT_METHOD { ReportMethod = (int)ISCT_CUSTOMER_REPORT_METHOD_CHOICE.ISCT_CUSTOMER_REPORT_WEBSITE };
		PutString(placed.ReportMedia, "https://support.example");
		PlaceRecord(_iSCT_CONFIG_ID.ISCT_CONFIG_CUSTOMER_REPORT_MECHANISM, placed);

		_ISCT_CUSTOMER_REPORT_METHOD report;
		Assert.Equal(0u, AgentConnect.isctGetCustomerReportMechanism(&report));
		Assert.Equal((int)ISCT_CUSTOMER_REPORT_METHOD_CHOICE.ISCT_CUSTOMER_REPORT_WEBSITE, report.ReportMethod);
		Assert.Equal("https://support.example", new string(report.ReportMedia));
	}

	[Fact]
	public void NighttimeAndWeekendModesAreReadFromTheirOwnRecords()
	{
		// Distinct values in two separate files show that each getter reads its own id and the
		// right field order.
		PlaceRecord(_iSCT_CONFIG_ID.ISCT_CONFIG_NIGHTTIME_MODE, new _ISCT_NIGHTTIME_MODE { EnableState = 1, SleepDuration = 30, DuskMinutes = 1320, DawnMinutes = 360 });
		PlaceRecord(_iSCT_CONFIG_ID.ISCT_CONFIG_WEEKEND_MODE, new _ISCT_WEEKEND_MODE { EnableState = 0, DaysSelected = (int)(ISCT_WEEKDAY_SELECT.E_ISCT_WEEKDAY_SATURDAY | ISCT_WEEKDAY_SELECT.E_ISCT_WEEKDAY_SUNDAY), SleepDuration = 60 });

		_ISCT_NIGHTTIME_MODE night;
		Assert.Equal(0u, AgentConnect.GetNighttimeMode(&night));
		Assert.Equal(1, night.EnableState);
		Assert.Equal(30, night.SleepDuration);
		Assert.Equal(1320, night.DuskMinutes);
		Assert.Equal(360, night.DawnMinutes);

		_ISCT_WEEKEND_MODE weekend;
		Assert.Equal(0u, AgentConnect.GetWeekendMode(&weekend));
		Assert.Equal(0, weekend.EnableState);
		Assert.Equal((int)(ISCT_WEEKDAY_SELECT.E_ISCT_WEEKDAY_SATURDAY | ISCT_WEEKDAY_SELECT.E_ISCT_WEEKDAY_SUNDAY), weekend.DaysSelected);
		Assert.Equal(60, weekend.SleepDuration);
	}

	[Fact]
	public void SoftwareUpdateDetailIsRead()
	{
		// The new struct is all zero, so both strings end at the zero char that follows them.
		_ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE placed = new _ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE();
		PutString(placed.VersionString, "5.1.0.100");
		PutString(placed.DownloadUrl, "https://update.example/isct.exe");
		PlaceRecord(_iSCT_CONFIG_ID.ISCT_CONFIG_PW_SOFTWARE_UPDATE_DETAIL, placed);

		_ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE update;
		Assert.Equal(0u, AgentConnect.GetSoftwareUpdateDetail(&update));
		Assert.Equal("5.1.0.100", new string(update.VersionString));
		Assert.Equal("https://update.example/isct.exe", new string(update.DownloadUrl));
	}
}
