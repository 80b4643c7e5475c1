namespace GARDEZO.Core.Communication.Media 
{
    /// <summary>
    /// Returns false when the new baud rate cannot be applied.
    /// </summary>
    public interface ISerialConnection
    {
        /// <summary>
        /// Determines whether the serial port baud rate could be changed.
        /// </summary>
        /// <param name="baudRate">New baud rate.</param>
        /// <returns>Indicates whether baud rate could be applied or not.</returns>
        bool ChangeBaudRate(int baudRate);
    }
}
