using System;
using GARDEZO.Core.Communication.Media;

namespace GARDEZO.Core.Transport.HMI
{
    /// <summary>
    /// Kind of an HMI message.
    /// </summary>
    public enum MessageType
    {
        READ,
        WRITE,
        WRITE_WITH_ANSWER,
        ANSWER
    }

    /// <summary>
    /// A message for one object of the device.
    /// </summary>
    public interface IDeviceProtocolMessage
    {
        byte[] Data { get; }

        byte Object { get; }
    }

    /// <summary>
    /// A device message that carries its HMI message type.
    /// </summary>
    public interface IHmiProtocolMessage : IDeviceProtocolMessage
    {
        MessageType Type { get; }
    }

    /// <summary>
    /// Raised for each message an asynchronous protocol receives.
    /// </summary>
    public delegate void ProtocolDataReceived(IAsyncDeviceProtocol sender, IHmiProtocolMessage message);

    /// <summary>
    /// Protocol that sends without waiting and reports answers through DataReceived.
    /// </summary>
    public interface IAsyncDeviceProtocol : IDisposable
    {
        event ProtocolDataReceived DataReceived;

        ProtocolState State { get; }

        void Connect();

        void SendRead(IDeviceProtocolMessage outMessage);

        void SendWriteWithResponse(IDeviceProtocolMessage outMessage);

        void SendWrite(IDeviceProtocolMessage outMessage);

        void SendMessage(IHmiProtocolMessage message);
    }

    /// <summary>
    /// Protocol that waits for the answer of each request.
    /// </summary>
    public interface ISyncDeviceProtocol
    {
        ProtocolState State { get; }

        void Connect();

        void SendRead(IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, int timeout = 0);

        void SendWriteWithResponse(IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, int timeout = 0);

        void SendWrite(IDeviceProtocolMessage outMessage);
    }
}
