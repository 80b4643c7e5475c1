/*
 * Data link opened at a chosen baud rate, which ChangeBaudRate can alter later.
 */
using System;

namespace GARDEZO.Core.Communication.Media
{
    public interface ISerialDataLink : IDataLink, IMessageChannel, IDisposable, ISerialConnection
    {
        void Connect(int baudrate);
    }
}
