/*
 * Defines a menu item for a read-only parameter: it hands every service to the base class, sets
 * its type to the read-only parameter kind, and reports that it is not a menu.
 */
using GARDEZO.Core.Drive.Data;
namespace App
{
    public class ReadOnlyParameterMenuItem : MenuItemBase
    {
        internal ReadOnlyParameterMenuItem(
            GARDEZO.Core.Common.Reference.IReference parentReference,
            GARDEZO.Core.Common.Reference.IReference reference,
            GARDEZO.Core.DataTable.ICachedDataTableService dataTableService,
            GARDEZO.Core.Drive.Data.IDataElementFactory dataElementFactory,
            GARDEZO.Core.Common.Logger.ILogger logger)
            : base(parentReference, reference, dataTableService, dataElementFactory, logger)
        {
            Type = GARDEZO.Core.Drive.Data.MenuItemType.ReadOnlyParameter;
        }
        /// <summary>
        /// Fixed to false for every instance, whatever state the base class holds.
        /// </summary>
        public override bool IsMenu
        {
            get
            {
                return false;
            }
        }
    }
}
