/*
 * Every command-line argument is parsed as an integer, handed to the agent as an external error
 * code, and its raw status printed. Then the agent's version, client count and stored records are
 * fetched and shown. Each getter writes into a caller-owned local through a pointer and returns a
 * status. PrintStatus treats zero as success, so a record's fields are printed only when its read
 * succeeded.
 */
using System;
using iSCT;

// Reports each error code given on the command line to the iSCT agent, then prints what the agent holds.
// Usage: dotnet run --project examples/AgentConnectExample -- CODE...
internal static class Program
{
	private static unsafe void Main(string[] args)
	{
		foreach (string arg in args)
		{
			// int.Parse throws on a non-numeric or out-of-range argument, which ends the program
			// before any record is read. The cast does not check the value, so an undefined code
			// still reaches the agent and only the printed status shows it was refused.
			uint status = AgentConnect.isctSetExternalErrorCode((ISCT_ERROR_CODE)int.Parse(arg));
			Console.WriteLine("isctSetExternalErrorCode({0}): status {1}", arg, status);
		}

		Console.WriteLine("version: {0}", AgentConnect.isctGetVersionClr());
		Console.WriteLine("clients: {0}", AgentConnect.isctGetNumberOfClients());

		// One local serves all eight error getters, and each call overwrites it before its copy is
		// printed.
		_ISCT_ERROR_DATA error;
		// Arguments are evaluated left to right, so error is copied into PrintError only after the
		// getter has filled it.
		PrintError("isctGetLastError", AgentConnect.isctGetLastError(&error), error);
		PrintError("isctGetPreviousError", AgentConnect.isctGetPreviousError(&error), error);
		PrintError("isctGetLastNetDetectError", AgentConnect.isctGetLastNetDetectError(&error), error);
		PrintError("isctGetPreviousNetDetectError", AgentConnect.isctGetPreviousNetDetectError(&error), error);
		PrintError("isctGetLastRemoteWakeError", AgentConnect.isctGetLastRemoteWakeError(&error), error);
		PrintError("isctGetPreviousRemoteWakeError", AgentConnect.isctGetPreviousRemoteWakeError(&error), error);
		PrintError("isctGetLastPeriodicWakeError", AgentConnect.isctGetLastPeriodicWakeError(&error), error);
		PrintError("isctGetPreviousPeriodicWakeError", AgentConnect.isctGetPreviousPeriodicWakeError(&error), error);

		_ISCT_CYCLE_DATA cycle;
		// PrintCycle gets a pointer rather than a copy, so the cycle record and its text buffers
		// are read in place.
		PrintCycle("isctGetLastCycle", AgentConnect.isctGetLastCycle(&cycle), &cycle);
		PrintCycle("isctGetPreviousCycle", AgentConnect.isctGetPreviousCycle(&cycle), &cycle);

		_ISCT_CUSTOMER_REPORT_METHOD report;
		if (PrintStatus("isctGetCustomerReportMechanism", AgentConnect.isctGetCustomerReportMechanism(&report)))
		{
			// new string over a fixed char buffer reads up to the first zero char, so the text is
			// complete only if the buffer holds a terminator.
			Console.WriteLine("  method {0}, media {1}", (ISCT_CUSTOMER_REPORT_METHOD_CHOICE)report.ReportMethod, new string(report.ReportMedia));
		}

		_ISCT_NIGHTTIME_MODE night;
		if (PrintStatus("GetNighttimeMode", AgentConnect.GetNighttimeMode(&night)))
		{
			Console.WriteLine("  enabled {0}, sleep {1}, dusk {2}, dawn {3}", night.EnableState, night.SleepDuration, night.DuskMinutes, night.DawnMinutes);
		}

		_ISCT_WEEKEND_MODE weekend;
		if (PrintStatus("GetWeekendMode", AgentConnect.GetWeekendMode(&weekend)))
		{
			Console.WriteLine("  enabled {0}, days {1}, sleep {2}", weekend.EnableState, (ISCT_WEEKDAY_SELECT)weekend.DaysSelected, weekend.SleepDuration);
		}

		_ISCT_MAILSLOT_MESSAGE_DATA_SOFTWARE_UPDATE update;
		if (PrintStatus("GetSoftwareUpdateDetail", AgentConnect.GetSoftwareUpdateDetail(&update)))
		{
			Console.WriteLine("  version {0}, url {1}", new string(update.VersionString), new string(update.DownloadUrl));
		}
	}

	// Prints a call's status; true where the call read its record.
	private static bool PrintStatus(string name, uint status)
	{
		Console.WriteLine("{0}: status {1}", name, status);
		// Any nonzero status counts as failure, including the one for a record that holds no data.
		return status == 0;
	}

	private static void PrintError(string name, uint status, _ISCT_ERROR_DATA error)
	{
		if (PrintStatus(name, status))
		{
			Console.WriteLine("  code {0}, time stamp {1}", error.ErrorCode, error.ErrorTimeStamp);
		}
	}

	private static unsafe void PrintCycle(string name, uint status, _ISCT_CYCLE_DATA *pCycle)
	{
		if (PrintStatus(name, status))
		{
			Console.WriteLine("  sleep {0}, wake {1}, wake reason {2}, sleep reason {3}, battery {4}",
				pCycle->SleepTimeStamp, pCycle->WakeTimeStamp, (ISCT_WAKEUP_REASON)pCycle->WakeReason, (ISCT_SUSPEND_REASON)pCycle->SleepReason, pCycle->BatteryLevel);
			// The Guid constructor needs exactly 16 bytes, so this relies on sizeof(_GUID) being
			// 16.
			Console.WriteLine("  session {0}, wake request URI {1}, registration server {2}, keep-alive server {3}",
				new Guid(new ReadOnlySpan<byte>(&pCycle->SessionId, sizeof(_GUID))),
				new string(pCycle->WakeRequestURI), new string(pCycle->RegistrationServerName), new string(pCycle->KeepAliveServerName));
		}
	}
}
