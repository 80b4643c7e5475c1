/*
 * Shared base for menu elements backed by one data-table row: it holds a MenuIndex assigned from
 * outside, reports every element as visible and reads its caption from the row's TextId cell.
 */
using GARDEZO.Core.Platform.Data.DataTable;


namespace App
{
    public abstract class MenuElementBase : MenuItemBase2
    {
        private readonly IDataTableRow _menuRow;
        private string _menuIndex;

        public MenuElementBase(IDataTableRow dataTableRow)
        {
            _menuRow = dataTableRow;
        }

        public override string MenuIndex
        {
            get
            {
                return _menuIndex;
            }
            set
            {
                _menuIndex = value;
            }
        }

        public override bool IsVisible
        {
            get { return true; }
        }

        public override string Text
        {
            get
            {
                // string.Format turns a null cell into an empty string rather than null.
                return string.Format("{0}", _menuRow["TextId"]);
            }
        }
    }
}
