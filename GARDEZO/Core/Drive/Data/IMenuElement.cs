/*
 * Menu tree node: reference, display texts, and IsMenu to separate menus from items.
 */
namespace GARDEZO.Core.Drive.Data
{
    public interface IMenuElement : IDataElement, IVisibleItem
    {
        bool IsMenu { get; }
        string MenuIndex { get; }
    }
}
