/*
 * Decodes a packed 16-bit datalogger status word into a main state, two trigger states, two buffer
 * states and an error flag, or builds the same view from known values, then prints them in
 * ToString.
 */
using System;

namespace App {
	using GARDEZO.Core.Datalogger;
	using GARDEZO.Core.Datalogger.Status;
	
	public class LoggerStatus : IDataloggerStatus {
		/// <summary>
		/// Bit layout: bit 0 is the main state, bits 1-2 and 3-4 are the trigger states of buffers
		/// 1 and 2, bits 5-6 and 7-8 are the buffer states, and bit 15 is the error flag; other
		/// bits are ignored. Example: 0x8023 gives main 1, buffer 1 trigger 1, buffer 2 trigger 0,
		/// buffer 1 state 1, buffer 2 state 0, and error true.
		/// </summary>
		public LoggerStatus(ushort Status) {
			_MainDataLoggerState = (MainState)(Status & 1);
			_Buffer1TriggerState = (TriggerState)((Status & 6) >> 1);
			_Buffer2TriggerState = (TriggerState)((Status & 24) >> 3);
			_Buffer1State = (BufferState)((Status & 96) >> 5);
			_Buffer2State = (BufferState)((Status & 384) >> 7);
			if ((Status & 0x8000) != 0) {
				Error = true;
				return;
			}
			Error = false;
		}
		
		/// <summary>
		/// Only the main state, buffer 1 trigger and error are known here; the other three fields
		/// become NotAvailable.
		/// </summary>
		public LoggerStatus(MainState DataLoggerState, TriggerState Buffer1TriggerState, bool Error) {
			_MainDataLoggerState = DataLoggerState;
			_Buffer1TriggerState = Buffer1TriggerState;
			_Buffer2TriggerState = GARDEZO.Core.Datalogger.TriggerState.NotAvailable;
			_Buffer1State = BufferState.NotAvailable;
			_Buffer2State = BufferState.NotAvailable;
			_Error = Error;
		}
		
		private MainState _MainDataLoggerState;
		public MainState MainDataLoggerState { get { return _MainDataLoggerState; } private set { _MainDataLoggerState = value; } }
		
		private TriggerState _Buffer1TriggerState;
		public TriggerState Buffer1TriggerState { get { return _Buffer1TriggerState; } private set { _Buffer1TriggerState = value; } }
		
		private TriggerState _Buffer2TriggerState;
		public TriggerState Buffer2TriggerState { get { return _Buffer2TriggerState; } private set { _Buffer2TriggerState = value; } }
		
		private BufferState _Buffer1State;
		public BufferState Buffer1State { get { return _Buffer1State; } private set { _Buffer1State = value; } }
		
		readonly private BufferState _Buffer2State;
		public BufferState Buffer2State { get { return _Buffer2State; } }
		
		private bool _Error;
		public bool Error { get { return _Error; } private set { _Error = value; } }
		
		/// <summary>
		/// Error is not part of this text.
		/// </summary>
		public override string ToString() {
			return
				"DataLoggerState: " + this.MainDataLoggerState.ToString() + Environment.NewLine +
				"Buffer1TriggerState: " + this.Buffer1TriggerState.ToString() + Environment.NewLine +
				"Buffer2TriggerState: " + this.Buffer2TriggerState.ToString() + Environment.NewLine +
				"Buffer1State: " + this.Buffer1State.ToString() + Environment.NewLine +
				"Buffer2State: " + this.Buffer2State.ToString();
		}
	}
}
