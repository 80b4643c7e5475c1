using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App;
using App.SafetyConfig;
using GARDEZO.Core.Common.FileSystem;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Device.Control;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Drive;
using GARDEZO.Core.Drive.Application;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Fault;
using GARDEZO.Core.Drive.Firmware;
using GARDEZO.Core.Drive.MonitoringService;
using GARDEZO.Core.Drive.Wizard;
using GARDEZO.Core.Safety;
using GARDEZO.Core.Safety.ActivityLog;
using GARDEZO.Core.Variable;
using Safe.Core;
using Safety.Configuration;
using WebHost;
using Xunit;
using ChannelState = App.SafetyConfig.ChannelState;
using IVersionInfo = GARDEZO.Core.Safety.IVersionInfo;

namespace Tests
{
    public class DriveControllerTests
    {
        // Stand-in for a drive: only its safety board answers, with the record it is given.
        private class BoardOnlyDrive : IDrive, ISafetyService, IDeviceInfoService
        {
            public byte[] Monitoring;
            public IList<IDeviceInfo> Infos;

            public ISafetyService Safety { get { return this; } }
            public IDataModelService DataModel { get { return null; } }
            public ICachedDataTableService DataTables { get { return null; } }
            public ICachedVariableValueService VariableService { get { return null; } }
            public IReferenceFactory ReferenceFactory { get { return null; } }
            public IFaultDiagnostics FaultDiagnostics { get { return null; } }
            public IDataloggerServiceFactory Datalogger { get { return null; } }
            public IDeviceControlInterface DeviceControl { get { return null; } }
            public IFileSystemService FileSystem { get { return null; } }
            public IApplicationUpdateService ApplicationUpdate { get { return null; } }
            public IFirmwareUpdateService FirmwareUpdate { get { return null; } }
            IMonitoringService IDrive.Monitoring { get { return null; } }
            public IWizardService WizardService { get { return null; } }
            public IDeviceConnection Connection { get { return null; } }
            public IDeviceInfoService DeviceInfo { get { return this; } }
            public IList<IDeviceInfo> GetAllInfos() { return Infos; }
            public string GetInfo(DeviceInfoType type) { throw new NotSupportedException(); }

            public IServiceReturn<IMonitoringData> GetRunTimeMonitoringData()
            {
                return new ServiceResult2<IMonitoringData> { Ok = true, Value = new MonitoringData(Monitoring, 0, false) };
            }

            public IServiceReturn ChangeUserPassword(string password, UserLevel user, string newPassword) { throw new NotSupportedException(); }
            public IServiceReturn<IBoardState> GetBoardState() { throw new NotSupportedException(); }
            public IServiceReturn<ISafetyInfo> GetSafetyInfo() { throw new NotSupportedException(); }
            public IServiceReturn<IVersionInfo> GetVersionInfo() { throw new NotSupportedException(); }
            public IServiceReturn<IConfigurationDataContainer> StartParameterization(string password, IConfigurationDataContainer container) { throw new NotSupportedException(); }
            public IServiceReturn<IConfigurationDataContainer> RequestSealedContainer(bool forceRead)
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = true, Value = BoardSafetyService.NewContainer(new byte[832]) };
            }
            public IServiceReturn RequestSealedingOfContainer() { throw new NotSupportedException(); }
            public IServiceReturn EndParameterization() { throw new NotSupportedException(); }
            public IServiceReturn TransferSealedContainer(string password, IConfigurationDataContainer container, bool clearValidationInfo) { throw new NotSupportedException(); }
            public IConfigurationDataContainer CreateContainer(byte[] data, bool initDefaults, int offset) { throw new NotSupportedException(); }
            public IServiceReturn<IList<IActivityLogItem>> ReadActivityLog(short entryCount) { throw new NotSupportedException(); }
            public IServiceReturn<IActivityLogMask> ReadActivityLogMask() { throw new NotSupportedException(); }
            public IServiceReturn<IActivityLogMask> WriteActivityLogMask(IActivityLogMask newMask) { throw new NotSupportedException(); }
        }

        [Fact]
        public void MonitoringRecordBecomesFunctionStatesInputsAndFieldbusState()
        {
            var record = new byte[20];
            record[4] = 1 | 1 << 5;  // SfStatus5: STO active, SLS1 active
            record[6] = 1;           // SfStatus7: STO reached
            record[8] = 1;           // SfStatus9: DIN1 set
            var drive = new BoardOnlyDrive { Monitoring = record };
            var controller = new DriveSafetyController(drive, new DeviceInfoSet(), null, "drive", null,
                new FileLogger(Path.GetTempFileName()));

            ProjectConfig data = controller.ReadMonitoringData();

            // Active wins over reached; functions with no bit stay undefined.
            Assert.Equal(SafetyFunctionStatus.Activity, data.SafetyFunctions.Single(f => f.Id == SafetyFunctionId.Sto).Status);
            Assert.Equal(SafetyFunctionStatus.Undefined, data.SafetyFunctions.Single(f => f.Id == SafetyFunctionId.Sbc).Status);
            Assert.Equal(15, data.SafetyFunctions.Count);
            // A set input bit reads as Off; the STO output follows the STO reached bit.
            Assert.Equal(ChannelState.Status_Low, data.IoParameters.Single(p => p.Port == PortKind.DIN1).Status);
            Assert.Equal(ChannelState.Status_High, data.IoParameters.Single(p => p.Port == PortKind.STOOUT).Status);
            Assert.Equal(AccessFlags.Status_NotinUse, data.GeneralFields.FieldBusStatus);
        }

        [Fact]
        public void DriveInfoWithBothSafetyVersionKindsIsStored()
        {
            var drive = new BoardOnlyDrive { Infos = new List<IDeviceInfo> {
                new DeviceInfoItem(DeviceInfoType.SafetyVersion, "1.0"),
                new DeviceInfoItem(DeviceInfoType.SafetyBoardVersion, "1.1"),
                new DeviceInfoItem(DeviceInfoType.DriveSerial, "4711") } };
            var infos = new DeviceInfoSet();
            var log = new FileLogger(Path.GetTempFileName());
            var controller = new DriveSafetyController(drive, infos, new ContainerTrace(log), "drive", null, log);

            Safe.Core.Container.Manager.ContainerError error;
            Assert.True(controller.ReadSealedContainer(out error));
            Assert.Equal("4711", infos.DeviceInfosAsDictionary[DriveInfoId.DriveSerial]);
        }
    }
}
