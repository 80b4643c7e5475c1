/*
 * Wraps a datalogger status object so it can be passed where signal values are expected.
 */
namespace App {
	using GARDEZO.Core.Datalogger.Status;
	
	public class StatusSnapshot : IDataloggerSignalValues {
		public StatusSnapshot(IDataloggerStatus Status) {
			this.Status = Status;
		}
		
		private IDataloggerStatus _Status;
		public IDataloggerStatus Status { get { return _Status; } private set { _Status = value; } }
	}
}
