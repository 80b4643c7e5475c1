/*
 * Immutable pairing of a signal with one double value, created for each signal on each row of
 * logged data.
 */
namespace App {
	using GARDEZO.Core.Datalogger.LoggedData;
	using GARDEZO.Core.Datalogger;
	
	public class LoggedSignalValue : ILoggedSignalValue {
		public LoggedSignalValue(IDataloggerSignal Signal, double Value) {
			this.Signal = Signal;
			this.Value = Value;
		}
		
		private IDataloggerSignal _Signal;
		public IDataloggerSignal Signal { get { return _Signal; } private set { _Signal = value; } }
		
		private double _Value;
		public double Value { get { return _Value; } private set { _Value = value; } }
	}
}
