using GARDEZO.Core.Transport.FC.Protocol;

namespace GARDEZO.Core.Transport.FC.Parameter
{
    /// <summary>
    /// Reads and writes parameter values over FC.
    /// </summary>
    public interface IFcParameterService
    {
        IFcReturn ReadParameterValue(IFcParameter parameterDescription, int timeout = 0);

        IFcReturn WriteParameterValue(IFcParameter parameterDescription, string value, byte[] rawData = null);
    }

    /// <summary>
    /// Describes the parameter a request addresses.
    /// </summary>
    public interface IFcParameter
    {
        short ConversionIndex { get; set; }

        byte DataType { get; set; }

        byte ParameterIndex { get; set; }

        ushort ParameterNumber { get; set; }
    }

    /// <summary>
    /// Outcome of a parameter request.
    /// </summary>
    public interface IFcReturn
    {
        bool Ok { get; set; }

        string Value { get; set; }

        byte[] RawValue { get; set; }

        ParameterResponse Response { get; set; }

        ErrorCode Error { get; set; }
    }

    /// <summary>
    /// A parameter request in the older block layout.
    /// </summary>
    public interface ILegacyParameterTelegram : ITelegram
    {
        void BuildTelegram();

        byte ParameterGroup { get; set; }

        byte RequestKind { get; set; }

        byte ItemIndex { get; set; }

        byte ItemCount { get; set; }
    }
}
