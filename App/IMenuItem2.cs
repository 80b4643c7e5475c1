/*
 * Menu item contract with a settable parent group and a menu index string.
 */
namespace App
{
    using GARDEZO.Core.Drive.Data;

    public interface IMenuItem2 : IMenuElement, IDataElement, IVisibleItem
    {
        IMenuGroup Parent { get; set; }
        string MenuIndex { get; set; }
    }
}
