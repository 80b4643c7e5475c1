using System;
using System.Collections.Generic;

namespace GARDEZO.Core.Transport.DDCP
{
    /// <summary>
    /// Raised for each telegram an asynchronous DDCP protocol receives.
    /// </summary>
    public delegate void TelegramReceived(IDDCPAsyncProtocol sender, IDDCPTelegram telegram);

    /// <summary>
    /// A DDCP telegram: header, message data and checksum.
    /// </summary>
    public interface IDDCPTelegram
    {
        byte RequestId { get; set; }

        ushort Length { get; set; }

        byte MessageType { get; set; }

        byte TypeHeader { get; set; }

        byte[] MessageData { get; set; }

        byte Crc { get; set; }

        byte[] AsBinary { get; }

        byte CalculateCrc();
    }

    /// <summary>
    /// A DDCP telegram for the drive's PLC.
    /// </summary>
    public interface IDDCPSPSTelegram : IDDCPTelegram
    {
        bool ToDrive { get; set; }

        byte Address { get; set; }
    }

    public interface IDDCPAsyncProtocol : IDisposable
    {
        event TelegramReceived TelegramReceived;

        void Transmit(IDDCPTelegram telegram);
    }

    public interface IDDCPSyncProtocol
    {
        IDDCPTelegram SendAndReceive(IDDCPTelegram telegram, int timeout = 0);

        Version GetDdcpVersion();
    }

    /// <summary>
    /// The protocol version a DDCP drive reports.
    /// </summary>
    public interface IDdcpProtocolInfo
    {
        Version ProtocolVersion { get; }
    }

    public enum ParameterError : byte
    {
        NoError = 0
    }

    [Flags]
    public enum ParameterFlags : byte
    {
        EnumeratedParameter = 0x01,
        HasTextAtMin = 0x02,
        HasTextAtMax = 0x04,
        HasOctetSeparator = 0x08
    }

    public enum SetupType : byte
    {
        Commonsetup,
        Commonsetupfact
    }

    /// <summary>
    /// How a parameter value is shown.
    /// </summary>
    public enum DisplayFormat : byte
    {
        Unformatted,
        D,
        Hex,
        Binary,
        Hm,
        Hms,
        Hmsms,
        Dhm,
        Dhms,
        Dhmw
    }

    public enum DataType : byte
    {
    }

    public enum LcpAccess : byte
    {
    }

    public enum FileType : byte
    {
        FiletypeWizard
    }

    /// <summary>
    /// Kind of a menu entry.
    /// </summary>
    public enum EntryType : byte
    {
        Error,
        MenuContainingParameters,
        MenuContainsComputedParameters,
        MenuContainsGraph,
        MenuContainsLoggings,
        MenuContainsSpecialSubMenus,
        MenuDynamicParameters,
        MenuHotKey,
        MenuInputAssignments,
        MenuLast10Changes,
        MenuChangesSinceFactoryReset,
        MenuLoadProfile,
        MenuLoggings,
        MenuMyPersonalMenu,
        MenuWizard
    }

    public enum ParameterAccess : byte
    {
        AtReadwrite,
        AtHidden,
        PasswordSettingLcpReadOnly,
        PasswordSettingLcpNoAccess
    }

    public enum LanguageFileType : byte
    {
    }

    /// <summary>
    /// Dialog state of a mini wizard screen.
    /// </summary>
    public enum DialogState : byte
    {
        ScreenAction,
        ScreenOverlay,
        ScreenProgress,
        ScreenAborted,
        ScreenPidAuto5
    }

    public enum Reply : byte
    {
        Eot
    }
}
