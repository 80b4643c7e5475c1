/*
 * Stores enum values as bits of a 16-bit flag word, and builds safety configuration views over
 * configuration data containers. The flag collection turns each enum value's number into a bit
 * index and reads and writes that bit through a Flags property that a derived class supplies. The
 * client base class runs the device connector setup once per process, using a static flag that
 * every derived client shares. The factory wraps containers in SafetyConfiguration objects. It can
 * create a new container, clone one from another configuration's bytes with validation data and
 * safety functions reset, or load one from raw bytes.
 */
using System;
using System.Collections.Generic;
using GARDEZO.API;
using GARDEZO.API.Common;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive;
using GARDEZO.Core.Platform;
using GARDEZO.Core.Safety;
using Utils.Core;
using Safe.Core.Container;
using ServiceContext = NativeBridge.ILogger;

namespace Safety.Configuration
{
    /// <summary>
    /// Each enum value's numeric value is used as a bit position in Flags, so a value of 3 maps to
    /// mask 0x0008. Adding the same value twice leaves one bit set.
    /// </summary>
    public abstract class EnumFlagCollection : IList<Enum>
    {
        public IEnumerator<Enum> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(Enum item)
        {
            SetBit(true, Convert.ToUInt16(item));
        }

        public bool Contains(Enum item)
        {
            return IsBitSet(Convert.ToInt16(item));
        }

        public void CopyTo(Enum[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Contains is checked first so the result reports whether the bit was set before the call.
        /// </summary>
        public bool Remove(Enum item)
        {
            if (Contains(item))
            {
                SetBit(false, Convert.ToUInt16(item));
                return true;
            }
            return false;
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public int IndexOf(Enum item)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, Enum item)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public Enum this[int index]
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The derived class owns the storage, and every bit operation reads and writes through
        /// this property.
        /// </summary>
        protected abstract ushort Flags { get; set; }

        public abstract void Clear();

        public abstract int Count { get; }

        /// <summary>
        /// With Flags 0x0005, setting bit 1 gives 0x0007 and clearing bit 0 gives 0x0004. The
        /// ushort cast keeps only the low 16 bits.
        /// </summary>
        private void SetBit(bool value, int bitIndex)
        {
            // Set bit
            if (value)
            {
                Flags =
                    (ushort)(Flags | (1 << bitIndex));
            }
            // Clear bit
            else
            {
                Flags =
                    (ushort)(Flags & ~(1 << bitIndex));
            }
        }

        private bool IsBitSet(int bitIndex)
        {
            // Shift binds tighter than &, so this tests Flags & (1 << bitIndex).
            return ((Flags & 1 << bitIndex) != 0);
        }
    }

    public abstract class ApiClientBase
    {
        /// <summary>
        /// This flag is static, so it is shared by every subclass instance and the connector setup
        /// runs only when the first client is constructed.
        /// </summary>
        private static bool connectorInitialized;

        protected readonly ILoggerFactory loggerFactory;
        protected readonly ServiceContext context;

        protected ApiClientBase(ILoggerFactory loggerFactory,
            ServiceContext context)
        {
            this.loggerFactory = loggerFactory;
            this.context = context;

            if (connectorInitialized == false)
            {
                // Only the first instance's logger factory reaches the connector, because later
                // instances skip this block.
                API1.DeviceConnector.Init(loggerFactory, new UserInfoProvider { ProtocolDebugLoggingEnabled = true }, null);
                connectorInitialized = true;
            }
        }
    }

    public class ContainerFactory : ApiClientBase, IContainerFactory
    {
        public ContainerFactory(ILoggerFactory loggerFactory, ServiceContext context)
            : base(loggerFactory, context)
        {

        }

        public ConfigurationViewBase CreateContainer(bool isSealed = false)
        {
            // The container is created from no bytes, unlike the clone and load paths. The sealed
            // flag is set before the container is wrapped.
            IConfigurationDataContainer dataContainer = API1.Utils.CreateConfigurationContainer(null, true, 0);
            dataContainer.MetaData.IsSealed = isSealed;
            return new SafetyConfiguration(dataContainer);
        }

        /// <summary>
        /// A null base falls back to a fresh empty container, so the result is never null.
        /// </summary>
        public ConfigurationViewBase CloneContainer(
            ConfigurationViewBase baseConfiguration, bool isSealed = false)
        {
            ConfigurationViewBase configuration = null;

            if (baseConfiguration != null)
            {
                // Create an empty configuration from the base configuration
                IConfigurationDataContainer dataContainer =
                    API1.Utils.CreateConfigurationContainer(baseConfiguration.GetContainerBytes(), false, 0);

                dataContainer.MetaData.IsSealed = isSealed;

                // Defaults
                dataContainer.MetaData.Version = DefaultContainerVersion;
                dataContainer.ValInfo.IsValidated = false;
                dataContainer.ValInfo.CompanyName = string.Empty;
                dataContainer.ValInfo.OperatorName = string.Empty;
                dataContainer.ValInfo.ValidationComment = string.Empty;

                SafetyConfiguration safetyConfiguration = new SafetyConfiguration(dataContainer);
                // Reset safety functions
                safetyConfiguration.ActiveSafetyFunctionList = new List<ActiveSafetyFunctions>();

                configuration = safetyConfiguration;
            }
            else
            {
                configuration = CreateContainer(isSealed);
            }


            return configuration;
        }

        /// <summary>
        /// Unlike CloneContainer, this keeps the metadata and validation info found in the bytes
        /// unchanged.
        /// </summary>
        public ConfigurationViewBase CreateContainerFromBytes(byte[] containerBytes)
        {
            IConfigurationDataContainer dataContainer = API1.Utils.CreateConfigurationContainer(containerBytes, false, 0);
            return new SafetyConfiguration(dataContainer);
        }

        public Version DefaultContainerVersion
        {
            get
            {
                return API1.Utils.DefaultContainVersion;
            }
        }
    }
}
