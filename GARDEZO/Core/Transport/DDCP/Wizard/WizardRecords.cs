using System;
using System.Collections.Generic;
using GARDEZO.Core.Transport.DDCP.DataModel;

namespace GARDEZO.Core.Transport.DDCP.Wizard
{
    public interface IWizardPageParameter
    {
        int Length { get; }

        int Value { get; }

        byte Description { get; }

        bool IsDriveParameter { get; }

        bool HasTextOverride { get; }

        bool HasChoicelistFilter { get; }

        bool HasArrayFilter { get; }

        bool IsChoiceListParameter { get; }

        bool IsArrayParameter { get; }

        UInt16? TextId { get; }

        UInt16? HelpId { get; }

        UInt16? ParameterNumber { get; }

        UInt16? ActiveIndex { get; }

        byte? ChoiceListFilterLength { get; }

        byte[] ChoiceListFilter { get; }

        byte? ArrayFilterLength { get; }

        byte[] ArrayFilter { get; }

        int? MinValue { get; }

        int? MaxValue { get; }

        int? Scale { get; }

        UInt16? UnitTextId { get; }

        byte? ChoiceCount { get; }

        IList<IWizardPageParameterChoice> Choices { get; }
    }

    public interface IWizardPageParameterChoice
    {
        Int32 Value { get; }

        UInt16 TextId { get; }
    }

    public interface IDescribeWizardPageResponse
    {
        bool Ok { get; }

        ParameterError ErrorCode { get; }

        byte Status { get; }

        bool IsRunning { get; }

        bool IsMainWizard { get; }

        bool IsMiniWizard { get; }

        ScreenType? ScreenType { get; }

        LanguageFileType? LanguageFileType { get; }

        ushort? TextId { get; }

        ushort? HelpId { get; }

        ICommandParameterResponse CommandParameterResponse { get; }

        IList<IWizardPageParameter> Parameters { get; }
    }

    public interface IStartStopWizardResponse
    {
        bool Ok { get; }

        WizardStatus ErrorCode { get; }

        ushort? TextId { get; }

        ushort? HelpId { get; }
    }

    public interface IGenericFileHeader
    {
        FileType Type { get; }

        byte Reserved1 { get; }

        byte Reserved2 { get; }

        byte Reserved3 { get; }

        uint Size { get; }
    }

    public interface IWizardFileHeader
    {
        IGenericFileHeader GenericFileHeader { get; }

        UInt16 Crc16 { get; }

        UInt16 SizeOfHeader { get; }

        UInt16 FileFormatVersionMajor { get; }

        UInt16 FileFormatVersionMinor { get; }

        UInt16 FileVersionMajor { get; }

        UInt16 FileVersionMinor { get; }

        byte WizardRunMode { get; }

        UInt16 ProductType { get; }

        UInt16 DatabaseVersionMajor { get; }

        UInt16 DatabaseVersionMinor { get; }

        UInt16 WizardFilenameLength { get; }

        UInt16 WizardFilenameOffset { get; }

        string WizardFilename { get; }

        UInt16 WizardDataLength { get; }

        UInt16 WizardDataOffset { get; }

        UInt16 WizardDictionaryKeyRecCount { get; }

        UInt16 WizardDictionaryKeyRecLength { get; }

        UInt16 WizardDictionaryKeyRecOffset { get; }

        byte WizardDictionaryCount { get; }

        UInt16 WizardDictionaryLength { get; }

        UInt16 WizardDictionaryOffset { get; }
    }

    /// <summary>
    /// A wizard parameter value as the drive answers it.
    /// </summary>
    public interface IWizardParameterValue
    {
        ParameterError ErrorCode { get; }

        int? Value { get; }
    }
}
