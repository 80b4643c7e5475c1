using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.FC.DataModel;
using GARDEZO.Core.Transport.FC.Protocol;
using GARDEZO.Core.Variable;

namespace App
{
    /// <summary>
    /// Builds a menu item description for one parameter id by sending a series of read requests for
    /// that id's attributes to the currently selected bus device. Parameter values are turned into
    /// display text according to the parameter's data type.
    /// </summary>
    public class FcDataModel : IFCDataModelService
    {
        private readonly IFcProtocol _fcProtocol;
        private readonly IBusDeviceSelector _busDeviceSelector;
        private readonly ILogger _logger;

        /// <summary>
        /// Ids above this limit are rejected in GetMenuChildren before any request goes out on the
        /// bus.
        /// </summary>
        private const ushort MaxMenuId = 4095;

        public FcDataModel(IFcProtocol fcProtocol, IBusDeviceSelector busDeviceSelector, ILogger logger)
        {
            _fcProtocol = fcProtocol;
            _busDeviceSelector = busDeviceSelector;
            _logger = logger;
        }

        /// <summary>
        /// Maps the unit code from the low byte of the SizeUnit response to a display label. Codes
        /// not listed here leave the item's Unit unset.
        /// </summary>
        private static readonly Dictionary<UInt32, string> ConversionTable =
            new Dictionary<UInt32, string>
        {
            { 4, "Stunde(n)" },
            { 9, "Meter" },
            { 0xb, "Sekunde(n)"},
            { 0x10, "Kelvin" },
            { 0x15, "Prozent" },
            { 0x16, "Grad" },
            { 0x17, "Grad Celsius" },
            { 0x18, "Minute(n)" },
            { 0x1c, "Bar" },
            { 0x1e, "Newtonmeter" },
            { 0x26, "Umdrehungen pro Minute" },
        };

        /// <summary>
        /// Returns null in four cases: the id is over MaxMenuId, the first read returns Error, the
        /// item is not flagged for the PC list, or neither LCP access bit is set. Each attribute
        /// after the first is fetched with its own round trip.
        /// </summary>
        public IFCMenuItem GetMenuChildren(ushort id)
        {
            if (id > MaxMenuId)
            {
                return null;
            }

            IParameterResponseBlock response = SendMenuRequest(ParameterAttribute.BasicCharacteristics, id);
            if (response.Response != ParameterResponse.Error)
            {
                // The low byte holds the data type and the higher bits hold the flags. For
                // example, a Value of 0x0105 gives data type 5 and flags 0x01.
                var basicCharacteristicsFlags = (BasicCharacteristicsFlags) (response.Value >> 8);
                var menuItem = new MenuItemDescriptor
                {
                    MenuIndex = id.ToString(),
                    DataType = (FcDataType) (response.Value & 0x000000ff)
                };

                response = SendMenuRequest(ParameterAttribute.AdditionalCharacteristics, id);
                // This response is not checked for Error. Its Value is read as flags as it stands.
                var additionalCharacteristicsFlags = (AdditionalCharacteristicsFlags) response.Value;
                if ((additionalCharacteristicsFlags & AdditionalCharacteristicsFlags.ShowInPcList) !=
                    AdditionalCharacteristicsFlags.ShowInPcList)
                {
                    return null;
                }

                // The item is kept if either access bit is set. It is dropped only when both bits
                // are clear.
                if ((additionalCharacteristicsFlags & AdditionalCharacteristicsFlags.LcpAccessMsb) !=
                    AdditionalCharacteristicsFlags.LcpAccessMsb &&
                    (additionalCharacteristicsFlags & AdditionalCharacteristicsFlags.LcpAccessLsb) !=
                    AdditionalCharacteristicsFlags.LcpAccessLsb)
                {
                    return null;
                }

                menuItem.IsReadOnly =
                    (basicCharacteristicsFlags & BasicCharacteristicsFlags.ReadOnly) ==
                    BasicCharacteristicsFlags.ReadOnly;
                menuItem.TextAvailable = (basicCharacteristicsFlags & BasicCharacteristicsFlags.AdditionalTextAvailable) ==
                                         BasicCharacteristicsFlags.AdditionalTextAvailable;

                // Text and ByteString items skip the element-count request, so their
                // NumberOfElements keeps its default.
                if (menuItem.DataType != FcDataType.Text && menuItem.DataType != FcDataType.ByteString)
                {
                    response = SendMenuRequest(ParameterAttribute.NoOfElements, id);
                    menuItem.NumberOfElements = response.Value;
                }

                response = SendMenuRequest(ParameterAttribute.HelpText, id);
                menuItem.HelpText = response.StringValue;

                response = SendMenuRequest(ParameterAttribute.LowerLimit, id);
                // Limits and the default are formatted per data type, so signed types can show
                // negative numbers.
                menuItem.LowerLimit = ToString(menuItem.DataType, response);

                response = SendMenuRequest(ParameterAttribute.UpperLimit, id);
                menuItem.UpperLimit = ToString(menuItem.DataType, response);

                response = SendMenuRequest(ParameterAttribute.DefaultValue, id);
                menuItem.Default = ToString(menuItem.DataType, response);

                response = SendMenuRequest(ParameterAttribute.Name, id);
                menuItem.Text = response.StringValue;

                response = SendMenuRequest(ParameterAttribute.SizeUnit, id);
                // The low byte is the unit code and the next byte is a signed conversion index.
                // For example, 0xFE17 gives unit 0x17 and index (sbyte)0xFE = -2.
                var unitValue = response.Value & 0x000000ff;
                menuItem.ConversionIndex = ((sbyte)(response.Value >> 8)).ToString();

                if (ConversionTable.ContainsKey(unitValue))
                {
                    menuItem.Unit =  ConversionTable[unitValue];
                }

                return menuItem;
            }

            // An Error response is logged only when it carries a fault report. Null is returned
            // either way.
            if (response.FaultReport != ErrorCode.NoError)
            { 
            // did not get response for this menu ID!
            _logger.Error(string.Format("Invalid menu id {0}", id)); 
            }

            return null;
        }

        /// <summary>
        /// Builds a read-access telegram addressed to the device currently chosen by the selector.
        /// The checksum is updated after construction and before the telegram is executed.
        /// </summary>
        private IParameterResponseBlock SendMenuRequest(ParameterAttribute attr, ushort index)
        {
            var cmd = new ParameterCommandTelegram(index, attr, CommandProcessId.ReadAccess, (byte)_busDeviceSelector.DeviceId);
            cmd.UpdateChecksum();
            return _fcProtocol.ExecuteParameterCommand(cmd);
        }

        /// <summary>
        /// Casting cuts Value down to the width of the type before printing. For example, 0xFFFF
        /// prints as "-1" for Int16 and as "65535" for UInt16. UInt32 and any type not listed print
        /// Value unchanged.
        /// </summary>
        private string ToString(FcDataType fcDataType, IParameterResponseBlock response)
        {
            switch (fcDataType)
            {
                case FcDataType.UInt8:
                    return ((byte)response.Value).ToString();
                case FcDataType.Int8:
                    return ((sbyte)response.Value).ToString();
                case FcDataType.NormValueN2:
                case FcDataType.Int16:
                    return ((short)response.Value).ToString();
                case FcDataType.UInt16:
                    return ((UInt16)response.Value).ToString();
                case FcDataType.NormValueN4:
                case FcDataType.Int32:
                    return ((Int32)response.Value).ToString();
                case FcDataType.UInt32:
                default:
                    return (response.Value).ToString();
            }
        }
    }
}
