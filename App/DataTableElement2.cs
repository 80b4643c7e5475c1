/*
 * Base for elements bound to a data table: it holds a reference to its own table, a reference to
 * its index in a parent table, and the services that subclasses use. No table is stored here;
 * LoadedTable, ReferenceTable and ParentTable each ask the cached data table service again with
 * the matching reference on every read. Only reading LoadedTable marks the element as loaded, and
 * nothing here sets IsLoaded back to false.
 */
using GARDEZO.Core;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Common.Logger;

namespace App
{
    public abstract class DataTableElement2
    {
        private string _menuIndex;
        private IReference _reference;
        /// <summary>
        /// Not checked by the constructor, so it may be null; ParentTable passes it to the service
        /// as given.
        /// </summary>
        private readonly IReference _mtrIndexInParentTable;
        private readonly ICachedDataTableService _dataTableService;
        private IDataElementFactory _dataElementFactory;
        private ILogger _logger;

        /// <summary>
        /// Starts false and becomes true the first time LoadedTable finds a cached table.
        /// </summary>
        private bool _isLoaded;

        protected DataTableElement2(IReference mtrIndexInParentTable,
                                IReference reference,
                                ICachedDataTableService dataTableService,
                                IDataElementFactory dataElementFactory,
                                ILogger logger)
        {
            // Every argument except mtrIndexInParentTable must be non-null, otherwise an
            // ArgumentException (not ArgumentNullException) is thrown before any field is set.
            if (reference == null ||
                dataElementFactory == null ||
                dataTableService == null || logger == null)
            {
                throw new System.ArgumentException(Texts.ExNodeCreationFailed);
            }
            Reference = reference;
            _mtrIndexInParentTable = mtrIndexInParentTable;
            _dataTableService = dataTableService;
            _dataElementFactory = dataElementFactory;
            _logger = logger;
        }
        public string MenuIndex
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

        public IReference Reference
        {
            get
            {
                return _reference;
            }
            private set
            {
                _reference = value;
            }
        }

        protected IReference MtrIndexInParent
        {
            get
            {
                return _mtrIndexInParentTable;
            }
        }

        protected IDataElementFactory DataElementFactory
        {
            get { return _dataElementFactory; }
            private set { _dataElementFactory = value; }
        }

        protected ILogger Logger
        {
            get { return _logger; }
            private set { _logger = value; }
        }

        public bool IsLoaded
        {
            get
            {
                return _isLoaded;

            }
            private set
            {
                _isLoaded = value;

            }
        }

        protected IDataTable LoadedTable
        {
            get
            {
                // A null result leaves IsLoaded unchanged, so an element that was loaded once
                // still reports true even if a later lookup returns null.
                var table = _dataTableService.GetCachedTable(Reference);
                if (table != null)
                {
                    IsLoaded = true;

                }

                return table;
            }
        }
        public IDataTable ReferenceTable
        {
            get
            {
                // Same lookup as LoadedTable but without updating IsLoaded.
                return _dataTableService.GetCachedTable(Reference);

            }
        }

        public IDataTable ParentTable
        {
            get
            {
                return _dataTableService.GetCachedTable(MtrIndexInParent);
            }

        }

    }
}
