/*
 * Represents a connected drive for API version 0 by exposing each of the drive's services through
 * a matching version 0 wrapper. Every wrapper property is built lazily: its backing field starts
 * null, the first read wraps the service currently returned by the wrapped drive, and later reads
 * return that same wrapper. DataTables, the wrapper for the cached data table service, follows the
 * same forwarding pattern as the other version 0 services.
 */
using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Drive;
using GARDEZO.Core.Drive.Application;

namespace GARDEZO.API.V0
{
    /// <summary>
    /// Represants a device in API version 0
    /// </summary>
    /// <inheritdoc cref="Core.Drive.IDrive"/>
    public class Device : MappableBase<IDrive>, Common.IApiDevice
    {
        #region Constructor
        /// <summary>
        /// Constructs a new instance
        /// </summary>
        /// <param name="original"></param>
        public Device(IDrive original)
            : base(original)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Backing fields like this one stay null until the matching property is first read and
        /// then hold the one wrapper for this device.
        /// </summary>
        private VariableService variableService = null;
        /// <summary>
        /// Gets the variable service
        /// </summary>
        public VariableService VariableService
        {
            // The ?? assignment creates the wrapper only when the field is null, so repeated reads
            // neither allocate again nor ask the drive for its service again.
            get { return this.variableService ?? (this.variableService = new VariableService(this.OriginalObject.VariableService)); }
        }

        private ControlInterface deviceControl = null;
        /// <summary>
        /// Gets the device control interface
        /// </summary>
        public ControlInterface DeviceControl
        {
            // Because the wrapper is cached, a different control interface returned later by the
            // drive would not be seen through this property.
            get { return this.deviceControl ?? (this.deviceControl = new ControlInterface(this.OriginalObject.DeviceControl)); }
        }

        /// <summary>
        /// Backs the FaultDiagnostics property, not a property of the same name.
        /// </summary>
        private FaultService faultService = null;

        /// <summary>
        /// Gets the fault diagnostics service
        /// </summary>
        public FaultService FaultDiagnostics
        {
            // Wraps the drive's FaultDiagnostics service; the first read fixes which object later
            // reads use.
            get { return this.faultService ?? (this.faultService = new FaultService(this.OriginalObject.FaultDiagnostics)); }
        }

        private DeviceInfoService deviceInfoService = null;
        /// <summary>
        /// Gets the device information service
        /// </summary>
        public DeviceInfoService DeviceInfo
        {
            get { return this.deviceInfoService ?? (this.deviceInfoService = new DeviceInfoService(this.OriginalObject.DeviceInfo)); }
        }

        private DataModel dataModelService = null;
        /// <summary>
        /// Gets the data model service
        /// </summary>
        public DataModel DataModel
        {
            // Returns the DataModel wrapper, whose GetVariableList maps the variable type before
            // calling the core service.
            get { return this.dataModelService ?? (this.dataModelService = new DataModel(this.OriginalObject.DataModel)); }
        }

        private DataloggerServiceFactory dataloggerServiceFactory = null;
        /// <summary>
        /// Gets the datalogger service factory
        /// </summary>
        public DataloggerServiceFactory Datalogger
        {
            // The datalogger factory wrapper's Create returns the core IDataloggerService
            // unwrapped.
            get { return this.dataloggerServiceFactory ?? (this.dataloggerServiceFactory = new DataloggerServiceFactory(this.OriginalObject.Datalogger)); }
        }

        /// <summary>
        /// Backs Safety; same lazy pattern as the fields above.
        /// </summary>
        private SafetyService saftyService = null;
        /// <summary>
        /// Gets the safety service
        /// </summary>
        public SafetyService Safety
        {
            get { return this.saftyService ?? (this.saftyService = new SafetyService(this.OriginalObject.Safety)); }
        }

        private ApplicationUpdateService applicationUpdateService = null;
        /// <summary>
        /// Gets the application update service
        /// </summary>
        public ApplicationUpdateService ApplicationUpdate
        {
            // ApplicationUpdate wraps the drive's update service; its Execute call forwards the
            // archive to that service.
            get { return this.applicationUpdateService ?? (this.applicationUpdateService = new ApplicationUpdateService(this.OriginalObject.ApplicationUpdate)); }
        }

        private DeviceConnection deviceConnection = null;
        /// <summary>
        /// Gets the device connection instance
        /// </summary>
        public DeviceConnection Connection
        {
            get { return this.deviceConnection ?? (this.deviceConnection = new DeviceConnection(this.OriginalObject.Connection)); }
        }

        private MonitoringService monitoringService = null;
        /// <summary>
        /// Gets the monitoring service
        /// </summary>
        public MonitoringService Monitoring
        {
            get { return this.monitoringService ?? (this.monitoringService = new MonitoringService(this.OriginalObject.Monitoring)); }
        }

        private DataTables dataTables = null;
        /// <summary>
        /// Gets the data tables service
        /// </summary>
        public DataTables DataTables
        {
            // The DataTables class declared below is the wrapper created here.
            get { return this.dataTables ?? (this.dataTables = new DataTables(this.OriginalObject.DataTables)); }
        }


        private FileSystemService fileSystemService = null;
        /// <summary>
        /// FileSystem and WizardService follow the same lazy caching as the documented properties.
        /// </summary>
        public FileSystemService FileSystem
        {
            get { return this.fileSystemService ?? (this.fileSystemService = new FileSystemService(this.OriginalObject.FileSystem)); }
        }

        private WizardService wizardService = null;
        public WizardService WizardService
        {
            get { return this.wizardService ?? (this.wizardService = new WizardService(this.OriginalObject.WizardService)); }
        }


        #endregion
    }


    /// <summary>
    /// Service for caching and downloading data tables
    /// </summary>
    /// <inheritdoc cref="Core.DataTable.ICachedDataTableService"/>
    public class DataTables : MappableBase<ICachedDataTableService>
    {
        #region Constructor
        /// <summary>
        /// Constructs a new instance
        /// </summary>
        /// <param name="original"></param>
        public DataTables(ICachedDataTableService original)
            : base(original)
        {
        }
        #endregion

        #region Impl. ICachedDataTableService
        /// <inheritdoc cref="Core.DataTable.ICachedDataTableService.ClearCache()"/>
        public void ClearCache()
        {
            // Every DataTables member forwards to the wrapped service; this wrapper holds no cache
            // of its own, so clearing affects only the wrapped service's cache.
            this.OriginalObject.ClearCache();
        }

        /// <inheritdoc cref="Core.DataTable.ICachedDataTableService.ClearDynamicTablesFromCache()"/>
        public void ClearDynamicTablesFromCache()
        {
            this.OriginalObject.ClearDynamicTablesFromCache();
        }

        /// <inheritdoc cref="Core.DataTable.ICachedDataTableService.RemoveTableFromCache(Core.Common.Reference.IMtReference)"/>
        public void RemoveTableFromCache(Core.Common.Reference.IMtReference reference)
        {
            // reference is passed through without a null check.
            this.OriginalObject.RemoveTableFromCache(reference);
        }

        /// <inheritdoc cref="Core.DataTable.ICachedDataTableService.GetCachedTable(Core.Common.Reference.IMtReference)"/>
        public Core.Platform.Data.DataTable.IDataTable GetCachedTable(Core.Common.Reference.IMtReference reference)
        {
            // GetCachedTable and GetTable both return the core IDataTable unwrapped; any
            // difference between them comes from the wrapped service.
            return this.OriginalObject.GetCachedTable(reference);
        }

        /// <inheritdoc cref="Core.DataTable.ICachedDataTableService.GetTable(Core.Common.Reference.IMtReference)"/>
        public Core.Platform.Data.DataTable.IDataTable GetTable(Core.Common.Reference.IMtReference reference)
        {
            // Returns whatever the wrapped service gives, including null; no fallback to
            // GetCachedTable happens here.
            return this.OriginalObject.GetTable(reference);
        }
        #endregion
    }
}
