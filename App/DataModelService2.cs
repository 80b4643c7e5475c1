/*
 * Builds variable lists and menus for a drive data model from cached tables, and writes parameter
 * backups back through a variable value service. The main variable list comes from one metadata
 * table read row by row. The firmware list comes from a table of class/scope pairs: each pair is
 * expanded into item tables, and item rows that point to other items are followed until a row in
 * scope 80 or 79 is reached, or a pointer has a zero part. A restore first switches a dictionary
 * mode on, writes each parameter with one retry pass for failures, then switches the mode off,
 * while a one-shot timer resets the mode if it is left on. The dictionary reference and value are
 * looked up once and kept in fields that every later mode change shares, including the timer
 * callback.
 */
namespace App {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Implements the data model service for variables, menus and parameter restore. The backup
    /// creation, restore list, restore toggle and password members throw NotSupportedException.
    /// </summary>
    public class DataModelService2 : GARDEZO.Core.Drive.Data.IDataModelService {
        private readonly GARDEZO.Core.Common.Cache.IDataCacheFactory cacheFactory;
        private readonly GARDEZO.Core.Drive.Data.IDataElementFactory dataElementFactory;
        private readonly GARDEZO.Core.DataTable.ICachedDataTableService tableService;
        private readonly GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory;
        private readonly GARDEZO.Core.Variable.IVariableValueService variableValueService;
        private readonly GARDEZO.Core.Platform.Timers.ITimer timer;
        private readonly GARDEZO.Core.Common.Logger.ILogger logger;

        /// <summary>
        /// Result of the dictionary-mode reference lookup. It is filled on the first
        /// SetDictionaryMode call and kept afterwards even when it is not Ok, so a failed lookup is
        /// never repeated.
        /// </summary>
        private GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Common.Reference.IReference> dictionaryReferenceResult;
        /// <summary>
        /// Value object for the dictionary-mode variable, read once and then reused. Each mode
        /// change overwrites its double value before writing it back.
        /// </summary>
        private GARDEZO.Core.Common.Variable.IVariableValue dictionaryValue;
        /// <summary>
        /// Last cache built by FirmwareVariables. Every read of that property replaces it or sets
        /// it to null.
        /// </summary>
        private GARDEZO.Core.Common.Cache.IDataCache<GARDEZO.Core.Common.Reference.IMtrReference, GARDEZO.Core.Variable.IVariable> firmwareCache;
        /// <summary>
        /// Last cache built by MainVariables. Every read of that property replaces it or sets it to
        /// null.
        /// </summary>
        private GARDEZO.Core.Common.Cache.IDataCache<GARDEZO.Core.Common.Reference.IMtrReference, GARDEZO.Core.Variable.IVariable> mainCache;
        
        /// <summary>
        /// Only stores the dependencies. The timer's callback is assigned later, when an Enable
        /// write succeeds.
        /// </summary>
        public DataModelService2 (GARDEZO.Core.Common.Cache.IDataCacheFactory cacheFactory, GARDEZO.Core.Drive.Data.IDataElementFactory dataElementFactory, GARDEZO.Core.DataTable.ICachedDataTableService tableService, GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory, GARDEZO.Core.Variable.IVariableValueService variableValueService, GARDEZO.Core.Platform.Timers.ITimer timer, GARDEZO.Core.Common.Logger.ILogger logger) {
            this.cacheFactory = cacheFactory;
            this.dataElementFactory = dataElementFactory;
            this.tableService = tableService;
            this.referenceFactory = referenceFactory;
            this.variableValueService = variableValueService;
            this.timer = timer;
            this.logger = logger;
        }

        /// <summary>
        /// Delegates to IecTypeTable, the same table the variable walks use to drop unsupported
        /// type ids.
        /// </summary>
        public string GetDataTypeName(ushort dataType) {
            return IecTypeTable.GetTypeName(dataType);
        }

        public IEnumerable<GARDEZO.Core.Variable.IVariable> MainVariables {
            get {
                // Rebuilds the cache from the table on every read, so the result follows the table
                // service's current cached table. A missing table yields null rather than an empty
                // sequence.
                this.mainCache = this.CreateMainCache();
                if (this.mainCache == null) {
                    return null;
                }
                return this.mainCache.GetCachedValues();
            }
        }

        public IEnumerable<GARDEZO.Core.Variable.IVariable> FirmwareVariables {
            get {
                this.firmwareCache = this.CreateFirmwareCache();
                if (this.firmwareCache == null) {
                    return null;
                }
                return this.firmwareCache.GetCachedValues();
            }
        }

        private GARDEZO.Core.Common.Cache.IDataCache<GARDEZO.Core.Common.Reference.IMtrReference, GARDEZO.Core.Variable.IVariable> CreateMainCache() {
            // Every row of this one table is a candidate variable. Unlike the firmware walk, there
            // is no indirection through other tables.
            GARDEZO.Core.Platform.Data.DataTable.IDataTable metadatasTable = this.tableService.GetCachedTable(this.referenceFactory.CreateHmiMtrReference(4, 80, 0));
            if (metadatasTable == null)
            {
                return null;
            }

            var cache = this.cacheFactory.CreateMtrCache<GARDEZO.Core.Variable.IVariable>();

            // Row numbers run from 1 and are stored as the variable's item id, while the row
            // collection is indexed from 0. For example, the third row is Rows[2] and gets item id
            // 3.
            for (int row = 1; row <= metadatasTable.Rows.Count; row++)
            {
                GARDEZO.Core.Platform.Data.Collection.ICollection<object> metadataRow = (GARDEZO.Core.Platform.Data.Collection.ICollection<object>)metadatasTable.Rows[row - 1];
                string name = metadataRow[EncodedStrings.DecodeString(61405)].ToString();
                // ushort.Parse and uint.Parse throw on empty or non-numeric cells, and nothing
                // here catches that, so one bad row ends the whole build.
                ushort dataTypeId = ushort.Parse(metadataRow[EncodedStrings.DecodeString(22877)].ToString());
                uint objectId = uint.Parse(metadataRow[EncodedStrings.DecodeString(15285)].ToString());
                // Rows whose name begins with either of two decoded prefixes, or whose type id
                // IecTypeTable does not support, are left out. The firmware walk applies the same
                // three filters.
                if (!name.StartsWith(EncodedStrings.DecodeString(20798))) {
                    if (!name.StartsWith(EncodedStrings.DecodeString(625))) {
                        if (IecTypeTable.IsSupportedType(dataTypeId)) {
                            StandardVariable metadataVariable = new StandardVariable(dataTypeId, objectId, 4, 80, (short)row, name);
                            // The variable serves as both key and value, so it must also be an
                            // IMtrReference.
                            cache.AddValueToCache(metadataVariable, metadataVariable);
                        }
                    }
                }
            }

            return cache;
        }
        private GARDEZO.Core.Common.Cache.IDataCache<GARDEZO.Core.Common.Reference.IMtrReference, GARDEZO.Core.Variable.IVariable> CreateFirmwareCache() {
            // Each row of this table names a class and a scope whose item tables are walked by
            // GetImpactVariables.
            GARDEZO.Core.Platform.Data.DataTable.IDataTable impactsTable = this.tableService.GetCachedTable(this.referenceFactory.CreateHmiMtrReference(3, 92, 0));
            if (impactsTable == null) {
                return null;
            }
            var cache = this.cacheFactory.CreateMtrCache<GARDEZO.Core.Variable.IVariable>();
            foreach (GARDEZO.Core.Platform.Data.DataTable.IDataTableRow row in impactsTable.Rows) {
                GARDEZO.Core.Platform.Data.Collection.ICollection<object> impactsRow = (GARDEZO.Core.Platform.Data.Collection.ICollection<object>)row;
                // Convert.ToInt16 turns a null cell into 0, so a row with no class is skipped by
                // the check below. A non-numeric or out-of-range value throws.
                short classId = System.Convert.ToInt16(impactsRow[EncodedStrings.DecodeString(61420)]);
                short scopeId = System.Convert.ToInt16(impactsRow[EncodedStrings.DecodeString(61445)]);
                if (classId == 0) {
                    continue;
                }
                // Scope 0 expands to scopes 1, 2, 79 and 14, walked in that order; any other scope
                // is walked on its own. Variables are added in walk order, and a variable met
                // twice is passed to AddValueToCache again.
                if (scopeId == 0) {
                    foreach (GARDEZO.Core.Variable.IVariable grpVariable in this.GetImpactVariables(classId, 1)) {
                        cache.AddValueToCache(grpVariable, grpVariable);
                    }
                    foreach (GARDEZO.Core.Variable.IVariable grpVariable in this.GetImpactVariables(classId, 2)) {
                        cache.AddValueToCache(grpVariable, grpVariable);
                    }
                    foreach (GARDEZO.Core.Variable.IVariable grpVariable in this.GetImpactVariables(classId, 79)) {
                        cache.AddValueToCache(grpVariable, grpVariable);
                    }
                    foreach (GARDEZO.Core.Variable.IVariable grpVariable in this.GetImpactVariables(classId, 14)) {
                        cache.AddValueToCache(grpVariable, grpVariable);
                    }
                }
                else {
                    foreach (GARDEZO.Core.Variable.IVariable grpVariable in this.GetImpactVariables(classId, scopeId)) {
                        cache.AddValueToCache(grpVariable, grpVariable);
                    }
                }
            }
            return cache;
        }
        /// <summary>
        /// Reads the (class, scope, 0) table only for its row count, then resolves each item number
        /// from 1 to that count through CreateImpactVariable. It keeps the results that pass the
        /// same name and type filters as the main walk. A missing table yields an empty list, not
        /// null.
        /// </summary>
        private IEnumerable<GARDEZO.Core.Variable.IVariable> GetImpactVariables(short classId, short scopeId) {
            List<GARDEZO.Core.Variable.IVariable> _variables = new List<GARDEZO.Core.Variable.IVariable>();

            GARDEZO.Core.Platform.Data.DataTable.IDataTable metadatasTable = this.tableService.GetCachedTable(this.referenceFactory.CreateHmiMtrReference(classId, scopeId, 0));
            if (metadatasTable == null) {
                return _variables;
            }
            short num = 1;
            while (num <= metadatasTable.Rows.Count)
            {
                // Each item fetches its own table, so a table of n rows costs n further lookups,
                // plus those of any pointers that are followed.
                GARDEZO.Core.Variable.IVariable impactVariable = this.CreateImpactVariable(classId, scopeId, num);
                // Null comes back when the item's table is missing or its pointer has a zero part,
                // and such items are skipped.
                if (impactVariable != null)
                {
                    if (!impactVariable.Name.StartsWith(EncodedStrings.DecodeString(20798)))
                    {
                        if (!impactVariable.Name.StartsWith(EncodedStrings.DecodeString(625)))
                        {
                            if (IecTypeTable.IsSupportedType(impactVariable.DataType))
                            {
                                _variables.Add(impactVariable);
                            }
                        }
                    }
                }
                num++;
            }
            return _variables;
        }
    /// <summary>
    /// Resolves one item. A row in scope 80 or 79 becomes a variable directly; any other row is
    /// read as a pointer (class, scope, item) and followed recursively. Example: item 3 of (2, 1)
    /// whose row points to (4, 80, 7) recurses once and returns an AlternateVariable for class 4,
    /// scope 80, item 7, so the result carries the target's triple, not the starting one.
    /// </summary>
    private GARDEZO.Core.Variable.IVariable CreateImpactVariable(
    short classId,    
    short scopeId,    
    short itemId)
    {
    GARDEZO.Core.Platform.Data.DataTable.IDataTable table = this.tableService.GetCachedTable(this.referenceFactory.CreateHmiMtrReference(classId, scopeId, itemId));
    if (table == null) {
        return null;
    }
    // The item's table is indexed by itemId - 1, so it must hold at least itemId rows or the
    // indexer fails.
    GARDEZO.Core.Platform.Data.Collection.ICollection<object> itemRow = (GARDEZO.Core.Platform.Data.Collection.ICollection<object>)table.Rows[itemId - 1];
    if (scopeId == 80 || scopeId == 79) {
        string name = itemRow[EncodedStrings.DecodeString(61405)].ToString();
        ushort dataType = ushort.Parse(itemRow[EncodedStrings.DecodeString(22877)].ToString());
        uint objectId = uint.Parse(itemRow[EncodedStrings.DecodeString(15285)].ToString());
        return new AlternateVariable(dataType, objectId, classId, scopeId, itemId, name);
    }
    // Rows outside scopes 80 and 79 hold a target class, scope and item. short.Parse throws on
    // cells that are empty or out of range.
    short impactClassId = short.Parse(itemRow[EncodedStrings.DecodeString(61468)].ToString());
    short impactScopeId = short.Parse(itemRow[EncodedStrings.DecodeString(61489)].ToString());
    short impactItemId = short.Parse(itemRow[EncodedStrings.DecodeString(45659)].ToString());
    // A zero in any part ends the chain with null, which GetImpactVariables treats as no variable.
    if (impactClassId != 0 && impactScopeId != 0 && impactItemId != 0) {
        return this.CreateImpactVariable(impactClassId, impactScopeId, impactItemId);
    }
    return null;
    }
        /// <summary>
        /// Only the main menu is served, from the fixed reference (4, 100, 0). Any other menu type
        /// returns null.
        /// </summary>
        public IList<GARDEZO.Core.Drive.Data.IMenuElement> GetRootMenu(GARDEZO.Core.Drive.Data.MenuType menuType = GARDEZO.Core.Drive.Data.MenuType.Main, GARDEZO.Core.Platform.IO.Compression.IArchive supportArchive = null, GARDEZO.Core.Drive.Data.Progress progress = null) {
            if (menuType != GARDEZO.Core.Drive.Data.MenuType.Main) {
                return null;
            }
            return this.GetRootMenu(this.referenceFactory.CreateHmiMtrReference(4, 100, 0));
        }

        /// <summary>
        /// Asks the element factory for the element at the reference and returns its children only
        /// when that element is a menu. Any other element yields null.
        /// </summary>
        public IList<GARDEZO.Core.Drive.Data.IMenuElement> GetRootMenu(GARDEZO.Core.Common.Reference.IReference reference) {
            GARDEZO.Core.Drive.Data.IMenu menu = this.dataElementFactory.CreateMenuElement(reference) as GARDEZO.Core.Drive.Data.IMenu;
            if (menu == null) {
                return null;
            }
            return menu.Children;
        }

        /// <summary>
        /// A menu element answers from its own children. Any other element is rebuilt from its
        /// reference through the factory, which yields null unless that reference resolves to a
        /// menu.
        /// </summary>
        public IList<GARDEZO.Core.Drive.Data.IMenuElement> GetMenu(GARDEZO.Core.Drive.Data.IMenuElement reference) {
            GARDEZO.Core.Drive.Data.IMenu menu = reference as GARDEZO.Core.Drive.Data.IMenu;
            if (menu == null) {
                return this.GetRootMenu(reference.Reference);
            }
            return menu.Children;
        }

        /// <summary>
        /// Keeps one entry per input, in input order. Elements that are already items are reused,
        /// and the others are built from their reference. CreateMenuItem returns null when the
        /// factory element is not an item, so the list can contain nulls.
        /// </summary>
        public IList<GARDEZO.Core.Drive.Data.IMenuItem> GetMenuItems(IList<GARDEZO.Core.Drive.Data.IMenuElement> references) {
            List<GARDEZO.Core.Drive.Data.IMenuItem> menuItems = new List<GARDEZO.Core.Drive.Data.IMenuItem>();
            foreach (GARDEZO.Core.Drive.Data.IMenuElement reference in references) {
                GARDEZO.Core.Drive.Data.IMenuItem menuItem = reference as GARDEZO.Core.Drive.Data.IMenuItem;
                menuItems.Add(menuItem ?? this.CreateMenuItem(reference.Reference));
            }
            return menuItems;
        }

        /// <summary>
        /// The same one-to-one mapping for bare references: every entry is built anew and can be
        /// null.
        /// </summary>
        public IList<GARDEZO.Core.Drive.Data.IMenuItem> GetMenuItems(IList<GARDEZO.Core.Common.Reference.IReference> references) {
            List<GARDEZO.Core.Drive.Data.IMenuItem> menuItems = new List<GARDEZO.Core.Drive.Data.IMenuItem>();
            foreach (GARDEZO.Core.Common.Reference.IReference reference in references) {
                menuItems.Add(this.CreateMenuItem(reference));
            }
            return menuItems;
        }

        private GARDEZO.Core.Drive.Data.IMenuItem CreateMenuItem(GARDEZO.Core.Common.Reference.IReference reference) {
            return this.dataElementFactory.CreateMenuElement(reference) as GARDEZO.Core.Drive.Data.IMenuItem;
        }

        /// <summary>
        /// The enum's default value selects the main variables and Firmware the firmware ones. Both
        /// can return null when their table is missing, and every other type throws
        /// NotSupportedException.
        /// </summary>
        public IEnumerable<GARDEZO.Core.Variable.IVariable> GetVariables(GARDEZO.Core.Drive.Data.VariableType type, GARDEZO.Core.Platform.IO.Compression.IArchive supportArchive = null) {
            if (type == default(GARDEZO.Core.Drive.Data.VariableType)) {
                return this.MainVariables;
            }
            if (type == GARDEZO.Core.Drive.Data.VariableType.Firmware) {
                return this.FirmwareVariables;
            }
            throw new NotSupportedException(String.Format(EncodedStrings.DecodeString(61508), type));
        }

        /// <summary>
        /// Always throws, as do StartStopParameterRestore, SetPassword and CreateParameterBackup.
        /// </summary>
        public IList<GARDEZO.Core.Drive.Data.IRestoreReference> GetParameterRestoreList() {
            throw new NotSupportedException();
        }

        public void StartStopParameterRestore(bool start) {
            throw new NotSupportedException();
        }

        public bool SetPassword(string password) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns one result per parameter in the backup. If enabling dictionary mode fails, no
        /// value is written and each parameter gets a NotAllowed failure.
        /// </summary>
        public IList<GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Model.ParameterDto>> RestoreParameterBackup(GARDEZO.Core.Drive.Model.ParameterBackup backup) {
            List<GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Model.ParameterDto>> elemResults = new List<GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Model.ParameterDto>>();
            List<GARDEZO.Core.Drive.Model.ParameterDto> notSettedElements = new List<GARDEZO.Core.Drive.Model.ParameterDto>();
            this.logger.DebugWithFormat(EncodedStrings.DecodeString(46125), backup.Parameters.Count);
            if (!this.SetDictionaryMode(DataModelService2.RestoreState.Enable)) {
                this.logger.DebugWithFormat(EncodedStrings.DecodeString(61561), new object[0]);
                foreach (GARDEZO.Core.Drive.Model.ParameterDto parameterDto in backup.Parameters) {
                    elemResults.Add((GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Model.ParameterDto>)new ServiceResult2<GARDEZO.Core.Drive.Model.ParameterDto>() {
                        Ok = false,
                        Value = parameterDto,
                        Error = GARDEZO.Core.Common.Return.ServiceError.NotAllowed
                    });
                }
                return (IList<GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Model.ParameterDto>>)elemResults;
            }
            // First pass: successes go straight into the results. Failures are held back for one
            // retry after all other parameters have been written.
            foreach (GARDEZO.Core.Drive.Model.ParameterDto elem in backup.Parameters) {
                GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Model.ParameterDto> elemResult = this.RestoreParameter(elem);
                if (!elemResult.Ok) {
                    notSettedElements.Add(elem);
                }
                else {
                    elemResults.Add(elemResult);
                }
            }
            // Second pass: each held-back parameter is written once more, and its result is kept
            // whatever it is. Example: for A, B, C where B fails first, the results come back as
            // A, C, then B's retry.
            if (notSettedElements.Count > 0) {
                this.logger.DebugWithFormat(EncodedStrings.DecodeString(46172), notSettedElements.Count);
                foreach (GARDEZO.Core.Drive.Model.ParameterDto elem in notSettedElements) {
                    this.logger.DebugWithFormat(EncodedStrings.DecodeString(46223), elem.Reference.Id, elem.Name);
                    elemResults.Add(this.RestoreParameter(elem));
                }
            }
            // Disable is called only on this path, after both passes. The early NotAllowed return
            // does not call it.
            bool dictionaryModeDisabled = this.SetDictionaryMode(DataModelService2.RestoreState.Disable);
            return (IList<GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Model.ParameterDto>>)elemResults;
        }

        /// <summary>
        /// Writes one parameter. A null Value fails at once, with no write and no Error set.
        /// Otherwise a value is built for the parameter's type and format at the address derived
        /// from its reference id, then written through the service.
        /// </summary>
        private GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Model.ParameterDto> RestoreParameter(GARDEZO.Core.Drive.Model.ParameterDto parameter) {
            this.logger.DebugWithFormat(EncodedStrings.DecodeString(46529), parameter.Name, parameter.Value);
            if (parameter.Value == null) {
                this.logger.WarningWithFormat(EncodedStrings.DecodeString(46693), parameter.Reference.Id, parameter.Name);
                return (GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Model.ParameterDto>)new ServiceResult2<GARDEZO.Core.Drive.Model.ParameterDto>() {
                    Ok = false,
                    Value = parameter
                };
            }
            DdcpParameterAddress address = new DdcpParameterAddress(parameter.Reference.Id);
            GARDEZO.Core.Common.Variable.IVariableValue variableValue = this.variableValueService.CreateVariableValue(parameter.DataType, null, 0, 0, parameter.Format, address);
            // A binary value takes precedence, and the string value is used only when there is no
            // binary value.
            if (parameter.BinaryValue != null) {
                variableValue.ValueAsBinary = parameter.BinaryValue;
            }
            else {
                variableValue.ValueAsString = parameter.Value;
            }
            GARDEZO.Core.Common.Return.IServiceReturn variableValueSetResult = this.variableValueService.SetVariableValue(address, variableValue);
            if (!variableValueSetResult.Ok) {
                this.logger.WarningWithFormat(EncodedStrings.DecodeString(61644), parameter.Type, address, parameter.Name, parameter.Value);
            }
            // The result is built from the write's outcome and carries the parameter, so callers
            // can match each result to its input.
            return (GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Model.ParameterDto>)new ServiceResult2<GARDEZO.Core.Drive.Model.ParameterDto>(variableValueSetResult) {
                Value = parameter
            };
        }

        public GARDEZO.Core.Drive.Model.ParameterBackup CreateParameterBackup(GARDEZO.Core.Platform.IO.Compression.IArchive supportArchive = null, bool includeHiddenParameters = true) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes the dictionary-mode value for the requested state: Enable writes 1, Disable 0 and
        /// Reset 255, which differ from the enum's own numbers. Returns the write's Ok flag; true
        /// when the dictionary reference cannot be found, with nothing written and the timer
        /// untouched; and false when any step throws.
        /// </summary>
        private bool SetDictionaryMode(DataModelService2.RestoreState state) {
            try {
                this.logger.DebugWithFormat(EncodedStrings.DecodeString(61759), state);
                GARDEZO.Core.Common.Reference.IReference reference = null;
                // The lookup runs only on the first call. Its result, Ok or not, is reused by
                // every later call, including the timer's.
                if (this.dictionaryReferenceResult == null) {
                    this.dictionaryReferenceResult = this.variableValueService.FindVariableReference(new MtnReference(EncodedStrings.DecodeString(61840), 70, 0));
                }
                if (this.dictionaryReferenceResult.Ok) {
                    reference = this.dictionaryReferenceResult.Value;
                }
                // Without a dictionary reference there is no mode to switch, so the caller is told
                // to go on.
                if (reference == null) {
                    return true;
                }
                // Fetched once. Later calls change only its double value, so the same value object
                // is written for every state.
                if (this.dictionaryValue == null) {                    
                    this.dictionaryValue = this.variableValueService.GetVariableValue(reference, 0, null).Value;
                }

                if (state.Equals(DataModelService2.RestoreState.Enable))
                {
                    this.dictionaryValue.ValueAsDouble = (double)1U;
                }
                else if (state.Equals(DataModelService2.RestoreState.Disable))
                {
                    this.dictionaryValue.ValueAsDouble = (double)0U;
                }
                else
                {
                    this.dictionaryValue.ValueAsDouble = (double)byte.MaxValue;
                }

                this.logger.InfoWithFormat(EncodedStrings.DecodeString(61865), dictionaryValue.ValueAsDouble);
                bool dictionaryModeSeted = this.variableValueService.SetVariableValue(reference, this.dictionaryValue).Ok;
                // The timer is armed only after a successful Enable. If the mode is never switched
                // off, the timeout callback later writes the Reset value of 255. A Disable
                // stops the timer whether or not its own write succeeded, so a later Enable can
                // arm it again.
                if (dictionaryModeSeted && state == DataModelService2.RestoreState.Enable) {
                    this.timer.Callback = new GARDEZO.Core.Platform.Timers.TimerCallback(this.OnDictionaryModeTimeout);
                    // One shot 18000 ms after Enable: no period, and 18000 as the due time.
                    bool timerStarted = this.timer.Start(System.Threading.Timeout.Infinite, 18000);
                }
                else if (state == DataModelService2.RestoreState.Disable) {
                    this.timer.Start(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                }
                return dictionaryModeSeted;
            }
            catch (Exception exception) {
                // Any exception from the lookup, read or write is logged and reported as false,
                // which makes RestoreParameterBackup treat an Enable as refused.
                this.logger.Error((object)EncodedStrings.DecodeString(61922), exception);
                return false;
            }
        }

        /// <summary>
        /// Runs on the timer thread. It sends the Reset state, not Disable, so it neither re-arms
        /// nor stops the timer.
        /// </summary>
        private void OnDictionaryModeTimeout(object state) {
            bool reset = this.SetDictionaryMode(DataModelService2.RestoreState.Reset);
        }
        /// <summary>
        /// These values only name the requested state. SetDictionaryMode chooses the numbers that
        /// are actually written.
        /// </summary>
        private enum RestoreState : int {
            Enable = 0,
            Disable = 1,
            Reset = 2
        }
    }
}
