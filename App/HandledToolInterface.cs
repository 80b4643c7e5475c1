using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Platform.Timers;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
  /// <summary>
  /// Implementation of cnc tool interface to open and handle it in a scope.
  /// </summary>
  public class HandledToolInterface : IHandledToolInterface
  {
    // Log texts.
    private const string bririno_hmi__CncToolAccessObject__Cnc_tool_close_exception = "Closing the CNC tool failed with an exception.";
    private const string bririno_hmi__CncToolAccessObject__Cnc_tool_close_timeout_exception = "Closing the CNC tool timed out.";
    private const string bririno_hmi__CncToolAccessObject__Cnc_tool_open_failed = "Opening the CNC tool failed.";
    private const string bririno_hmi__CncToolAccessObject__Cnc_tool_successfully_opened = "CNC tool opened.";
    private const string bririno_hmi__CncToolAccessObject__Cnc_tool_close_failed = "Closing the CNC tool failed.";
    private const string bririno_hmi__CncToolAccessObject__Cnc_tool_successfully_closed = "CNC tool closed.";

    private readonly IToolInterfaceObject _toolInterfaceObject;
    private readonly ILogger _logger;

    /// <summary>
    /// Tracks whether the controller currently holds an open tool index in _toolIndex.
    /// </summary>
    private bool _toolOpened;
    /// <summary>
    /// Keeps a timer tick from starting a second close while one is still running.
    /// </summary>
    private bool _inTimeoutAction;

    private byte _toolIndex;
    private readonly ITimer _timer;
    private short _timeoutMs;

    readonly object _sync = new object();


    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="toolInterfaceObject">tool interface object</param>
    /// <param name="logger">trace</param>
    /// <param name="timer">tool interface close timer</param>
    /// <param name="timeoutMs">timeout in [ms]</param>
    public HandledToolInterface(IToolInterfaceObject toolInterfaceObject, ILogger logger, ITimer timer, short timeoutMs = 3000)
    {
      _toolInterfaceObject = toolInterfaceObject;
      _logger = logger;
      _timer = timer;
      // The callback is wired before the first timer start that the TimeoutMs setter below
      // triggers.
      _timer.Callback = TimerCallback;

      TimeoutMs = timeoutMs;
    }

    /// <summary>
    /// The finalizer stops the timer first so no tick can race the final close.
    /// </summary>
    ~HandledToolInterface()
    {
      if (_timer != null)
        _timer.Dispose();

      try
      {
        byte status;
        CloseToolInterface(out status);
      }
      catch (Exception ex)
      {
        _logger.Error(bririno_hmi__CncToolAccessObject__Cnc_tool_close_exception, ex);
      }
    }

    /// <summary>
    /// Periodic tick that closes an interface left open for a whole timeout period.
    /// </summary>
    private void TimerCallback(object state)
    {
      if (!_toolOpened || _inTimeoutAction)
        return;

      try
      {
        _inTimeoutAction = true;

        byte status;
        CloseToolInterface(out status);
      }
      catch (Exception ex)
      {
        // If the close throws, the interface is marked closed anyway so later calls reopen it
        // instead of reusing a possibly stale index.
        _toolOpened = false;
        _logger.Error(bririno_hmi__CncToolAccessObject__Cnc_tool_close_timeout_exception, ex);
      }
      finally
      {
        _inTimeoutAction = false;
      }
    }

    /// <summary>
    /// The timeout in ms for the automatic interface closing
    /// </summary>
    public short TimeoutMs
    {
      get
      {
        return _timeoutMs;
      }
      set
      {
        _timeoutMs = value;
        // Changing the timeout takes effect immediately by restarting the close timer.
        RestartTimer();
      }
    }

    private void RestartTimer()
    {
      // Due time and period are both the timeout, so the interface closes about one timeout after
      // its last use.
      var res = _timer.Start(_timeoutMs , _timeoutMs);
    }

    /// <summary>
    /// Process data object (ECAT mailbox)
    /// </summary>
    /// <param name="index">start index</param>
    /// <param name="data">data array</param>
    /// <param name="status">status byte</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool WriteProcessData(byte index, byte[] data, out byte status)
    {
      if (OpenToolInterface(out status))
        return _toolInterfaceObject.WriteProcessData(_toolIndex, index, data, out status);

      return false;
    }

    /// <summary>
    /// Process data object (ANE message process)
    /// </summary>
    /// <param name="index">start index</param>
    /// <param name="count">number of bytes</param>
    /// <param name="data">returned data array</param>
    /// <param name="status">status byte</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool ReadProcessData(byte index, byte count, out byte[] data, out byte status)
    {
      data = null;
      if (OpenToolInterface(out status))
        return _toolInterfaceObject.ReadProcessData(_toolIndex, index, count, out data, out status);

      return false;
    }


    /// <summary>
    /// Clears the control side fault history 
    /// </summary>
    /// <param name="status">Status byte, ERROR_HISTORY_CLEAR if the history couldn't be deleted</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool ClearFaultHistory(out byte status)
    {
      return OpenToolInterface(out status) && _toolInterfaceObject.ClearFaultHistory(_toolIndex, out status);
    }

    /// <summary>
    /// Updates the fault menu entry list
    /// </summary>
    /// <param name="stateMask">mask for fault state (only IsSet an no IsNew) bit 0: foreground faults , bit 1: background faults, bit 2: ack faults, bit 3: ack faults</param>
    /// <param name="typeMask">mask for fault type (only IsError (IsWarning auto cleared))  bit 2: warning faults, bit 3: error faults</param>
    /// <param name="index">returned menu index</param>
    /// <param name="status">Status byte, ERROR_FAULTMENU_UPDATE if the menu entries couldn't be updated</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool UpdateFaultMenu(FaultState stateMask, FaultType typeMask, out IMtReference index, out byte status)
    {
      index = null;
      if (OpenToolInterface(out status))
        return _toolInterfaceObject.UpdateFaultMenu(_toolIndex, stateMask, typeMask, out index, out status);

      return false;
    }

    /// <summary>
    /// Opens lazily on first use and reuses the index afterwards; every successful call restarts
    /// the timer, which pushes back the automatic close.
    /// </summary>
    private bool OpenToolInterface(out byte status)
    {
      // The lock serialises open against close from the timer thread.
      lock (_sync)
      {
        status = 0;
        if (!_toolOpened)
        {
          // open tool interface
          if (!_toolInterfaceObject.OpenToolInterface(out _toolIndex, out status))
          {
            _logger.Debug(bririno_hmi__CncToolAccessObject__Cnc_tool_open_failed);
            
            return false;
          }

          _logger.Debug(bririno_hmi__CncToolAccessObject__Cnc_tool_successfully_opened);

          _toolOpened = true;
        }

        RestartTimer();

        return true;
      }
    }

    /// <summary>
    /// Close Tool interface
    /// </summary>
    /// <param name="status">Status byte</param>
    /// <returns>true if message exchange successfully done and no error</returns>
    public bool CloseToolInterface(out byte status)
    {
      lock (_sync)
      {
        status = 0;
        if (!_toolOpened)
          return true;

        // A failed close also clears the open flag, so the next access always opens a fresh index.
        if (!_toolInterfaceObject.CloseToolInterface(_toolIndex, out status))
        {
          _logger.Debug(bririno_hmi__CncToolAccessObject__Cnc_tool_close_failed);

          _toolOpened = false;

          return false;
        }

        _toolOpened = false;

        _logger.Debug(bririno_hmi__CncToolAccessObject__Cnc_tool_successfully_closed);

        return true;
      }
    }
  }
}
