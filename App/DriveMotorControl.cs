/*
 * Drives a motor by writing numbered firmware commands to the control-place object, and reads back
 * a status word, a control place and the actual speed from the variable object. StartMotor,
 * StopMotor, ResetActiveFaults and the SpeedReference setter all go through SendCommand, which
 * keeps motorStartSent in step with firmware command 1. ReadStatus fills the shared deviceStatus
 * snapshot, and UpdateStatus passes it to StatusUpdatedEvent handlers. A timer repeats this while
 * KeepAlive is true, and GetStatus does it on demand. SendCommand's Start branch consults the last
 * snapshot, so its writes depend on when status was last read.
 */
namespace App
{
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Common.Variable;
    using GARDEZO.Core.Device.Control;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Platform.Timers;
    using GARDEZO.Core.Transport.HMI.Object;
    using System;
    using System.Collections.Generic;

    public class DriveMotorControl : IDeviceControlInterface
    {
        private const short ActualSpeedIndex = -734;
        private const ushort ActualSpeedSubindex = 7;
        private const short CommandDelayMs = 100;
        protected readonly IVariableObject variableObject;
        protected readonly IScControlPlaceObject controlPlaceObject;
        private readonly ILogger logger;
        private readonly ITimer timer;
        private readonly ICurrentTask currentTask;
        private double speedReference;
        /// <summary>
        /// Set when command 1 is written with 1, and cleared when a stop writes it with 0.
        /// ReadStatus also resets it and leaves it true only while the control place reads 0.
        /// </summary>
        protected bool motorStartSent;
        private bool reverseDirection;
        private DeviceStatusUpdated statusUpdated;
        private bool keepAlive;
        /// <summary>
        /// Index and subindex pairs read by ReadStatus. Because they are protected and not
        /// readonly, derived types may point them at other variables.
        /// </summary>
        protected short statusWordIndex = -1084;
        protected ushort statusWordSubindex = 3;
        protected short controlPlaceIndex = -614;
        protected ushort controlPlaceSubindex = 6;
        /// <summary>
        /// Overwritten field by field by ReadStatus, so a failed read leaves the values from the
        /// last successful one.
        /// </summary>
        protected readonly ProcessDataSnapshot deviceStatus = new ProcessDataSnapshot();

        /// <summary>
        /// The timer starts before the constructor returns, but OnTimer does nothing until
        /// KeepAlive is set, so by default no polling takes place.
        /// </summary>
        protected DriveMotorControl(IVariableObject variableObject, IScControlPlaceObject controlPlaceObject, ILogger logger, ITimer timer, ICurrentTask currentTask, short updateInterval = 2000)
        {
            this.variableObject = variableObject;
            this.controlPlaceObject = controlPlaceObject;
            this.logger = logger;
            this.timer = timer;
            this.currentTask = currentTask;

            // Create the delegate that invokes methods for the timer.
            this.timer.Callback = new TimerCallback(this.OnTimer);
            timer.Start(updateInterval, 0);
        }

        ~DriveMotorControl()
        {
            if (timer != null)
            {
                timer.Dispose();
            }
        }

        private void OnTimer(object state)
        {
            if (KeepAlive)
            {
                UpdateStatus();
            }
        }

        public event DeviceStatusUpdated StatusUpdatedEvent
        {
            add
            {
                DeviceStatusUpdated original;
                DeviceStatusUpdated current = this.statusUpdated;
                // The combined delegate is stored only if the field still holds the value it was
                // built from; otherwise the loop retries with the newer value, so concurrent
                // subscribers are not lost.
                do
                {
                    original = current;
                    DeviceStatusUpdated combined = (DeviceStatusUpdated)Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange<DeviceStatusUpdated>(ref this.statusUpdated, combined, original);
                }
                while ((object)current != (object)original);
            }
            remove
            {
                DeviceStatusUpdated original;
                DeviceStatusUpdated current = this.statusUpdated;
                // Same compare-and-retry loop as add, removing instead. Removing a handler that is
                // not subscribed leaves the field unchanged.
                do
                {
                    original = current;
                    DeviceStatusUpdated combined = (DeviceStatusUpdated)Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange<DeviceStatusUpdated>(ref this.statusUpdated, combined, original);
                }
                while ((object)current != (object)original);
            }
        }

        public bool KeepAlive
        {
            get
            {
                return this.keepAlive;
            }
            set
            {
                this.keepAlive = value;
            }
        }

        /// <summary>
        /// Sends SetDirection only when the sign changes, so a run of same-sign speeds writes
        /// command 3 once. Because the field starts false, the first positive speed sends none.
        /// </summary>
        private bool ReverseDirection
        {
            set
            {
                if (value != reverseDirection)
                {
                    this.reverseDirection = value;
                    this.SendCommand(MotorCommand.SetDirection);
                }
            }
        }

        public double SpeedReference
        {
            get
            {
                return this.speedReference;
            }
            // Values outside -100 to 100 throw before anything is stored or sent. Direction goes
            // out before speed: setting -25.5 after a positive value sends SetDirection with
            // reverse true, then SetSpeed writes 2550.
            set
            {
                if ((value < SpeedReferenceMin) || (value > SpeedReferenceMax))
                {
                    throw new ArgumentOutOfRangeException(EncodedStrings.DecodeString(49464));
                }
                this.speedReference = value;
                this.ReverseDirection = value < 0.0;
                this.SendCommand(MotorCommand.SetSpeed);
            }
        }

        public double SpeedReferenceMin
        {
            get
            {
                return -100.0;
            }
        }

        public double SpeedReferenceMax
        {
            get
            {
                return 100.0;
            }
        }

        public string SpeedReferenceUnit
        {
            get
            {
                return EncodedStrings.DecodeString(49475);
            }
        }

        public void StartMotor(bool handsOn = true)
        {
            this.SendCommand(MotorCommand.Start);
        }

        public void StopMotor(bool coastStop = false)
        {
            int command = 0;
            if (coastStop)
            {
                command = 1;
            }
            this.SendCommand((MotorCommand)command);
        }

        public void ResetActiveFaults()
        {
            this.SendCommand(MotorCommand.ResetFaults);
        }

        /// <summary>
        /// Reads from the device on every call and also notifies StatusUpdatedEvent handlers, so
        /// both polling and GetStatus callers trigger the event.
        /// </summary>
        public IProcessData GetStatus()
        {
            this.UpdateStatus();
            return this.deviceStatus;
        }

        public void BlinkLed(int timeMs)
        {
            throw new NotSupportedException(EncodedStrings.DecodeString(49478));
        }

        public void SignalAppClosing()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Start first writes 1 to command 1 unless motorStartSent is already true. Stop and
        /// CoastStop later write 0 to it and clear the flag, but only when it was set.
        /// </summary>
        private void SendCommand(MotorCommand command)
        {
            if (command == MotorCommand.Start)
            {
                if (!this.motorStartSent)
                {
                    this.controlPlaceObject.WriteFwCommand(1, new byte[] { 1 });
                    this.motorStartSent = true;
                }
            }
            ushort speedValue = 0;
            switch (command)
            {
                case MotorCommand.CoastStop:
                    // Command 6 is pulsed, 1 then 0 with a 100 delay, before command 5 is written
                    // 0, the same write Stop makes.
                    this.controlPlaceObject.WriteFwCommand(6, new byte[] { 1 });
                    this.currentTask.Delay(100);
                    this.controlPlaceObject.WriteFwCommand(6, new byte[1]);
                    this.controlPlaceObject.WriteFwCommand(5, new byte[1]);
                    break;

                case MotorCommand.Stop:
                    this.controlPlaceObject.WriteFwCommand(5, new byte[1]);
                    break;

                case MotorCommand.ResetFaults:
                    // Pulses command 4: 1, a 100 delay, then 0.
                    this.controlPlaceObject.WriteFwCommand(4, new byte[] { 1 });
                    this.currentTask.Delay(100);
                    this.controlPlaceObject.WriteFwCommand(4, new byte[1]);
                    break;

                case MotorCommand.SetDirection:
                    this.controlPlaceObject.WriteFwCommand(3, this.reverseDirection ? new byte[] { 1 } : new byte[1]);
                    break;

                case MotorCommand.SetSpeed:
                    // The sign is dropped because direction travels separately through command 3.
                    // The magnitude is scaled by 100 and truncated, so 37.5 becomes 3750 and 100
                    // becomes 10000, which fits a ushort.
                    speedValue = (ushort)(Math.Abs(this.speedReference) * 100.0);
                    this.controlPlaceObject.WriteFwCommand(2, EndianBitConverter.GetBytes(speedValue, false));
                    break;

                case MotorCommand.Start:
                    speedValue = (ushort)(Math.Abs(this.speedReference) * 100.0);
                    this.controlPlaceObject.WriteFwCommand(2, EndianBitConverter.GetBytes(speedValue, false));
                    // Uses the last read status, not a fresh one. When that status does not show
                    // Running, command 5 goes from 0, through a 100 delay, to 1, instead of being
                    // written 1 alone.
                    if (this.deviceStatus.MotorState != MotorState.Running)
                    {
                        this.controlPlaceObject.WriteFwCommand(5, new byte[1]);
                        this.currentTask.Delay(100);
                    }
                    this.controlPlaceObject.WriteFwCommand(5, new byte[] { 1 });
                    break;
            }
            if (((command == MotorCommand.Stop) || (command == MotorCommand.CoastStop)) && this.motorStartSent)
            {
                this.motorStartSent = false;
                this.controlPlaceObject.WriteFwCommand(1, new byte[1]);
            }
        }

        private void UpdateStatus()
        {
            this.ReadStatus();
            if (statusUpdated != null)
            {
                statusUpdated(this.deviceStatus);
            }
        }

        protected virtual void ReadStatus()
        {
            // All three variables are read in one call. Nothing changes unless the call succeeds
            // and returns at least three values, which are taken in the order of the indexes.
            short[] indexes = new short[] { this.statusWordIndex, this.controlPlaceIndex, -734 };
            ushort[] subindexes = new ushort[] { this.statusWordSubindex, this.controlPlaceSubindex, 7 };
            IList<IVariableValue> values;
            if (this.variableObject.GetValuesByIndexes(indexes, out values, subindexes, null) && (values.Count >= indexes.Length))
            {
                ushort statusWord = Convert.ToUInt16(values[0].UnformattedValue);
                this.deviceStatus.StatusWord = statusWord;
                // Each of the five low bits sets one flag. For example, status word 0x0B (binary
                // 01011) gives Ready, Running, Forward, fault detected and no alarm.
                this.deviceStatus.DeviceState = ((statusWord & 1) != 0) ? DeviceState.Ready : DeviceState.NotReady;
                this.deviceStatus.MotorState = ((statusWord & 2) != 0) ? MotorState.Running : MotorState.NotRunning;
                this.deviceStatus.MotorDirection = ((statusWord & 4) != 0) ? MotorDirection.Reverse : MotorDirection.Forward;
                this.deviceStatus.FaultState = ((statusWord & 8) != 0) ? GARDEZO.Core.Device.Control.FaultState.Detected : GARDEZO.Core.Device.Control.FaultState.NoFault;
                this.deviceStatus.AlarmState = ((statusWord & 0x10) != 0) ? AlarmState.Detected : AlarmState.NoAlarm;
                // Cleared on every successful read and set again only for control place 0. After
                // polling, a Start therefore writes command 1 again unless the device reports that
                // control place.
                this.motorStartSent = false;
                switch (Convert.ToUInt16(values[1].UnformattedValue))
                {
                    case 3:
                        this.deviceStatus.ControlPlace = ControlPlace.Fieldbus;
                        break;

                    case 2:
                        this.deviceStatus.ControlPlace = ControlPlace.Panel;
                        break;

                    case 0:
                        this.motorStartSent = true;
                        this.deviceStatus.ControlPlace = ControlPlace.Pc;
                        break;

                    case 1:
                        this.deviceStatus.ControlPlace = ControlPlace.Io;
                        break;

                    default:
                        this.deviceStatus.ControlPlace = ControlPlace.NotAvailable;
                        break;
                }
                // The raw value is divided by 100, so 2550 reads as 25.5, matching the scaling
                // SendCommand uses for speed.
                this.deviceStatus.ActualSpeedInReferenceUnits = Convert.ToDouble(values[2].UnformattedValue) / 100.0;
            }
        }

        /// <summary>
        /// StopMotor casts 0 and 1 into this enum, so Stop and CoastStop must keep their first two
        /// positions.
        /// </summary>
        private enum MotorCommand
        {
            Stop,
            CoastStop,
            Start,
            SetSpeed,
            ResetFaults,
            SetDirection
        }
    }
}
