using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.DataTable;

namespace App
{
    /// <summary>
    /// Parameter item of a drive menu.
    /// </summary>
    public class ParameterMenuItem2 : MenuItemBase
    {
        internal ParameterMenuItem2(
            IReference parentReference,
            IReference reference,
            ICachedDataTableService cachedDataTableService,
            IDataElementFactory dataElementFactory,
            ILogger logger)
            : base(parentReference, reference, cachedDataTableService, dataElementFactory, logger)
        {
            // The item type is fixed when the object is built, so every parameter item reports
            // Parameter no matter what data it points to.
            Type = MenuItemType.Parameter;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is menu.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is menu; otherwise, <c>false</c>.
        /// </value>
        public override bool IsMenu
        {
            get
            {
                // Returning false marks this as a leaf, so callers treat it as an item with no
                // sub-items instead of a menu to expand.
                return false;
            }
        }
    }
}
