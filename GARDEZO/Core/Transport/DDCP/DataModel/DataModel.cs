using System;
using System.Collections.Generic;

namespace GARDEZO.Core.Transport.DDCP.DataModel
{
    public interface IChoice
    {
        ushort Number { get; }

        ushort TextId { get; }
    }

    public interface IParameterIndices
    {
        byte ErrorCode { get; }

        byte NumberOfArrayIndices { get; }

        bool GetIsVisible(ushort arrayIndex = 0);
    }

    public interface IParameterReference
    {
        UInt16 ParameterOrMenuNumber { get; }

        Byte ParameterIndex { get; }

        Byte ParameterSetup { get; }

        Byte LastParameterIndex { get; set; }

        Boolean AllIndices { get; set; }

        Byte[] AsBinary { get; }

        UInt16 Type { get; set; }
    }

    public interface IStaticParameterAttributes
    {
        ParameterError Error { get; }

        DataType DataType { get; }

        DisplayFormat DisplayFormat { get; }

        LcpAccess LcpAccess { get; }

        SetupType NumberOfSetups { get; }

        byte Scale { get; }

        byte ArrayLength { get; }

        ParameterFlags Flags { get; }

        string OctetSeparator { get; }

        ushort MinTextId { get; }

        ushort MaxTextId { get; }

        IList<IChoice> ChoiceList { get; }
    }

    public interface IDynamicParameterAttributes
    {
        ParameterError Error { get; }

        ParameterAccess ParameterAccess { get; }

        byte[] ParameterMinLimit { get; }

        byte[] ParameterMaxLimit { get; }

        string UnitText { get; }
    }

    public interface IParameterTextResponse
    {
        ParameterError ErrorCode { get; }

        String Text { get; }

        String HelpText { get; }
    }

    public interface IParameterTextIdResponse
    {
        ParameterError ErrorCode { get; }

        UInt16 TextId { get; }

        UInt16 HelpTextId { get; }
    }

    public interface IParameterReadResponse
    {
        byte Length { get; }

        ParameterError ErrorCode { get; }

        byte DataType { get; }

        Byte[] MessageData { get; }
    }

    public interface IParameterChoices
    {
        bool GetIsVisible(ushort choiceNumber, int arrayIndex = 0);
    }

    public interface IParameterIndexTexts
    {
        byte ErrorCode { get; }

        byte NumberOfArrayIndices { get; }

        IList<IAdditionalText> AdditionalTexts { get; }
    }

    public interface IAdditionalText
    {
        byte TextLength { get; }

        string Text { get; }
    }

    public interface IMenuElement
    {
        EntryType Type { get; set; }

        ushort TextId { get; set; }

        ushort HelpTextId { get; set; }

        ushort MenuTextId { get; set; }

        ushort Id { get; set; }

        bool IsMenuType { get; }
    }

    public interface ILanguageSelectionDescription
    {
        byte LanguageNumber { get; }

        byte LengthOfText { get; }

        string LanguageText { get; }
    }

    public interface ILcpRestoreList
    {
        ushort ParameterCount { get; }

        ushort[] ParameterNumbers { get; }
    }

    public enum LcpRestoreListType : byte
    {
        All,
        OnlyPowerSizeIndependent,
        OnlyMCB15XSafety
    }
}
