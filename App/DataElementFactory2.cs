using System;
using System.Collections.Generic;
using System.Text;
using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
    /// <summary>
    /// Factory for creating HMI data elements
    /// </summary>
    public class DataElementFactory2 : IDataElementFactory
    {
        /// <summary>
        /// The data table referencing factory
        /// </summary>

        private readonly IReferenceFactory referenceFactory;

        /// <summary>
        /// The data table cache
        /// </summary>
        private readonly IDataCacheFactory dataCache;

        /// <summary>
        /// The data table cache
        /// </summary>
        private readonly ICachedDataTableService dataTableService;

        /// <summary>
        /// The variable value service
        /// </summary>
        private readonly ICachedVariableValueService variableValueService;

        /// <summary>
        /// The HMI logger
        /// </summary>
        private readonly ILogger logger;

        const int MaxReferenceLoopDepth = 10;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataElementFactory2"/> class.
        /// </summary>
        /// <param name="cache">A data table factory</param>
        /// <param name="dataTableService">The cached data table service</param>
        /// <param name="variableValueService">The cached Variable Value service</param>
        /// <param name="referenceFactory">The referencing factory</param>
        /// <param name="logger">The data table logger</param>
        public DataElementFactory2(IDataCacheFactory cache,
                                  ICachedDataTableService dataTableService,
                                  ICachedVariableValueService variableValueService,
                                  IReferenceFactory referenceFactory,
                                  ILogger logger)
        {
            dataCache = cache;
            this.dataTableService = dataTableService;
            this.variableValueService = variableValueService;
            this.referenceFactory = referenceFactory;
            this.logger = logger;
        }

        /// <summary>
        /// Creates an HMI menu element. Will return null if the element does not exist or
        /// is not allowed.
        /// </summary>
        /// <param name="index">The index of the element</param>
        /// <returns>A static or dynamic HMI menu element</returns>
        public IMenuElement CreateMenuElement(IReference index)
        {
            // The linked references are to this element if the row is 0
            if (index.Row == 0)
                return CreateElement(null, index);

            // If this is one of the root tables there will be no redirection
            switch (index.Table)
            {
                // Tables 1, 2, 15 and 25 are the element tables that CreateElement builds
                // directly, so no linking row has to be read.
                case 1:
                case 2:
                case 15:
                case 25:
                    return CreateElement(null, index);
                default:
                    // Otherwise we have to follow the link
                    break;
            }

            // Check the linking table
            var linkingTable = dataTableService.GetCachedTable(index);

            // Can't resolve link
            if (linkingTable == null || linkingTable.Rows.Count < index.Row)
            {
                logger.WarningWithFormat("Could not resolve reference for index. Dynamic text alarm will not be active. Module: {0} Table: {1} Row: {2}",
                    index.Module,
                    index.Table,
                    index.Row);
                return null;
            }

            // Get the linked reference
            var linkedReference = GetMemberScreenReference(linkingTable.Rows[index.Row - 1],
                index.Module, "LinkedScreen");

            // The original index is passed as the owning element, so CreateElement builds a child
            // (DriveMenu or item) and not a root item.
            return CreateElement(index, linkedReference);
        }

        /// <summary>
        /// Gets a Conversion Pair Reference that converts a reference to a Text Object String
        /// </summary>
        /// <param name="index">The reference this conversion pair should target</param>
        /// <param name="propertyName">The property to convert</param>
        /// <returns>An IReference to a MTR reference for a Text Objects</returns>
        public IList<IConversionPair> GetConversionPairs(IReference index, string propertyName)
        {
            var stringTableProperty = index;
            // Captions use a member name different from TextListItemText, and any other property
            // reads the text list member.
            var textMemberName = propertyName == "Caption"
                ? EncodedStrings.DecodeString(47482)
                : "TextListItemText";

            stringTableProperty = GetMemberBase2Complex(stringTableProperty, textMemberName);
            if (stringTableProperty != null) return GetConversionPairsFromTextTable(stringTableProperty as IMtReference);
            return null;
        }

        /// <summary>
        /// Gets all Text Objects pointed to by the referenced text table and returns conversion pairs, associating the references with the models
        /// </summary>
        /// <param name="index">The reference to the text table</param>
        /// <returns>Returns a list of conversion pairs.</returns>
        private IList<IConversionPair> GetConversionPairsFromTextTable(IMtReference index)
        {
            var stringTable = dataTableService.GetCachedTable(index);
            if (stringTable == null) return null;

            short rowCounter = 0;
            var list = new List<IConversionPair>();
            foreach (var row in stringTable.Rows)
            {
                // Row numbers start at 1 and follow the table order, so each pair's reference
                // matches its row position. Rows beyond short.MaxValue would overflow the counter.
                list.Add(new ReferenceConversionPair(referenceFactory.CreateHmiMtrReference(index.Module, index.Table, ++rowCounter), this));
            }
            return list;
        }

        /// <summary>
        /// Gets the formatted value for the specified property.
        /// </summary>
        /// <param name="index">The menu element to search.</param>
        /// <param name="propertyName">The property name.</param>
        /// <returns>The formatted value</returns>
        public string GetPropertyFormattedValue(IReference index, string propertyName)
        {
            var value = GetPropertyVariableValue(index, propertyName);
            if (value == null) return null;

            return value.GetFormattedValue();
        }

        /// <summary>
        /// Determines the Data Type by evaluating the HMI Tables for the Menu Element located at
        /// the specified reference. Will recursively search references if it needs to.
        /// </summary>
        /// <param name="index">The menu element to search.</param>
        /// <returns>A HMI Variable type.</returns>
        public ushort GetDataType(IReference index)
        {
            return PrivateGetDataType(index);
        }

        /// <summary>
        /// Gets the variable value for the specified property.
        /// </summary>
        /// <param name="index">The menu element to search.</param>
        /// <param name="propertyName">The property name.</param>
        /// <returns>The variable value</returns>
        public IVariableValue GetPropertyVariableValue(IReference index, string propertyName)
        {
            switch (propertyName)
            {
                case "Data":
                case "Caption":
                case "Units":
                    return GetValueBase2Complex(index, propertyName);

                case "Minimum":
                    return GetMinimumValueForData(index);

                case "Maximum":
                    return GetMaximumValueForData(index);

                case "StateCount":
                    return GetSwitchStateCount(index);

                case "Style":
                case "BracketState":
                    return GetValueStyle(index, propertyName);

                case "LinkedScreen":
                case "Actions":
                case "SourceTargetData":
                case "ToggleTargetData":
                    return GetTargetData(index, propertyName);

                case "BracketSource":
                    // Literal data is tried first, and the link target is used only when that
                    // gives null.
                    return GetValueBase2Complex(index, propertyName) ?? GetTargetData(index, propertyName);

            }

            // Property names not listed here are rejected, so each new member needs its own case.
            throw new NotImplementedException(string.Format("The table member {0} has not been implemented.", propertyName));
        }

        /// <summary>
        /// Creates the specified HMI menu element.
        /// </summary>
        /// <param name="currentMenuElementIndex">Index of the current menu.</param>
        /// <param name="linkedIndex">The linked index</param>
        /// <returns>
        /// An instance of the IMenuElement interface. Returns null on error.
        /// </returns>
        private IMenuElement CreateElement(IReference currentMenuElementIndex, IReference linkedIndex)
        {
            // Well, we can't allow an element to contain a 0 (No Table) reference
            if (linkedIndex.Table == 0 || !ReferenceRanges.IsReferenceOutsideExcludedRange(linkedIndex))
            {
                if (!ReferenceRanges.IsReferenceOutsideExcludedRange(linkedIndex))
                    logger.WarningWithFormat("The linking MTR reference is not a MTR Local Reference. No element will appear. Module: {0} Table: {1} Row: {2}",
                            linkedIndex.Module,
                            linkedIndex.Table,
                            linkedIndex.Row);
                else
                    logger.WarningWithFormat("Links found pointing to Screen Table zero (Undefined). No element will appear. Module: {0} Table: {1} Row: {2}",
                        linkedIndex.Module,
                        linkedIndex.Table,
                        linkedIndex.Row);
                return null;
            }

            // If the link is a menu, it just returns a Menu Navigation Element
            if (ReferenceRanges.IsValidTableReference(linkedIndex))
            {
                // A null current index means there is no parent element, so a menu link becomes a
                // root item.
                if (currentMenuElementIndex == null)
                {
                    return new RootMenuItem(linkedIndex, dataTableService, this, referenceFactory, logger);
                }

                return new DriveMenu(currentMenuElementIndex, linkedIndex, dataTableService, this, referenceFactory, logger);
            }

            // Otherwise return the element from the ID structure
            switch (linkedIndex.Table)
            {
                case 2:
                    return new ReadOnlyParameterMenuItem(currentMenuElementIndex, linkedIndex, dataTableService, this, logger);
                case 1:
                    return new ParameterMenuItem2(currentMenuElementIndex, linkedIndex, dataTableService, this, logger);
                case 25:
                    return new ButtonParameterMenuElement(currentMenuElementIndex, linkedIndex, dataTableService, this, logger);
                case 15:
                    return new ReadOnlyParameterMenuItem(currentMenuElementIndex, linkedIndex, dataTableService, this, logger);
            }

            logger.WarningWithFormat("Link found pointing to unknown Screen Table {1}. No element will appear. Module: {0} Table: {1} Row: {2}",
                    linkedIndex.Module,
                    linkedIndex.Table,
                    linkedIndex.Row);
            return null;
        }

        /// <summary>
        /// Determines the data type.
        /// </summary>
        /// <param name="index">The reference.</param>
        /// <returns>A HMI Variable type.</returns>
        private ushort PrivateGetDataType(IReference index)
        {
            var screenReference = TryToResolveMtrReferenceLoop(index);
            if (screenReference == null) return 0;

            // Literal references carry no type column, so they are treated as type 4.
            if (screenReference.Module == -1)
                return 4;

            var dataTable = dataTableService.GetCachedTable(screenReference);
            if (dataTable == null || !dataTable.Columns.Contains("Data")) return 0;
            // A screen reference row past the end of the table has no type, so it gives 0.
            if (dataTable.Rows.Count < screenReference.Row) return 0;
            return ushort.Parse(dataTable.Rows[screenReference.Row - 1]["Data"].ToString());
        }

        /// <summary>
        /// Gets the screen reference stored in a table row.
        /// </summary>
        /// <param name="tableRow">The data table row.</param>
        /// <param name="moduleNumber">The module number.</param>
        /// <param name="dataColumn">Table member name.</param>
        /// <returns>The referenced screen</returns>
        private IReference GetMemberScreenReference(IDataTableRow tableRow, short moduleNumber, string dataColumn)
        {
            var module = EndianBitConverter.ToInt16(tableRow[dataColumn + "Module"]);
            var table = EndianBitConverter.ToInt16(tableRow[dataColumn + "Table"]);
            var row = EndianBitConverter.ToInt16(tableRow[dataColumn]);
            var index = referenceFactory.CreateHmiMtrReference(module, table, row);
            // Module 0 in a stored link means the module of the row that holds it.
            if (index.Module == 0)
                index.Module = moduleNumber;
            return index;
        }

        /// <summary>
        /// Gets the value that holds the data.
        /// </summary>
        /// <param name="index">Index of the table.</param>
        /// <param name="propertyName">Name of the table member.</param>
        /// <returns>
        /// A VariableValueChange. Returns null if the variable could not be resolved.
        /// </returns>
        private IVariableValue GetValueBase2Complex(IReference index, string propertyName)
        {
            foreach (IReference reference in EnumerateSpecifiedMemberReferences(index, propertyName))
            {
                // Literal, row-0, missing and out-of-range references are skipped so that a later
                // link in the chain can still supply the value. A row without a Data column stops
                // the search instead.
                if (reference.Module == -1) continue;
                if (reference.Row == 0) continue;
                IDataTable table = dataTableService.GetCachedTable(reference);
                if (table == null) continue;
                if (table.Rows.Count < reference.Row) continue;
                var dataTableRow = table.Rows[reference.Row - 1];
                if (dataTableRow == null) return null;
                if (!dataTableRow.Contains("Data")) return null;
                // The Data cell is returned as its text encoded in UTF-8 under type 16, whatever
                // the column's own type.
                var stringBytes = Encoding.UTF8.GetBytes(dataTableRow["Data"].ToString());
                return variableValueService.CreateVariableValue(16, stringBytes, 0, stringBytes.Length);
            }
            return null;
        }

        /// <summary>
        /// Gets the value that holds the data.
        /// </summary>
        /// <param name="index">Index of the table.</param>
        /// <returns>
        /// A VariableValueChange. Returns null if the variable could not be resolved.
        /// </returns>
        private IVariableValue GetValueBase2(IReference index)
        {
            if (index.Module == -1 || index.Row == 0) return null;
            IDataTable table = dataTableService.GetCachedTable(index);
            if (table == null) return null;
            if (table.Rows.Count < index.Row) return null;
            var dataTableRow = table.Rows[index.Row - 1];
            if (dataTableRow == null) return null;
            // This returns a value only when the row's Data is exactly 1000. The cast assumes the
            // cell holds a ushort.
            if (!dataTableRow.Contains("Data") || (ushort)dataTableRow["Data"] != 1000)
                return null;
            return variableValueService.CreateVariableValue(1000,
                null, 0, IecTypeTable.GetSizeInBytes(15), null, index);
        }

        /// <summary>
        /// Gets the variable value for the Minimum Value for the Data at the specified reference.
        /// </summary>
        /// <param name="index">The reference to the data</param>
        /// <returns>An IVariableValue Discovery</returns>
        private IVariableValue GetMinimumValueForData(IReference index)
        {
            // Get the variable's data type
            var variableType = PrivateGetDataType(index);
            // Every Minimum found along the link chain is compared, and the smallest one that
            // parses as decimal wins. A value that does not parse is never chosen over the first
            // one, which is kept by default.
            var references = EnumerateSpecifiedMemberReferences(index, "Minimum");
            var result = ResolveReferencesAsDifferentVariablesList(references, variableType);
            IVariableValue minimum = null;
            foreach (var item in result)
            {
                if (minimum == null)
                {
                    minimum = item;
                }
                else
                {
                    decimal newMin;
                    if (decimal.TryParse(item.UnformattedValue.ToString(), out newMin))
                    {
                        decimal currentMin;
                        if (decimal.TryParse(minimum.UnformattedValue.ToString(), out currentMin))
                        {
                            if (newMin < currentMin)
                            {
                                minimum = item;
                            }
                        }
                    }
                }
            }
            return minimum;
        }

        /// <summary>
        /// Gets the variable value for the Maximum Value for the Data at the specified reference.
        /// </summary>
        /// <param name="index">The reference to the data</param>
        /// <returns>An IVariableValue Discovery</returns>
        private IVariableValue GetMaximumValueForData(IReference index)
        {
            // Get the variable's data type
            var variableType = PrivateGetDataType(index);
            // This mirrors the Minimum logic: the largest parseable Maximum along the chain wins.
            var references = EnumerateSpecifiedMemberReferences(index, "Maximum");
            var result = ResolveReferencesAsDifferentVariablesList(references, variableType);
            IVariableValue maximum = null;
            foreach (var item in result)
            {
                if (maximum == null)
                {
                    maximum = item;
                }
                else
                {
                    decimal newMax;
                    if (decimal.TryParse(item.UnformattedValue.ToString(), out newMax))
                    {
                        decimal currentMax;
                        if (decimal.TryParse(maximum.UnformattedValue.ToString(), out currentMax))
                        {
                            if (newMax > currentMax)
                            {
                                maximum = item;
                            }
                        }
                    }
                }
            }
            return maximum;
        }

        /// <summary>
        /// The first StateCount found along the link chain is read as type 8. Null means no count
        /// could be resolved.
        /// </summary>
        private IVariableValue GetSwitchStateCount(IReference index)
        {
            var references = EnumerateSpecifiedMemberReferences(index, "StateCount");
            var result = ResolveReferencesAsDifferentVariablesList(references, 8);
            if (result == null || result.Count == 0)
                return null;
            return result[0];
        }

        /// <summary>
        /// Gets the Style for an element by combining the style bits of all referenced members.
        /// </summary>
        /// <param name="index">Index of the table.</param>
        /// <param name="propertyName">Name of the table member.</param>
        /// <returns>
        /// The unformatted value
        /// </returns>
        private IVariableValue GetValueStyle(IReference index, string propertyName)
        {
            var memberReferences = EnumerateSpecifiedMemberReferences(index, propertyName);
            var valueReferences = ResolveReferencesAsDifferentVariablesList(memberReferences, 4);
            int style = 0;
            foreach (var iVariableValueChanges in valueReferences)
            {
                // Style bits from every link in the chain are OR-combined, so a flag set at any
                // level stays set. For example, 0x01 and 0x04 give 0x05.
                style |= EndianBitConverter.ToInt32(iVariableValueChanges.UnformattedValue);
            }
            var returnValue = variableValueService.CreateVariableValue(4,
                null, 0, 0);
            returnValue.UnformattedValue = style;
            return returnValue;
        }

        /// <summary>
        /// Gets the target data.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="propertyName">Name of the table member.</param>
        /// <returns>A VariableValueChange. Returns null if the variable could not be resolved.</returns>
        private IVariableValue GetTargetData(IReference index, string propertyName)
        {
            var valueIndex = index;
            // A reference already in the accepted table range is used directly. Otherwise the
            // named member is followed.
            if (!ReferenceRanges.IsCodeAccepted(valueIndex.Table))
                valueIndex = GetMemberBase2Complex(valueIndex, propertyName);

            if (valueIndex == null)
            {
                logger.WarningWithFormat("Could not resolve get target data for index. Module: {0} Table: {1} Row: {2}",
                    index.Module,
                    index.Table,
                    index.Row);
                return null;
            }

            // Tables in the 430-500 range hold their value in their own Data column.
            if (ReferenceRanges.IsCodeBetween430And500(valueIndex.Table))
            {
                return GetValueBase2Complex(valueIndex, "Data");
            }

            IVariableValue variableValue;

            // For this table code, a row whose Data is 1000 is read as a special value. Otherwise
            // the code falls through to the generic lookup below.
            if (ReferenceRanges.IsCode84(valueIndex.Table))
            {
                variableValue = GetValueBase2(valueIndex);
                if (variableValue != null) return variableValue;
            }

            ushort dataType = 0;
            // BracketSource skips the type lookup and always uses the default type 4.
            if (propertyName != "BracketSource")
                dataType = PrivateGetDataType(index);
            if (dataType == 0) dataType = 4;   // Set a default

            var referenceList = new List<IReference> {valueIndex};

            var varValues = ResolveReferencesAsDifferentVariablesList(referenceList, dataType);
            if (varValues.Count > 0)
                return varValues[0];
            return null;
        }

        /// <summary>
        /// Resolves the variables as different variables.
        /// </summary>
        /// <param name="indexes">The indexes.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <returns>A list of variable values, that differs from the suggested in the model</returns>
        private IList<IVariableValue> ResolveReferencesAsDifferentVariablesList(IList<IReference> indexes, ushort dataType)
        {
            var values = new List<IVariableValue>();

            int i = 0;
            while (i < indexes.Count)
            {
                var index = indexes[i];

                // Handle bogus references
                if (index.Module == -1)
                {
                    // A row-and-table pair with module -1 is a literal value packed into the
                    // reference, not a link. Row goes in bytes 0-1 and table in bytes 2-3, which
                    // reverses the unpacking in GetMemberBase2Complex. For example, row 5 and
                    // table 2 give the 32-bit value 0x00020005 when written little-endian.
                    var value = new byte[4];
                    EndianBitConverter.WriteInt16(value, 0, index.Row, true);
                    EndianBitConverter.WriteInt16(value, 2, index.Table, true);
                    ushort type = dataType;
                    // The packed constant is only 4 bytes wide, so a reserved type or a type wider
                    // than 4 bytes falls back to type 4.
                    if (IecTypeTable.IsReservedType(dataType) || IecTypeTable.GetSizeInBytes(dataType) > 4)
                    {
                        type = 4;
                    }

                    values.Add(variableValueService.CreateVariableValue(type, value, 0, 0));
                    // Decrementing before removing keeps the index pointing at the next unvisited
                    // item once the list shrinks, so the following i++ lands on it. The caller's
                    // list is changed in place, so only the remaining references reach
                    // GetVariableValues.
                    i--;
                    indexes.Remove(index);
                }
                else if (index.Table == 0)
                {
                    logger.WarningWithFormat("Could not resolve reference to table 0 at Module: {0} Table: {1} Row: {2} .",
                        index.Module,
                        index.Table,
                        index.Row);
                    i--;
                    indexes.Remove(index);
                }

                i++;
            }

            // Handle standard references as different variable types
            if (indexes.Count > 0)
            {
                // A failed batch read is dropped silently, so the result may hold only the literal
                // values.
                var variableValueChanges = variableValueService.GetVariableValues(indexes, null, null);
                if (variableValueChanges.Ok)
                {
                    values.AddRange(variableValueChanges.Value);
                }
            }

            // Null entries from the service are removed, so callers only ever see non-null values.
            // The list may be empty.
            values.RemoveAll(p => p == null);

            return values;
        }

        /// <summary>
        /// Determines if the specified item has been seen before.
        /// </summary>
        /// <param name="indices">The index array.</param>
        /// <param name="index">The index.</param>
        /// <returns>
        ///   <c>true</c> if the specified item has been seen; otherwise, <c>false</c>.
        /// </returns>
        private static bool HasItemBeenSeen(IEnumerable<IReference> indices, IReference index)
        {
            if (indices == null || index == null) return false;
            foreach (var seen in indices)
            {
                if (seen.Module == index.Module && seen.Table == index.Table && seen.Row == index.Row)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves a reference loop up to 10 references until it finds a reference in the accepted table range, so that a reference loop can't hang
        /// </summary>
        /// <param name="startReference">The first reference</param>
        /// <returns>The resolved reference or null</returns>
        IReference TryToResolveMtrReferenceLoop(IReference startReference)
        {
            int maxLoop = MaxReferenceLoopDepth;
            // This walk follows at most MaxReferenceLoopDepth LinkedScreen hops, so a cycle in the
            // tables ends with an error log and null instead of hanging.
            while (maxLoop-- > 0)
            {
                if (startReference == null) return null;
                // Bogus references
                if (startReference.Module == -1)
                    return startReference;

                if (startReference.Row == 0)
                    return null;

                // We've found an accepted table
                if (ReferenceRanges.IsCodeAccepted(startReference.Table))
                    return startReference;

                startReference = GetMemberBase2Complex(startReference, "LinkedScreen");
            }
            logger.Error("Resolving the reference loop found no end to the references");
            return null;
        }

        /// <summary>
        /// Collects the references of a member along the chain of linked references, up to 10 links
        /// </summary>
        /// <param name="startReference">The first reference</param>
        /// <param name="propertyName">Name of the table member.</param>
        /// <returns>The distinct member references found</returns>
        IList<IReference> EnumerateSpecifiedMemberReferences(IReference startReference, string propertyName)
        {
            var list = new List<IReference>();
            int maxLoop = MaxReferenceLoopDepth;
            // At each link, this loop collects the member and then follows LinkedScreen. It stops
            // at a missing link, a literal, row 0 or a table in the accepted range. Duplicates are
            // skipped, so the order is nearest link first.
            while (maxLoop-- > 0)
            {
                var mtrReference = GetMemberBase2Complex(startReference, propertyName);
                // The same member can be reached again through a loop, and HasItemBeenSeen
                // compares module, table and row, not object identity.
                if (mtrReference != null && !HasItemBeenSeen(list, mtrReference))
                {
                    list.Add(mtrReference);
                }
                var mtrDataReference = GetMemberBase2Complex(startReference, "LinkedScreen");
                if (mtrDataReference == null || mtrDataReference.Module == -1 || mtrDataReference.Row == 0 || ReferenceRanges.IsCodeAccepted(mtrDataReference.Table))
                    break;
                startReference = mtrDataReference;
            }
            // maxLoop only drops below zero when the while condition fails, meaning every hop was
            // used without reaching an end. A break leaves it at zero or above.
            if (maxLoop < 0)
                logger.Error("Enumerating the references found too many links in the Data Member");
            return list;
        }

        /// <summary>
        /// Gets a Member from the Base-2 Parent Reference
        /// </summary>
        /// <param name="reference">The reference to the Base-2 Parent</param>
        /// <param name="propertyName">The base name of the name</param>
        /// <returns>A member reference</returns>
        IReference GetMemberBase2Complex(IReference reference, string propertyName)
        {
            // These members of a table in this range refer to the reference itself, no lookup is needed
            if ((propertyName.Equals("Data") || propertyName.Equals("Caption") || propertyName.Equals("BracketSource")) && ReferenceRanges.IsCodeBetween430And500(reference.Table))
                return reference;

            var dataTable = dataTableService.GetCachedTable(reference);
            if (dataTable == null) return null;

            // Check for bad references
            if (dataTable.Rows.Count < reference.Row || reference.Row == 0) return null;

            var dataTableRow = dataTable.Rows[reference.Row - 1];

            short newModule = 0, newTable = 0, newRow = 0;
            if (dataTableRow.Contains(propertyName + "Module") && dataTableRow.Contains(propertyName + "Table") && dataTableRow.Contains(propertyName))
            {
                newModule = EndianBitConverter.ToInt16(dataTableRow[propertyName + "Module"]);
                newTable = EndianBitConverter.ToInt16(dataTableRow[propertyName + "Table"]);
                newRow = EndianBitConverter.ToInt16(dataTableRow[propertyName]);
                // Module 0 together with table 0 means the member is unset. Module 0 alone means
                // the link stays in the same module as the reference.
                if (newModule == 0 && newTable == 0)
                    return null;
                if (newModule == 0)
                    newModule = reference.Module;
            }
            else if (dataTableRow.Contains(propertyName + "Module") && dataTableRow.Contains(propertyName + "Table"))
            {
                newModule = EndianBitConverter.ToInt16(dataTableRow[propertyName + "Module"]);
                newTable = EndianBitConverter.ToInt16(dataTableRow[propertyName + "Table"]);
                // With no row column the reference points at the whole table (row 0). Callers that
                // index rows treat row 0 as unresolved.
                newRow = 0;
                if (newModule == 0 && newTable == 0)
                    return null;
                if (newModule == 0)
                    newModule = reference.Module;
            }
            else if (dataTableRow.Contains(propertyName) && dataTableRow.Contains(propertyName + "Table"))
            {
                // A Table column without a Module column also yields a literal reference (module
                // -1), not a link to another row.
                newModule = -1;
                newTable = EndianBitConverter.ToInt16(dataTableRow[propertyName + "Table"]);
                newRow = EndianBitConverter.ToInt16(dataTableRow[propertyName]);
            }
            else if (dataTableRow.Contains(propertyName))
            {
                newModule = -1;
                // With no Module or Table column, the member itself holds a 32-bit literal. The
                // low 16 bits become the row and the high 16 bits the table, and module -1 marks
                // the result as a literal for every caller.
                byte[] arr = EndianBitConverter.GetBytes(EndianBitConverter.ToInt32(dataTableRow[propertyName]), true);
                newRow = EndianBitConverter.ReadInt16(arr, 0, true);
                newTable = EndianBitConverter.ReadInt16(arr, 2, true);
            }
            else
            {
                return null;
            }
            return referenceFactory.CreateHmiMtrReference(newModule, newTable, newRow);
        }
    }
}
