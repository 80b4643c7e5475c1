/*
 * Defines the top of the menu tree: a DriveMenu built with a null parent reference, passing its
 * other services unchanged to the base constructor and adding nothing else.
 */
namespace App
{
    public class RootMenuItem : DriveMenu
    {
        internal RootMenuItem(
            GARDEZO.Core.Common.Reference.IReference reference,
            GARDEZO.Core.DataTable.ICachedDataTableService dataTableService,
            GARDEZO.Core.Drive.Data.IDataElementFactory dataElementFactory,
            GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory,
            GARDEZO.Core.Common.Logger.ILogger logger)
            : base(null, reference, dataTableService, dataElementFactory, referenceFactory, logger)
        {
        }
    }
}
