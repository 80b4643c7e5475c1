/*
 * Command, data and transport frames all extend IBaseFrame, and script command frames hold
 * parameters with a name, type code, offset and length. IProtocolLayer resets and handshakes,
 * sends transport frames, and raises a separate event for each received frame kind. It also builds
 * script command frames by name. IMemoryConnection offers addressed read, write and signing.
 */
using System.Collections.Generic;

namespace GARDEZO.Core.Transport.Mboot.Protocol
{
    public interface ICommandFrame : IBaseFrame
    {
        ushort Command { get; }
    }

    public interface ICommandParameter
    {
        object Value { get; set; }

        string Name { get; }

        ushort IECType { get; }

        double Offset { get; }

        ushort Length { get; }

        byte[] GetValueAsByteArray();

        string GetValueAsString();
    }

    public interface IDataFrame : IBaseFrame
    {
        uint DataAddress { get; }

        byte BlockNumber { get; }
    }

    public interface IMediaMessage
    {
        byte[] DataField { get; set; }
    }

    /// <summary>
    /// Read takes data as a plain argument rather than out, unlike IMbootFirmwareFlashService.Read,
    /// so the caller supplies the array.
    /// </summary>
    public interface IMemoryConnection
    {
        void Open();

        void Close();

        void Read(uint address, uint length, byte[] data);

        void Write(uint address, uint length, byte[] data);

        bool Sign(uint dataAddress, uint dataLength, uint macAddress);
    }

    /// <summary>
    ///     Delegate used for returning events received from nodes
    /// </summary>
    public delegate void MbootSriptCommandFrameEventHandler(object sender, byte level, byte type,
        IScriptCommandFrame scFrame);

    /// <summary>
    /// Like the script command handler, it passes level and type bytes alongside the frame, whereas
    /// a transport frame carries its level inside.
    /// </summary>
    public delegate void MbootDataFrameEventHandler(object sender, byte level, byte type, IDataFrame scFrame);

    public delegate void MbootTransportFrameEventHandler(object sender, ITransportFrame tFrame);

    public interface IProtocolLayer
    {
        bool CrcUsed { get; set; }

        void Close();

        bool ResetAndHandShake(string resetCommand, int timeoutInMs);

        event MbootSriptCommandFrameEventHandler SriptCommandFrameReceivedEvent;

        event MbootDataFrameEventHandler DataFrameReceivedEvent;

        event MbootTransportFrameEventHandler TransportFrameReceivedEvent;

        void SendMessage(ITransportFrame message);

        void SendReset(string resetCommand);

        void ChangeHostBaudRate(int baudRate);

        IScriptCommandFrame GetSriptCommandFrame(string name);
    }

    public interface IScriptCommandFrame
    {
        IList<ICommandParameter> Parameters { get; }

        ushort Value { get; }

        string Name { get; }

        ICommandFrame GetFrameAsCommandFrame();

        byte[] GetFrameAsByteArray();

        void AddParameter(ICommandParameter parameter);

        string GetParameterAsString(string name);

        byte[] GetParameterAsByteArray(string name);

        /// <summary>
        /// The two overloads replace a named parameter's value from raw bytes or from text.
        /// </summary>
        void EditParameter(string name, byte[] value);

        void EditParameter(string name, string value);
    }

    public interface ITransportFrame : IBaseFrame
    {
        byte Level { get; }
    }
}
