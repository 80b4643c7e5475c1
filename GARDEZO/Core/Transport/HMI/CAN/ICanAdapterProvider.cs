using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;

namespace GARDEZO.Core.Transport.HMI.CAN
{
    /// <summary>
    /// Sends HMI messages to the nodes behind a CAN adapter.
    /// </summary>
    public interface ICanAdapterProvider
    {
        void ChangeBaudRate(ICanAdapter port, int canNodeId, uint newBaudRate, ILogger logger);

        ProtocolState GetState(ICanAdapter port, int canNodeId, ILogger logger);

        void AddInstance(ICanAdapter port, int canNodeId, uint baudRate, ILogger logger);

        void SendWriteWithResponse(ICanAdapter port, int canNodeId, uint timeout, IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, ILogger logger);

        void SendRead(ICanAdapter port, int canNodeId, uint timeout, IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, ILogger logger);

        void SendWrite(ICanAdapter port, int canNodeId, uint timeout, IDeviceProtocolMessage outMessage, ILogger logger);

        void DisposeInstance(ICanAdapter port, int canNodeId);
    }

    /// <summary>
    /// A CAN adapter that brings its own provider.
    /// </summary>
    public interface ICustomCanAdapter : ICanAdapter
    {
        ICanAdapterProvider GetAdapterInterface(ILogger logger);
    }
}
