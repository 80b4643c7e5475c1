/*
 * Holds a datalogger's signal list, trigger and configuration as one settings object. The
 * constructor sets all three; the signals and trigger can be replaced later through their setters,
 * while the config stays fixed after construction.
 */
using GARDEZO.Core.Common.Reference;
using System;
using System.Collections.Generic;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Datalogger.Trigger;

namespace App
{
	public class DataloggerSettings : IDataloggerSettings
	{
		private readonly DataloggerType? dataloggerType = null;
		
		private IList<IDataloggerSignal> signals = null;
		private IDataloggerTrigger trigger = null; 
		private readonly IDataloggerConfig config = null;
		private readonly byte[] inNativeFormat;
		
		/// <summary>
		/// Assigns through the Signals and Trigger setters, and stores each argument as given,
		/// including null.
		/// </summary>
		public DataloggerSettings(IList<IDataloggerSignal> signals, IDataloggerTrigger trigger, IDataloggerConfig config)
		{
			this.Signals = signals;
			this.Trigger = trigger;
			this.config = config;
		}
		
		public DataloggerType? Type
		{
			get { return dataloggerType; }
		}

		public IList<IDataloggerSignal> Signals
		{
			get { return signals; }
			set { signals = value; }
		}
		
		public IDataloggerTrigger Trigger
		{
			get { return trigger; }
			set { trigger = value; }
		}
		
		public IDataloggerConfig Config
		{
			get { return config; }
		}
		
		public byte[] InNativeFormat
		{
			get { return inNativeFormat; }
		}
	}
}
