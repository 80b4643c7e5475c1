using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;

namespace App //OPEN   
{
    /// <summary>
    /// Plain holder of link settings. The setters do not check values against the option arrays
    /// below, so any value can be stored.
    /// </summary>
    public class SerialPortSettings //Serial Port Utility Class
    { //OPEN   
        #region Constructors

        public SerialPortSettings() { }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Search for the port name that has the passed in description
        /// </summary>
        /// <returns>Port name, or empty if not found</returns>
        public string GetPortName(string description)
        {
            // Matches the whole description exactly, including whatever the registry scan
            // appended, so the bare device text alone will not match a scanned port.
            return PortRegistry.FindPortName(description);
        }

        /// <summary>
        /// Get the description of the passed in COM Port
        /// </summary>
        /// <returns>Description, or empty if not found</returns>
        public string GetDescription(string portName, out bool includeInList)
        {
            // Triggers the registry scan on first use, and again after the set of ports has
            // changed.
            return PortRegistry.GetDescription(portName, out includeInList);
        }

        /// <summary>
        /// Get the description of the passed in COM Port
        /// </summary>
        /// <returns>Description, or empty if not found</returns>
        public string GetDescription(string portName)
        {
            // The include flag is discarded. It starts true only because an out argument must be
            // assigned.
            bool includeInList = true;
            return PortRegistry.GetDescription(portName, out includeInList);
        }

        #endregion Methods

        #region Properties & Fields

        /// <summary>
        /// Com Port Name. Be sure to set before opening port
        /// </summary>
        public string PortName //PROPERTY OPEN
        {
            get { return portName; }
            set { portName = value; }
        } //PROPERTY CLOSE
        /// <summary>
        /// Default port name used until the caller assigns one, which must happen before the port
        /// is opened.
        /// </summary>
        string portName = EncodedStrings.DecodeString(79930); //FIELD
        /// <summary>
        /// Baud Rate of serial port
        /// </summary>
        public int BaudRate //PROPERTY OPEN
        {
            get { return baudRate; }
            set { baudRate = value; }
        } //PROPERTY CLOSE
        int baudRate = 9600; //FIELD
        /// <summary>
        /// Characters for error checking
        /// </summary>
        public Parity Parity //PROPERTY OPEN
        {
            get { return parity; }
            set { parity = value; }
        } //PROPERTY CLOSE
        Parity parity = Parity.None; //FIELD
        /// <summary>
        /// Byte size of data. Typically 8
        /// </summary>
        public int DataBits //PROPERTY OPEN
        {
            get { return dataBits; }
            set { dataBits = value; }
        } //PROPERTY CLOSE
        int dataBits = 8; //FIELD
        /// <summary>
        /// Bits at end of each character
        /// </summary>
        public StopBits StopBits //PROPERTY OPEN
        {
            get { return stopBits; }
            set { stopBits = value; }
        } //PROPERTY CLOSE
        StopBits stopBits = StopBits.One; //FIELD
        /// <summary>
        /// Read Time Out
        /// </summary>
        public int ReadTimeout //PROPERTY OPEN
        {
            get { return readTimeout; }
            set { readTimeout = value; }
        } //PROPERTY CLOSE
        /// <summary>
        /// Timeouts are in milliseconds as used by SerialPort, and 500 is the only value offered in
        /// the options below.
        /// </summary>
        int readTimeout = 500; //FIELD
        /// <summary>
        /// Write Timeout
        /// </summary>
        public int WriteTimeout //PROPERTY OPEN
        {
            get { return writeTimeout; }
            set { writeTimeout = value; }
        } //PROPERTY CLOSE
        int writeTimeout = 500; //FIELD
        /// <summary>
        /// Baud Rates
        /// </summary>
        public int[] BaudRateOptions { get { return baudRateOptions; } } int[] baudRateOptions = new int[] { 9600, 19200, 38400, 57600, 115200, 230400, 460800 };
        /// <summary>
        /// All parity values available
        /// </summary>
        public Parity[] ParityOptions { get { return parityOptions; } } Parity[] parityOptions = new List<Parity>() { Parity.Even, Parity.Mark, Parity.None, Parity.Odd, Parity.Space }.ToArray();
        /// <summary>
        /// Data Bits available
        /// </summary>
        public int[] DataBitOptions { get { return dataBitOptions; } } int[] dataBitOptions = new List<int>() { 5, 6, 7, 8 }.ToArray();
        /// <summary>
        /// stop bits available
        /// </summary>
        public StopBits[] StopBitOptions { get { return stopBitOptions; } } StopBits[] stopBitOptions = new List<StopBits>() { StopBits.None, StopBits.One, StopBits.OnePointFive, StopBits.Two }.ToArray();
        /// <summary>
        /// Read Timeout Values Available
        /// </summary>
        public int[] ReadTimeoutOptions { get { return readTimeoutOptions; } } int[] readTimeoutOptions = new List<int>() { 500 }.ToArray();
        /// <summary>
        /// Write Timeout Values Available
        /// </summary>
        public int[] WriteTimeoutOptions { get { return writeTimeoutOptions; } } int[] writeTimeoutOptions = new List<int>() { 500 }.ToArray();
        /// <summary>
        /// Scans and returns all the available COM ports on the machine
        /// </summary>
        public string[] PortNames { get { return PortRegistry.PortNames; } }
        /// <summary>
        /// Scans and returns all the available COM ports on the machine along with helpful description
        /// </summary>
        public string[] PortDescriptions { get { return PortRegistry.PortDescriptions; } }
        #endregion Properties & Fields
    } //CLASS CLOSE
}
