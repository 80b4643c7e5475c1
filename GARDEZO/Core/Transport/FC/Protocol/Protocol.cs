using System.Collections.Generic;
using GARDEZO.Core.Transport.FC.FileSystem;
using GARDEZO.Core.Transport.FC.Parameter;

namespace GARDEZO.Core.Transport.FC.Protocol
{
    /// <summary>
    /// Sends FC telegrams to a drive and waits for the answers.
    /// </summary>
    public interface IFcProtocol : System.IDisposable
    {
        IParameterResponseBlock ExecuteParameterCommand(IParameterCommandBlock telegram, int timeoutInMs = 0);

        ILegacyParameterTelegram ExecuteParameterCommand(ILegacyParameterTelegram telegram, int timeoutInMs = 0);

        byte GetRequestRef();

        IList<IFileBlock> ExecuteBinaryCommand(IFileSystemBlock telegram, byte noOfTelegramsInBurst = 10, int timeoutInMs = 0);
    }

    /// <summary>
    /// A telegram as sent on the line.
    /// </summary>
    public interface ITelegram
    {
        byte[] BinaryData { get; }
    }

    /// <summary>
    /// A parameter request.
    /// </summary>
    public interface IParameterCommandBlock : ITelegram
    {
    }

    /// <summary>
    /// The answer to a parameter request.
    /// </summary>
    public interface IParameterResponseBlock : ITelegram
    {
        ParameterResponse Response { get; set; }

        ErrorCode FaultReport { get; set; }

        uint Value { get; }

        string StringValue { get; }

        byte[] StringValueInBytes { get; }
    }

    /// <summary>
    /// Kind of the address byte: small (1-31) or large (1-126) address, sent to one or to all.
    /// </summary>
    public enum AddressType
    {
        NoBroadcastSmallAddress,
        BroadcastSmallAddress,
        NoBroadcastLargeAddress,
        BroadcastLargeAddress
    }

    /// <summary>
    /// Parameter request codes (PROFIdrive request ids).
    /// </summary>
    public enum ParameterCommand
    {
        ReadParameterValue = 1,
        WriteParameterRamWord = 2,
        WriteParameterRamDWord = 3,
        WriteParameterRamEEpromDWord = 13,
        WriteParameterRamEEpromWord = 14,
        ReadWriteText = 15
    }

    /// <summary>
    /// Parameter response codes (PROFIdrive response ids).
    /// </summary>
    public enum ParameterResponse
    {
        Error = 7
    }

    /// <summary>
    /// Fault numbers of an error response.
    /// </summary>
    public enum ErrorCode
    {
        NoError = 0,
        WrongDataType = 5,
        OtherError = 18
    }

    /// <summary>
    /// The parameter attribute a request reads.
    /// </summary>
    public enum ParameterAttribute
    {
        BasicCharacteristics,
        AdditionalCharacteristics,
        NoOfElements,
        SizeUnit,
        LowerLimit,
        UpperLimit,
        DefaultValue,
        Name,
        HelpText
    }

    /// <summary>
    /// Request id of a parameter request that reads a description element.
    /// </summary>
    public enum CommandProcessId : byte
    {
        ReadAccess = 4
    }

    /// <summary>
    /// Flags of the basic characteristics (the high byte of the answer).
    /// </summary>
    [System.Flags]
    public enum BasicCharacteristicsFlags
    {
        ReadOnly = 0x04,
        AdditionalTextAvailable = 0x08
    }

    [System.Flags]
    public enum AdditionalCharacteristicsFlags
    {
        ShowInPcList = 0x01,
        LcpAccessLsb = 0x02,
        LcpAccessMsb = 0x04
    }
}
