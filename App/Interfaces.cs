/*
 * Contracts the app codes against: reminders, channel and drive connection, version text, byte
 * payloads, trigger creation, reporting, raw channel I/O, named values, and archive load and save.
 * An IChannelOpener yields an IPassThruChannel built with a logger, and an IDriveFactory yields
 * IDrive objects from a link, host, serial port or CAN adapter.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using GARDEZO.Core.Common.Communication;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Datalogger.Trigger;
using GARDEZO.Core.Device;
using GARDEZO.Core.Drive;
using GARDEZO.Core.Transport.HMI.CAN;

#endregion

namespace App
{
    public interface IIntervalNotifier
    {
        void ScheduleReminder(string name, TimeSpan interval);
    }

    public interface IChannelOpener
    {
        IPassThruChannel OpenChannel(ILogger logger);
    }

    public interface IVersionInfo2
    {
        string Manufacturer { get; }

        string ProductName { get; }
    }

    /// <summary>
    /// IPayloadSource and IPayloadTarget declare the same member, so a single public Payload
    /// property on a class implements both.
    /// </summary>
    public interface IPayloadSource
    {
        byte[] Payload { get; set; }
    }

    public interface IPayloadTarget
    {
        byte[] Payload { get; set; }
    }

    public interface ITriggerFactory
    {
        /// <summary>
        /// The position argument is optional and defaults to 0 when callers omit it.
        /// </summary>
        ILogicalOperation CreateOperation(IDataloggerSignal signal, string firstValue, string secondValue, bool firstFlag, OperatorType operatorType, string text, bool secondFlag, int position = 0);
    }

    public interface IMessageReporter
    {
        void Report(string message, ReportSeverity severity);
    }

    public interface IDriveFactory : IDisposable
    {
        IDrive ConnectToDevice(IDataLink dataLink, ConnectionKind connectionKind, IProtocolSettings protocolSettings = null, uint timeout = 0u);

        /// <summary>
        /// The host overload defaults to ConnectionKind.HmiOverTcp and the port-name overload to
        /// HmiOverSerial; the numeric options default to zero and autoConnect to true.
        /// </summary>
        IDrive ConnectToDevice(string host, ConnectionKind connectionKind = ConnectionKind.HmiOverTcp, int port = 0, int address = 0, int baudRate = 0, IDataLink dataLink = null, bool autoConnect = true, IProtocolSettings protocolSettings = null, uint timeout = 0u);

        IDrive ConnectToDevice(string portName, int baudRate, ConnectionKind connectionKind = ConnectionKind.HmiOverSerial, IProtocolSettings protocolSettings = null, uint timeout = 0u);

        IDrive ConnectToDevice(ICanAdapter adapter, int nodeId, int baudRate = 0, IProtocolSettings protocolSettings = null);

        IList<ICanAdapter> GetCanAdapters();

        void AttachDevice(IDevice device);
    }

    public interface IPassThruChannel : IDisposable
    {
        bool IsOpen();

        /// <summary>
        /// The caller supplies the response buffer and states its capacity in responseSize;
        /// receivedLength is passed by ref so the implementation can set the received count.
        /// </summary>
        int SendFrame(int channelId, byte flags, byte[] request, uint requestLength, byte[] response, uint responseSize, ref uint receivedLength, uint timeout);

        int ReceiveFrame(int channelId, byte flags, byte[] request, uint requestLength, byte[] response, uint responseSize, ref uint receivedLength, uint timeout);

        int WriteBlock(int channelId, uint address, byte flags, byte[] data, uint length);

        int SetParameter(string section, string key, int value);

        int GetParameter(string section, string key);

        int SelectChannel(int channel);

        int SetBaudRate(int channelId, uint baudRate);

        /// <summary>
        /// Because buffers is passed by ref, an implementation may replace the caller's array;
        /// count is also ref, while ReadMessages returns a fresh array through out.
        /// </summary>
        int ReadBuffers(ref PacketHeader2[] buffers, int maxCount, ref int count);

        int ReadMessages(out ScreenRect[] messages, int maxCount, ref int count);

        int GetStatus();

        int Open();

        int Close();

        int ResetChannel();

        int GetVersion();

        void Dispose();
    }

    public interface IVfsValue
    {
        long Value { get; }

        string ValueAsString { get; }

        int Size { get; }

        string Name { get; }
    }

    public interface IArchiveAccess
    {
        /// <summary>
        /// Each Load reports success as a bool and returns the storage through out, so callers
        /// should test the result before using the storage. The overloads differ by source (stream,
        /// path or archive entry) and by an optional password.
        /// </summary>
        bool Load(Stream stream, out IFileStorage storage);

        bool Load(Stream stream, string password, out IFileStorage storage);

        bool Load(string path, out IFileStorage storage);

        bool Load(string path, string password, out IFileStorage storage);

        bool Load(IArchiveEntry2 entry, out IFileStorage storage);

        bool Load(IArchiveEntry2 entry, string password, out IFileStorage storage);

        bool Save(string path, IFileStorage storage);

        bool Save(string path, string password, IFileStorage storage);

        bool Save(IFileStorage storage, out MemoryStream output);

        bool Save(IFileStorage storage, string password, out MemoryStream output);
    }
}
