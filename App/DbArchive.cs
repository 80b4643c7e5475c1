/*
 * Resolves database connections from entries stored inside an archive and builds menu entries from
 * data-table rows. DbArchive forwards ordinary entry operations to a wrapped archive and finds the
 * database image for an application id by a case-insensitive name match. MenuNode and its base
 * DataTableElement read captions, visibility and data types from their row. Visibility comes from
 * a variable value that FindVariableValue either builds from a literal number or fetches through
 * the variable service. CodeMapper is a standalone table that translates one set of short codes
 * into another.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Platform.Data;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Common.Return;

namespace App {

    /// <summary>
    /// Translates a short code by switch lookup. For example, 1 gives 2, 2 gives 1, 6 gives 20, 100
    /// gives 1001 and 101 gives 1008. Codes 32 to 34 map to themselves. Codes 3 to 5, 7 to 10 and
    /// 24 to 31 give 0. Any value not listed, such as 0, 35 or 102, also falls to the default and
    /// gives 0, so callers cannot tell an explicit zero mapping from an unknown code.
    /// </summary>
    internal static class CodeMapper {

        private enum CodeKind {
            Value0 = 0,
            Value1 = 1,
            Value2 = 2,
            Value3 = 3,
            Value4 = 4,
            Value5 = 5,
            Value6 = 6,
            Value7 = 7,
            Value8 = 8,
            Value9 = 9,
            Value10 = 10,
            Value11 = 11,
            Value12 = 12,
            Value13 = 13,
            Value14 = 14,
            Value15 = 15,
            Value16 = 16,
            Value17 = 17,
            Value18 = 18,
            Value19 = 19,
            Value20 = 20,
            Value21 = 21,
            Value22 = 22,
            Value23 = 23,
            Value24 = 24,
            Value25 = 25,
            Value26 = 26,
            Value27 = 27,
            Value28 = 28,
            Value29 = 29,
            Value30 = 30,
            Value31 = 31,
            Value32 = 32,
            Value33 = 33,
            Value34 = 34,
            Value100 = 100,
            Value101 = 101,
            Value103 = 103,
            Value104 = 104,
            Value105 = 105,
            Value106 = 106,
            Value107 = 107,
            Value108 = 108,
        }

        public static short MapCode(short code) {
            switch (code) {
                case (short)CodeKind.Value1:
                    return 2;
                case (short)CodeKind.Value2:
                    return 1;
                case (short)CodeKind.Value3:
                case (short)CodeKind.Value4:
                case (short)CodeKind.Value5:
                    return 0;
                case (short)CodeKind.Value6:
                    return 20;
                case (short)CodeKind.Value7:
                case (short)CodeKind.Value8:
                case (short)CodeKind.Value9:
                case (short)CodeKind.Value10:
                    return 0;
                case (short)CodeKind.Value11:
                    return 7;
                case (short)CodeKind.Value12:
                    return 19;
                case (short)CodeKind.Value13:
                    return 26;
                case (short)CodeKind.Value14:
                    return 22;
                case (short)CodeKind.Value15:
                    return 3;
                case (short)CodeKind.Value16:
                    return 6;
                case (short)CodeKind.Value17:
                    return 4;
                case (short)CodeKind.Value18:
                    return 5;
                case (short)CodeKind.Value19:
                    return 18;
                case (short)CodeKind.Value20:
                    return 21;
                case (short)CodeKind.Value21:
                    return 25;
                case (short)CodeKind.Value22:
                    return 23;
                case (short)CodeKind.Value23:
                    return 24;
                case (short)CodeKind.Value24:
                case (short)CodeKind.Value25:
                case (short)CodeKind.Value26:
                case (short)CodeKind.Value27:
                case (short)CodeKind.Value28:
                case (short)CodeKind.Value29:
                case (short)CodeKind.Value30:
                case (short)CodeKind.Value31:
                    return 0;
                case (short)CodeKind.Value32:
                    return 32;
                case (short)CodeKind.Value33:
                    return 33;
                case (short)CodeKind.Value34:
                    return 34;
                case (short)CodeKind.Value100:
                    return 1001;
                case (short)CodeKind.Value101:
                    return 1008;
                case (short)CodeKind.Value103:
                    return 1002;
                case (short)CodeKind.Value104:
                    return 1003;
                case (short)CodeKind.Value105:
                    return 1004;
                case (short)CodeKind.Value106:
                    return 1005;
                case (short)CodeKind.Value107:
                    return 1006;
                case (short)CodeKind.Value108:
                    return 1007;
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// To decide what kind of implementation used to get the dbConnection, override in subclass
    /// </summary>
    public abstract class ArchiveDecorator : IDbArchive, IArchive {

        /// <summary>
        /// The wrapped archive that receives every entry operation. It is set once in the
        /// constructor and is read by subclasses such as DbArchive.
        /// </summary>
        protected IArchive InnerArchive;

        /// <summary>Must be implemented in a subclass</summary>
        public abstract IDbConnection GetDbConnection(string currentId, IDbConnectionFactory dbFactory);

        /// <summary>
        /// Constructor, instantiate concrete archive type before
        /// </summary>
        public ArchiveDecorator(IArchive archive) {
            this.InnerArchive = archive;
        }

        public string ArchiveComment {
            get {
                // Decodes a fixed string constant on every read. Nothing is stored, and the
                // comment of the inner archive is not consulted.
                return EncodedStrings.DecodeString(48366);
            }
        }

        /// <exclude>Excluded</exclude>
        public bool AddEntry(string pathInArchive, byte[] entryContent) {
            return this.InnerArchive.AddEntry(pathInArchive, entryContent);
        }

        public bool AddEntry(IArchiveEntry entry) {
            return this.InnerArchive.AddEntry(entry);
        }

        public void RemoveEntry(string pathInArchive) {
            this.InnerArchive.RemoveEntry(pathInArchive);
        }

        public IList<string> GetEntryList() {
            return this.InnerArchive.GetEntryList();
        }

        public IArchiveEntry GetEntry(string pathInArchive) {
            return this.InnerArchive.GetEntry(pathInArchive);
        }
    }

    public class DbArchive : ArchiveDecorator {

        /// <summary>Make use of constructor of archieve base class</summary>
        public DbArchive(IArchive archive) : base(archive) {}

        public override IDbConnection GetDbConnection(string currentId, IDbConnectionFactory dbFactory) {
            // The application info is looked up inside the wrapped archive by target id. A missing
            // id stops here with an exception that includes the id in its message.
            ApplicationInfo archiveFileElement = TalsatorInfoReader.ReadApplicationByTarget(this.InnerArchive, currentId);
            if(archiveFileElement == null) {
                throw new InvalidOperationException(string.Format(EncodedStrings.DecodeString(48389), currentId));
            }
            IArchiveEntry formatDefinitionEntry = null;
            // The expected entry name is the application's file name, lowercased, plus a fixed
            // suffix. Each archive entry name is lowercased before it is compared with this name,
            // so the match ignores the case of the stored entry names.
            string formatDataName = archiveFileElement.FileName.ToLower() + EncodedStrings.DecodeString(48492);
            foreach (string entryName in this.InnerArchive.GetEntryList()) {
                if(entryName.ToLower().Equals(formatDataName)) {
                    formatDefinitionEntry = this.InnerArchive.GetEntry(entryName);
                    // The first matching entry wins. Any later duplicates that differ only in case
                    // are ignored.
                    break;
                }
            }
            if(formatDefinitionEntry == null) {
                throw new InvalidOperationException(string.Format(EncodedStrings.DecodeString(48501), formatDataName));
            }
            // The raw bytes of the matched entry are handed to the factory. The archive itself
            // keeps no open connection.
            return dbFactory.CreateMdbConnection(formatDefinitionEntry.Content);
        }
    }

    public class MenuNode : DataTableElement, IMenu, IDataElement, IMenuGroup, IMenuItem2 {

        #region Fields

        private string caption;

        private IList<IMenuElement> children;

        #endregion

        public MenuNode(IDataTableRow row, IDataTable table, IVariableValueService variableService, IReferenceFactory referenceFactory, bool isSigned) : base(row, table, variableService, referenceFactory, isSigned) {
            // The children list starts empty, so AddChild can number positions from its Count. The
            // setter is private, so only this constructor assigns the list.
            this.Children = new List<IMenuElement>();
        }

        public void AddChild(IMenuItem2 child) {
            child.Parent = this;
            // The child's index is this node's index, then a fixed separator, then the child's
            // 1-based position. Count is read before the Add below, so the first child gets 1 and
            // the third child of node "2" gets "2", the separator and "3". The child is cast to
            // IMenuElement, so a child that lacks that interface throws after its Parent and
            // MenuIndex are already set.
            child.MenuIndex = this.MenuIndex + EncodedStrings.DecodeString(6805) + (this.Children.Count + 1).ToString();
            Children.Add((IMenuElement)child);
        }

        public void SetCaption(string caption) {
            this.caption = caption;
        }

        /// <exclude>Excluded</exclude>
        public override string Text {
            get {
                // A caption set through SetCaption takes precedence. Passing null to SetCaption
                // falls back to the row-based text of the base class again.
                return this.caption ?? base.Text;
            }
        }

        /// <exclude>Excluded</exclude>
        public IList<IMenuElement> Children {
            get {
                return this.children;
            }
            private set {
                this.children = value;
            }
        }

        /// <exclude>Excluded</exclude>
        public override bool IsMenu {
            get {
                return true;
            }
        }
    }

    /// <summary>
    /// Base class for an menuentry
    /// </summary>
    public abstract class DataTableElement : MenuItemBase2 {

        #region Fields

        /// <summary>
        /// The row this element represents. It supplies the visibility, text and lookup columns
        /// that the members below read.
        /// </summary>
        protected readonly IDataTableRow Row;

        protected readonly IVariableValueService VariableService;

        protected readonly IReferenceFactory ReferenceFactory;

        protected readonly bool IsSigned;

        /// <summary>
        /// The whole table that FindRow searches to locate configuration and format-variable rows.
        /// </summary>
        private readonly IDataTable table;

        /// <summary>
        /// Cached type number, where 0 means it has not been computed yet.
        /// </summary>
        private ushort dataType;

        private IDataTableRow configRow;

        private string menuIndex;

        #endregion

        protected DataTableElement(IDataTableRow row, IDataTable table, IVariableValueService variableService, IReferenceFactory referenceFactory, bool isSigned) {
            this.Row = row;
            this.table = table;
            this.VariableService = variableService;
            this.ReferenceFactory = referenceFactory;
            this.IsSigned = isSigned;
        }

        /// <exclude>Excluded</exclude>
        public override string MenuIndex {
            get {
                return this.menuIndex;
            }
            set {
                this.menuIndex = value;
            }
        }

        /// <exclude>Excluded</exclude>
        public override bool IsVisible {
            get {
                // An element with no parent is always visible. Otherwise a hidden parent hides the
                // element, and because this check repeats up the chain, any hidden ancestor hides
                // it.
                if(this.Parent == null) {
                    return true;
                }
                if(!this.Parent.IsVisible) {
                    return false;
                }
                IVariableValue variableValue = FindVariableValue(EncodedStrings.DecodeString(47661), EncodedStrings.DecodeString(47676), this.Row);
                if(variableValue == null) {
                    return true;
                }
                // The element is visible when no variable value is found. When a value exists, the
                // element is visible only if it equals 0, so any non-zero value hides it.
                return variableValue.ValueAsDouble == 0;
            }
        }

        /// <exclude>Excluded</exclude>
        public override string Text {
            get {
                // The text is one column of the element's own row, placed into a fixed format
                // string.
                return string.Format(EncodedStrings.DecodeString(48600), this.Row[EncodedStrings.DecodeString(41312)]);
            }
        }

        /// <exclude>Excluded</exclude>
        public ushort DataType {
            get {
                if(this.dataType != 0) {
                    return this.dataType;
                }
                // The type number is looked up from the configuration row and cached. If the
                // lookup returns 0, nothing is effectively cached and the lookup repeats on every
                // read. A missing column value passes null to GetTypeNumber.
                return this.dataType = IecTypeTable.GetTypeNumber(this.ConfigRow[EncodedStrings.DecodeString(22877)]?.ToString());
            }
        }

        /// <summary>
        /// Returns null when the row is null, lacks the value column, or holds an empty name there.
        /// Callers such as IsVisible treat null as "no condition".
        /// </summary>
        protected IVariableValue FindVariableValue(string valueColumn, string formatColumn, IDataTableRow row) {
            if(row is null || !row.Contains(valueColumn)) {
                return null;
            }
            string variableName = row[valueColumn]?.ToString();
            if(string.IsNullOrEmpty(variableName)) {
                return null;
            }
            if(formatColumn == null || !row.Contains(formatColumn) || string.IsNullOrEmpty(row[formatColumn]?.ToString())) {
                // Kein FormatVariable angegeben
                byte[] variableContent = IecTypeTable.ToBytes(Convert.ToInt64(variableName), this.DataType, this.IsSigned);
                return new ChannelLabelValue(this.DataType, this.IsSigned, variableContent, 0, 0, null);
            } else {
                string format = (string)row[formatColumn];
                // With a format given, the named variable's own row is found in the table. Its id
                // column becomes an HMI index reference, and its type column sets the type
                // requested from the variable service.
                IDataTableRow formatVariableRow = FindRow(variableName, format);
                if(formatVariableRow == null) {
                    return null;
                }
                short variableId = Convert.ToInt16(formatVariableRow[EncodedStrings.DecodeString(46495)]);
                IReference reference = this.ReferenceFactory.CreateHmiIndexReference(variableId, false, 0);
                ushort variableFormatType = IecTypeTable.GetTypeNumber(formatVariableRow[EncodedStrings.DecodeString(22877)]?.ToString());
                IServiceReturn<IVariableValue> Ret = this.VariableService.GetVariableValue(reference, variableFormatType, null);
                // A failed service call is reported as null, the same result as a missing
                // variable.
                if(!Ret.Ok) {
                    return null;
                }
                return Ret.Value;
            }
        }

        protected IDataTableRow FindRow(string variableName, string formatName) {
            // The search first narrows by variable name and then by format. If no row matches
            // both, it falls back to matching the name alone. When several rows match, the first
            // one is returned.
            IDataTableRowCollection rows = this.table.Rows.Select(EncodedStrings.DecodeString(45659), variableName, SelectQuery.Equals).Select(EncodedStrings.DecodeString(46512), formatName, SelectQuery.Equals);
            if(rows.Count == 0) {
                rows = this.table.Rows.Select(EncodedStrings.DecodeString(45659), variableName, SelectQuery.Equals);
            }
            if(rows.Count > 0) {
                return rows[0];
            }
            return null;
        }

        protected IDataTableRow ConfigRow {
            get {
                if(this.configRow != null) {
                    return this.configRow;
                }
                // The configuration row is found by this row's name and format columns. A null
                // result is not cached, so a missing row is searched for again on each access.
                return this.configRow = this.FindRow(this.Row[EncodedStrings.DecodeString(45659)]?.ToString(), this.Row[EncodedStrings.DecodeString(47030)]?.ToString());
            }
        }
    }
}
