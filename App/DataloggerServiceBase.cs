using System;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Datalogger.LoggedData;
using GARDEZO.Core.Datalogger.Status;
using GARDEZO.Core.Platform.Timers;

using GARDEZO.Core.Common.Logger;


namespace App
{
	///<summary>The base class for datalogger wrappers that provides a set of Datalogger tasks.</summary>
	public abstract class DataloggerServiceBase : IDataloggerService, IDisposable
	{
		#region Public Class Methods

		/// <summary>Does the datalogger have valid connection info and was it able to connect.</summary>
		/// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
		///<seealso cref="IDataloggerService.IsConnected"/>
		public abstract bool IsConnected { get; }


		/// <summary>Starts the datalogger running.</summary>
		/// <returns><c>true</c> if started</returns>
		/// <exception cref="DataloggerException"></exception>
		///<seealso cref="IDataloggerService.StartDatalogger"/>
		public abstract bool StartDatalogger();


		/// <summary>Stops the datalogger.</summary>
		/// <returns><c>true</c> if stopped</returns>
		/// <exception cref="DataloggerException"></exception>
		///<seealso cref="IDataloggerService.StopDatalogger()"/>
		public abstract bool StopDatalogger();


		/// <summary>Forces a trigger to happen.</summary>
		/// <returns><c>true</c>on submit; <c>false</c>on response timeout.</returns>
		/// <exception cref="DataloggerException"></exception>
		///<seealso cref="IDataloggerService.ForceTrig"/>
		public abstract bool ForceTrig();


		///<summary>Gets DAQ Settings.</summary>
		///<param name="settings">The DAQ settings that are returned.</param>
		///<returns><c>true</c> if query was successful; otherwise, <c>false</c> if timeout.</returns>
		///<exception cref="DataloggerException"></exception>
		///<seealso cref="IDataloggerService.GetDataloggerSettings"/>
		public abstract bool GetDataloggerSettings(out IDataloggerSettings settings);


		/// <summary>Sets the DAQ settings.</summary>
		/// <returns><c>true</c>SUCCESS; <c>false</c>FAIL</returns>
		/// <param name="settings">DAQ settings.</param>
		///<exception cref="DataloggerException"></exception>
		///<seealso cref="IDataloggerService.SetDataloggerSettings"/>
		public abstract bool SetDataloggerSettings(IDataloggerSettings settings);


		/// <summary>Gets newest logdata off of storage.</summary>
		/// <returns><c>true</c> if newest data; otherwise, <c>false</c>timeout.</returns>
		/// <param name="logdata"></param>
		///<exception cref="DataloggerException"></exception>
		///<seealso cref="IDataloggerService.GetNewestDataloggerLogData"/>
		public abstract bool GetNewestDataloggerLogData(out IDataloggerLoggedData logdata);


		///<summary>Gets a DataloggerLogData object @ the history specified by 'historian' off of storage OR gets next log data.</summary>
		///<param name="logdata">Will be set to null if historian exceeds the current number of logdata</param>
		/// <param name="fromFlash">External Flash</param>
		/// <param name="history">Move backwards in history. (0 (current/next) or 'next' is most recent)</param>
		/// <returns><c>true</c> if available; otherwise, <c>false</c>timeout.</returns>
		///<exception cref="DataloggerException"></exception>
		///<seealso cref="IDataloggerService.GetDataloggerLogData"/>
		public abstract bool GetDataloggerLogData(out IDataloggerLoggedData logdata, bool fromFlash = true, int history = 0);


		/// <summary>Gets the current values and status.</summary>
		/// <returns><c>true</c>if values were pulled.</returns>
		/// <param name="statusAndValues"></param>
		///<exception cref="DataloggerException"></exception>
		///<seealso cref="IDataloggerService.GetCurrentSignalvalues"/>
		public abstract bool GetCurrentSignalvalues(out IDataloggerSignalValues statusAndValues);


		/// <summary>Factory restore defaults.</summary>
		/// <returns><c>true</c> if success; otherwise <c>false</c> timeout.</returns>
		///<exception cref="DataloggerException"></exception>
		///<seealso cref="IDataloggerService.RestoreFactoryDefaults"/>
		public abstract bool RestoreFactoryDefaults();


		///<summary>Resets the settings.</summary>
		///<returns><c>true</c> if success; otherwise <c>false</c> on timeout.</returns>
		///<exception cref="DataloggerException"></exception>
		///<seealso cref="IDataloggerService.ResetSettings"/>
		public abstract bool ResetSettings();

		#endregion Public Class Methods

		#region Public Events

		/// <summary>Gets or sets the <see cref="DataloggerStatus"/>.
		///<example><code>
		///<para>Example Delegate: <c>void DAQService_DataloggerStatus(IDataloggerSignalValues state, DataloggerType type)</c> is called
		///when this event fires and provides a state object of type <see cref="IDataloggerSignalValues"/> and
		///a type object that gives the type of datalogger service being fired <see cref="DataloggerType "/>.</para>
		///</code></example>
		///</summary>
		///<seealso cref="IDataloggerService.DataloggerStatus"/>
		public event DataloggerStatusEvent DataloggerStatus;

		#endregion



		#region Protected Keep Alive and Add Events

		/// <summary>Fire the DataloggerStatus event with the specified state.
		/// <para>This method is called from events that retrieve datalogger status and values.</para>
		/// <para>Useful for when you want to get a logdata and status all in one Event.</para>
		///</summary>
		///<param name="statusAndValues">Current datalogger signal values and logdata status.</param>
		///<param name="type">Datalogger type calling the DataloggerStatus event.</param>
		///<seealso cref="IDataloggerService.DataloggerStatus"/>
		///<seealso cref="IDataloggerSignalValues"/>
		protected virtual void OnDataloggerStatus(IDataloggerSignalValues statusAndValues, DataloggerType type)
		{
			// The handler is copied to a local first so that a subscriber removed on another
			// thread between the null check and the call cannot cause a null reference.
			var e = DataloggerStatus;
			if (e != null)
				e(statusAndValues, type);
		}

		#endregion


		#region Keep Alive and Add Events and Constructor

		/// <summary>The keep alive polling frequency for datalogger status and currents signal values.</summary>
		protected const int
			KeepAliveIntervalMs = 100;


		/// <summary>
		/// Defaults to one second. As a short, the largest interval it can hold is 32767 ms, so
		/// longer polling periods cannot be represented.
		/// </summary>
		private short _statusPollInterval = 1000;

		/// <summary>Datalogger Service DataloggerStatus polling interval in milliseconds</summary>
		/// <value><c>StatusPollInterval</c> get and set in ms.</value>
		///<seealso cref="IDataloggerService.StatusPollInterval"/>
		public virtual short StatusPollInterval
		{
			// Kept only as a plain value here; the base class never feeds it to the timer, so any
			// effect on polling comes from a derived class.
			get { return _statusPollInterval; }
			set { _statusPollInterval = value; }
		}

		/// <summary>
		/// Readonly and set once in the constructor. The constructor writes its Callback right
		/// away, so a null timer fails there rather than later.
		/// </summary>
		private readonly ITimer _keepAliveTimer;
		protected readonly ILogger logger;

		/// <summary>Gets or sets a value indicating whether "keep alive" the datalogger service connection.</summary>
		/// <value><c>true</c> if timer started; otherwise, <c>false</c>if timer stopped.</value>
		///<seealso cref="IDataloggerService.KeepAlive"/>
		public bool KeepAlive
		{
			// Reports the last value assigned, not whether the timer is actually running.
			get { return _doKeepAlive; }
			set
			{
				// Setting this to true starts the timer on every assignment, even when it is
				// already true. Setting it to false does not stop the timer; it only records the
				// flag, so a derived class's elapsed handler must check it.
				_doKeepAlive = value;
				if (_doKeepAlive)
					_keepAliveTimer.Start(KeepAliveIntervalMs, 0);
			}
		}

		/// <summary>
		/// Starts false, so no keep-alive polling happens until a caller opts in.
		/// </summary>
		private bool _doKeepAlive;

		/// <summary>the constructor</summary>
		///<param name="timer">Interface to timer .</param>
		///<param name="logger">Interface to logger .</param>
		protected DataloggerServiceBase(ITimer timer, ILogger logger)
		{
			// The callback is attached before anything else can start the timer, so the first tick
			// always reaches OnTimerElapsed. Note that this calls an abstract method bound through
			// a delegate, so the derived class's override may run before its own constructor has
			// finished if the timer fires that early.
			_keepAliveTimer = timer;
			_keepAliveTimer.Callback = OnTimerElapsed;
			// The logger is exposed to derived classes as is; null is not rejected.
			this.logger = logger;
		}

		#endregion

		#region IDisposable Support

		/// <summary>
		/// Dispose of the DataloggerService object
		/// </summary>
		/// <seealso cref="System.IDisposable.Dispose"/>
		public virtual void Dispose()
		{
			// The null check only matters if a derived constructor failed after assignment paths;
			// the timer is disposed once per Dispose call, and calling Dispose twice disposes it
			// twice.
			if (_keepAliveTimer != null)
				_keepAliveTimer.Dispose();
		}

		/// <summary>Monitors the datalogger connection.</summary>
		/// <param name="state">State.</param>
		/// <remarks>This function must be overridden with something that makes sense for the specific
		///DataloggerService (FTP, Serial, Ethernet)</remarks>
		protected abstract void OnTimerElapsed(object state);

		#endregion
	}
}
