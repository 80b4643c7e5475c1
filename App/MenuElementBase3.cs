using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.DataTable;

namespace App
{
    /// <summary>
    /// Implementation of the <see cref="IMenuElement" />.
    /// </summary>
    public abstract class MenuElementBase3 : DataTableElement2, IMenuElement, IDataElement, IVisibleItem
    {
        protected internal MenuElementBase3(
            IReference parentReference,
            IReference reference,
            ICachedDataTableService cachedDataTableService,
            IDataElementFactory dataElementFactory,
            ILogger logger)
            : base(parentReference, reference, cachedDataTableService, dataElementFactory, logger)
        {
        }

        /// <summary>
        /// Gets the full qualified index of this element.
        /// E.g. 1.2.1
        /// </summary>
        string IMenuElement.MenuIndex
        {
            get
            {
                return MenuIndex;
            }
        }

        /// <summary>
        /// Gets IReference to drive table.
        /// </summary>
        IReference IDataElement.Reference
        {
            get
            {
                return Reference;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is menu.
        /// </summary>
        public abstract bool IsMenu { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible
        {
            get
            {
                // read visibility flags (VISIBLE_STAT and AUTHORIZED_VISI)
                var reference = MtrIndexInParent ?? Reference;
                if (reference != null)
                {
                    // Convert.ToInt32 throws if the flag value cannot be converted, so a bad flag
                    // value fails the whole visibility check.
                    var visibleState = Convert.ToInt32(DataElementFactory.GetPropertyVariableValue(reference, "VISIBLE_STAT").UnformattedValue);
                    var authorizedVisi = Convert.ToInt32(DataElementFactory.GetPropertyVariableValue(reference, "AUTHORIZED_VISI").UnformattedValue);

                    // 13: pseudolevel = always visible
                    if ((visibleState & (1 << 13)) != 0)
                    {
                        return true;
                    }

                    // 0: invisible bit = hidden
                    if ((visibleState & (1 << 0)) != 0)
                    {
                        return false;
                    }

                    // Any nonzero authorization value hides the item; only exactly 0 shows it.
                    return authorizedVisi == 0;
                }
                else
                {
                    // If we can't determine visibility -> show
                    return true;
                }
            }
        }

        /// <summary>
        /// Gets the item description.
        /// </summary>
        public string Text
        {
            get
            {
                // Uses the same reference as IsVisible, so the caption matches the row that
                // decides visibility.
                return DataElementFactory.GetPropertyFormattedValue(MtrIndexInParent ?? Reference, "MTR_DESCR1");
            }
        }

        /// <summary>
        /// Gets the item help text.
        /// </summary>
        public string HelpText
        {
            get
            {
                return DataElementFactory.GetPropertyFormattedValue(MtrIndexInParent ?? Reference, "HELP_TEXT");
            }
        }
    }
}
