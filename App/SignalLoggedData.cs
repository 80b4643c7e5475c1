/*
 * Turns a binary table stream into a list of time samples, one per table row, each holding a value
 * for the trigger and for every configured signal. Parsing happens in the constructor, which also
 * keeps the raw bytes in InNativeFormat.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace App {
	using GARDEZO.Core.Common.Logger;
	using GARDEZO.Core.Datalogger.LoggedData;
	using GARDEZO.Core.Datalogger.Trigger;
	using GARDEZO.Core.Datalogger;
	using GARDEZO.Core.Platform.Data.DataTable;
	using GARDEZO.Core.Platform.Data.Collection;
	
	public class SignalLoggedData : IDataloggerSignalLoggedData {
		public SignalLoggedData(Stream Data, IList<IDataloggerSignal> Signals, IDataloggerTrigger Trigger, ILogger Logger) {
			_Signals = Signals;
			_Trigger = Trigger;
			_Logger = Logger;
			LoggedTimes = ParseStream(Data);
		}
		
		readonly private IList<IDataloggerSignal> _Signals;
		readonly private IDataloggerTrigger _Trigger;
		readonly private ILogger _Logger;
		
		const int TimeStampColumn = 0;
		protected string TriggerLabel { get { return "Time stamps"; } }
		
		private IList<ILoggedTime> _LoggedTimes;
		public IList<ILoggedTime> LoggedTimes { get { return _LoggedTimes; } private set { _LoggedTimes = value; } }
		
		/// <summary>
		/// Any exception is logged and yields null, so LoggedTimes is null after a failed parse;
		/// InNativeFormat may already be set if the failure came while reading rows. The stream is
		/// disposed in every case, so the caller must not reuse it.
		/// </summary>
		IList<ILoggedTime> ParseStream(Stream Data) {
			try {
				BinaryTableFile DataStreamParser = new BinaryTableFile(Data);
				InNativeFormat = DataStreamParser.AsBinary;
				
				return
					ReadLoggedTimes(DataStreamParser);
			}
			catch (Exception Ex) {
				_Logger.ErrorWithFormat("An exception error occurred: '{0}'.", Ex.ToString());
			}
			finally {
				Data.Dispose();
			}
			return null;
		}
		
		IList<ILoggedTime> ReadLoggedTimes(IDataTable Data) {
			List<ILoggedTime> LoggedTimes = new List<ILoggedTime>();
			
			foreach (IDataTableRow CurrentRow in Data.Rows) {
				long TimeStamp = Convert.ToInt64(CurrentRow[TimeStampColumn]);
				
				List<IDataloggerSignal> Signals = new List<IDataloggerSignal>();
				// The trigger's value comes first in each sample, and it is included only when the
				// trigger has a reference.
				if (_Trigger != null && _Trigger.Reference != null) {
					Signals.Add(_Trigger);
				}
				Signals.AddRange(_Signals);
				
				List<ILoggedSignalValue> Values = new List<ILoggedSignalValue>();
				foreach (IDataloggerSignal CurrentSignal in Signals) {
					double Value = 0.0;
					if (CurrentSignal is IDataloggerTrigger) {
						// Trigger columns are prefixed with the trigger label, so a trigger named
						// Speed is read from column "Time stamps.Speed"; other signals use their
						// plain name.
						Value = Convert.ToDouble((CurrentRow)[String.Format("{0}.{1}", TriggerLabel, CurrentSignal.Name)]);
					}
					else {
						Value = Convert.ToDouble(CurrentRow[CurrentSignal.Name]);
					}
					Values.Add(new LoggedSignalValue(CurrentSignal, Value));
				}
				LoggedTimes.Add(new LoggedTimeSample(TimeStamp, Values));
			}
			return LoggedTimes;
		}
		
		private byte[] _InNativeFormat;
		public byte[] InNativeFormat { get { return _InNativeFormat; } private set { _InNativeFormat = value; } }
	}
}
