/*
 * Converts datalogger settings between a table-based file and in-memory Config, Signals and
 * Trigger objects, leaving the format details of each table to subclasses through abstract and
 * virtual hooks. Loading wraps the stream in a TableFile, keeps its raw bytes in InNativeFormat,
 * and parses the config, signals and trigger tables in that order. Saving does the reverse: it
 * builds a signals table, a trigger table and a config table from the current properties and
 * serializes them through a TableFile into a new MemoryStream. The enum and string helpers at the
 * end map between stored text values and enums, and the Parse and Format helpers are meant as
 * pairs so that a saved file can be read back.
 */
namespace App
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Datalogger;
    using GARDEZO.Core.Datalogger.Trigger;
    using GARDEZO.Core.Platform.Data.DataTable;

    /// <summary>
    /// Subclasses supply the reading and writing of config and trigger tables, the naming of
    /// signals and the construction of signal objects; this class owns the table layout and the
    /// load and save sequence.
    /// </summary>
    public abstract class DataloggerSettingsBase : IDataloggerSettings
    {
        protected readonly bool isEnabled;
        protected readonly ILogger Logger;

        /// <summary>
        /// These keys are constants because ParseTriggerSettings uses them as switch case labels,
        /// and TryReadDefaultConfig writes SampleRateKey back under the same name.
        /// </summary>
        protected const string SampleRateKey = "SampleRate";
        protected const string TriggerPositionKey = "TriggerPosition";
        protected const string ModeKey = "Mode";
        protected const string OverWriteKey = "OverWrite";
        protected const string DiskKey = "Disk";

        private readonly Nullable<DataloggerType> type;

        /// <summary>
        /// Implementations return false to leave the config table out: CreateConfigTable then
        /// yields null instead of a table.
        /// </summary>
        protected abstract bool TryReadConfig(out IEnumerable<string> configKeys, out IList<IList<string>> configValues);

        protected abstract string GetSignalName(IDataloggerSignal signal);

        /// <summary>
        /// Same contract as TryReadConfig, but for the trigger table; returning false makes
        /// CreateTriggerTable yield null.
        /// </summary>
        protected abstract bool TryReadTrigger(out IEnumerable<string> triggerKeys, out IEnumerable<IList<string>> triggerValues);

        protected abstract IDataloggerTrigger ParseTrigger(IDataTable dataTable);

        protected abstract IDataloggerConfig ParseConfig(IDataTable dataTable);

        protected abstract IDataloggerSignal CreateSignal(uint address, string name, SignalCategoryType category, string comment);

        protected DataloggerSettingsBase(bool debug, ILogger log)
        {
            this.isEnabled = debug;
            this.Logger = log;
        }

        /// <summary>
        /// These two column names head the key and value columns of the parameter tables, and both
        /// writing (TryReadDefaultConfig) and reading (ParseTriggerSettings) use them. They are
        /// static and writable, so a change affects every instance.
        /// </summary>
        protected static string ParameterNameColumn = "Tracecontrol";
        protected static string ParameterValueColumn = "Datalogger";

        /// <summary>
        /// Signal table column headers; the same names are used to write rows in TryReadSignals and
        /// to look up cells in ParseSignal.
        /// </summary>
        protected static readonly string AddressColumn = "ID";
        protected static readonly string CategoryColumn = "Category";
        protected static readonly string NameColumn = "DataType";
        protected static readonly string CommentColumn = "Comment";

        /// <summary>
        /// Overriding a table name changes it for both directions, because TryLoad looks tables up
        /// by these names and the Create*Table methods write them.
        /// </summary>
        protected virtual string SignalsTableName { get { return "DataloggerSettings/Signals"; } }
        protected virtual string TriggerTableName { get { return "DataloggerSettings/Trigger"; } }
        protected virtual string ConfigTableName { get { return "DataloggerSettings/Mode"; } }

        /// <summary>
        /// Assigns the other object's instances rather than cloning them, so both settings objects
        /// share the same signal list afterwards. InNativeFormat is not copied.
        /// </summary>
        public void CopySettings(IDataloggerSettings settings)
        {
            this.Config = settings.Config;
            this.Signals = settings.Signals;
            this.Trigger = settings.Trigger;
        }

        /// <summary>
        /// Discards the success flag from TryLoad; callers that need to know whether parsing worked
        /// should call TryLoad directly.
        /// </summary>
        public void LoadFromStream(Stream stream)
        {
            this.TryLoad(stream);
        }

        public Nullable<DataloggerType> Type
        {
            get { return this.type; }
        }

        public IList<IDataloggerSignal> Signals
        {
            get; set;
        }

        public IDataloggerTrigger Trigger
        {
            get; set;
        }

        public IDataloggerConfig Config
        {
            get; private set;
        }

        /// <summary>
        /// Holds the binary form of the last file loaded by TryLoad; it is set before parsing
        /// starts, so it stays updated even when a later parse step fails.
        /// </summary>
        public byte[] InNativeFormat
        {
            get; private set;
        }

        /// <summary>
        /// Config and Signals must be set before this is called: TryReadSignals enumerates Signals,
        /// and the default config reader reads Config.SampleRate.
        /// </summary>
        public Stream ToStream()
        {
            var binaryfile = new TableFile(this.ToDataTables());
            return new MemoryStream(binaryfile.AsBinary);
        }

        /// <summary>
        /// The tables are collected in the order signals, trigger, config. An entry is null when
        /// the matching TryRead* hook returned false.
        /// </summary>
        private IEnumerable<IDataTable> ToDataTables()
        {
            var dataTables = new List<IDataTable>();
            dataTables.Add(this.CreateSignalsTable());
            dataTables.Add(this.CreateTriggerTable());
            dataTables.Add(this.CreateConfigTable());
            return dataTables;
        }

        protected IDataTable CreateConfigTable()
        {
            IEnumerable<string> configKeys;
            IList<IList<string>> configValues;
            if (this.TryReadConfig(out configKeys, out configValues))
            {
                return this.CreateTable(this.ConfigTableName, configKeys, configValues);
            }
            return null;
        }

        private IDataTable CreateTable(string name, IEnumerable<string> keys, IEnumerable<IList<string>> values)
        {
            // Column headers come from keys in the order given; each row is added as-is, so each
            // row must list its cells in that same order.
            TextTable table = new TextTable(keys, name, 0);
            foreach (IList<string> row in values)
            {
                table.AddRow(row);
            }
            return table;
        }

        /// <summary>
        /// Builds a four-column header and one row per signal, adding the cells of each row in the
        /// same order as the header keys. The category enum is written as its unsigned number, for
        /// example category value 2 becomes "2". A null comment becomes an empty string, so every
        /// row has four cells.
        /// </summary>
        protected virtual bool TryReadSignals(out IEnumerable<string> signalsKeys, out IEnumerable<IList<string>> signalValues)
        {
            IList<string> _signalsKeys = new List<string>();
            IList<IList<string>> _signalsValues = new List<IList<string>>();

            _signalsKeys.Add(NameColumn);
            _signalsKeys.Add(CategoryColumn);
            _signalsKeys.Add(AddressColumn);
            _signalsKeys.Add(CommentColumn);

            signalsKeys = _signalsKeys;
            foreach (IDataloggerSignal signal in this.Signals)
            {
                IList<string> row = new List<string>();
                row.Add(this.GetSignalName(signal));
                row.Add(Convert.ToUInt32(signal.Category).ToString());
                row.Add(signal.DataType.ToString());
                row.Add(signal.Comment ?? string.Empty);
                _signalsValues.Add(row);
            }
            signalValues = _signalsValues;
            return true;
        }

        protected IDataTable CreateSignalsTable()
        {
            IEnumerable<string> signalsKeys;
            IEnumerable<IList<string>> signalValues;
            if (this.TryReadSignals(out signalsKeys, out signalValues))
            {
                return this.CreateTable(this.SignalsTableName, signalsKeys, signalValues);
            }
            return null;
        }

        protected IDataTable CreateTriggerTable()
        {
            IEnumerable<string> triggerKeys;
            IEnumerable<IList<string>> triggerValues;
            if (this.TryReadTrigger(out triggerKeys, out triggerValues))
            {
                return this.CreateTable(this.TriggerTableName, triggerKeys, triggerValues);
            }
            return null;
        }

        /// <summary>
        /// Subclasses can use this as their TryReadConfig implementation. It produces a two-column
        /// parameter table holding a single SampleRate row; the trigger position, mode, overwrite
        /// and memory settings are not written here.
        /// </summary>
        protected bool TryReadDefaultConfig(out IEnumerable<string> signalsKeys, out IList<IList<string>> signalValues)
        {
            IList<string> _signalsKeys = new List<string>();
            IList<IList<string>> _signalsValues = new List<IList<string>>();

            _signalsKeys.Add(ParameterNameColumn);
            _signalsKeys.Add(ParameterValueColumn);

            _signalsValues.Add(new List<string> { SampleRateKey, Config.SampleRate.ToString() });

            signalsKeys = _signalsKeys;
            signalValues = _signalsValues;
            return true;
        }

        /// <summary>
        /// Returns only three column names; the comment column that TryReadSignals also writes is
        /// not included.
        /// </summary>
        protected IList<string> GetSignalsHeader()
        {
            var list = new List<string>(new string[] { NameColumn, CategoryColumn, AddressColumn });
            return list;
        }

        /// <summary>
        /// Reads the logger settings from the specified stream and disposes the stream.
        /// </summary>
        /// <param name="stream">The stream holding the settings file.</param>
        public bool TryLoad(Stream stream)
        {
            // Stays false unless every parse step completes, so a false result means the
            // properties may be partly updated.
            bool loaded = false;
            try
            {
                // If the config table parses but the signals table throws, Config has already been
                // replaced while Signals and Trigger keep their old values; the exception is only
                // logged.
                TableFile file = new TableFile(stream);
                this.InNativeFormat = file.AsBinary;

                Config = ParseConfig(file[ConfigTableName]);
                Signals = ParseSignals(file[SignalsTableName]);
                Trigger = ParseTrigger(file[TriggerTableName]);
                loaded = true;
            }
            catch (Exception e)
            {
                Logger.ErrorWithFormat("File is not in the required format: {0}", e.ToString());
            }
            finally
            {
                // The stream is disposed on both success and failure, so callers must not use it
                // after this call.
                stream.Dispose();
            }
            return loaded;
        }

        /// <summary>
        /// Creates the signals from the rows of the specified data table.
        /// </summary>
        protected virtual IList<IDataloggerSignal> ParseSignals(IDataTable dataTable)
        {
            // Produces one signal per data row, in table order; an empty table gives an empty
            // list, not null.
            IList<IDataloggerSignal> signals = new List<IDataloggerSignal>();
            using (var dataTableRows = dataTable.Rows.GetEnumerator())
            {
                while (dataTableRows.MoveNext())
                {
                    var row = dataTableRows.Current;
                    signals.Add(this.ParseSignal(row));
                }
            }
            return signals;
        }

        protected virtual IDataloggerSignal ParseSignal(IDataTableRow dataTableRow)
        {
            uint id = 0;
            string comment = null;

            // The comment stays null when the cell is null.
            if (dataTableRow[CommentColumn] != null) comment = dataTableRow[CommentColumn].ToString();

            // The address column is optional: if it is missing, null or not a valid unsigned
            // integer, the signal keeps address 0. For example, "abc" or "-5" both give 0.
            if (dataTableRow.Contains(AddressColumn))
            {
                if (dataTableRow[AddressColumn] != null)
                {
                    bool parsed = uint.TryParse(dataTableRow[AddressColumn].ToString(), out id);
                }
            }

            // Unlike the address, the name and category cells are required. The category cell is
            // converted to an unsigned number and cast to the enum, so "3" becomes category value
            // 3.
            return this.CreateSignal(id, dataTableRow[NameColumn].ToString(), (SignalCategoryType)Convert.ToUInt32(dataTableRow[CategoryColumn]), comment);
        }

        /// <summary>
        /// Walks the parameter rows and picks values by the name in the key column. Rows with
        /// unknown names are ignored, and if a name appears more than once, the last row wins.
        /// Settings that have no row keep their defaults: 0 for the numbers, and Unknown or Unkown
        /// for the enums.
        /// </summary>
        protected DataloggerConfig ParseTriggerSettings(IDataTable dataTable)
        {
            ushort sampleCount = 0;
            byte triggerChannel = 0;
            TriggerMode mode = TriggerMode.Unknown;
            OverWriteType overWrite = OverWriteType.Unkown;
            MemoryType memory = MemoryType.Unkown;

            using (var dataTableRows = dataTable.Rows.GetEnumerator())
            {
                while (dataTableRows.MoveNext())
                {
                    IDataTableRow row = dataTableRows.Current;
                    switch (row[ParameterNameColumn].ToString())
                    {
                        case SampleRateKey:
                            {
                                // Convert.ToUInt16 throws for values outside 0 to 65535, for
                                // example 70000; that exception propagates to TryLoad.
                                sampleCount = Convert.ToUInt16(row[ParameterValueColumn]);
                            } break;
                        case TriggerPositionKey:
                            {
                                // The TriggerPosition value is stored as a byte, so values above
                                // 255 throw an overflow exception.
                                triggerChannel = Convert.ToByte(row[ParameterValueColumn]);
                            } break;
                        case ModeKey:
                            {
                                mode = ParseTriggerMode(row[ParameterValueColumn].ToString());
                            } break;
                        case OverWriteKey:
                            {
                                overWrite = ParseOverWrite(row[ParameterValueColumn].ToString());
                            } break;
                        case DiskKey:
                            {
                                memory = ParseMemoryType(row[ParameterValueColumn].ToString());
                            } break;
                    }
                }
            }
            return new DataloggerConfig(sampleCount, triggerChannel, mode, overWrite, memory);
        }


#pragma warning disable 108

        /// <summary>
        /// Instantiates a concrete <see cref="MemoryType"/> from the specified <see cref="string"/> value.
        /// The specified value is not case sensitive.
        /// </summary>
        /// <param name="value">The string to convert to a concrete <see cref="MemoryType"/></param>
        /// <exception cref="ArgumentException">If concrete object cannot be instantiated from the string</exception>
        protected virtual MemoryType ParseMemoryType(string value)
        {
            // ToLower makes the match ignore case, so "Disk", "DISK" and "disk" all map to Flash.
            // Any other text, including an empty string, throws; a null value throws
            // NullReferenceException here rather than ArgumentException.
            switch (value.ToLower())
            {
                case "disk":
                {
                    return MemoryType.Flash;
                }
                case "ram":
                {
                    return MemoryType.RAM;
                }
                default:
                {
                    throw new ArgumentException("Unknown string value: " + value);
                }
            }
        }

        /// <summary>
        /// Instantiates a <see cref="string"/> from the specified <see cref="MemoryType"/> value.
        /// </summary>
        /// <param name="memoryType">The concrete <see cref="MemoryType"/> from which to create a <see cref="string"/></param>
        /// <exception cref="ArgumentException">If no string exists for the param <see cref="MemoryType"/></exception>
        protected virtual string FormatMemoryType(MemoryType memoryType)
        {
            // The inverse of ParseMemoryType: "Disk" and "RAM" both parse back to the same value
            // because parsing ignores case. Any other enum value, such as Unkown, throws.
            switch (memoryType)
            {
                case MemoryType.RAM: { return "RAM"; }
                case MemoryType.Flash: { return "Disk"; }
                default: { throw new ArgumentException("Unknown string value: " + memoryType.ToString()); }
            }
        }




        /// <summary>
        /// Instantiates a concrete <see cref="OperatorType"/> from the specified <see cref="string"/> value.
        /// </summary>
        /// <param name="value">The string to convert to a concrete <see cref="OperatorType"/></param>
        /// <exception cref="ArgumentException">If concrete object cannot be instantiated from the string</exception>
        protected virtual OperatorType ParseOperator(string value)
        {
            // Matching is exact and uses single symbol characters, so for example ">=" is not
            // accepted in place of "≥".
            if (value != null)
            {
                switch (value)
                {
                    case "≥": { return OperatorType.GreaterOrEqual; }
                    case ">": { return OperatorType.GreaterThan; }
                    case "≤": { return OperatorType.LessOrEqual; }
                    case "<": { return OperatorType.LessThan; }
                    case "=": { return OperatorType.Equal; }
                    case "≠": { return OperatorType.Different; }
                    case "↑": { return OperatorType.Rising; }
                    case "↓": { return OperatorType.Falling; }
                    default:
                    {
                        throw new ArgumentException("Unknown string value: " + value);
                    }
                }
            }
            throw new ArgumentException("Unknown string value: " + value);
        }

        /// <summary>
        /// Instantiates a <see cref="string"/> from the specified <see cref="OperatorType"/> value.
        /// </summary>
        /// <param name="operatorType">The <see cref="OperatorType"/> to convert to a concrete <see cref="string"/></param>
        /// <exception cref="ArgumentException">If concrete object cannot be instantiated from the <see cref="OperatorType"/></exception>
        protected virtual string FormatOperator(OperatorType operatorType)
        {
            // Equal and Off are both written as "=", so a stored Off reads back as Equal through
            // ParseOperator.
            switch (operatorType)
            {
                case OperatorType.GreaterOrEqual: { return "≥"; }
                case OperatorType.GreaterThan: { return ">"; }
                case OperatorType.LessOrEqual: { return "≤"; }
                case OperatorType.LessThan: { return "<"; }
                case OperatorType.Equal:
                case OperatorType.Off: { return "="; }
                case OperatorType.Different: { return "≠"; }
                case OperatorType.Rising: { return "↑"; }
                case OperatorType.Falling: { return "↓"; }
                default:
                {
                    throw new ArgumentException("Unknown string value: " + operatorType.ToString());
                }
            }
        }
#pragma warning restore 108

        /// <summary>
        /// Instantiates a <see cref="OverWriteType"/> from the specified <see cref="string"/> value.
        /// </summary>
        /// <param name="value">The string to convert to a concrete <see cref="OverWriteType"/></param>
        /// <exception cref="ArgumentException">If concrete object cannot be instantiated from the string</exception>
        protected static OverWriteType ParseOverWrite(string value)
        {
            // Matching is case-sensitive, unlike ParseMemoryType: "ja" throws, while "Ja" gives
            // Yes.
            if (value != null)
            {
                switch (value)
                {
                    case "Ja": { return OverWriteType.Yes; }
                    case "Nein": { return OverWriteType.No; }
                    default:
                    {
                        throw new ArgumentException("Unknown string value: " + value);
                    }
                }
            }
            throw new ArgumentException("Unknown string value: " + value);
        }

        /// <summary>
        /// Instantiates a <see cref="string"/> from the specified <see cref="OverWriteType"/> value.
        /// </summary>
        /// <param name="overWriteType">The <see cref="OverWriteType"/> to convert to a concrete <see cref="string"/></param>
        /// <exception cref="ArgumentException">If concrete object cannot be instantiated from the <see cref="OverWriteType"/></exception>
        protected static string FormatOverWrite(OverWriteType overWriteType)
        {
            // Only Yes and No can be written; the Unkown default that ParseTriggerSettings uses
            // for a missing row throws here.
            switch (overWriteType)
            {
                case OverWriteType.Yes: { return "Ja"; }
                case OverWriteType.No: { return "Nein"; }
                default: { throw new ArgumentException("Unknown string value: " + overWriteType.ToString()); }
            }
        }

        /// <summary>
        /// Instantiates a concrete <see cref="TriggerMode"/> from the specified <see cref="string"/> value.
        /// </summary>
        /// <param name="value">The string to convert to a concrete <see cref="TriggerMode"/></param>
        /// <exception cref="ArgumentException">If concrete object cannot be instantiated from the string</exception>
        protected static TriggerMode ParseTriggerMode(string value)
        {
            // Accepts exactly the two strings that FormatTriggerMode writes; case and spelling
            // must match.
            if (value != null)
            {
                switch (value)
                {
                    case "Einzel-Schuss": { return TriggerMode.Single; }
                    case "Automatisch": { return TriggerMode.Auto; }
                    default:
                    {
                        throw new ArgumentException("Unknown string value: " + value);
                    }
                }
            }
            throw new ArgumentException("Unknown string value: " + value);
        }

        /// <summary>
        /// Instantiates a <see cref="string"/> from the specified <see cref="TriggerMode"/> value.
        /// </summary>
        /// <param name="triggerMode">The <see cref="TriggerMode"/> to convert to a concrete <see cref="string"/></param>
        /// <exception cref="ArgumentException">If concrete object cannot be instantiated from the <see cref="TriggerMode"/></exception>
        protected static string FormatTriggerMode(TriggerMode triggerMode)
        {
            // Unknown, which ParseTriggerSettings keeps when the Mode row is missing, has no
            // string form and throws.
            switch (triggerMode)
            {
                case TriggerMode.Single: { return "Einzel-Schuss"; }
                case TriggerMode.Auto: { return "Automatisch"; }
                default: { throw new ArgumentException("Unknown string value: " + triggerMode.ToString()); }
            }
        }
    }
}
