/*
 * Implements the adapter and device provider interfaces by passing every call unchanged to the
 * static CanAdapterRegistry. As a result, all instances share one table of open sessions keyed by
 * driver id. AddInstance must come before the other per-node calls for a node id, because the
 * registry throws InvalidOperationException for a node that was not added. ChangeBaudRate is the
 * only virtual member.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.HMI.CAN;
using GARDEZO.Core.Communication.Discovery;


namespace App
{
    public class DefaultCanProvider :  ICanAdapterProvider, ICanDeviceProvider
    {
        #region Methods
        
        #region Public methods
        /// <summary>
        /// Changes the adapter operating baud rate.
        /// </summary>
        public virtual void ChangeBaudRate(ICanAdapter port, int canNodeId, uint newBaudRate, ILogger logger)
        {
            // Throws if other nodes share the driver or handle and the new rate differs from the
            // session's rate. If the rate is the same, it returns without changing anything.
            CanAdapterRegistry.SetBaudRate(port, canNodeId, newBaudRate, logger);
        }

        public ProtocolState GetState(ICanAdapter port, int canNodeId, ILogger logger)
        {
             return CanAdapterRegistry.GetProtocolState(port, canNodeId, logger);
        }

        public void AddInstance(ICanAdapter port, int canNodeId, uint baudRate, ILogger logger)
        {
            
            CanAdapterRegistry.AddAdapter(port, canNodeId, baudRate, logger);
        }
        public void SendWriteWithResponse(ICanAdapter port, int canNodeId, uint timeout, IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, ILogger logger)
        {
            CanAdapterRegistry.SendWriteWithResponse(port, canNodeId, timeout, outMessage, out inMessage, logger);
        }

        public void SendRead(ICanAdapter port, int canNodeId, uint timeout, IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, ILogger logger)
        {

            CanAdapterRegistry.SendRead(port, canNodeId, timeout, outMessage, out inMessage, logger);
            
        }
        public void SendWrite(ICanAdapter port, int canNodeId, uint timeout, IDeviceProtocolMessage outMessage, ILogger logger)
        {
            CanAdapterRegistry.SendWrite(port, canNodeId,timeout, outMessage,  logger);
        }


        public void DisposeInstance(ICanAdapter port, int canNodeId)
        {
            CanAdapterRegistry.RemoveAdapter(port, canNodeId);
        }
        public IList<int> GetActiveDevices(ICanAdapter port, int timeout, ILogger logger)
        {
            // Opens and disposes a session of its own instead of using a stored one, and returns
            // null when that session fails to connect.
            return CanAdapterRegistry.GetActiveDevices(port, timeout, logger);
        }
		#endregion
        #endregion
    }
}
