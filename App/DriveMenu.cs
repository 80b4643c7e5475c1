using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.DataTable;

namespace App
{
    /// <summary>
    /// Implementation of the <see cref="IMenu" />.
    /// </summary>
    public class DriveMenu : MenuElementBase3, IMenu, IMenuElement, IDataElement, IVisibleItem
    {
        private List<IMenuElement> children;
        private readonly IReferenceFactory referenceFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="DriveMenu" /> class.
        /// <para>
        /// The referenceFactory is private and only used in the Children property.
        /// It's used to create sub elements.
        /// </para>
        /// </summary>
        /// <param name="parentReference">The parentReference parameter represents <see cref="IReference" /> from the parent.</param>
        /// <param name="reference">The <see cref="IReference" />.</param>
        /// <param name="cachedDataTableService">The <see cref="ICachedDataTableService" />.</param>
        /// <param name="dataElementFactory">The <see cref="IDataElementFactory" />.</param>
        /// <param name="referenceFactory">The <see cref="IReferenceFactory" />.</param>
        /// <param name="logger">The <see cref="ILogger" />.</param>
        internal DriveMenu(
            IReference parentReference,
            IReference reference,
            ICachedDataTableService cachedDataTableService,
            IDataElementFactory dataElementFactory,
            IReferenceFactory referenceFactory,
            ILogger logger)
            : base(parentReference, reference, cachedDataTableService, dataElementFactory, logger)
        {
            // Kept only for building child references in Children.
            this.referenceFactory = referenceFactory;

            Logger.DebugWithFormat("Menu {0}/{1} startIndex {2} created", reference.Module, reference.Table, MenuIndex);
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
        /// Gets all sub menu element children.
        /// <para>* Caution: some subelements could be invisible. These elements are also included into the return value. The full qualified index is therefore not set when a problem with the visibility appears.</para>
        /// </summary>
        public IList<IMenuElement> Children
        {
            get
            {
                // The list is built once and cached, so later changes to visibility or to the
                // loaded table are not picked up; a hidden or table-less menu keeps its empty list
                // for good.
                if (this.children != null)
                {
                    return this.children;
                }

                var result = new List<IMenuElement>();

                // Children of a hidden menu are never created, so their visibility flags are not
                // read at all.
                if (IsVisible)
                {
                    if (this.LoadedTable != null)
                    {
                        // Rows are numbered from 1, so the third row of a top-level menu gets
                        // index "3", and the same row under menu "1.2" gets "1.2.3".
                        for (short rowIndex = 1;
                             rowIndex <= this.LoadedTable.Rows.Count;
                             rowIndex++)
                        {
                            // set the index of the menu
                            var menuIndex = MenuIndex == null
                                ? string.Format("{0}", rowIndex)
                                : string.Format("{0}.{1}", MenuIndex, rowIndex);

                            // Each child reference is built from this menu's module and table plus
                            // the row number, so a child's position in the table decides which
                            // drive entry it points to.
                            var referenceMtr = this.referenceFactory.CreateHmiMtrReference(Reference.Module, Reference.Table, rowIndex);
                            var menuElement = DataElementFactory.CreateMenuElement(referenceMtr);

                            // Rows for which the factory returns no element are skipped, but the
                            // row number still advances, so indices can have gaps.
                            if (menuElement != null)
                            {
                                ((MenuElementBase3)menuElement).MenuIndex = menuIndex;

                                result.Add(menuElement);
                            }
                        }
                    }
                    else
                    {
                        Logger.WarningWithFormat("can't get element {0} @{1}, table is null", Text, MenuIndex);
                    }
                }
                else
                {
                    Logger.WarningWithFormat("can't get sub elements of {0} @{1}, because it is not visible", Text, MenuIndex);
                }

                // The empty result is cached too, so the warnings above are logged only on the
                // first access.
                this.children = result;
                return this.children;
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
        /// <value>
        /// <c>true</c> if this instance is menu; otherwise, <c>false</c>.
        /// </value>
        public override bool IsMenu
        {
            get
            {
                return true;
            }
        }
    }
}
