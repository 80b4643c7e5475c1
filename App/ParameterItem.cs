/*
 * Editable parameter menu item: every constructor argument is passed unchanged to
 * ParameterItemBase, which does all row lookups, value reading and formatting, and this class only
 * reports the item type Parameter so it can be told apart from read-only parameters.
 */
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Variable;
using System;

namespace App
{
    public class ParameterItem : ParameterItemBase
    {
        #region constructor

        public ParameterItem(IDataTableRow dataTableRow, IDataTable menuItemTable, IDataTable languageTable,
            IDataTable choiceTable, IDataTable languageEnTable, IDataTable languageDeTable, IVariableValueService variableValueService, IReferenceFactory referenceFactory, bool isExpanded)
            : base(dataTableRow, menuItemTable, languageTable, choiceTable, languageEnTable, languageDeTable, variableValueService, referenceFactory, isExpanded)
        { }

        #endregion

        public override MenuItemType Type
        {
            get
            {
                return MenuItemType.Parameter;
            }
        }
    }
}
