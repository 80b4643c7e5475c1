/*
 * Menu node that groups child elements under one data-table row and numbers them by position.
 * AddChild links each child back to this container and builds the child's MenuIndex from the
 * container's own, so the container's index should be set before children are added.
 */
using System.Collections.Generic;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
    public class MenuContainer : MenuElementBase, IMenuGroup, IMenu, IMenuItem2
    {
        private IList<IMenuElement> _children;

        public MenuContainer(IDataTableRow dataTableRow)
            : base(dataTableRow)
        {
            this.Children = new List<IMenuElement>();
        }

        #region properties

        public void AddChild(IMenuItem2 data)
        {
            data.Parent = this;
            // The child index is the parent index plus a 1-based position, e.g. parent "2" that
            // already has three children gives the new child "2-4".
            data.MenuIndex = this.MenuIndex + "-" + (this.Children.Count + 1);
            this.Children.Add((IMenuElement)data);
        }
        public void SetCaption(string str)
        {
              
        }
        #region private properties

        public IList<IMenuElement> Children
        {
            get
            {
                return _children;
            }
            private set
            {
                _children = value;
            }
        }

        #endregion

        #endregion

        public override bool IsMenu
        {
            get 
            {
                return true;
            }
        }
    }
}
