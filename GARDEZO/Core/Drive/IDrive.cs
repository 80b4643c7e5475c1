/*
 * Aggregates what a client can do with a drive. IDrive extends IDevice and exposes one service per
 * area: data model and menus, cached data tables and variable values, references and faults.
 * Further services cover data logging, motor control, safety, file system, application and
 * firmware update, monitoring, wizards and the device connection.
 */
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Device;
using GARDEZO.Core.Device.Control;
using GARDEZO.Core.Drive.Application;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Fault;
using GARDEZO.Core.Drive.Firmware;
using GARDEZO.Core.Drive.MonitoringService;
using GARDEZO.Core.Drive.Wizard;
using GARDEZO.Core.Common.FileSystem;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Safety;
using GARDEZO.Core.Variable;

namespace GARDEZO.Core.Drive
{
    public interface IDrive : IDevice
    {
        IDataModelService DataModel { get;  }
        ICachedDataTableService DataTables { get; }
        ICachedVariableValueService VariableService { get; }
        IReferenceFactory ReferenceFactory { get; }
        IFaultDiagnostics FaultDiagnostics { get; }
        IDataloggerServiceFactory Datalogger { get; }
        IDeviceControlInterface DeviceControl { get; }
        ISafetyService Safety { get; }
        IFileSystemService FileSystem { get; }
        /// <summary>
        /// ApplicationUpdate and FirmwareUpdate both accept a zip archive or an archive path.
        /// </summary>
        IApplicationUpdateService ApplicationUpdate { get; }
        IFirmwareUpdateService FirmwareUpdate { get; }
        IMonitoringService Monitoring { get; }
        IWizardService WizardService { get; }
        IDeviceConnection Connection { get; }
    }
}
