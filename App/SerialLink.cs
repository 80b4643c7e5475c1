/*
 * Wraps a System.IO.Ports serial port as a data link. Connect builds a fresh FinalizableSerialPort
 * from the settings, attaches the data and error handlers and opens it. Transmit writes outgoing
 * bytes under a lock, while bytes arriving on the port's event thread are logged and handed to
 * DataReceived subscribers. ChangeBaudRate stores a new rate in the settings and reconnects only
 * when the link is connected. ClosePort, used by Dispose and by every Connect, detaches the
 * handlers, closes and disposes the port and marks the link disconnected.
 */
using System;
using System.Diagnostics;

using GARDEZO.Core.Communication.Media;

namespace App
{
    public class SerialLink : GARDEZO.Core.Communication.Media.ISerialDataLink, GARDEZO.Core.Communication.Media.IDataLink, GARDEZO.Core.Communication.Media.IMessageChannel, IDisposable, GARDEZO.Core.Communication.Media.ISerialConnection
    {
        private FinalizableSerialPort port;
        private readonly GARDEZO.Core.Communication.Media.ISerialPortSettings settings;
        private readonly GARDEZO.Core.Common.Logger.ILogger logger;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private GARDEZO.Core.Communication.Media.DataReceived dataReceived;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private GARDEZO.Core.Communication.Media.DataLinkState state;
        /// <summary>
        /// Taken only by Transmit, to serialise writes from concurrent callers.
        /// </summary>
        private readonly object syncRoot = new object();

        public SerialLink(GARDEZO.Core.Communication.Media.ISerialPortSettings settings, GARDEZO.Core.Common.Logger.ILogger logger)
        {
            this.settings = settings;
            this.logger = logger;
        }

        public virtual event GARDEZO.Core.Communication.Media.DataReceived DataReceived
        {
            add
            {
                GARDEZO.Core.Communication.Media.DataReceived a;
                GARDEZO.Core.Communication.Media.DataReceived b = this.dataReceived;
                // Compare-and-swap loop: it retries until no other thread has replaced the
                // delegate between the read and the exchange, so concurrent subscriptions are not
                // lost.
                do
                {
                    a = b;
                    b = System.Threading.Interlocked.CompareExchange(ref this.dataReceived, (GARDEZO.Core.Communication.Media.DataReceived) System.Delegate.Combine((System.Delegate) a, (System.Delegate) value), a);
                }
                while ((object) b != (object) a);
            }
            remove
            {
                GARDEZO.Core.Communication.Media.DataReceived a;
                GARDEZO.Core.Communication.Media.DataReceived b = this.dataReceived;
                do
                {
                    a = b;
                    b = System.Threading.Interlocked.CompareExchange(ref this.dataReceived, (GARDEZO.Core.Communication.Media.DataReceived) System.Delegate.Remove((System.Delegate)a, (System.Delegate)value), a);
                }
                while ((object) b != (object) a);
            }
        }

        public virtual void Transmit(byte[] message)
        {
            try
            {
                // Before Connect or after ClosePort the port is null, and the message is dropped
                // without being logged.
                if (this.port == null)
                    return;
              lock (this.syncRoot)
              {
                  // At 9600 baud, messages over 500 bytes are written in 500-byte pieces. For
                  // example, 1200 bytes go out as 500, 500 and 200.
                  if (message.Length > 500 && this.settings.BaudRate == 9600)
                  {
                      int index = 0;
                      do
                      {
                          int count = 500;
                          if (message.Length - index < count)
                          {
                              count = message.Length - index;
                          }
                          this.port.Write(message, index, count);
                          index += count;
                      } while (index < message.Length);
                  }
                  else
                  {
                      this.port.Write(message, 0, message.Length);
                  }
              }

              // Logged after the lock is released, and only when every write completed.
              this.LogMessage("Transmitted", message);
            }
            catch (Exception ex)
            {
                // Any exception from the writes is logged and not rethrown, so callers cannot tell
                // that a send failed.
                this.logger.Error((object) ("MusicSerial: transmit failed:" + ex.Message));
            }
        }
    
        public void Dispose()
        {
            this.ClosePort();
        }

        public void Connect()
        {
            // Zero means the rate stored in the settings is used.
            this.Connect(0);
        }

        public void Connect(int baudRate)
        {
            // Any existing port is closed and disposed first, so reconnecting never leaves two
            // ports attached to this link.
            this.ClosePort();
            this.port = new FinalizableSerialPort();
            // Handlers are attached before opening so that they are in place for the first event.
            // ClosePort detaches them again.
            this.port.DataReceived += this.OnDataReceived;
            this.port.ErrorReceived += this.OnErrorReceived;
            this.port.PortName = this.settings.PortName;
            this.port.BaudRate = baudRate != 0 ? baudRate : this.settings.BaudRate;
            this.port.Parity = this.ToParity(this.settings.ParityBit);
            this.port.StopBits = this.ToStopBits(this.settings.StopBit);
            // If opening throws, the exception reaches the caller with the new port still assigned
            // and State not set to Connected.
            this.port.OpenPort();
            this.State = DataLinkState.Connected;
        }
    
        public string Name {
            get{ return this.settings.Name;}
        }

        public string ShortName {
            get{return this.settings.PortName;}
        }

        public GARDEZO.Core.Communication.Media.DataLinkState State {
            get {
                return this.state;
            }
            private set {
                this.state = value;
            }
        }
        public bool ChangeBaudRate(int baudRate)
        {
            this.logger.DebugWithFormat("Change SerialPort baud rate : {0}", new object[]{(object) baudRate});
            // The rate is written to the settings, so it also applies to later connects. While the
            // link is disconnected, nothing else happens and true is returned.
            this.settings.BaudRate = baudRate;
            if (this.State != GARDEZO.Core.Communication.Media.DataLinkState.Connected)
                return true;
            // Reconnects through the parameterless overload, which reads the rate just stored. An
            // open failure throws rather than returning false.
            this.Connect();
            return this.State == GARDEZO.Core.Communication.Media.DataLinkState.Connected;
        }
    
        private void ClosePort()
        {
            if (this.port == null)
                return;
            // The using statement captures the port reference before the field is nulled inside
            // the block, so the old port is still disposed when the block ends.
            using (this.port)
            {
                // Handlers are removed before Close so the closed port no longer calls into this
                // link.
                this.port.DataReceived -= this.OnDataReceived;
                this.port.ErrorReceived -= this.OnErrorReceived;
                this.port.Close();
                this.port = (FinalizableSerialPort) null;
                this.State = DataLinkState.Disconnected;
            }
        }

        private void OnErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs args)
        {
            try
            {
                switch (args.EventType)
                {
                  case System.IO.Ports.SerialError.Frame:
                    // A framing error discards everything waiting in the input buffer. The other
                    // error types are only logged.
                    this.port.DiscardInBuffer();
                    break;
                  case System.IO.Ports.SerialError.Overrun:
                  case System.IO.Ports.SerialError.RXOver:
                  case System.IO.Ports.SerialError.RXParity:
                    break;
                  case System.IO.Ports.SerialError.TXFull:
                    break;
                }
                this.logger.WarningWithFormat(string.Format("MusicSerial ({0}  Error", (object) args.EventType), new object[0]);
            }
            catch (Exception e)
            {
                // This runs on the port's event thread, so exceptions are logged here instead of
                // escaping.
                this.logger.Error((object) e.Message);
            }
        }

        private void OnDataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs args)
        {
            try
            {
                // Takes only the bytes buffered at this moment. If none are buffered, nothing is
                // logged or raised.
                int bytesToRead = this.port.BytesToRead;
                if (bytesToRead == 0)
                    return;
                byte[] data = new byte[bytesToRead];
                int bytesRead = this.port.Read(data, 0, bytesToRead);
                this.LogMessage("Received", data);
                if (this.dataReceived == null)
                    return;
                // Subscribers run on the serial port's event thread, with this link as the sender.
                this.dataReceived(this, data);
            }
            catch (Exception ex)
            {
                this.logger.Error((object) ex.Message);
            }
        }

        private void LogMessage(string text, byte[] message)
        {
          if (message != null)
          {
            // Example: "Received" with bytes 0x0A and 0xFF logs "Received:[2]   0x0A 0xFF". A null
            // message logs the text alone.
            text = text + ":[" + message.Length.ToString() + "]  ";
            foreach (byte num in message)
              text = text + " 0x" + num.ToString("X2");
          }
          this.logger.Debug(text);
        }
        private System.IO.Ports.Parity ToParity(GARDEZO.Core.Communication.Media.SerialPortParity parity)
        {
            switch (parity)
            {
                case GARDEZO.Core.Communication.Media.SerialPortParity.None:
                    return System.IO.Ports.Parity.None;
                case GARDEZO.Core.Communication.Media.SerialPortParity.Odd:
                    return System.IO.Ports.Parity.Odd;
                case GARDEZO.Core.Communication.Media.SerialPortParity.Even:
                    return System.IO.Ports.Parity.Even;
                case GARDEZO.Core.Communication.Media.SerialPortParity.Mark:
                    return System.IO.Ports.Parity.Mark;
                case GARDEZO.Core.Communication.Media.SerialPortParity.Space:
                    return System.IO.Ports.Parity.Space;
                default:
                    // Unknown values throw, which aborts Connect before the port is opened.
                    throw new ArgumentOutOfRangeException("parity", (object) parity, (string) null);
            }
        }
        private System.IO.Ports.StopBits ToStopBits(GARDEZO.Core.Communication.Media.SerialPortStopBits stopBits)
        {
            switch (stopBits)
            {
                case GARDEZO.Core.Communication.Media.SerialPortStopBits.None:
                    return System.IO.Ports.StopBits.None;
                case GARDEZO.Core.Communication.Media.SerialPortStopBits.One:
                    return System.IO.Ports.StopBits.One;
                case GARDEZO.Core.Communication.Media.SerialPortStopBits.Two:
                    return System.IO.Ports.StopBits.Two;
                case GARDEZO.Core.Communication.Media.SerialPortStopBits.OnePointFive:
                    return System.IO.Ports.StopBits.OnePointFive;
                default:
                    // As with parity, an unmapped value stops Connect before opening.
                    throw new ArgumentOutOfRangeException("stopBits", (object) stopBits, (string) null);
            }
        }
    }
    
    /// <summary>
    /// Plain settings holder. The port name is fixed at construction, while BaudRate stays writable
    /// so ChangeBaudRate can update it.
    /// </summary>
    public class SerialPortSettings2 : GARDEZO.Core.Communication.Media.ISerialPortSettings
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string portName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int baudRate;
        /// <summary>
        /// The defaults give no parity and one stop bit unless these are set afterwards.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private GARDEZO.Core.Communication.Media.SerialPortParity parityBit = GARDEZO.Core.Communication.Media.SerialPortParity.None;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private GARDEZO.Core.Communication.Media.SerialPortStopBits stopBit = GARDEZO.Core.Communication.Media.SerialPortStopBits.One;
    
        public SerialPortSettings2(string portName, int baudRate)
        {
            this.PortName = portName;
            this.BaudRate = baudRate;
        }
    
        public string PortName {
            get
            {
                return this.portName;
            }
            private set
            {
                this.portName = value;
            }
        }

        public int BaudRate {
            get
            {
                return this.baudRate;
            }
            set
            {
                this.baudRate = value;
            }
        }
    
        public GARDEZO.Core.Communication.Media.SerialPortParity ParityBit {
            get
            {
                return this.parityBit;
            }
            set
            {
                this.parityBit = value;
            }
        }

        public GARDEZO.Core.Communication.Media.SerialPortStopBits StopBit {
            get
            {
                return this.stopBit;
            }
            set
            {
                this.stopBit = value;
            }
        }

        public string Name {
            get
            {
                // Example: COM3 at 9600 gives "COM3 9600", and a rate of 0 gives "COM3  No baud
                // rate" with two spaces.
                return string.Format("{0} {1}", (object) this.PortName, this.BaudRate == 0 ? (object) " No baud rate" : (object) this.BaudRate);
            }
        }
    }
    
    /// <summary>
    /// Serial port that switches off finalization of its underlying stream while it is open and
    /// switches it back on when disposed.
    /// </summary>
    public class FinalizableSerialPort : System.IO.Ports.SerialPort
    {
        public FinalizableSerialPort()
        {
        }
    
        public void OpenPort()
        {
            try
            {
                this.Open();
            }
            finally
            {
                try
                {
                    // This runs in a finally block, so it is attempted even when Open fails.
                    // BaseStream throws when the port is not open, and the empty catch absorbs
                    // that.
                    GC.SuppressFinalize((object)this.BaseStream);
                }
                catch
                {
                }
            }
        }

        public void DisposeNow()
        {
            // Runs the disposing path directly, including the container and stream steps below.
            this.Dispose(true);
        }
    
        protected override void Dispose(bool disposing)
        {
            // A port sited in a container disposes that whole container as well.
            if (disposing && this.Container != null)
                this.Container.Dispose();
            try
            {
                // Restores the stream's finalization before base disposal. When the port is
                // already closed, BaseStream throws and the catch absorbs it.
                GC.ReRegisterForFinalize((object) this.BaseStream);
            }
            catch
            {
            }
            base.Dispose(disposing);
        }
    }
}
