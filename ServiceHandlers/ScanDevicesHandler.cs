using System;
using System.Net;
using System.Collections.Generic;
using Utils.Core;

using NativeBridge;
using ConnectionKind = App.SafetyConfig.DataLinkKind;
using IDeviceInfo = App.SafetyConfig.IDataLink;
namespace ServiceHandlers
{
    public class ScanDevicesHandler : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesRequest, Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesResponse>{
        private readonly CommunicationSettings communicationSettings;
        private readonly FieldbusSource fieldbusSource;
        private readonly ILogger logger;
        public ScanDevicesHandler(FieldbusSource fieldbusSource, ILogger logger, CommunicationSettings communicationSettings) : base("scanDevices", true, null)
        {
            this.fieldbusSource = fieldbusSource;
            this.logger = logger;
            this.communicationSettings = communicationSettings;
        }
        protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> respond)
        {
            logger.DebugFormat("Executing action {0}", this);
            var dataLinkTypes = ToDataLinkTypes(request.FieldBuses);
            var devices = fieldbusSource.ScanDevices(dataLinkTypes, communicationSettings.ScanTimeout);
            var response = new Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesResponse();
            if (devices != null)
            {
                response.AddRange(ToResponseItems(devices));
                respond(HttpStatusCode.OK, response, null);
                return;
            }
            respond(HttpStatusCode.InternalServerError, new Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDevicesResponse(), null);
        }
        private IList<Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDeviceResponseItem> ToResponseItems(IList<IDeviceInfo> devices)
        {
            IList<Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDeviceResponseItem> items = new List<Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDeviceResponseItem>();

            var index = 0;

            foreach (IDeviceInfo device in devices)
            {
                var deviceResponse = new Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDeviceResponseItem();
                Safe.Adapter.ServiceInteraction.Payload.ScanDevices.ScanDeviceResponseItem item = deviceResponse;
                item.PortOrIp = device.IporComPort;
                item.Datalink = DataLinkConverter.ToDataLinkName(device.DataLinkType, logger);
                item.Id = index.ToString();
                item.Name = device.DriveName ?? string.Empty;
                item.InUse = device.InUSe;
                item.DeviceOrMac = device.DataLinkIdentifier ?? device.IporComPort;

                var response = deviceResponse;
                switch (device.DataLinkType)
                {
                    case ConnectionKind.SwivelNet:
                        response.BaudRate = 0;
                        break;
                    case ConnectionKind.FileDrive:
                        response.BaudRate = 0;
                        response.DeviceOrMac = "";
                        break;
                    case ConnectionKind.StaticSerial:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                items.Add(deviceResponse);

                index++;
            }

            return items;
        }
        private IList<ConnectionKind> ToDataLinkTypes(IList<string> fieldBuses)
        {
            IList<ConnectionKind> dataLinkTypes = new List<ConnectionKind>();

            foreach (var fieldBus in fieldBuses)
            {
                var dataLinkType = DataLinkConverter.ToDataLinkType(fieldBus);
                dataLinkTypes.Add(dataLinkType);
            }

            return dataLinkTypes;
        }
    }
}
