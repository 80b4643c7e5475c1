/*
 * Menu node that holds child menu elements in a list filled through AddChild. It reports IsMenu as
 * true and takes its text and index from the shared base.
 */
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.Collection;
using GARDEZO.Core.Platform.Data.DataTable;
using System.Collections.Generic;

namespace App
{
    public class SubMenu : MenuElementBase2, IMenuGroup, IMenu, IMenuItem2
    {
        public SubMenu(string name, IDataTableRow currentRowInLoaderDataTable, GARDEZO.Core.DataTable.IDataSet dataset, IDataTable loaderTable, string menuIndex)
            : base(name, currentRowInLoaderDataTable, dataset, loaderTable, menuIndex)
        {
            this.Children = new List<IMenuElement>();
        }


        public void AddChild(IMenuItem2 element)
        {
            // The child gets this menu as its Parent before being stored. The cast throws if the
            // element does not also implement IMenuElement.
            element.Parent = this;
            this.Children.Add((IMenuElement)element);
        }

        public void SetCaption(string text)
        {
        }


        public IList<IMenuElement> Children { get; private set; }


        public override bool IsMenu { get { return true; } }
    }
}
