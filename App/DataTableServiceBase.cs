/*
 * Supplies per-table lists of signal names with value ranges, read from an HMI data table object
 * and cached by module/table reference. GetSourceLocations answers from the cache or calls
 * ReadSourceLocations. That method parses either big-endian column-info records or, for tables
 * accepted by ReferenceRanges.IsCodeBetween430And500, row cells. Successful reads go through
 * AddToCache, which also consults a global names table fetched lazily through the optional
 * CachedDataTableService. Derived classes provide CreateDataTable, which GetTable forwards to.
 */
using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Transport.HMI.Object;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace App
{
    public abstract class DataTableServiceBase : IDataTableService
    {
        private ICachedDataTableService cachedDataTableService;
        /// <summary>
        /// The setter is public and the getter private. When this stays null, AddToCache skips the
        /// global names lookup.
        /// </summary>
        public ICachedDataTableService CachedDataTableService
        {
            private get { return cachedDataTableService; }
            set { cachedDataTableService = value; }
        }
        #region infrastructure

        private ILogger logger;
        protected ILogger Logger { get { return logger; } private set { logger = value; } }


        private IDataTableObject dataTableObject;
        protected IDataTableObject DataTableObject { get { return dataTableObject; } private set { dataTableObject = value; } }


        /// <summary>
        /// Holds only successful reads. Null results are never stored, so a failing table is read
        /// again on every call.
        /// </summary>
        private readonly IDataCache<IMtReference, IList<SourceLocation>>
            sourceLocationCache;
        
        protected readonly IReferenceFactory referenceFactory;
        protected abstract IDataTable CreateDataTable(IMtReference reference);

        protected DataTableServiceBase
            (IDataCacheFactory dataCacheFactory, IDataTableObject tableObject,
            IReferenceFactory hmiReferenceFactory, ILogger log,
            ICachedDataTableService cachedService = null)
        {
            referenceFactory = hmiReferenceFactory;
            Logger = log;
            DataTableObject = tableObject;
            CachedDataTableService = cachedService;
            sourceLocationCache =
                dataCacheFactory.CreateMtCache<IList<SourceLocation>>();
            // This is the fixed reference of the global names table used by AddToCache. The table
            // itself is loaded only when first needed.
            globalNamesReference = referenceFactory.CreateHmiMtrReference(9, 204, 0);
        }
        #endregion

        /// <summary>
        /// Gets signal (or variable) names form module's variable name data table
        /// </summary>
        /// <param name="reference">reference of the table for which to find the list of signal names</param>
        /// <returns>List of signal names with their value ranges</returns>
        protected IList<SourceLocation> GetSourceLocations(IMtReference reference)
        {
            IList<SourceLocation> locations = sourceLocationCache.GetValueFromCache(reference);
            if (locations != null) {
                return locations;
            }
            // A null result means the read failed. It is returned uncached, so the next call
            // retries the read.
            locations = ReadSourceLocations(reference);
            if (locations != null) {
                AddToCache(reference, locations);
            }
            return locations;
        }

        private IList<SourceLocation> ReadSourceLocations(IMtReference reference)
        {
            IList<SourceLocation> locations = new List<SourceLocation>();

            if (!ReferenceRanges.IsCodeBetween430And500(reference.Table)) {
                // String[0]  | First Tag String | Second Tag String
                // 1970 00 00 | 51 55 49 54 | 45 00 | 2B 00 | 00 53 48 4f 55 54 44 4F 57 4E 00 | 2C 00| 03 00
                int offset = 0;
                // Caps the record loop. Because loopCount is post-incremented and compared with <=
                // 100, up to 102 column-info records are read before giving up.
                int loopCount = 0;
                do {
                    byte[] columnInfo;
                    byte error;
                    // Columns are requested at the running offset plus one, so the first call asks
                    // for column 1.
                    if (!DataTableObject.GetColumnInfo(
                        reference, (UInt16)(offset + 1), out columnInfo, out error)) {
                        Logger.ErrorWithFormat(EncodedStrings.DecodeString(66427),
                            reference.Module, reference.Table);
                        return null;
                    }
                    int position = 0; // byte array
                    // Offset to the next variable (HighByte|LowByte->Big-Endian)
                    offset += (columnInfo[position++] << 8) + columnInfo[position++];
                    // Offset to next variable - only one next variable (HighByte|LowByte->Big-Endian)
                    int endOffset = (columnInfo[position++] << 8) + columnInfo[position++];

                    String name = string.Empty;
                    // Nonzero bytes extend the current name one character at a time. A zero byte
                    // ends the name; the next four bytes give min and max, one entry is added, and
                    // the name resets, so one record can yield several signals.
                    while (position < columnInfo.Length) {
                        // byte #6 is just a delimiter or part of variable name string
                        if (columnInfo[position] != 0) {
                            // read in the the variable name string byte by byte
                            name += ((char) columnInfo[position++]).ToString();
                        } else {
                            // just other way to skip 1 byte ;)
                            position++;

                            // [2 bytes] NDG Min value (HighByte|LowByte->Big-Endian)
                            int minValue = (columnInfo[position++] << 8) + columnInfo[position++];

                            // Example: a min of 880 becomes 16, while 800 and 900 are kept as
                            // read.
                            if (minValue > 800 && minValue < 900) // 13OI27.ABC LSP page descripts wrongly as 880+!
                                minValue = 16;
                            // [2 bytes] NDG Max value (HighByte|LowByte->Big-Endian)
                            int maxValue = (columnInfo[position++] << 8) + columnInfo[position++];
                            locations.Add(new SourceLocation(name, minValue, maxValue));

                            name = string.Empty;
                        }
                    }
                    if (offset == endOffset) {
                        return locations;
                    }
                } while (loopCount++ <= 100);
                // Reached only when the cap is exhausted without the offsets meeting. The error is
                // logged and null is returned, so nothing is cached.
                Logger.ErrorWithFormat(EncodedStrings.DecodeString(66552), reference.Module,
                    reference.Table);
                return null;
            }

            // Row format: each signal's name sits in the cell keyed by its index, starting at 1.
            // Its type code sits in the cell keyed by index + 1000; for example, index 3 reads
            // cells "3" and "1003".
            int index = 1;
            IReference ReferToltableofTag = referenceFactory.CreateHmiMtrReference(reference.Module, reference.Table, 0);

            while (true) {
                String signal;
                byte error;
                // Stops at the first unreadable or empty name cell. This branch returns a list,
                // possibly empty, never null, so its result is always cached.
                if (!DataTableObject.GetCellAsString(ReferToltableofTag, Convert.ToString(index), out signal, out error)) {
                    break;
                }
                if (String.IsNullOrEmpty(signal)) {
                    break;
                }
                String decimalPointInString;
                // If the type cell can't be read, this signal is skipped but the loop still moves
                // on to the next index.
                if (DataTableObject.GetCellAsString(ReferToltableofTag, Convert.ToString(index + 1000), out decimalPointInString, out error)) {
                    UInt16 frequencyInHexa = 0;
                    int Can16Frequency = 0;
                    if (!String.IsNullOrEmpty(decimalPointInString)) {
                        // The cell text is parsed as a decimal number; non-numeric text makes
                        // Convert.ToUInt16 throw out of this method. The type code is stored as
                        // the minimum and its IEC size in bytes as the maximum.
                        frequencyInHexa = Convert.ToUInt16(decimalPointInString);
                        Can16Frequency = IecTypeTable.GetSizeInBytes(frequencyInHexa);
                    }
                    locations.Add(new SourceLocation(signal, frequencyInHexa, Can16Frequency));
                }
                index++;
            }
            return locations;
        }
        /// <summary>
        /// Stores the list under its reference first, then, for any table other than the global
        /// names table, looks up that table's group in the global names table.
        /// </summary>
        private void AddToCache(IMtReference reference, IList<SourceLocation>
            locations)
        {
            sourceLocationCache.AddValueToCache(reference, locations);
            // The global names table itself is only cached, without the group lookup.
            if (reference.Module == globalNamesReference.Module)
            {
                if (reference.Table == globalNamesReference.Table)
                {
                    return;
                }
            }
            // add also to global oscar names table
            string groupName = null;
            try
            {
                // Loaded once and kept. If the service is absent or returns null, the fetch is
                // tried again on the next call.
                if (globalNamesTable == null)
                {
                    if (this.CachedDataTableService != null)
                    {
                        globalNamesTable = this.CachedDataTableService.GetCachedTable(globalNamesReference);
                    }
                }
                if (globalNamesTable != null)
                {
                    // Module and table are compared as invariant-culture text, and the first
                    // matching row's group name is used.
                    foreach (IDataTableRow row in globalNamesTable.Rows)
                    {
                        string module = row[EncodedStrings.DecodeString(61420)].ToString();
                        if (module == reference.Module.ToString(CultureInfo.InvariantCulture))
                        {
                            string table = row[EncodedStrings.DecodeString(61445)].
                                ToString();
                            if (table == reference.Table.ToString(CultureInfo.InvariantCulture))
                            {
                                groupName =
                                    row[EncodedStrings.DecodeString(66671)].
                                    ToString();
                                break;
                            }
                        }
                    }
                    foreach (IDataTableRow otherRow in globalNamesTable.Rows)
                    {
                        if (groupName == otherRow[EncodedStrings.DecodeString(66671)].ToString())
                        {
                            int moduleNumber = 0;
                            int tableNumber = 0;
                            string moduleText = otherRow[EncodedStrings.DecodeString(61420)].
                                ToString();
                            string tableText = otherRow[EncodedStrings.DecodeString(61445)].
                                ToString();
                            if (int.TryParse(tableText, out tableNumber) && int.TryParse(moduleText, out moduleNumber))
                            {
                                sourceLocationCache.AddValueToCache(reference,
                                    locations);
                            }
                            else
                            {
                                // Group rows whose module or table text is not an integer are
                                // logged at debug level with the group name.
                                Logger.DebugWithFormat(EncodedStrings.DecodeString(66688), groupName, tableText, moduleText);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the lookup is logged and swallowed. The list stays cached from
                // the first store.
                Logger.Error(EncodedStrings.DecodeString(66836), ex);
            }
        }

        /// <summary>
        /// Each call builds a fresh table through the derived class; no caching happens here.
        /// </summary>
        public IDataTable GetTable(IMtReference index)
        {
            return CreateDataTable(index);
        }

        private readonly IMtReference globalNamesReference;
        /// <summary>
        /// Lazily filled by AddToCache and shared across calls for the lifetime of this service.
        /// </summary>
        private IDataTable globalNamesTable;
    }
}
