/*
 * Answers a communication parameters query from the stored connection settings. It turns the
 * configured link kind into a connection type string, plus either a port and baud rate or an IP
 * address and port. For the TECHNICIAN kind the configured settings are ignored and the values
 * come from the live connection instead. The reply is always sent with status OK, even when no
 * kind matched.
 */
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

using NativeBridge;
using ConnectionKind = App.SafetyConfig.DataLinkKind;
using ConnectionConfiguration = App.SafetyConfig.ConnectionSettings;
namespace ServiceHandlers {
  public class CommunicationParametersHandler : ActionHandlerBase<SessionStub, GetCommunicationParametersResponse> {
    private readonly ConnectionConfiguration configurationHolder;
    private readonly CommunicationSettings currentConnectionHolder;

    public CommunicationParametersHandler(ConnectionConfiguration configurationHolder,
      CommunicationSettings currentConnectionHolder)
      : base("getCommunicationParameters", true, null) {
      this.configurationHolder = configurationHolder;
      this.currentConnectionHolder = currentConnectionHolder;
    }

    protected override void Execute(SessionStub requestDataObject,
      ResponseCallback<GetCommunicationParametersResponse, ErrorMessages> onAction) {
      GetCommunicationParametersResponse responseObject = new GetCommunicationParametersResponse();

      // These are preset to empty strings so that any kind not handled below, including TECHNICIAN
      // before its own branch, returns empty text rather than unset fields. BaudRate has no such
      // preset and keeps the response default.
      responseObject.ConnectionType = string.Empty;
      responseObject.IpAddress = string.Empty;
      responseObject.Port = string.Empty;

      switch (this.configurationHolder.ConnectionType) {
        case ConnectionKind.SERIAL:
          responseObject.Port = this.configurationHolder.ComPort;
          responseObject.BaudRate = this.configurationHolder.BaudRate;
          responseObject.ConnectionType = ConnectionTypes.SerialConnection;

          break;
        case ConnectionKind.NETWORK:
          responseObject.IpAddress = this.configurationHolder.Ip;
          responseObject.Port = this.configurationHolder.Port;
          responseObject.ConnectionType = ConnectionTypes.EthernetConnection;

          break;
        // MODBUS is reported with the CAN connection type string and uses the serial port and baud
        // rate settings.
        case ConnectionKind.MODBUS:
          responseObject.Port = this.configurationHolder.ComPort;
          responseObject.BaudRate = this.configurationHolder.BaudRate;
          responseObject.ConnectionType = ConnectionTypes.CanConnection;
          break;
      }

      if (this.configurationHolder.ConnectionType == ConnectionKind.TECHNICIAN) {
        // The live description replaces the empty type. An empty or unrecognised description
        // leaves port, baud rate and IP at their presets, and an unrecognised one is still
        // returned as the type.
        responseObject.ConnectionType = this.currentConnectionHolder.CurrentConnectionDescription;

        if (!string.IsNullOrEmpty(responseObject.ConnectionType)) {
          if (responseObject.ConnectionType == ConnectionTypes.SerialConnection) {
            responseObject.Port = this.currentConnectionHolder.CurrentPort;
            responseObject.BaudRate = this.currentConnectionHolder.CurrentBaudRate;
          } else if (responseObject.ConnectionType == ConnectionTypes.EthernetConnection) {
            responseObject.IpAddress = this.currentConnectionHolder.CurrentIp;
          } else if (responseObject.ConnectionType == ConnectionTypes.CanConnection) {
            responseObject.Port = this.currentConnectionHolder.CurrentPort;
            responseObject.BaudRate = this.currentConnectionHolder.CurrentBaudRate;
          }
        }
      }
      
      onAction(HttpStatusCode.OK, responseObject, null);
    }
  }
}
