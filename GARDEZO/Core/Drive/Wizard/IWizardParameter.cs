using GARDEZO.Core.Drive.Data;

namespace GARDEZO.Core.Drive.Wizard
{
    /// <summary>
    /// Text ids sit beside the resolved strings from IVisibleItem and IVariableItem.
    /// </summary>
    public interface IWizardParameter : IVariableItem, IVisibleItem
    {
        ushort TextId { get; } /* textid of parameter name */
        ushort HelpId { get; } /* help textid of parameter name */

        ushort UnitTextId { get; } /* textid of unit */
    }
}
