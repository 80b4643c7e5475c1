/*
 * Wraps a core device control interface for API version 0, passing every event subscription,
 * property access and command straight to the wrapped object and adding no state or checks of its
 * own.
 */
using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Device.Control;

namespace GARDEZO.API.V0
{
    /// <summary>
    /// Service for controlling the drive and getting status information
    /// </summary>
    /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface"/>
    public class ControlInterface : MappableBase<IDeviceControlInterface>
    {
        #region Constructor
        /// <summary>
        /// Constructs a new instance
        /// </summary>
        /// <param name="original"></param>
        public ControlInterface(IDeviceControlInterface original)
            : base(original)
        {
        }
        #endregion

        #region Events
        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.StatusUpdatedEvent"/>
        public event DeviceStatusUpdated StatusUpdatedEvent
        {
            // Handlers go directly onto the wrapped interface's event, so unsubscribing works only
            // with the same delegate instance, whether it was added here or on the original.
            add { this.OriginalObject.StatusUpdatedEvent += value; }
            remove { this.OriginalObject.StatusUpdatedEvent -= value; }
        }
        #endregion

        #region Impl. IDeviceControlInterface
        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.KeepAlive"/>
        public bool KeepAlive
        {
            get { return this.OriginalObject.KeepAlive; }
            set { this.OriginalObject.KeepAlive = value; }
        }

        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.SpeedReference"/>
        public double SpeedReference
        {
            get { return this.OriginalObject.SpeedReference; }
            // The value is forwarded unchecked; it is not compared against SpeedReferenceMin or
            // SpeedReferenceMax here.
            set { this.OriginalObject.SpeedReference = value; }
        }

        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.SpeedReferenceMin"/>
        public double SpeedReferenceMin
        {
            // Min, max and unit have no setter in this wrapper, so callers can only read them.
            get { return this.OriginalObject.SpeedReferenceMin; }
        }

        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.SpeedReferenceMax"/>
        public double SpeedReferenceMax
        {
            get { return this.OriginalObject.SpeedReferenceMax; }
        }

        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.SpeedReferenceUnit"/>
        public string SpeedReferenceUnit
        {
            get { return this.OriginalObject.SpeedReferenceUnit; }
        }

        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.StartMotor(bool)"/>
        public void StartMotor(bool handsOn = true)
        {
            // Callers that omit the argument get handsOn true; this default is set here, because
            // the wrapper always passes the value explicitly.
            this.OriginalObject.StartMotor(handsOn);
        }

        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.StopMotor(bool)"/>
        public void StopMotor(bool coastStop = false)
        {
            // Likewise coastStop defaults to false here when omitted.
            this.OriginalObject.StopMotor(coastStop);
        }

        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.ResetActiveFaults()"/>
        public void ResetActiveFaults()
        {
            this.OriginalObject.ResetActiveFaults();
        }

        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.GetStatus()"/>
        public IProcessData GetStatus()
        {
            // The result is returned as the core IProcessData, not wrapped in a version 0 type.
            return this.OriginalObject.GetStatus();
        }

        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.BlinkLed(int)"/>
        public void BlinkLed(int timeMs)
        {
            // timeMs is passed through unvalidated, so zero or negative values reach the wrapped
            // interface.
            this.OriginalObject.BlinkLed(timeMs);
        }

        /// <inheritdoc cref="Core.Device.Control.IDeviceControlInterface.SignalAppClosing()"/>
        public void SignalAppClosing()
        {
            // Like the other commands, this returns nothing and reports no outcome to the caller.
            this.OriginalObject.SignalAppClosing();
        }
        #endregion
    }
}
