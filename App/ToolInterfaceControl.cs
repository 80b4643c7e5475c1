namespace App
{
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Device.Control;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Platform.Timers;
    using GARDEZO.Core.Transport.HMI.Object;
    using System;

    /// <summary>
    /// Drives the motor of a V100 drive through the process data of the tool interface: the
    /// control word and speed reference are written, the status word and actual speed read back
    /// on a timer while KeepAlive is set.
    /// </summary>
    public class ToolInterfaceControl : IDeviceControlInterface
    {
        // Process data: control word and speed reference in, status word and actual speed out,
        // each a 32-bit word, the speeds in hundredths of a percent.
        private const byte ControlWordIndex = 0;
        private const byte SpeedReferenceIndex = 1;
        private const byte StatusWordIndex = 0;
        private const byte StatusCount = 2;

        private const ushort RunBit = 0x01;
        private const ushort ReverseBit = 0x02;
        private const ushort CoastStopBit = 0x04;
        private const ushort ResetBit = 0x08;

        private readonly IHandledToolInterface toolInterface;
        private readonly ILogger logger;
        private readonly ITimer timer;
        private readonly ICurrentTask currentTask;
        private readonly ProcessDataSnapshot deviceStatus = new ProcessDataSnapshot();
        private double speedReference;
        private ushort controlWord;
        private bool keepAlive;

        public ToolInterfaceControl(IHandledToolInterface toolInterface, ILogger logger, ITimer timer, ICurrentTask currentTask, short updateInterval = 2000)
        {
            this.toolInterface = toolInterface;
            this.logger = logger;
            this.timer = timer;
            this.currentTask = currentTask;
            this.timer.Callback = OnTimer;
            this.timer.Start(updateInterval, 0);
        }

        public event DeviceStatusUpdated StatusUpdatedEvent;

        public bool KeepAlive
        {
            get { return keepAlive; }
            set { keepAlive = value; }
        }

        /// <summary>
        /// -100 to 100 percent; the sign selects the direction.
        /// </summary>
        public double SpeedReference
        {
            get
            {
                return speedReference;
            }
            set
            {
                if (value < SpeedReferenceMin || value > SpeedReferenceMax)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                speedReference = value;
                controlWord = (ushort)(value < 0.0 ? controlWord | ReverseBit : controlWord & ~ReverseBit);
                WriteControlWord();
                Write(SpeedReferenceIndex, (ushort)(Math.Abs(value) * 100.0));
            }
        }

        public double SpeedReferenceMin
        {
            get { return -100.0; }
        }

        public double SpeedReferenceMax
        {
            get { return 100.0; }
        }

        public string SpeedReferenceUnit
        {
            get { return "%"; }
        }

        public void StartMotor(bool handsOn = true)
        {
            Write(SpeedReferenceIndex, (ushort)(Math.Abs(speedReference) * 100.0));
            controlWord = (ushort)((controlWord | RunBit) & ~CoastStopBit);
            WriteControlWord();
        }

        public void StopMotor(bool coastStop = false)
        {
            controlWord = (ushort)(controlWord & ~RunBit);
            if (coastStop)
            {
                controlWord |= CoastStopBit;
            }

            WriteControlWord();
        }

        /// <summary>
        /// A 100 ms pulse on the reset bit.
        /// </summary>
        public void ResetActiveFaults()
        {
            controlWord |= ResetBit;
            WriteControlWord();
            currentTask.Delay(100);
            controlWord = (ushort)(controlWord & ~ResetBit);
            WriteControlWord();
        }

        public IProcessData GetStatus()
        {
            ReadStatus();
            return deviceStatus;
        }

        public void BlinkLed(int timeMs)
        {
            throw new NotSupportedException();
        }

        public void SignalAppClosing()
        {
            byte status;
            toolInterface.CloseToolInterface(out status);
        }

        private void OnTimer(object state)
        {
            if (!KeepAlive)
            {
                return;
            }

            try
            {
                ReadStatus();
                StatusUpdatedEvent?.Invoke(deviceStatus);
            }
            catch (Exception ex)
            {
                logger.Error("Reading the process data failed", ex);
            }
        }

        private void WriteControlWord()
        {
            Write(ControlWordIndex, controlWord);
        }

        private void Write(byte index, ushort value)
        {
            byte status;
            if (!toolInterface.WriteProcessData(index, EndianBitConverter.GetBytes((uint)value, false), out status))
            {
                throw new InvalidOperationException(string.Format("Writing process data {0} failed with status {1}", index, status));
            }
        }

        /// <summary>
        /// Status word bits as the other drive controls read them: 1 ready, 2 running,
        /// 4 reverse, 8 fault, 0x10 alarm. If the read fails the last status stays.
        /// </summary>
        private void ReadStatus()
        {
            byte[] data;
            byte status;
            if (!toolInterface.ReadProcessData(StatusWordIndex, StatusCount, out data, out status) || data == null || data.Length < 4 * StatusCount)
            {
                logger.WarningWithFormat("Reading process data failed with status {0}", status);
                return;
            }

            uint statusWord = EndianBitConverter.ReadUInt32(data, 0, false);
            deviceStatus.StatusWord = statusWord;
            deviceStatus.DeviceState = (statusWord & 1) != 0 ? DeviceState.Ready : DeviceState.NotReady;
            deviceStatus.MotorState = (statusWord & 2) != 0 ? MotorState.Running : MotorState.NotRunning;
            deviceStatus.MotorDirection = (statusWord & 4) != 0 ? MotorDirection.Reverse : MotorDirection.Forward;
            deviceStatus.FaultState = (statusWord & 8) != 0 ? GARDEZO.Core.Device.Control.FaultState.Detected : GARDEZO.Core.Device.Control.FaultState.NoFault;
            deviceStatus.AlarmState = (statusWord & 0x10) != 0 ? AlarmState.Detected : AlarmState.NoAlarm;
            deviceStatus.ControlPlace = ControlPlace.Pc;
            deviceStatus.ActualSpeedInReferenceUnits = EndianBitConverter.ReadInt32(data, 4, false) / 100.0;
        }
    }
}
