/*
 * Provides the value nodes that expression trees are built from, plus a drive service provider and
 * a control-place view. NumberNode, StringNode and VariableNode implement IVfsValue as a fixed
 * number, a fixed text, and a named variable that is read from a shared dictionary the first time
 * its value is needed. FnvHash computes a 32-bit FNV-1a hash over a string's characters.
 * DriveServiceProvider2 hands its core services to DriveBase and keeps the other services it
 * receives for its overrides, while ControlPlaceView passes all its arguments to DriveMotorControl
 * unchanged.
 */
namespace App
{
    /// <summary>
    /// Holds a numeric token's value and size as given at construction; both setters are private,
    /// so the node cannot change after it is built.
    /// </summary>
    public class NumberNode : IVfsValue
    {
        private long value;
        private int size;
        private string name;

        public NumberNode(int initialValue, int initialSize)
        {
            // The int argument widens to long without loss, so every int value is stored exactly.
            Value = initialValue;
            Size = initialSize;
        }

        public long Value
        {
            get { return value; }
            private set { this.value = value; }
        }

        public string ValueAsString
        {
            get { return null; }
        }

        public int Size
        {
            get { return size; }
            private set { size = value; }
        }

        public string Name
        {
            get { return name; }
            private set { name = value; }
        }
    }

    /// <summary>
    /// Wraps a fixed piece of text; ValueAsString returns it unchanged.
    /// </summary>
    public class StringNode : IVfsValue
    {
        private readonly string text;
        private long value;
        private string name;

        public StringNode(string initialText)
        {
            text = initialText;
        }

        public long Value
        {
            get { return value; }
            private set { this.value = value; }
        }

        public string ValueAsString
        {
            get { return text; }
        }

        /// <summary>
        /// Computed from the text on every read, e.g. "abc" gives 4; a null text makes this throw
        /// NullReferenceException.
        /// </summary>
        public int Size
        {
            get { return text.Length + 1; }
        }

        public string Name
        {
            get { return name; }
            private set { name = value; }
        }
    }

    /// <summary>
    /// Defers the dictionary lookup until Value is first read, so a variable can be parsed before
    /// it has an entry, as long as the entry exists by the first read.
    /// </summary>
    public class VariableNode : IVfsValue
    {
        private readonly string name;
        /// <summary>
        /// Null until the first read of Value; once set, it is returned for good, so later changes
        /// to the dictionary entry are not seen by this node.
        /// </summary>
        private long? cachedValue;
        /// <summary>
        /// Holds a reference to the caller's dictionary, so entries added after construction and
        /// before the first read are seen.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, long> variables;

        public VariableNode(string variableName,
            System.Collections.Generic.Dictionary<string, long> variableValues)
        {
            name = variableName;
            variables = variableValues;
        }

        public long Value
        {
            get
            {
                if (!cachedValue.HasValue)
                {
                    // The Dictionary indexer throws KeyNotFoundException if the name is missing,
                    // and nothing is cached then, so a later read retries the lookup.
                    cachedValue = variables[name];
                }

                return cachedValue.Value;
            }
        }

        public string ValueAsString
        {
            get { return null; }
        }

        public int Size
        {
            get { return 1; }
        }

        public string Name
        {
            get { return name; }
        }
    }

    /// <summary>
    /// Hashes UTF-16 code units rather than encoded bytes, so "a" is processed as the single value
    /// 0x61.
    /// </summary>
    internal sealed class FnvHash
    {
        internal static uint ComputeHash(string text)
        {
            // A null input skips the loop and returns 0, while an empty string returns the offset
            // basis 2166136261 unchanged.
            uint hash = default(uint);

            if (text != null)
            {
                hash = 2166136261;
                for (var index = 0;
                    index < text.Length;
                    index++)
                {
                    // FNV-1a step: the character is XORed into the hash first, then the result is
                    // multiplied by the FNV prime, wrapping modulo 2^32 in the default unchecked
                    // context; for "a", 0x811C9DC5 ^ 0x61 = 0x811C9DA4, and multiplying gives
                    // 0xE40C292C.
                    hash = ((text[index] ^
                                                            hash)*16777619);
                }
            }
            return hash;
        }
    }

    /// <summary>
    /// Passes the shared device and variable services to DriveBase and stores the other six so its
    /// overrides can return them; each override apart from Datalogger returns its field even when
    /// it is null.
    /// </summary>
    public class DriveServiceProvider2 : DriveBase
    {
        private readonly GARDEZO.Core.Safety.ISafetyService safety;

        private readonly GARDEZO.Core.Drive.Application.IApplicationUpdateService applicationUpdate;

        private readonly GARDEZO.Core.Drive.Firmware.IFirmwareUpdateService firmwareUpdate;

        private readonly GARDEZO.Core.Drive.Data.IDataModelService dataModel;

        private readonly GARDEZO.Core.Drive.MonitoringService.IMonitoringService monitoring;

        private readonly GARDEZO.Core.Datalogger.IDataloggerServiceFactory dataloggerFactory;

        public DriveServiceProvider2(GARDEZO.Core.Variable.ICachedVariableValueService variableValueService,
            GARDEZO.Core.Device.Control.IDeviceControlInterface deviceControl,
            GARDEZO.Core.Drive.Fault.IFaultDiagnostics faultDiagnostics,
            GARDEZO.Core.Device.Identification.IDeviceInfoService deviceInfo,
            GARDEZO.Core.Datalogger.IDataloggerServiceFactory dataloggerServiceFactory,
            GARDEZO.Core.Safety.ISafetyService safetyService,
            GARDEZO.Core.Drive.Application.IApplicationUpdateService applicationUpdateService,
            GARDEZO.Core.Drive.Firmware.IFirmwareUpdateService firmwareUpdateService,
            GARDEZO.Core.Communication.Media.IDeviceConnection connection,
            GARDEZO.Core.Drive.Data.IDataModelService dataModelService,
            GARDEZO.Core.Drive.MonitoringService.IMonitoringService monitoringService,
            GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory,
            GARDEZO.Core.Common.Logger.ILogger logger)
            : base(variableValueService,
                deviceControl,
                faultDiagnostics,
                deviceInfo,
                connection,
                referenceFactory,
                logger)
        {
            safety = safetyService;
            applicationUpdate = applicationUpdateService;
            firmwareUpdate = firmwareUpdateService;
            dataModel = dataModelService;
            monitoring = monitoringService;
            dataloggerFactory = dataloggerServiceFactory;
        }

        public override GARDEZO.Core.Safety.ISafetyService Safety
        {
            get { return safety; }
        }

        public override GARDEZO.Core.Drive.Application.IApplicationUpdateService ApplicationUpdate
        {
            get { return applicationUpdate; }
        }

        public override GARDEZO.Core.Drive.Firmware.IFirmwareUpdateService FirmwareUpdate
        {
            get { return firmwareUpdate; }
        }

        public override GARDEZO.Core.Drive.Data.IDataModelService DataModel
        {
            get { return dataModel; }
        }

        public override GARDEZO.Core.Drive.MonitoringService.IMonitoringService Monitoring
        {
            get { return monitoring; }
        }

        public override GARDEZO.Core.Datalogger.IDataloggerServiceFactory Datalogger
        {
            get
            {
                // A null factory falls back to whatever DriveBase supplies, so callers get the
                // base datalogger when none was injected.
                if (dataloggerFactory != null)
                {
                    return dataloggerFactory;
                }

                return base.Datalogger;
            }
        }
    }

    /// <summary>
    /// Adds no behaviour; when the caller omits the timeout, the default of 2000 is passed to the
    /// base class.
    /// </summary>
    public class ControlPlaceView : DriveMotorControl
    {
        public ControlPlaceView(GARDEZO.Core.Transport.HMI.Object.IVariableObject variableObject,
            GARDEZO.Core.Transport.HMI.Object.IScControlPlaceObject controlPlaceObject,
            GARDEZO.Core.Common.Logger.ILogger logger,
            GARDEZO.Core.Platform.Timers.ITimer timer,
            GARDEZO.Core.Platform.Threading.Tasks.ICurrentTask currentTask,
            short timeout = 2000)
            : base(variableObject, controlPlaceObject, logger,
                timer, currentTask, timeout)
        {
        }
    }
}
