/*
 * Declares a menu item that passes its constructor arguments to the base class and marks itself as
 * a button parameter.
 */
namespace App {
	public class ButtonParameterMenuElement : ParameterMenuItem2 {
		internal ButtonParameterMenuElement( GARDEZO.Core.Common.Reference.IReference reference, GARDEZO.Core.Common.Reference.IReference parentReference, GARDEZO.Core.DataTable.ICachedDataTableService dataTableService, GARDEZO.Core.Drive.Data.IDataElementFactory dataElementFactory, GARDEZO.Core.Common.Logger.ILogger logger )
		: base( reference, parentReference, dataTableService, dataElementFactory, logger ) {
			// Assigned after the base constructor has run.
			Type = GARDEZO.Core.Drive.Data.MenuItemType.ButtonParameter;
		}
	}
}
