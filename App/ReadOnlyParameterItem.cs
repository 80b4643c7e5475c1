/*
 * Parameter menu item reported as ReadOnlyParameter; construction, value reading and formatting
 * all come from ParameterItemBase, to which every constructor argument is passed unchanged.
 */
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Variable;

namespace App
{

    /// <summary>
    /// read only items are for reading values
    /// </summary>
    public class ReadOnlyParameterItem : ParameterItemBase
    {
        #region constructor

        public ReadOnlyParameterItem(IDataTableRow dataTableRow, IDataTable menuItemTable, IDataTable languageTable,
            IDataTable choiceTable, IDataTable languageEnTable, IDataTable languageDeTable, IVariableValueService variableValueService, IReferenceFactory referenceFactory, bool isExpanded)
            : base(dataTableRow, menuItemTable, languageTable, choiceTable, languageEnTable, languageDeTable, variableValueService, referenceFactory, isExpanded)
        { }

        #endregion

        public override MenuItemType Type
        {
            get
            {
                // This type tag is the only member that differs from ParameterItem.
                return MenuItemType.ReadOnlyParameter;
            }
        }
    }
}
