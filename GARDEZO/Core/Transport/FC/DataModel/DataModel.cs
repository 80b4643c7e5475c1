using GARDEZO.Core.Variable;

namespace GARDEZO.Core.Transport.FC.DataModel
{
    /// <summary>
    /// Reads the menu of a drive over FC.
    /// </summary>
    public interface IFCDataModelService
    {
        IFCMenuItem GetMenuChildren(ushort id);
    }

    public interface IFCMenuItem
    {
        string MenuIndex { get; set; }

        string Text { get; set; }

        string HelpText { get; set; }

        string Unit { get; set; }

        string LowerLimit { get; set; }

        string UpperLimit { get; set; }

        string Default { get; set; }

        FcDataType DataType { get; set; }

        string ConversionIndex { get; set; }

        bool IsReadOnly { get; set; }

        bool TextAvailable { get; set; }

        uint NumberOfElements { get; set; }
    }
}
