/*
 * Converts datalogger settings between table rows and settings objects, adding operator-based
 * trigger handling to the shared base conversion. On read, the config is built first and records
 * the trigger's comparison operator. The trigger is then built from signal, constant and fault
 * rows using that operator. On write, the config rows gain the operator and trigger options, and
 * the trigger is written back as a signal row (when it has a reference), constant rows and at most
 * one fault row. Signal references are parsed from and formatted to name, module/table/row or
 * identifier text, and missing data types are looked up through the cached variable value service.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Datalogger.Trigger;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Variable;
using System;
using System.Collections.Generic;
using System.Linq;

namespace App {
    public class DataloggerTableConverter : DataloggerSettingsBase {
        /// <summary>
        /// Used by BuildTrigger to create the single operation attached to a parsed trigger.
        /// </summary>
        private readonly ITriggerFactory _logicalOperationFactory;
        private readonly IReferenceFactory _referenceFactory;
        /// <summary>
        /// Supplies both the variable lookup for name references and the cached value whose
        /// DataType fills in signals read without one.
        /// </summary>
        private readonly ICachedVariableValueService _cachedVariableValueService;
        protected const string OperatorLabel = "Operator";

        /// <param name="logicalOperationFactory">A factory for creating logical operation instances</param>
        /// <param name="referenceFactory">A factory for creating references to variables</param>
        /// <param name="cachedVariableValueService">A service for getting variable values</param>
        /// <param name="logger">The logger used to record specific events and error messages</param>
        public DataloggerTableConverter(bool isFileSaved, ITriggerFactory logicalOperationFactory,
            IReferenceFactory referenceFactory, ICachedVariableValueService cachedVariableValueService,
            ILogger logger) : base(isFileSaved, logger) {
            _logicalOperationFactory = logicalOperationFactory;
            _referenceFactory = referenceFactory;
            _cachedVariableValueService = cachedVariableValueService;
        }

        #region Read Methods

        protected override IDataloggerConfig ParseConfig(IDataTable dataTable) {
            return BuildConfig(dataTable);
        }

        /// <summary>
        /// Every row is scanned and the last row whose parameter name matches the decoded operator
        /// key wins. If no row matches, the operator stays Unkown. TryReadConfig writes the same
        /// decoded key, so a written table reads back to the same operator.
        /// </summary>
        protected OperatorDataloggerSettings BuildConfig(IDataTable dataTable) {
            var triggerConfig = ParseTriggerSettings(dataTable);

            // Find TriggerCommparisonType
            var operatorType = OperatorType.Unkown;
            foreach (var row in dataTable.Rows) {
                string condition = row[ParameterNameColumn].ToString();
                if (condition != null && condition == EncodedStrings.DecodeString(68571)) {
                    operatorType = ParseOperator(row[ParameterValueColumn].ToString());
                }
            }

            return new OperatorDataloggerSettings(triggerConfig, operatorType);
        }

        #endregion Read Methods

        /// <summary>
        /// Names are read by category: a variable name as a name reference, MTR text through
        /// ParseMtrReference, and ID text through short.Parse, which throws on non-numeric or
        /// out-of-range text. Any other category leaves the reference null. A data type of 0 means
        /// none was given, so it is resolved from the variable's cached value, and an exception is
        /// thrown if that also yields 0.
        /// </summary>
        protected override IDataloggerSignal CreateSignal(uint dataType, string name, SignalCategoryType category, string comment) {
            IReference reference = null;
            switch (category) {
                case SignalCategoryType.VariableName:
                    reference = _referenceFactory.CreateHmiNameReference(name);
                    break;
                case SignalCategoryType.MTR:
                    reference = ParseMtrReference(name);
                    break;
                case SignalCategoryType.ID:
                    reference = _referenceFactory.CreateHmiIdentifierReference(short.Parse(name));
                    break;
            }

            if (dataType == 0) {
                dataType = ResolveDataType(reference);
                if (dataType == 0) {
                    throw new Exception(EncodedStrings.DecodeString(68588));
                }
            }

            return new SignalDefinition(dataType, name, reference, category, comment, false);
        }

        /// <summary>
        /// Returns 0 on every failure path, which CreateSignal treats as unresolved. A name
        /// reference is first turned into a variable reference by looking it up as an MtnReference
        /// with zeros for the other two parts. MTR and ID references are used directly, and any
        /// other reference type returns 0.
        /// </summary>
        private uint ResolveDataType(IReference reference) {
            IServiceReturn<IVariableValue> valueReturn = null;
            IReference variableReference = null;
            if (reference.ReferenceType == typeof(INameReference)) {
                var referenceReturn = _cachedVariableValueService.FindVariableReference(new MtnReference(reference.Name, 0, 0));
                if (!referenceReturn.Ok) {
                    return 0;
                }
                variableReference = referenceReturn.Value;
            } else if (reference.ReferenceType == typeof(IMtrReference) || reference.ReferenceType == typeof(IIdReference)) {
                variableReference = reference;
            }

            if (variableReference == null) {
                return 0;
            }

            valueReturn = _cachedVariableValueService.GetCachedVariableValue(variableReference, 0, null);
            if (!valueReturn.Ok) {
                return 0;
            }
            return valueReturn.Value.DataType;
        }

        /// <summary>
        /// Expects exactly three colon-separated shorts: "3:12:7" gives module 3, table 12, row 7.
        /// Both "3:12" and "3:x:7" return null.
        /// </summary>
        private IReference ParseMtrReference(string address) {
            var parts = address.Split(':');
            if (parts.Length != 3) {
                return null;
            }

            short module, table, row;
            if (!short.TryParse(parts[0], out module) || !short.TryParse(parts[1], out table) || !short.TryParse(parts[2], out row)) {
                return null;
            }
            return _referenceFactory.CreateHmiMtrReference(module, table, row);
        }

        /// <summary>
        /// Text form used on write: MTR references as module, table and row joined by a decoded
        /// separator, ID references as the number, and everything else by name.
        /// </summary>
        private string FormatReference(IReference reference) {
            if (reference.ReferenceType == typeof(IMtrReference)) {
                return reference.Module.ToString() + EncodedStrings.DecodeString(9413) + reference.Table.ToString() + EncodedStrings.DecodeString(9413) + reference.Row.ToString();
            }
            if (reference.ReferenceType == typeof(IIdReference)) {
                return reference.Id.ToString();
            }
            return reference.Name;
        }

        /// <summary>
        /// Adds two combined-range operators on top of the base mapping, using the same decoded
        /// strings FormatOperator writes, so both directions round-trip. Null or other text falls
        /// through to the base.
        /// </summary>
        protected override OperatorType ParseOperator(string text) {
            if (text != null) {
                if (text == EncodedStrings.DecodeString(68653)) {
                    return OperatorType.LessThanOneAndGreaterThanTwo;
                }
                if (text == EncodedStrings.DecodeString(68660)) {
                    return OperatorType.GreaterThanOneOrLessThanTwo;
                }
            }
            return base.ParseOperator(text);
        }

        protected override string FormatOperator(OperatorType operatorType) {
            switch (operatorType) {
                case OperatorType.LessThanOneAndGreaterThanTwo:
                    return EncodedStrings.DecodeString(68653);
                case OperatorType.GreaterThanOneOrLessThanTwo:
                    return EncodedStrings.DecodeString(68660);
                default:
                    return base.FormatOperator(operatorType);
            }
        }

        /// <summary>
        /// Extends the base config rows with five name/value rows: the operator taken from the
        /// current trigger, then position, mode, overwrite and memory type from Config. When the
        /// base read fails, nothing is appended and false is returned.
        /// </summary>
        protected override bool TryReadConfig(out IEnumerable<string> header, out IList<IList<string>> rows) {
            if (TryReadDefaultConfig(out header, out rows)) {
                rows.Add(new List<string> { EncodedStrings.DecodeString(68571), FormatOperator(GetTriggerOperator()) });
                rows.Add(new List<string> { EncodedStrings.DecodeString(41785), Config.TriggerPosition.ToString() });
                rows.Add(new List<string> { EncodedStrings.DecodeString(41816), FormatTriggerMode(Config.Mode) });
                rows.Add(new List<string> { EncodedStrings.DecodeString(41825), FormatOverWrite(Config.OverWrite) });
                rows.Add(new List<string> { EncodedStrings.DecodeString(41844), FormatMemoryType(Config.Disk) });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks only at the first logical operation and returns the first relational operator that
        /// is neither Off nor Unkown. If none qualifies, the last one seen is returned; for
        /// operations [Off, Off] the result is Off.
        /// </summary>
        private OperatorType GetTriggerOperator() {
            if (Trigger == null || Trigger.LogicalOperations.Count < 1 || Trigger.LogicalOperations[0].RelationalOperations.Count < 1) {
                return OperatorType.Unkown;
            }

            var operatorType = OperatorType.Unkown;
            foreach (var relationalOperation in Trigger.LogicalOperations[0].RelationalOperations) {
                operatorType = relationalOperation.RelationOperation;
                if (operatorType != OperatorType.Off && operatorType != OperatorType.Unkown) {
                    break;
                }
            }
            return operatorType;
        }

        /// <summary>
        /// The header is the signal header plus the comment column. The rows are the trigger's own
        /// reference row first, with a data type of 0 written as empty, then one Constant row per
        /// operand. The fault row is deferred to the end. With a null trigger the result is a
        /// header with no rows, and it always returns true.
        /// </summary>
        protected override bool TryReadTrigger(out IEnumerable<string> header, out IEnumerable<IList<string>> rows) {
            var columns = GetSignalsHeader();
            columns.Add(CommentColumn);
            IList<IList<string>> triggerRows = new List<IList<string>>();
            IList<string> faultRow = null;

            if (Trigger != null) {
                if (Trigger.Reference != null) {
                    triggerRows.Add(new List<string> { FormatReference(Trigger.Reference), Convert.ToUInt32(Trigger.Category).ToString(), Trigger.DataType > 0 ? Trigger.DataType.ToString() : "", Trigger.Comment });
                }

                foreach (var relationalOperation in Trigger.LogicalOperations[0].RelationalOperations) {
                    // Bitmask operations have no row layout here, so writing one throws.
                    if (relationalOperation.BitmaskOperation) {
                        throw new NotImplementedException(EncodedStrings.DecodeString(68667));
                    }

                    // An Off operation flagged for faults is written as a FaultID row whose name
                    // is the constant; only the last such operation is kept. Constant rows are
                    // only written when the trigger has a reference.
                    if (relationalOperation.RelationOperation == OperatorType.Off && relationalOperation.OnFaultOperation) {
                        faultRow = new List<string> { relationalOperation.UnformattedConstant, Convert.ToUInt32(SignalCategoryType.FaultID).ToString(), "", "" };
                    } else if (Trigger.Reference != null) {
                        triggerRows.Add(new List<string> { relationalOperation.UnformattedConstant, Convert.ToUInt32(SignalCategoryType.Constant).ToString(), "", EncodedStrings.DecodeString(68714) });
                    }
                }

                if (faultRow != null) {
                    triggerRows.Add(faultRow);
                }
            }

            header = columns;
            rows = triggerRows;
            return true;
        }

        /// <summary>
        /// Prefers the formatted reference so MTR and ID signals are written in the text form
        /// ParseMtrReference and short.Parse read back.
        /// </summary>
        protected override string GetSignalName(IDataloggerSignal signal) {
            if (signal.Reference == null) {
                return signal.Name;
            }
            return FormatReference(signal.Reference);
        }

        /// <summary>
        /// Depends on the config already holding an operator type; if OperatorType is null, .Value
        /// throws InvalidOperationException.
        /// </summary>
        protected override IDataloggerTrigger ParseTrigger(IDataTable dataTable) {
            return BuildTrigger(dataTable, Config.OperatorType.Value);
        }

        /// <summary>
        /// Rows without a category column or with a non-numeric category are skipped. Constants
        /// keep table order. For the bitmask, the fault ID and the signal, the last matching row
        /// wins.
        /// </summary>
        private IDataloggerTrigger BuildTrigger(IDataTable dataTable, OperatorType operatorType) {
            IDataloggerTrigger trigger = null;
            IDataloggerSignal signal = null;
            IList<string> constants = new List<string>();
            string bitMask = string.Empty;
            int? faultId = null;

            foreach (var row in dataTable.Rows) {
                var categoryType = SignalCategoryType.NotUsed;
                if (row.Contains(CategoryColumn))
                    if (uint.TryParse(row[CategoryColumn].ToString(), out uint categoryInt)) {
                        categoryType = (SignalCategoryType) categoryInt;

                        switch (categoryType) {
                            case SignalCategoryType.Constant:
                                // Only the first two constants are used, as the operation's two
                                // operands; further ones are ignored.
                                constants.Add(row[NameColumn].ToString());
                                break;
                            case SignalCategoryType.BitMask:
                                bitMask = row[NameColumn].ToString();
                                break;
                            case SignalCategoryType.FaultCode:
                                var faultCode = int.Parse(row[NameColumn].ToString());
                                break;
                            case SignalCategoryType.FaultID:
                                faultId = int.Parse(row[NameColumn].ToString());
                                break;
                            default:
                                signal = CreateSignalFromRow(row, categoryType);
                                break;
                        }
                    }
            }

            // A signal row yields a trigger on that signal. Without one, a fault ID alone yields a
            // trigger on an empty FaultID signal with the Off operator. Otherwise the result is
            // null. For example, a signal row plus Constant rows "10" and "20" creates an
            // operation with "10" and "20" as operands.
            if (signal != null) {
                var operation = _logicalOperationFactory.CreateOperation(signal, constants.Count < 1 ? null : constants[0], constants.Count < 2 ? null : constants[1], false, operatorType, bitMask, faultId.HasValue, faultId.GetValueOrDefault());
                trigger = new TriggerSignal2(signal, operation);
            } else if (faultId.HasValue) {
                var faultSignal = new SignalDefinition("", (IReference) null, SignalCategoryType.FaultID, "");
                var operation = _logicalOperationFactory.CreateOperation(faultSignal, string.Empty, null, false, OperatorType.Off, null, faultId.HasValue, faultId.GetValueOrDefault());
                trigger = new TriggerSignal2(faultSignal, operation);
            }
            return trigger;
        }

        /// <summary>
        /// The data type comes from the address column; a missing or non-numeric value leaves it at
        /// 0, so CreateSignal resolves it from the cached variable value.
        /// </summary>
        private IDataloggerSignal CreateSignalFromRow(IDataTableRow row, SignalCategoryType categoryType) {
            uint dataType;
            var name = row[NameColumn].ToString();
            var address = row[AddressColumn];
            uint.TryParse(address == null ? null : address.ToString(), out dataType);
            return CreateSignal(dataType, name, categoryType, row[CommentColumn]?.ToString());
        }
    }
}
