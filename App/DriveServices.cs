/*
 * Assembles one drive object. The shared variable cache, device control, fault diagnostics,
 * identification service, debug connection, reference factory and logger are passed to DriveBase.
 * The data model, wizard and file-system services are kept here. The three overridden properties
 * hand back the instances given to the constructor.
 */
namespace App
{
    using GARDEZO.Core.Common.FileSystem;
    using GARDEZO.Core.Drive.Data;
    using GARDEZO.Core.Drive.Fault;
    using GARDEZO.Core.Drive.Wizard;
    using GARDEZO.Core.Variable;
    using System;

    public class DriveServices : DriveBase
    {
        private readonly IDataModelService dataModelService;
        private readonly IWizardService wizardService;
        private readonly IFileSystemService fileSystemService;

        public DriveServices(ICachedVariableValueService cachedVariableValueService, GARDEZO.Core.Device.Control.IDeviceControlInterface deviceControlInterface, IFaultDiagnostics faultDiagnostics, IDataModelService dataModelService, GARDEZO.Core.Device.Identification.IDeviceInfoService deviceInfoService, IWizardService wizardService, GARDEZO.Core.Communication.Media.IDeviceConnection debugConn, GARDEZO.Core.Common.Reference.IReferenceFactory refFac, IFileSystemService fileSystemService, GARDEZO.Core.Common.Logger.ILogger log)
            : base(cachedVariableValueService, deviceControlInterface, faultDiagnostics, deviceInfoService, debugConn, refFac, log)
        {
            this.dataModelService = dataModelService;
            this.wizardService = wizardService;
            this.fileSystemService = fileSystemService;
        }

        public override IDataModelService DataModel
        {
            get { return this.dataModelService; }
        }

        public override IWizardService WizardService
        {
            get { return this.wizardService; }
        }

        public override IFileSystemService FileSystem
        {
            get 
            { 
                // FileSystem is the only property that refuses a null service. It throws
                // NotImplementedException, whereas DataModel and WizardService return null as they
                // received it.
                if (this.fileSystemService != null)
                {
                    return this.fileSystemService;
                }
                throw new NotImplementedException();
            }
        }
    }
}
