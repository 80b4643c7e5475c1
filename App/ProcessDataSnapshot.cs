/*
 * A mutable container for one reading of device process data: a raw status word, the actual speed
 * in reference units, and the motor, device, fault, alarm and control states. Every property has a
 * public setter and no logic links them, so nothing keeps StatusWord consistent with the state
 * fields, and whoever fills a snapshot must set them together.
 */
using GARDEZO.Core.Device.Control;

namespace App
{
    public class ProcessDataSnapshot : IProcessData
    {
        /// <summary>
        /// Raw status word; no property here derives its value from it.
        /// </summary>
        private uint statusWord;
        public uint StatusWord { get { return statusWord; } set { statusWord = value; } }

        private double actualSpeedInReferenceUnits;
        public double ActualSpeedInReferenceUnits { get { return actualSpeedInReferenceUnits; } set { actualSpeedInReferenceUnits = value; } }

        private MotorDirection motorDirection;
        public MotorDirection MotorDirection { get { return motorDirection; } set { motorDirection = value; } }

        private DeviceState deviceState;
        public DeviceState DeviceState { get { return deviceState; } set { deviceState = value; } }

        private MotorState motorState;
        public MotorState MotorState { get { return motorState; } set { motorState = value; } }

        private FaultState faultState;
        public FaultState FaultState { get { return faultState; } set { faultState = value; } }

        private AlarmState alarmState;
        public AlarmState AlarmState { get { return alarmState; } set { alarmState = value; } }

        private ControlPlace controlPlace;
        public ControlPlace ControlPlace { get { return controlPlace; } set { controlPlace = value; } }

        private ControlState controlState;
        public ControlState ControlState { get { return controlState; } set { controlState = value; } }
    }
}
