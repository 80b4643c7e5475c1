using System;
using System.Collections.Generic;
using GARDEZO.Core.Common;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.CAN;

namespace App
{
    /// <summary>
    /// Keeps the opened CAN adapters and the nodes that use them.
    /// </summary>
    public static class CanAdapterRegistry
    {
        #region Private members

        /// <summary>
        /// Replaceable through SetMonitorBusFactory; the change affects only sessions opened after
        /// it.
        /// </summary>
        private static IChannelOpener _canDriver = new CanSessionFactory();

        /// <summary>
        /// One shared session per adapter DriverId, holding the node ids registered under each
        /// handle.
        /// </summary>
        private static readonly Dictionary<int, CanDriverNodes> _adapterInstances = new Dictionary<int, CanDriverNodes>();
        internal static Dictionary<int, CanDriverNodes> Sessions
        {
            get { return _adapterInstances; }
        }

        #endregion

        #region Methods

        #region Private methods

        /// <summary>
        /// Gets the monitor bus instance.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="canNodeId">The can node ID.</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">Device Id has not been added to the port</exception>
        private static CanDeviceSession GetMonitorBusInstance(ICanAdapter port, int canNodeId)
        {
            // Throws KeyNotFoundException rather than InvalidOperationException if no session
            // exists for the driver.
            if (!_adapterInstances[port.DriverId][port.Handle].Contains(canNodeId))
                throw new InvalidOperationException(String.Format("Device Id {0} has not been added to the port", canNodeId));

            return _adapterInstances[port.DriverId].MonitorBusInstance;
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="canNodeId">The can node ID.</param>
        internal static void RemoveAdapter(ICanAdapter port, int canNodeId)
        {
            if (_adapterInstances.ContainsKey(port.DriverId))
            {
                // The session stays open while any handle under this driver still has nodes.
                _adapterInstances[port.DriverId].RemoveCanNode(port.Handle, canNodeId);

                if (_adapterInstances[port.DriverId].HandleCount == 0)
                {
                    // The session is disposed before the entry is removed, so a later AddAdapter
                    // opens a new channel.
                    _adapterInstances[port.DriverId].MonitorBusInstance.Dispose();
                    _adapterInstances.Remove(port.DriverId);
                }
            }
        }

        /// <summary>
        /// Opens the port.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="canNodeId">The can node ID.</param>
        /// <param name="baudRate">The baud rate.</param>
        /// <param name="logger">The logger.</param>
        internal static void AddAdapter(ICanAdapter port, int canNodeId, uint baudRate, ILogger logger)
        {

            // Only the first node on a driver opens and connects a channel; later nodes reuse it
            // at its existing rate.
            if (!_adapterInstances.ContainsKey(port.DriverId))
            {
                CanDriverNodes monitorInfo = new CanDriverNodes(port.DriverId, new CanDeviceSession(logger, _canDriver.OpenChannel(logger)));
                // Connect never returns false: on failure it disposes the session and throws, so
                // nothing is stored.
                if (monitorInfo.MonitorBusInstance.Connect(baudRate, port))
                {
                    _adapterInstances.Add(port.DriverId, monitorInfo);
                }
            }
            bool result = _adapterInstances[port.DriverId].AddCanNode(port.Handle, canNodeId);

        }
        /// <summary>
        /// Changes the baud rate of the port.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="canNodeId">The can node id.</param>
        /// <param name="baudRate">The baud rate.</param>
        /// <param name="logger">The logger.</param>
        /// <exception cref="System.InvalidOperationException">BaudRate of request different from baudrate of other request on <c>port</c>.</exception>
        internal static void SetBaudRate(ICanAdapter port, int canNodeId, uint baudRate, ILogger logger)
        {
            CanDeviceSession monitorInstance = GetMonitorBusInstance(port, canNodeId);

            // Count includes the node just added, so more than 1 means other nodes already share
            // the handle; more than one handle means other nodes share the session. Then the rate
            // must stay the same.
            if (_adapterInstances[port.DriverId].HandleCount > 1 || _adapterInstances[port.DriverId][port.Handle].Count > 1)
            {
                if (monitorInstance.BitRate != baudRate)
                    throw new InvalidOperationException("BaudRate of request different from baudrate of other request on port.");

                else
                    return;
            }
			// Only the first node on a driver may change the bus rate.
			monitorInstance.ApplyBitRate(baudRate);
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="canNodeId">The can node id.</param>
        /// <param name="logger">The logger.</param>
        /// <returns></returns>
        internal static ProtocolState GetProtocolState(ICanAdapter port, int canNodeId, ILogger logger)
        {
            var monitorInstance = GetMonitorBusInstance(port, canNodeId);
            return monitorInstance.State;
        } 
        

        /// <summary>
        /// Sends the frame write with response.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="canNodeId">The CAN node ID.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="outMessage">The mesage to be sent out.</param>
        /// <param name="inMessage"> The message that is received back.</param>
        /// <param name="logger">The logger.</param>
        internal static void SendWriteWithResponse(ICanAdapter port, int canNodeId, uint timeout, IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, ILogger logger)
        {
            var monitorInstance = GetMonitorBusInstance(port, canNodeId);
            // Uses the locked exchange, unlike SendRead, which calls ExchangeMessage.
            monitorInstance.ExchangeMessageLocked(canNodeId, timeout, outMessage, out inMessage, null);
        }

        /// <summary>
        /// Sends the frame request.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="canNodeId">The CAN node ID.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="outMessage">The out message.</param>
        /// <param name="inMessage">The in message.</param>
        /// <param name="logger">The logger.</param>
        internal static void SendRead(ICanAdapter port, int canNodeId, uint timeout, IDeviceProtocolMessage outMessage, out IDeviceProtocolMessage inMessage, ILogger logger)
        {
            var monitorInstance = GetMonitorBusInstance(port, canNodeId);
            monitorInstance.ExchangeMessage(canNodeId, timeout, outMessage, out inMessage);
        }

        internal static void SendWrite(ICanAdapter port, int canNodeId, uint timeout, IDeviceProtocolMessage outMessage, ILogger logger)
        {
            var monitorInstance = GetMonitorBusInstance(port, canNodeId);
            monitorInstance.SendMessage(canNodeId, timeout, outMessage, null);

        }

        /// <summary>
        /// Changes the opener used for all sessions opened afterwards.
        /// </summary>
        internal static void SetMonitorBusFactory(IChannelOpener channelOpener)
        {
            _canDriver = channelOpener;
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Gets the adapters.
        /// </summary>
        /// <returns></returns>
        public static IList<ICanAdapter> GetAdapters(ILogger logger)
        { 
            List<ICanAdapter> l_canAdapterList = new List<ICanAdapter>();

            // Returns an empty list while any adapter is open, so discovery never opens a second
            // channel next to an active one.
            if (_adapterInstances.Count > 0)
                return l_canAdapterList;

            CanDeviceSession monitorInstance = new CanDeviceSession(logger, _canDriver.OpenChannel(logger));

            // On a failed connect the empty list is returned and the session is not disposed.
            if (!monitorInstance.Connect())
                return l_canAdapterList;

            var items = monitorInstance.FindNodes();
            if (items.Count > 0)
            {
                l_canAdapterList.AddRange(items.ToArray());
            }

            monitorInstance.Dispose();
            return l_canAdapterList;
        }

        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="logger">The logger.</param>
        /// <returns></returns>
        public static IList<int> GetActiveDevices(ICanAdapter port, int timeout, ILogger logger)
        {
            IList<int> l_canDevices = null;
            // Opens a separate session for the scan even if the adapter already has a registered
            // one.
            CanDeviceSession monitorInstance = new CanDeviceSession(logger, _canDriver.OpenChannel(logger));

            if (monitorInstance.Connect())
            {
                var items = monitorInstance.FindNodes();
                l_canDevices = monitorInstance.ReadNodeIds(port, timeout, logger);
            }
            monitorInstance.Dispose();
            // Returns null, not an empty list, when the connection fails.
            return l_canDevices;
        }


        #endregion
        #endregion
    }
}
