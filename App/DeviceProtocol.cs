/*
 * Adapts a RemoteHmiClient to the synchronous device-protocol interface. The constructors only
 * store the endpoint, logger, timeout and client id. Connect creates the client, and State and all
 * three send methods use it, so Connect must run first. Each send wraps the caller's object id and
 * data in a DeviceProtocolMessage2 and passes it to the client. CheckResult turns any client
 * result other than 2 into an exception, and any reply is rewrapped in a fresh message.
 */
using System;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Common.Logger;

namespace App
{
   #region Message

   /// <summary>
   /// Holds an object id and a byte array; Data and Payload return the same array reference, and
   /// only Payload can replace it.
   /// </summary>
   public class DeviceProtocolMessage2 : GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage, IPayloadTarget
   {
      private readonly byte objectId;
      private byte [] data;

      /// <summary>
      /// The object id defaults to 0; the send methods use this form as an empty holder for the
      /// reply.
      /// </summary>
      internal DeviceProtocolMessage2( byte [] payload=null)
        : this(0, payload)
      {
      }

      internal DeviceProtocolMessage2(byte objectId, byte [] payload)
      {
         this.objectId = objectId;
         this.data = payload;
      }

      public Byte[] Data
      {
         get { return data; }
      }

      public byte Object
      {
         get { return objectId; }
      }

      public byte [] Payload
      {
         get { return data; }
         set { data = value; }
      }
   }
   #endregion

   public class DeviceProtocol : GARDEZO.Core.Transport.HMI.ISyncDeviceProtocol
   {
      private readonly ILogger logger;

      private readonly IConnectionEndpoint endpoint;
      /// <summary>
      /// Null until Connect runs; State and the send methods dereference it.
      /// </summary>
      private RemoteHmiClient client;
      private readonly UInt16 defaultTimeout;
      private readonly string clientId;

      /// <summary>
      /// A device behind the remote HMI server, reached over the server's serial port.
      /// </summary>
      public DeviceProtocol(string portName, int baudRate, ILogger logger, UInt16 defaultTimeout, string clientId = null)
         : this(logger, new UriConnectionSettings(new SerialPortSettings { PortName = portName, BaudRate = baudRate }), defaultTimeout, clientId)
      {
      }

      /// <summary>
      /// A device behind the remote HMI server, reached over TCP.
      /// </summary>
      public DeviceProtocol(string host, ILogger logger, UInt16 defaultTimeout, int port, string clientId = null)
         : this(logger, new UriConnectionSettings(new ConnectionSettings2(host, port, 0, 0)), defaultTimeout, clientId)
      {
      }

      /// <summary>
      /// Both public constructors end here, and nothing is opened until Connect is called.
      /// </summary>
      private DeviceProtocol(ILogger logger, IConnectionEndpoint endpoint, UInt16 defaultTimeout, string clientId = null)
      {
         this.logger = logger;
         this.endpoint = endpoint;
         this.defaultTimeout = defaultTimeout;
         this.clientId = clientId;
      }

      public void Connect()
      {
         // Every call makes a new client, and the field keeps only the latest one.
         client = new RemoteHmiClient(endpoint, "10", clientId);
      }

      public ProtocolState State
      {
         get
         {
            // Reports Connected only when Flush returns 1; any other value counts as Disconnected.
            if (client.Flush() == 1)
               return ProtocolState.Connected;
            return ProtocolState.Disconnected;
         }
      }

      public void SendRead(GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage outMessage, out GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage inMessage, int timeout=0)
      {
         // A timeout of 0 selects the constructor's default, so with a default of 500 and no
         // argument the request is sent with 500.
         if (timeout == 0)
            timeout = defaultTimeout;

         var request = new DeviceProtocolMessage2(outMessage.Object, outMessage.Data);
         var response = new DeviceProtocolMessage2();
         CheckResult(client.Send(request.Object, request, response, timeout));

         // The reply is read from the response holder after the client call; if CheckResult
         // throws, the caller gets no inMessage.
         inMessage = new DeviceProtocolMessage2(response.Object, response.Payload);
      }

      public void SendWriteWithResponse(GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage outMessage, out GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage inMessage, int timeout = 0)
      {
         if (timeout == 0)
            timeout = defaultTimeout;

         var request = new DeviceProtocolMessage2(outMessage.Object, outMessage.Data);
         var response = new DeviceProtocolMessage2();
         // Same flow as SendRead, but through client.Receive.
         CheckResult(client.Receive(request.Object, request, response, timeout));

         inMessage = new DeviceProtocolMessage2(response.Object, response.Payload);
      }

      public void SendWrite(GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage outMessage)
      {
         // The object id and data are copied from the outgoing message.
         var request = new DeviceProtocolMessage2(outMessage.Object, outMessage.Data);
         // Unlike the two reply-bearing sends, no timeout is passed here.
         CheckResult(client.Exchange(request.Object, request));
      }

      public void Disconnect()
      {
         try
         {
            // The null check lets Disconnect run before Connect; exceptions from Reset are logged
            // rather than rethrown.
            if (client != null)
               client.Reset();
         }
         catch (Exception ex)
         {
            logger.Error("Exception during DeviceProtocol.Disconnect() :", ex);
         }
      }

      private static void CheckResult(int result)
      {
         // Only 2 counts as success; a result of 0, for instance, throws with "Media Error : 0" in
         // the message.
         if (result != 2)
            throw new InvalidOperationException(string.Format("Exception during communication, Media Error : {0}", result));
      }

	  public string Description
      {
         // The text is the endpoint URI built by whichever constructor was used.
         get { return string.Format("{0}", endpoint.ConnUri); }
      }
   }
}
