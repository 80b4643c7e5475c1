/*
 * Menu group contract that adds children and sets a caption. Because it extends IMenuItem2, one
 * group can be nested inside another.
 */
namespace App
{
    public interface IMenuGroup : GARDEZO.Core.Drive.Data.IMenu, GARDEZO.Core.Drive.Data.IMenuElement, GARDEZO.Core.Drive.Data.IDataElement, GARDEZO.Core.Drive.Data.IVisibleItem, IMenuItem2
    {
        void AddChild(IMenuItem2 item);
        void SetCaption(string caption);
    }
}
