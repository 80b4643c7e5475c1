/*
 * A handle on a project container that exposes its name, version, lock state, flags, configuration
 * and storage state. Its Try methods return success as a bool and pass back the operating state
 * through out parameters; TryTransfer and TryLoad also pass back an error code. Timeout can only
 * be set, not read. Commit, Rollback and Reload act on the container, while TryGetItems and
 * TryGetAlarms fetch log entries and fault records.
 */
using System.Collections.Generic;

namespace App.SafetyConfig
{
	public interface IProjectContainer
	{
		void Wait(int timeout);

		string ContainerName { get; }
		IVersionInfo VersionInfo { get; }
		bool ContainerTransferProcessReady { get; }
		bool IsLocked { get; }
		ConditionFlags Flags { get; }
		ISafetyConfiguration Container { get; }
		DriveState Storage { get; }
		double Timeout { set; }

		void Commit(bool persist = true);
		void Rollback(bool force = false);
		bool TryRead(out OperatingState state);
		bool TryWrite(out OperatingState state);
		bool TryTransfer(ISafetyConfiguration configuration, string password, out OperatingState state, out uint errorCode, bool verify = true, bool force = false);
		bool TryLoad(ISafetyConfiguration configuration, string password, out OperatingState state, out uint errorCode);
		void Exchange(string password, byte[] data, out byte[] response, out byte[] signature);
		bool Matches(string first, string second);
		bool Compare(string first, string second);
		ProjectConfig CreateConfig();
		bool TryGetItems(out IList<LogEntry> entries);
		bool TryGetAlarms(out IList<FaultRecord> entries);
		void Reload();
	}
}
