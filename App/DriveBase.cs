/*
 * Abstract drive that adds four services to DeviceBase: variable values, device control, fault
 * diagnostics and a reference factory, all fixed at construction and exposed read-only. Device
 * info, connection and logger are passed straight to DeviceBase. The remaining drive services are
 * virtual and return null here, so code using an IDrive has to check each one before use, and a
 * drive type offers a service by overriding its property.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Device;
using GARDEZO.Core.Device.Control;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Drive;
using GARDEZO.Core.Drive.Fault;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.FileSystem;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Drive.Application;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Firmware;
using GARDEZO.Core.Drive.MonitoringService;
using GARDEZO.Core.Drive.Wizard;
using GARDEZO.Core.Safety;

namespace App
{
    public abstract class DriveBase : DeviceBase, IDrive, IDevice
    {
        private readonly ICachedVariableValueService _variableService;
        private readonly IDeviceControlInterface _deviceControl;
        private readonly IFaultDiagnostics _faultDiagnostics;
        private readonly IReferenceFactory _referenceFactory;

        /// <summary>
        /// No argument is checked for null; a null service is stored and returned by its property
        /// as given.
        /// </summary>
        protected DriveBase(ICachedVariableValueService variableService,
                             IDeviceControlInterface deviceControl,
                             IFaultDiagnostics faultDiagnostics,
                             IDeviceInfoService deviceInfo,
                             IDeviceConnection connection,
                             IReferenceFactory referenceFactory,
                             ILogger logger) : base(deviceInfo, connection, logger)
        {
            _variableService = variableService;
            _deviceControl = deviceControl;
            _faultDiagnostics = faultDiagnostics;
            _referenceFactory = referenceFactory;
        }

        /// <summary>
        /// The same instance on every read, as the field is readonly and set only in the
        /// constructor.
        /// </summary>
        public ICachedVariableValueService VariableService
        {
            get { return _variableService; }
        }

        public IReferenceFactory ReferenceFactory
        {
            get { return _referenceFactory; }
        }

        public IFaultDiagnostics FaultDiagnostics
        {
            get
            {
                return _faultDiagnostics;
            }
        }
        public IDeviceControlInterface DeviceControl
        {
            get
            {
                return _deviceControl;
            }
        }

        /// <summary>
        /// The services below are null unless a drive type supplies them.
        /// </summary>
        public virtual IDataModelService DataModel
        {
            get { return null; }
        }

        /// <summary>
        /// Passing this base value to a DataTableElement2 constructor trips its null check and
        /// throws ArgumentException.
        /// </summary>
        public virtual ICachedDataTableService DataTables
        {
            get { return null; }
        }

        public virtual IDataloggerServiceFactory Datalogger
        {
            get { return null; }
        }

        public virtual ISafetyService Safety
        {
            get { return null; }
        }

        public virtual IFileSystemService FileSystem
        {
            get { return null; }
        }

        public virtual IApplicationUpdateService ApplicationUpdate
        {
            get { return null; }
        }

        public virtual IFirmwareUpdateService FirmwareUpdate
        {
            get { return null; }
        }

        public virtual IMonitoringService Monitoring
        {
            get { return null; }
        }

        public virtual IWizardService WizardService
        {
            get { return null; }
        }
    }
}
