/*
 * Declares the control contract for a motor-driven device. It covers start, stop, fault reset, LED
 * blink and app-closing commands, and a settable speed reference with read-only limits and unit.
 * Status can be pulled with GetStatus or received through StatusUpdatedEvent.
 */
namespace GARDEZO.Core.Device.Control
{
    public interface IDeviceControlInterface
    {
        event DeviceStatusUpdated StatusUpdatedEvent;
        bool KeepAlive { get; set; }
        double SpeedReference { get; set; }
        double SpeedReferenceMin { get; }
        double SpeedReferenceMax { get; }
        string SpeedReferenceUnit { get; }
        /// <summary>
        /// Callers that omit the arguments get handsOn true for StartMotor and coastStop false for
        /// StopMotor.
        /// </summary>
        void StartMotor(bool handsOn = true);
        void StopMotor(bool coastStop = false);
        void ResetActiveFaults();
        IProcessData GetStatus();
        void BlinkLed(int timeMs);
        void SignalAppClosing();
    }

    public interface IProcessData
    {
        /// <summary>
        /// StatusWord is the only settable member here; every state below it is get-only.
        /// </summary>
        uint StatusWord { get; set; }
        double ActualSpeedInReferenceUnits { get; }
        MotorDirection MotorDirection { get; }
        DeviceState DeviceState { get; }
        MotorState MotorState { get; }
        FaultState FaultState { get; }
        AlarmState AlarmState { get; }
        ControlPlace ControlPlace { get; }
        ControlState ControlState { get; }
    }

    public enum MotorDirection
    {
        NotAvailable = 0,
        Clockwise = 1,
        CounterClockwise = 2,
        /// <summary>
        /// These aliases share the numeric value of the member they name, so Enum.ToString on such
        /// a value may return either name.
        /// </summary>
        CW = Clockwise,
        CCW = CounterClockwise,
        Forward = Clockwise,
        Reverse = CounterClockwise,
        Backward = CounterClockwise
    }

    public enum MotorState
    {
        NotAvailable = 0,
        NotRunning = 1,
        Running = 2,
        StandStill = NotRunning,
        Started = Running
    }
}
