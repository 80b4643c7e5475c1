/*
 * Two small classes bundle drive-related services behind shared interfaces. DriveServiceProvider
 * takes twelve dependencies: seven go to the DriveBase constructor, and the other five are kept in
 * readonly fields and handed back unchanged by overriding properties. Reading its
 * application-update property always throws. DeviceLanguageProvider builds one reference to a
 * language-selection variable when it is constructed. It reads the drive language through the
 * variable cache with that reference, and Refresh uses the same reference to drop that entry from
 * the cache; the system language comes from an optional local provider.
 */
namespace App 
{
    using System;
    using System.Xml.Serialization;
    using GARDEZO.Core.Common.Reference;
    using GARDEZO.Core.Common.FileSystem;
    using GARDEZO.Core.Device.Control;
    using GARDEZO.Core.Datalogger;
    using GARDEZO.Core.Drive.Firmware;
    using GARDEZO.Core.Variable;
    using GARDEZO.Core.DataTable;
    using GARDEZO.Core.Drive.Fault;
    using GARDEZO.Core.Drive.Data;
    
    
    /// <summary>
    /// <para>DriveServiceProvider</para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// Provides the services for accessing the drive.
    /// </para>
    /// </remarks>
    public class DriveServiceProvider : DriveBase
    {
        
        /// <summary>
        /// Together with the four fields below, this is set once in the constructor and never
        /// replaced, so each overriding property returns the same instance for the lifetime of the
        /// provider.
        /// </summary>
        private readonly GARDEZO.Core.DataTable.ICachedDataTableService _cachedDataTableService;

        
        private readonly GARDEZO.Core.Drive.Data.IDataModelService _dataModelService;

        
        private readonly GARDEZO.Core.Datalogger.IDataloggerServiceFactory _dataLoggerServiceFactory;

        
        private readonly GARDEZO.Core.Common.FileSystem.IFileSystemService _fileSystemService;

        
        private readonly GARDEZO.Core.Drive.Firmware.IFirmwareUpdateService _firmwareUpdateService;
        
        /// <summary>
        /// Of the twelve dependencies, seven (including the variable cache, device control,
        /// connection and logger) go straight to the base class. The remaining five are stored
        /// here. None of the arguments are checked for null.
        /// </summary>
        public DriveServiceProvider(GARDEZO.Core.Variable.ICachedVariableValueService cachedVariableValueService, GARDEZO.Core.DataTable.ICachedDataTableService cachedDataTableService, GARDEZO.Core.Device.Control.IDeviceControlInterface deviceControlInterface, GARDEZO.Core.Drive.Fault.IFaultDiagnostics faultDiagnostics, GARDEZO.Core.Drive.Data.IDataModelService dataModelService, GARDEZO.Core.Device.Identification.IDeviceInfoService deviceInfoService, GARDEZO.Core.Datalogger.IDataloggerServiceFactory dataLoggerServiceFactory, GARDEZO.Core.Communication.Media.IDeviceConnection deviceConnection, GARDEZO.Core.Common.FileSystem.IFileSystemService fileSystemService, GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory, GARDEZO.Core.Drive.Firmware.IFirmwareUpdateService firmwareUpdateService, GARDEZO.Core.Common.Logger.ILogger logger) : 
                base(cachedVariableValueService, deviceControlInterface, faultDiagnostics, deviceInfoService, deviceConnection, referenceFactory, logger)
        {
            this._cachedDataTableService = cachedDataTableService;
            this._dataModelService = dataModelService;
            this._dataLoggerServiceFactory = dataLoggerServiceFactory;
            this._fileSystemService = fileSystemService;
            this._firmwareUpdateService = firmwareUpdateService;
        }
        
        /// <summary>
        /// Returns the factory itself, not a datalogger service; callers create datalogger services
        /// from it as needed.
        /// </summary>
        public override GARDEZO.Core.Datalogger.IDataloggerServiceFactory Datalogger
        {
            get
            {
                return this._dataLoggerServiceFactory;
            }
        }
        
        public override GARDEZO.Core.DataTable.ICachedDataTableService DataTables
        {
            get
            {
                return this._cachedDataTableService;
            }
        }
        
        public override GARDEZO.Core.Drive.Data.IDataModelService DataModel
        {
            get
            {
                return this._dataModelService;
            }
        }
        
        public override GARDEZO.Core.Common.FileSystem.IFileSystemService FileSystem
        {
            get
            {
                return this._fileSystemService;
            }
        }
        
        public override GARDEZO.Core.Drive.Firmware.IFirmwareUpdateService FirmwareUpdate
        {
            get
            {
                return this._firmwareUpdateService;
            }
        }
        
        /// <summary>
        /// <para>Application update is not supported.</para>
        /// </summary>
        public override GARDEZO.Core.Drive.Application.IApplicationUpdateService ApplicationUpdate
        {
            // Every read of this property throws, so code working with this drive must not touch
            // ApplicationUpdate. The exception message is taken from the encoded-string table.
            get
            {
                throw new System.NotImplementedException(EncodedStrings.DecodeString(59916));
            }
        }
    }
    
    /// <summary>
    /// <para>DeviceLanguageProvider</para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// Provides access to drive and system language numbers.
    /// </para>
    /// </remarks>
    public class DeviceLanguageProvider : GARDEZO.Core.Common.Info.IDeviceLanguageNumberProvider, GARDEZO.Core.Common.Info.ILanguageNumberProvider
    {
        
        /// <summary>
        /// May be null; GetSystemLanguage handles that case by returning 0 instead of delegating.
        /// </summary>
        private readonly GARDEZO.Core.Common.Info.ILanguageNumberProvider _localLanguageNumberProvider;
        
        private readonly GARDEZO.Core.Variable.ICachedVariableValueService _variableValueService;
        
        private readonly GARDEZO.Core.Common.Reference.IReferenceFactory _referenceFactory;
        
        private readonly GARDEZO.Core.Common.Reference.IReference _languageSelectionReference;
        
        public DeviceLanguageProvider(GARDEZO.Core.Common.Info.ILanguageNumberProvider localLanguageNumberProvider, GARDEZO.Core.Variable.ICachedVariableValueService variableValueService, GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory)
        {
            this._localLanguageNumberProvider = localLanguageNumberProvider;
            this._variableValueService = variableValueService;
            this._referenceFactory = referenceFactory;
            // Built once, so that GetDeviceLanguage and Refresh both address the same cached
            // variable instead of creating a new reference on each call.
            this._languageSelectionReference = this._referenceFactory.CreateHmiMtrReference(170, 0x50, 1);
        }
        
        /// <summary>
        /// <para>Gets drive language number.</para>
        /// </summary>
        public short GetDeviceLanguage()
        {
            // Reads the language-selection variable through the cache, passing 0 and null as the
            // extra arguments. It takes the raw unformatted value and casts it to short. Between
            // calls to Refresh, the value comes from whatever the cache service holds for this
            // reference.
            return ((short)(this._variableValueService.GetCachedVariableValue(this._languageSelectionReference, 0, null).Value.UnformattedValue));
        }
        
        /// <summary>
        /// <para>Get system language number.</para>
        /// </summary>
        public short GetSystemLanguage()
        {
            // A provider built without a local language source still works: it reports system
            // language 0 rather than throwing.
            if ((this._localLanguageNumberProvider == null))
            {
                return 0;
            }
            return this._localLanguageNumberProvider.GetSystemLanguage();
        }
        
        /// <summary>
        /// <para>Refreshes cached values.</para>
        /// </summary>
        public void Refresh()
        {
            // Evicts only the language-selection entry and leaves every other cached variable
            // alone. Nothing is read here; the next GetDeviceLanguage call goes back to the cache
            // service for this reference.
            this._variableValueService.RemoveVariableValueFromCache(this._languageSelectionReference);
        }
    }
}
