/*
 * Gives device-control implementations a common base that stores the variable-value, data-model
 * and logger services and leaves every device operation abstract. A subclass must supply the
 * status read, LED blink, speed reference with its limits and unit, fault reset, keep-alive flag,
 * motor start and stop, and the status-update event. Subclasses use the stored services through
 * the protected fields.
 */
namespace App
{
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Device.Control;
    using GARDEZO.Core.Drive.Data;
    using GARDEZO.Core.Variable;

    public abstract class DeviceControlBase : GARDEZO.Core.Device.Control.IDeviceControlInterface
    {
        /// <summary>
        /// These fields are set once by the constructor and shared with subclasses. The constructor
        /// stores them without a null check.
        /// </summary>
        protected readonly GARDEZO.Core.Variable.IVariableValueService variableValueService;
        protected readonly GARDEZO.Core.Drive.Data.IDataModelService dataModelService;
        protected readonly GARDEZO.Core.Common.Logger.ILogger logger;

        public abstract GARDEZO.Core.Device.Control.IProcessData GetStatus();
        public abstract void BlinkLed(int timeMs);
        public abstract void SignalAppClosing();
        public abstract double SpeedReference { get; set; }
        public abstract double SpeedReferenceMin { get; }
        public abstract double SpeedReferenceMax { get; }
        public abstract string SpeedReferenceUnit { get; }
        public abstract void ResetActiveFaults();
        public abstract bool KeepAlive { get; set; }
        public abstract event GARDEZO.Core.Device.Control.DeviceStatusUpdated StatusUpdatedEvent;
        /// <summary>
        /// Both motor methods take a flag named stop; only each subclass defines what it means.
        /// </summary>
        public abstract void StopMotor(bool stop);
        public abstract void StartMotor(bool stop);

        /// <summary>
        /// Only subclasses can call this constructor, and it keeps the three services exactly as
        /// passed.
        /// </summary>
        protected DeviceControlBase(GARDEZO.Core.Variable.IVariableValueService variableValueService, GARDEZO.Core.Drive.Data.IDataModelService dataModelService, GARDEZO.Core.Common.Logger.ILogger logger)
        {
            this.variableValueService = variableValueService;
            this.dataModelService = dataModelService;
            this.logger = logger;
        }
    }
}
