/*
 * Builds in-memory tables by reading a connected device over a synchronous message protocol and
 * its record-based virtual file system. GetDataTable picks a table by name, and several of its
 * branches call it again for tables they depend on. The value table is read first so that record
 * references in definitions can be turned into values, the vector table feeds the value table,
 * conversions feed the tree's group rows, and file names set the columns of the named-record
 * tables. The value, variable-definition and file-name tables are cached in fields. The
 * variable-definition table only receives rows while the navigation tree is being built.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Parameter;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Platform.Data;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;
using static App.EncodedStrings;
using RowValues = GARDEZO.Core.Platform.Data.Collection.ICollection<object>;

namespace App
{
    /// <summary>
    /// One instance keeps its cached tables between GetDataTable calls, so later requests reuse the
    /// value and variable-definition tables already built instead of reading them again.
    /// </summary>
    public class DeviceDbConnection : IDbConnection, IDisposable
    {
        private readonly ILogger                     m_logger;
        private readonly IParameterTransferObject    m_param_trans_obj;
        private readonly IParameterDefinitionObject  m_param_def_object;
        private readonly IVariableDefinitionObject   m_variable_definition_object;
        private readonly ISyncDeviceProtocol         m_device_protocol;
        private readonly INavigationDefinitionObject m_nav_definition_object;
        private readonly IReferenceDefinitionObject  m_reference_definition_object;
        private readonly IInitObject                 m_init_object;
        private readonly IVfsObject                  m_vfs_object;
        private readonly IVariableObject             m_variable_object;
        private readonly IApplicationNameObject      m_app_name_object;
        private readonly IDeviceInfoService          m_device_info_service;

        /// <summary>
        /// Loaded on first need by the parameter and tree branches, then reused.
        /// getValueFromRecordIndex scans it row by row and has nothing to scan until it is set.
        /// </summary>
        private IDataTable      m_value_table;
        /// <summary>
        /// The variable-definition branch creates this table empty and then returns the same
        /// instance on every later call. The tree branch appends one definition row per navigation
        /// variable to it, through a ref to this field.
        /// </summary>
        private SimpleDataTable m_variable_def_table;
        /// <summary>
        /// Filled by the two named-record branches before they read records.
        /// </summary>
        private SimpleDataTable m_file_name_table;

        /// <summary>
        /// Byte-order flag passed to every EndianBitConverter.ReadUInt16 call here: navigation
        /// answers, vector records and named-record headers.
        /// </summary>
        private readonly bool m_asyc_connect_invovled;

        /// <summary>
        /// Type codes written into the type column of the fixed tree rows, the conversion group
        /// rows, the vector row and special navigation groups. Some reuse a decoded string that
        /// elsewhere serves as a column name or a class value.
        /// </summary>
        private string m_app_row_type = DecodeString(48273);
        private string m_second_row_type = DecodeString(47744);
        private string m_third_row_type = DecodeString(47986);
        private string m_first_row_type = DecodeString(48282);
        private string m_fifth_row_type = DecodeString(48295);
        private string m_conversion_row_type = DecodeString(47268);
        private string m_vector_row_type = DecodeString(48324);
        private string m_special_row_type = DecodeString(45574);
        /// <summary>
        /// Upper bound on bytes taken from a file-name record. AddFileNameRows cuts a name at this
        /// length even when no terminating zero byte comes first.
        /// </summary>
        private readonly int m_max_name_length = 13;

        /// <summary>
        /// Only stores the dependencies. No device traffic happens until GetDataTable is called.
        /// </summary>
        public DeviceDbConnection(
            IParameterTransferObject param_trans_obj,
            IParameterDefinitionObject param_def_object,
            INavigationDefinitionObject nav_definition_object,
            IVariableDefinitionObject variable_definition_object,
            IReferenceDefinitionObject reference_definition_object,
            IVfsObject vfs_object,
            IInitObject init_object,
            IVariableObject variable_object,
            IApplicationNameObject app_name_object,
            IDeviceInfoService device_info_service,
            ISyncDeviceProtocol device_protocol,
            ILogger logger,
            bool async_connect_invovled = false
            )
        {
            m_param_trans_obj = param_trans_obj;
            m_param_def_object = param_def_object;
            m_nav_definition_object = nav_definition_object;
            m_variable_definition_object = variable_definition_object;
            m_reference_definition_object = reference_definition_object;
            m_vfs_object = vfs_object;
            m_init_object = init_object;
            m_variable_object = variable_object;
            m_app_name_object = app_name_object;
            m_device_info_service = device_info_service;
            m_device_protocol = device_protocol;
            m_logger = logger;
            m_asyc_connect_invovled = async_connect_invovled;
        }

        /// <summary>
        /// Shared encoding that turns the zero-terminated byte runs of named records and file names
        /// into strings.
        /// </summary>
        private static readonly Encoding m_ansi_encoder = Encoding.GetEncoding(DecodeString(48341));

        /// <summary>
        /// Holds no resources of its own, and the injected objects are left untouched here.
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// The drive answers table reads only; it has no query engine.
        /// </summary>
        public IDataTable RunQuery(string query)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a new table on each call, reading the device again. The one exception is the
        /// variable-definition table, which comes back as the cached instance. A name that matches
        /// no branch returns null. Tables used by other branches, such as conversions, vectors and
        /// file names, cost a fresh round of reads each time they are built.
        /// </summary>
        public IDataTable GetDataTable(string tableName, string orderBy = null)
        {
            SimpleDataTable rlt_table = new SimpleDataTable(null);

            // Source marker and text index of the previous navigation group row. The level-0 check
            // for older system software reads them. Both start empty, so the first group row can
            // never match.
            var paraMeasureCharacteristics = "";
            var paraMeasureValUnit = "";
            // Running counter passed by ref into the helpers. In the tree branch it is also the id
            // given to each numbered row.
            int varMeasureCount = 0;

            byte dev_addr;
            byte dev_type;
            short appl_status;

            // Parameter table: one row per parameter definition reported by the transfer object,
            // in the order of that list.
            if (tableName == DecodeString(45364))
            {
                // Rows resolve record references through getValueFromRecordIndex, which needs the
                // value table, so that table must be loaded before any row is built.
                if (m_value_table == null)
                {
                    m_value_table = GetDataTable(DecodeString(45385), null);
                }

                AddColumns(rlt_table, 45659, 47030, 47053, 47064, 45608, 45587, 47085, 47092, 47115, 47122,
                    47145, 47158, 47187, 47212, 47239, 47268, 47295, 47304, 47323, 47358, 47367, 47392,
                    47413, 47450, 47467, 47482, 47517, 47536);

                List<IParameterDefinition> parameter_defintions = m_param_trans_obj.GetParameterDefinitions();

                for (var index = 0; index < parameter_defintions.Count; index++)
                {
                    var param_definition = parameter_defintions[index];

                    // Each row starts with the parameter's current value, found by its value
                    // record index, plus the reference marker and the definition id.
                    var row = new PlainRow(rlt_table)
                    {
                        [DecodeString(45659)] = getValueFromRecordIndex((short)param_definition.ParameterValueIndex),
                        [DecodeString(47030)] = DecodeString(46512),
                        [DecodeString(47053)] = param_definition.Id
                    };

                    // Classes outside 1 to 5 leave the class column unset.
                    switch (param_definition.Class)
                    {
                        case 1:
                            row[DecodeString(47064)] = DecodeString(47571);
                            break;

                        case 2:
                            row[DecodeString(47064)] = DecodeString(45574);
                            break;

                        case 3:
                            row[DecodeString(47064)] = DecodeString(47594);
                            break;

                        case 4:
                            row[DecodeString(47064)] = DecodeString(41321);
                            break;

                        case 5:
                            row[DecodeString(47064)] = DecodeString(47605);
                            break;
                    }

                    // The top bit of a text index is a flag. Above 32767 the index is stored
                    // without that bit and the source column gets one marker; otherwise the index
                    // is kept and the other marker is used. For example, 32770 becomes 2 with the
                    // flagged marker.
                    if (param_definition.NameStringIndex > 32767)
                    {
                        row[DecodeString(45608)] = param_definition.NameStringIndex - 32768;
                        row[DecodeString(45587)] = DecodeString(44786);
                    }
                    else
                    {
                        row[DecodeString(45608)] = param_definition.NameStringIndex;
                        row[DecodeString(45587)] = DecodeString(47571);
                    }

                    // MinMaxType decides which bounds are literal numbers and which are record
                    // references resolved through the value table. Each resolved bound also gets
                    // the reference marker in its flag column. Type 0 keeps both bounds literal, 1
                    // resolves only the maximum, 2 resolves only the minimum, and any other value
                    // resolves both.
                    switch (param_definition.MinMaxType)
                    {
                        case 0:
                            row[DecodeString(47085)] = param_definition.Minimum;
                            row[DecodeString(47115)] = param_definition.Maximum;
                            break;

                        case 1:
                            row[DecodeString(47085)] = param_definition.Minimum;
                            row[DecodeString(47115)] = getValueFromRecordIndex((short)param_definition.Maximum);
                            row[DecodeString(47122)] = DecodeString(46512);
                            break;

                        case 2:
                            row[DecodeString(47085)] = getValueFromRecordIndex((short)param_definition.Minimum);
                            row[DecodeString(47092)] = DecodeString(46512);
                            row[DecodeString(47115)] = param_definition.Maximum;
                            break;

                        default:
                            row[DecodeString(47085)] = getValueFromRecordIndex((short)param_definition.Minimum);
                            row[DecodeString(47092)] = DecodeString(46512);
                            row[DecodeString(47115)] = getValueFromRecordIndex((short)param_definition.Maximum);
                            row[DecodeString(47122)] = DecodeString(46512);
                            break;
                    }

                    // Format type 0 stores the format literally. Any other format type treats
                    // Format as a record reference and marks it.
                    if (param_definition.FormatType == 0)
                    {
                        row[DecodeString(47145)] = param_definition.Format;
                    }
                    else
                    {
                        row[DecodeString(47145)] = getValueFromRecordIndex((short)param_definition.Format);
                        row[DecodeString(47158)] = DecodeString(46512);
                    }

                    // 65535 means no conversion. The display column records which case applies,
                    // and the conversion name itself is set further down.
                    if (param_definition.Conversion != 65535)
                    {
                        row[DecodeString(47187)] = DecodeString(41312);
                    }
                    else
                    {
                        row[DecodeString(47187)] = DecodeString(17577);
                    }

                    // A unit text index takes precedence. Only when it is 65535 does a unit
                    // conversion fill the conversion-for-unit columns, with its name and a value
                    // resolved from ConversionIndex. When both are 65535 the unit columns stay
                    // empty.
                    if (param_definition.UnitStringIndex != 65535)
                    {
                        if (param_definition.UnitStringIndex > 32767)
                        {
                            row[DecodeString(47212)] = param_definition.UnitStringIndex - 32768;
                            row[DecodeString(47239)] = DecodeString(44786);
                        }
                        else
                        {
                            row[DecodeString(47212)] = param_definition.UnitStringIndex;
                            row[DecodeString(47239)] = DecodeString(47571);
                        }
                    }
                    else if (param_definition.ConversionForUnit != 65535)
                    {
                        row[DecodeString(47482)] = DecodeString(47268) + param_definition.ConversionForUnit.ToString();
                        row[DecodeString(47517)] = getValueFromRecordIndex((short)param_definition.ConversionIndex);
                        row[DecodeString(47536)] = DecodeString(46512);
                    }

                    if (param_definition.Conversion != 65535)
                    {
                        // The name is the decoded prefix followed by the number, which matches the
                        // names AddConversionRows builds from record numbers. That match lets rows
                        // be related to the conversion table.
                        row[DecodeString(47268)] = DecodeString(47268) + param_definition.Conversion.ToString();
                    }

                    // Any task other than 65535 only sets a fixed marker. The task number itself
                    // is not stored.
                    if (param_definition.Task != 65535)
                    {
                        row[DecodeString(47295)] = DecodeString(47295);
                    }

                    row[DecodeString(47304)] = param_definition.Increment;
                    // A change lock is a record reference, so its current value is looked up and
                    // marked rather than the raw number stored.
                    if (param_definition.ChangeLock != 65535)
                    {
                        row[DecodeString(47358)] = getValueFromRecordIndex((short)param_definition.ChangeLock);
                        row[DecodeString(47367)] = DecodeString(46512);
                    }

                    rlt_table.AddRow(row);
                }
            }
            else if (tableName == DecodeString(45334))
            {
                // Looks for the system software entry to set go_on. Only the first such entry is
                // examined, and any mismatch in the date text leaves go_on false.
                var device_infos = m_device_info_service.GetAllInfos();

                var go_on = false;
                for (int i = 0; i < device_infos.Count; ++i)
                {
                    if (device_infos[i].Type == DeviceInfoType.NX_SystemSoftware)
                    {
                        var sys_version = device_infos[i].Value;
                        // The date is taken from between two decoded delimiters. If the end marker
                        // is not after the start marker, the scan stops with go_on still false.
                        var sys_date_startIndex = sys_version.IndexOf(DecodeString(47618), StringComparison.CurrentCulture);
                        var sys_date_endIndex = sys_version.IndexOf(DecodeString(20262), StringComparison.CurrentCulture);

                        if (sys_date_endIndex <= sys_date_startIndex)
                        {
                            break;
                        }

                        // The text between the delimiters must split on dots into exactly three
                        // parts, or the scan stops without setting go_on.
                        var sys_date_str_split = sys_version.Substring(sys_date_startIndex + 1,
                            sys_date_endIndex - sys_date_startIndex - 1).Split('.');

                        if (sys_date_str_split.Length != 3)
                        {
                            break; // invalid detected date
                        }

                        // The parts are read as day, month and year, so the third part is the year
                        // and the first is the day.
                        var sys_date = new DateTime(int.Parse(sys_date_str_split[2]),
                            int.Parse(sys_date_str_split[1])
                            , int.Parse(sys_date_str_split[0]), 0, 0, 0);

                        // Software dated before this fixed reference date sets go_on, which shifts
                        // the level-to-code mapping used for group rows below.
                        var ref_date = new DateTime(2002, 11, 12, 0, 0, 0);

                        if (DateTime.Compare(sys_date, ref_date) < 0)
                        {
                            go_on = true;
                        }

                        break;
                    }
                }

                // The tree needs the value table to resolve references, and the
                // variable-definition table to receive a definition row for each navigation
                // variable. Both are created once and then reused.
                if (m_value_table == null)
                {
                    m_value_table = GetDataTable(DecodeString(45385), null);
                }

                if (m_variable_def_table == null)
                {
                    m_variable_def_table = (SimpleDataTable)GetDataTable(DecodeString(45351), null);
                }

                AddColumns(rlt_table, 45278, 47621, 45552, 22877, 45659, 47030, 45587, 41312, 45608, 45666,
                    47644, 47661, 47676, 47392, 47413, 45634);

                // Root row. Its name is filled from the active application's info only when an
                // active application is reported.
                var app_row = CreateTreeRow(rlt_table, DecodeString(17247), DecodeString(679), m_app_row_type);
                if (m_init_object.GetActiveApplication(out dev_addr, out dev_type, out appl_status))
                {
                    IApplicationInfoStructure app_info = m_app_name_object.ReadApplicationInfo(dev_addr);
                    app_row[DecodeString(41312)] = app_info.Name;
                }
                rlt_table.AddRow(app_row);

                // Each fixed row uses the root id as its parent value except the third. The third
                // uses the first fixed row's id, which is also the parent value given to the
                // conversion group rows.
                var fixed_row = CreateTreeRow(rlt_table, DecodeString(47707), DecodeString(17247), m_first_row_type);
                fixed_row[DecodeString(41312)] = DecodeString(47710);
                rlt_table.AddRow(fixed_row);

                fixed_row = CreateTreeRow(rlt_table, DecodeString(47741), DecodeString(17247), m_second_row_type);
                fixed_row[DecodeString(41312)] = DecodeString(47744);
                rlt_table.AddRow(fixed_row);

                fixed_row = CreateTreeRow(rlt_table, DecodeString(47763), DecodeString(47707), m_third_row_type);
                rlt_table.AddRow(fixed_row);

                fixed_row = CreateTreeRow(rlt_table, DecodeString(47766), DecodeString(17247), DecodeString(47769));
                fixed_row[DecodeString(41312)] = DecodeString(47790);
                rlt_table.AddRow(fixed_row);

                fixed_row = CreateTreeRow(rlt_table, DecodeString(47835), DecodeString(17247), m_fifth_row_type);
                fixed_row[DecodeString(41312)] = DecodeString(47838);
                rlt_table.AddRow(fixed_row);

                // Numeric ids start at 7 here. Conversion group rows take 7, 8 and so on, and the
                // vector row takes the next number, so three distinct conversions place the vector
                // row at 10.
                varMeasureCount = 7;
                AddConversionGroupRows(ref rlt_table, ref varMeasureCount);

                fixed_row = CreateTreeRow(rlt_table, varMeasureCount, DecodeString(17247), m_vector_row_type);
                fixed_row[DecodeString(41312)] = DecodeString(47883);
                rlt_table.AddRow(fixed_row);
                varMeasureCount++;

                // Five-byte cursor sent with each navigation request and replaced by the next
                // position from each answer. A zeroed array begins the walk.
                byte[] position = new byte[5];
                ushort base_index;
                ushort offset;
                byte level;
                string path;
                ushort depth;

                // Reads entries until ReadNextNavigationEntry reports the end. Entries whose base
                // index matches none of the four cases add no row and leave the counter unchanged.
                while (ReadNextNavigationEntry(ref position, out base_index, out offset, out level))
                {
                    switch (base_index)
                    {
                        // A parameter entry always adds a row. When the definition lookup fails,
                        // only id, type, path, depth and the marker columns are set.
                        case 4096:
                        {
                            FormatPosition(position, out path, out depth);
                            var param_row = new PlainRow(rlt_table)
                            {
                                [DecodeString(45278)] = varMeasureCount,
                                [DecodeString(45666)] = DecodeString(45679),
                                [DecodeString(47030)] = DecodeString(46512),
                                [DecodeString(22877)] = DecodeString(45659),
                                [DecodeString(45552)] = depth,
                                [DecodeString(47621)] = path
                            };

                            IParameterDefinition param_definition;
                            // The definition index is the base index plus the offset, looked up at
                            // the entry's level.
                            if (m_param_def_object.GetParameterDefinitionByDefinitionIndex((ushort)(base_index + offset), out param_definition, level))
                            {
                                param_row[DecodeString(41312)] = param_definition.Name;
                                param_row[DecodeString(45659)] = getValueFromRecordIndex((short)param_definition.ParameterValueIndex);
                                if (param_definition.NameStringIndex > 32767)
                                {
                                    param_row[DecodeString(45608)] = param_definition.NameStringIndex - 32768;
                                    param_row[DecodeString(45587)] = DecodeString(44786);
                                }
                                else
                                {
                                    param_row[DecodeString(45608)] = param_definition.NameStringIndex;
                                    param_row[DecodeString(45587)] = DecodeString(47571);
                                }
                            }

                            rlt_table.AddRow(param_row);
                            varMeasureCount++;
                            break;
                        }

                        // A variable adds a row only when its definition is found. It also appends
                        // a row to the variable-definition table, which advances the counter a
                        // second time, so a variable given id 10 leaves the next row at id 12.
                        case 3072:
                        {
                            IVariableDefinition variable;
                            if (m_variable_definition_object.GetVariableDefinitionByDefinitionIndex((short)(base_index + offset), out variable, level))
                            {
                                FormatPosition(position, out path, out depth);
                                var variable_row = new PlainRow(rlt_table)
                                {
                                    [DecodeString(45278)] = varMeasureCount,
                                    [DecodeString(45666)] = DecodeString(45682),
                                    [DecodeString(22877)] = DecodeString(45659),
                                    [DecodeString(47030)] = DecodeString(46512),
                                    [DecodeString(45552)] = depth,
                                    [DecodeString(47621)] = path,
                                    [DecodeString(41312)] = variable.Name,
                                    [DecodeString(45659)] = getValueFromRecordIndex((short)variable.VarDefinition.Index)
                                };

                                if (variable.VarDefinition.NameString > 32767)
                                {
                                    variable_row[DecodeString(45608)] = variable.VarDefinition.NameString - 32768;
                                    variable_row[DecodeString(45587)] = DecodeString(44786);
                                }
                                else
                                {
                                    variable_row[DecodeString(45608)] = variable.VarDefinition.NameString;
                                    variable_row[DecodeString(45587)] = DecodeString(47571);
                                }

                                rlt_table.AddRow(variable_row);
                                varMeasureCount++;
                                AddVariableDefinitionRow(ref m_variable_def_table, variable, ref varMeasureCount);
                            }
                            break;
                        }

                        // A reference adds a row only when its definition is found. Unlike
                        // variables, it adds nothing to the variable-definition table.
                        case 6144:
                        {
                            IReferenceDefinition reference;
                            if (m_reference_definition_object.GetReferenceDefinitionByDefinitionIndex((ushort)(base_index + offset), out reference))
                            {
                                FormatPosition(position, out path, out depth);
                                var reference_row = new PlainRow(rlt_table)
                                {
                                    [DecodeString(45278)] = varMeasureCount,
                                    [DecodeString(45666)] = DecodeString(2790),
                                    [DecodeString(22877)] = DecodeString(45659),
                                    [DecodeString(47030)] = DecodeString(46512),
                                    [DecodeString(45552)] = depth,
                                    [DecodeString(47621)] = path,
                                    [DecodeString(45659)] = getValueFromRecordIndex((short)reference.VarDefinition.Index),
                                    [DecodeString(41312)] = reference.Name
                                };

                                if (reference.VarDefinition.NameString > 32767)
                                {
                                    reference_row[DecodeString(45608)] = reference.VarDefinition.NameString - 32768;
                                    reference_row[DecodeString(45587)] = DecodeString(44786);
                                }
                                else
                                {
                                    reference_row[DecodeString(45608)] = reference.VarDefinition.NameString;
                                    reference_row[DecodeString(45587)] = DecodeString(47571);
                                }

                                rlt_table.AddRow(reference_row);
                                varMeasureCount++;
                            }
                            break;
                        }

                        // A group entry always adds a row. Without a definition it carries only
                        // depth, path and id.
                        case 7168:
                        {
                            var nav_row = new PlainRow(rlt_table);
                            FormatPosition(position, out path, out depth);
                            nav_row[DecodeString(45552)] = depth;
                            nav_row[DecodeString(47621)] = path;

                            INavigationGroupDefinition group;
                            if (m_nav_definition_object.GetNavigationDefinition((ushort)(offset + base_index), out group, 0))
                            {
                                nav_row[DecodeString(45666)] = group.Letter.ToString();
                                // An empty group name leaves the name column unset, not set to an
                                // empty string.
                                if (group.Name != "")
                                {
                                    nav_row[DecodeString(41312)] = group.Name;
                                }

                                if (group.TextIndex > 32767)
                                {
                                    nav_row[DecodeString(45608)] = group.TextIndex - 32768;
                                    nav_row[DecodeString(45587)] = DecodeString(44786);
                                }
                                else
                                {
                                    nav_row[DecodeString(45608)] = group.TextIndex;
                                    nav_row[DecodeString(45587)] = DecodeString(47571);
                                }

                                // 65535 means no visibility lock. Otherwise the lock is resolved
                                // through the value table and marked as a reference.
                                if (group.VisibleLock != 65535)
                                {
                                    nav_row[DecodeString(47661)] = getValueFromRecordIndex((short)group.VisibleLock);
                                    nav_row[DecodeString(47676)] = DecodeString(46512);
                                }

                                // Only the top bit is stripped from the password value, so 32769
                                // is stored as 1. No marker is recorded for that bit.
                                if (group.PasswordProtected > 32767)
                                {
                                    nav_row[DecodeString(47644)] = group.PasswordProtected - 32768;
                                }
                                else
                                {
                                    nav_row[DecodeString(47644)] = group.PasswordProtected;
                                }

                                // A group whose text index carries the flagged marker and equals
                                // one decoded index gets the special row type. Every other group
                                // gets the ordinary group type.
                                if (nav_row[DecodeString(45587)].ToString() == DecodeString(44786)
                                    && nav_row[DecodeString(45608)].ToString() == DecodeString(45627))
                                {
                                    nav_row[DecodeString(22877)] = m_special_row_type;
                                }
                                else
                                {
                                    nav_row[DecodeString(22877)] = DecodeString(45563);
                                }

                                // With go_on set, level 1 gets the code that newer software gives
                                // level 2, and so on through level 4. Level 0 gets the first code
                                // only when the previous group row had the flagged marker and a
                                // specific text. Without go_on, levels 1 to 5 map directly. Other
                                // levels leave the column unset.
                                if (go_on)
                                {
                                    if (paraMeasureValUnit == DecodeString(44786)
                                        && paraMeasureCharacteristics == DecodeString(47902)
                                        && level == 0)
                                    {
                                        nav_row[DecodeString(45634)] = DecodeString(2801);
                                    }

                                    switch (level)
                                    {
                                        case 1:
                                            nav_row[DecodeString(45634)] = DecodeString(45685);
                                            break;
                                        case 2:
                                            nav_row[DecodeString(45634)] = DecodeString(45688);
                                            break;
                                        case 3:
                                            nav_row[DecodeString(45634)] = DecodeString(45691);
                                            break;
                                        case 4:
                                            nav_row[DecodeString(45634)] = DecodeString(45694);
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (level)
                                    {
                                        case 1:
                                            nav_row[DecodeString(45634)] = DecodeString(2801);
                                            break;
                                        case 2:
                                            nav_row[DecodeString(45634)] = DecodeString(45685);
                                            break;
                                        case 3:
                                            nav_row[DecodeString(45634)] = DecodeString(45688);
                                            break;
                                        case 4:
                                            nav_row[DecodeString(45634)] = DecodeString(45691);
                                            break;
                                        case 5:
                                            nav_row[DecodeString(45634)] = DecodeString(45694);
                                            break;
                                    }
                                }
                            }

                            // The id is set after the lookup so that rows without a definition
                            // still get one. This row's marker and text index are kept for the
                            // next group's level-0 check.
                            nav_row[DecodeString(45278)] = varMeasureCount;
                            rlt_table.AddRow(nav_row);
                            varMeasureCount++;
                            paraMeasureCharacteristics = nav_row[DecodeString(45587)].ToString();
                            paraMeasureValUnit = nav_row[DecodeString(45608)].ToString();
                            break;
                        }
                    }
                }
            }
            else if (tableName == DecodeString(45394))
            {
                AddColumns(rlt_table, 47268, 17577, 45608, 45587);
                if (m_init_object.GetActiveApplication(out dev_addr, out dev_type, out appl_status))
                {
                    AddConversionRows(ref rlt_table, dev_addr, ref varMeasureCount);
                }
            }
            else if (tableName == DecodeString(45351))
            {
                // The first call creates and caches an empty table with the definition columns.
                // Later calls return that same object, including any rows the tree branch
                // appended, so every caller shares it.
                if (m_variable_def_table == null)
                {
                    AddColumns(rlt_table, 45659, 47030, 47053, 45608, 45587, 47085, 47092, 47115, 47122, 47145,
                        47158, 47187, 47212, 47239, 47268, 47392, 47413, 47450);
                    m_variable_def_table = rlt_table;
                }
                else
                {
                    rlt_table = m_variable_def_table;
                }
            }
            else if (tableName == DecodeString(45385))
            {
                AddColumns(rlt_table, 47909, 45659, 46495, 47916, 22877, 47929, 47467, 47940, 47951, 46512,
                    47962, 47450);
                AddVariableValueRows(ref rlt_table, ref varMeasureCount);
            }
            else if (tableName == DecodeString(45413))
            {
                if (m_file_name_table == null)
                {
                    m_file_name_table = (SimpleDataTable)GetDataTable(DecodeString(46986), null);
                }

                AddColumns(rlt_table, 45608, 47969);
                if (m_init_object.GetActiveApplication(out dev_addr, out dev_type, out appl_status))
                {
                    AddNamedRecords(ref rlt_table, dev_addr, ref varMeasureCount, ReadPool.Secondary);
                }
            }
            else if (tableName == DecodeString(45440))
            {
                if (m_file_name_table == null)
                {
                    m_file_name_table = (SimpleDataTable)GetDataTable(DecodeString(46986), null);
                }

                AddColumns(rlt_table, 45608, 47969);
                if (m_init_object.GetActiveApplication(out dev_addr, out dev_type, out appl_status))
                {
                    AddNamedRecords(ref rlt_table, dev_addr, ref varMeasureCount, ReadPool.Primary);
                }
            }
            else if (tableName == DecodeString(46986))
            {
                AddColumns(rlt_table, 47986);
                if (m_init_object.GetActiveApplication(out dev_addr, out dev_type, out appl_status))
                {
                    AddFileNameRows(ref rlt_table, dev_addr);
                }
            }
            else if (tableName == DecodeString(47011))
            {
                AddColumns(rlt_table, 17120, 22877, 48003, 48024, 48053, 48076, 48097, 48126, 48145, 48170,
                    48191, 48214, 48245);
                if (m_init_object.GetActiveApplication(out dev_addr, out dev_type, out appl_status))
                {
                    AddVectorRows(ref rlt_table, dev_addr, ref varMeasureCount);
                }
            }
            else
            {
                rlt_table = null;
            }

            return rlt_table;
        }

        /// <summary>
        /// Adds columns in argument order, so the order of the ids fixes the table's column order.
        /// </summary>
        private static void AddColumns(SimpleDataTable table, params int[] column_ids)
        {
            foreach (int column_id in column_ids)
            {
                table.AddColumn(DecodeString(column_id));
            }
        }

        /// <summary>
        /// The parent argument goes into the column that navigation rows use for depth. The text
        /// index and password columns get the same decoded default.
        /// </summary>
        private static PlainRow CreateTreeRow(SimpleDataTable table, object id, object parent, object type)
        {
            return new PlainRow(table)
            {
                [DecodeString(45278)] = id,
                [DecodeString(45552)] = parent,
                [DecodeString(22877)] = type,
                [DecodeString(45608)] = DecodeString(679),
                [DecodeString(47644)] = DecodeString(679)
            };
        }

        /// <summary>
        /// Sends message 34 with byte 0 set to 1, bytes 1 to 5 holding the position and two zero
        /// bytes. The answer holds the base index at bytes 0-1, the offset at 2-3, the level at
        /// byte 4 and the next position at bytes 5-9. Returns false without touching position when
        /// the answer is shorter than 10 bytes, the base index is zero or the offset is 65535.
        /// </summary>
        private bool ReadNextNavigationEntry(ref byte[] position, out ushort base_index, out ushort offset, out byte level)
        {
            base_index = 0;
            offset = 0;
            level = 0;

            byte[] request = new byte[8];
            request[0] = 1;
            Array.Copy(position, 0, request, 1, 5);

            IDeviceProtocolMessage answer;
            m_device_protocol.SendRead(new DeviceProtocolMessage(34, request, MessageType.ANSWER), out answer, 0);

            if (answer.Data.Length < 10
                || EndianBitConverter.ReadUInt16(answer.Data, 0, m_asyc_connect_invovled) == 0)
            {
                return false;
            }

            base_index = EndianBitConverter.ReadUInt16(answer.Data, 0, m_asyc_connect_invovled);
            offset = EndianBitConverter.ReadUInt16(answer.Data, 2, m_asyc_connect_invovled);
            if (offset == 65535)
            {
                return false;
            }

            level = answer.Data[4];
            Array.Copy(answer.Data, 5, position, 0, 5);
            return true;
        }

        /// <summary>
        /// The path starts with byte 0 and appends each nonzero later byte with a separator. Depth
        /// is the index of the last nonzero byte plus 2, or 2 when none is nonzero. For example,
        /// bytes 3,1,0,2,0 give path 3,1,2 joined by the separator and depth 5, since the zero byte
        /// is skipped.
        /// </summary>
        private void FormatPosition(byte[] position, out string path, out ushort depth)
        {
            depth = 2;
            path = position[0].ToString();

            for (int i = 1; i < 5; i++)
            {
                if (position[i] != 0)
                {
                    path = path + DecodeString(6805) + position[i].ToString();
                    depth = (ushort)(i + 2);
                }
            }
        }

        /// <summary>
        /// Reads record type 12 of file type 1, starting at record 1, until a read fails. Each
        /// record is parsed as a list of int values paired with name indexes, and each kept pair
        /// adds one row.
        /// </summary>
        private void AddConversionRows(ref SimpleDataTable table, byte directory, ref int row_count)
        {
            ushort record = 1;
            bool ok = true;

            while (ok)
            {
                IVfsReadRecord request = new VfsReadRecord(false)
                {
                    Index = VfsCommand.VFS_RECORD_OBJ,
                    Pool = 1,
                    DirectoryType = 1,
                    DirectoryNumber = directory,
                    FileType = 1,
                    FileNumber = 1,
                    RecordType = 12,
                    RecordNumber = record,
                    TransferBlock = 1
                };

                ushort length;
                byte[] data;
                ok = m_vfs_object.SendRead(ref request, out length, out data);
                if (ok)
                {
                    var block = new ValueListBlock(data, 0, false);
                    List<int> values = block.IntValues;
                    List<ushort> name_indexes = block.ShortValues;

                    for (int i = 0; i < values.Count; i++)
                    {
                        // Values without a matching name index, or whose name index is 65535, add
                        // no row.
                        if (name_indexes.Count > i && name_indexes[i] != 65535)
                        {
                            // Conversion numbers start at 0, so record 1 produces the names that
                            // end in 0.
                            int conversion_number = record - 1;
                            var row = new PlainRow(table)
                            {
                                [DecodeString(47268)] = DecodeString(47268) + conversion_number.ToString(),
                                [DecodeString(17577)] = values[i]
                            };

                            if (name_indexes[i] > 32767)
                            {
                                row[DecodeString(45608)] = name_indexes[i] - 32768;
                                row[DecodeString(45587)] = DecodeString(44786);
                            }
                            else
                            {
                                row[DecodeString(45608)] = name_indexes[i];
                                row[DecodeString(45587)] = DecodeString(47571);
                            }

                            table.AddRow(row);
                            row_count++;
                        }
                    }

                    record++;
                }
            }
        }

        /// <summary>
        /// Adds one tree row per distinct conversion name, in first-seen order. For example,
        /// conversion rows named with suffixes 0, 0 and 1 add two group rows, with ids equal to the
        /// counter and the counter plus 1.
        /// </summary>
        private void AddConversionGroupRows(ref SimpleDataTable table, ref int row_count)
        {
            IDataTable conversions = GetDataTable(DecodeString(45394), null);
            var names = new List<string>();

            for (int i = 0; i < conversions.Rows.Count; i++)
            {
                // The check against names makes a conversion with several value rows produce only
                // one group row.
                string name = ((RowValues)conversions.Rows[i])[DecodeString(47268)].ToString();
                if (!names.Contains(name))
                {
                    names.Add(name);
                    var row = CreateTreeRow(table, row_count, DecodeString(47707), m_conversion_row_type);
                    row[DecodeString(41312)] = name;
                    table.AddRow(row);
                    row_count++;
                }
            }
        }

        /// <summary>
        /// 0 gives an empty string, while 14 to 16 and anything above 20 give null. Callers set the
        /// type column only when the result is not null.
        /// </summary>
        private static string GetVectorTypeName(int type)
        {
            switch (type)
            {
                case 0: return "";
                case 1: return DecodeString(1341);
                case 2: return DecodeString(1350);
                case 3: return DecodeString(1359);
                case 4: return DecodeString(1366);
                case 5: return DecodeString(1375);
                case 6: return DecodeString(1384);
                case 7: return DecodeString(1395);
                case 8: return DecodeString(1404);
                case 9: return DecodeString(1415);
                case 10: return DecodeString(1426);
                case 11: return DecodeString(1435);
                case 12: return DecodeString(1446);
                case 13: return DecodeString(1455);
                case 17: return DecodeString(1527);
                case 18: return DecodeString(1536);
                case 19: return DecodeString(1545);
                case 20: return DecodeString(1556);
                default: return null;
            }
        }

        /// <summary>
        /// Reads record type 19 of file type 3 from record 1 until a read fails, then appends the
        /// firmware vectors. Each record begins with a 16-bit entry count followed by 24-byte
        /// entries.
        /// </summary>
        private void AddVectorRows(ref SimpleDataTable table, byte directory, ref int row_count)
        {
            ushort record = 1;
            bool ok = true;
            string type_name;

            while (ok)
            {
                IVfsReadRecord request = new VfsReadRecord(false)
                {
                    Index = VfsCommand.VFS_RECORD_OBJ,
                    Pool = 1,
                    DirectoryType = 1,
                    DirectoryNumber = directory,
                    FileType = 3,
                    FileNumber = 1,
                    RecordType = 19,
                    RecordNumber = record,
                    TransferBlock = 1
                };

                ushort length;
                byte[] data;
                ok = m_vfs_object.SendRead(ref request, out length, out data);
                if (ok)
                {
                    // Within an entry at offset 2 + 24i, the bytes are ID, type and one byte
                    // value, followed by ten 16-bit fields. The loop bound keeps the last field
                    // inside the data: length 50 with a count of 3 yields two entries, because the
                    // third would need 73 bytes.
                    ushort count = data.Length >= 2 ? EndianBitConverter.ReadUInt16(data, 0, m_asyc_connect_invovled) : (ushort)0;
                    for (int i = 0; i < count && 25 + i * 24 <= data.Length; i++)
                    {
                        int offset = i * 24;
                        var row = new PlainRow(table)
                        {
                            [DecodeString(17120)] = data[2 + offset],
                            [DecodeString(48003)] = data[4 + offset],
                            [DecodeString(48024)] = EndianBitConverter.ReadUInt16(data, 5 + offset, m_asyc_connect_invovled),
                            [DecodeString(48053)] = EndianBitConverter.ReadUInt16(data, 7 + offset, m_asyc_connect_invovled),
                            [DecodeString(48076)] = EndianBitConverter.ReadUInt16(data, 9 + offset, m_asyc_connect_invovled),
                            [DecodeString(48097)] = EndianBitConverter.ReadUInt16(data, 11 + offset, m_asyc_connect_invovled),
                            [DecodeString(48126)] = EndianBitConverter.ReadUInt16(data, 13 + offset, m_asyc_connect_invovled),
                            [DecodeString(48145)] = EndianBitConverter.ReadUInt16(data, 15 + offset, m_asyc_connect_invovled),
                            [DecodeString(48170)] = EndianBitConverter.ReadUInt16(data, 17 + offset, m_asyc_connect_invovled),
                            [DecodeString(48191)] = EndianBitConverter.ReadUInt16(data, 19 + offset, m_asyc_connect_invovled),
                            [DecodeString(48214)] = EndianBitConverter.ReadUInt16(data, 21 + offset, m_asyc_connect_invovled),
                            [DecodeString(48245)] = EndianBitConverter.ReadUInt16(data, 23 + offset, m_asyc_connect_invovled)
                        };

                        type_name = GetVectorTypeName(data[3 + offset]);
                        if (type_name != null)
                        {
                            row[DecodeString(22877)] = type_name;
                        }

                        table.AddRow(row);
                        row_count++;
                    }
                }

                // The record number advances even after a failed read, but the loop then ends.
                record++;
            }

            // Firmware vectors get ID -(ID+1), so firmware vector 0 becomes -1. Their IDs
            // therefore never overlap the byte IDs 0 to 255 read from records.
            List<IVectorDefinition> vectors;
            m_init_object.GetFirmwareVectorDef(out vectors);

            for (int i = 0; i < vectors.Count; i++)
            {
                var vector = vectors[i];
                var row = new PlainRow(table)
                {
                    [DecodeString(17120)] = -(vector.ID + 1),
                    [DecodeString(48003)] = vector.ItemLength,
                    [DecodeString(48024)] = vector.VariableMaxNum,
                    [DecodeString(48053)] = vector.VariableNum,
                    [DecodeString(48076)] = vector.FirstIndex,
                    [DecodeString(48097)] = vector.FirstFreeIndex,
                    [DecodeString(48126)] = vector.LastIndex,
                    [DecodeString(48145)] = vector.VectorLength,
                    [DecodeString(48170)] = vector.VectorSize,
                    [DecodeString(48191)] = vector.FirstOffset,
                    [DecodeString(48214)] = vector.FirstFreeOffset,
                    [DecodeString(48245)] = vector.LastOffset
                };

                type_name = GetVectorTypeName(vector.Type);
                if (type_name != null)
                {
                    row[DecodeString(22877)] = type_name;
                }

                table.AddRow(row);
                row_count++;
            }
        }

        /// <summary>
        /// Uses the same column layout as parameter definition rows, without the class and task
        /// columns. It needs the value table loaded because it resolves record references. It adds
        /// to whichever table is passed, which here is the cached definition table.
        /// </summary>
        private void AddVariableDefinitionRow(ref SimpleDataTable table, IVariableDefinition variable, ref int row_count)
        {
            var definition = variable.VarDefinition;
            var row = new PlainRow(table)
            {
                [DecodeString(47030)] = DecodeString(46512),
                [DecodeString(47053)] = variable.Id,
                [DecodeString(45659)] = getValueFromRecordIndex((short)definition.Index)
            };

            if (definition.NameString > 32767)
            {
                row[DecodeString(45608)] = definition.NameString - 32768;
                row[DecodeString(45587)] = DecodeString(44786);
            }
            else
            {
                row[DecodeString(45608)] = definition.NameString;
                row[DecodeString(45587)] = DecodeString(47571);
            }

            switch (definition.MinMaxType)
            {
                case 0:
                    row[DecodeString(47085)] = definition.Minimum;
                    row[DecodeString(47115)] = definition.Maximum;
                    break;
                case 1:
                    row[DecodeString(47085)] = definition.Minimum;
                    row[DecodeString(47115)] = getValueFromRecordIndex((short)definition.Maximum);
                    row[DecodeString(47122)] = DecodeString(46512);
                    break;
                case 2:
                    row[DecodeString(47085)] = getValueFromRecordIndex((short)definition.Minimum);
                    row[DecodeString(47092)] = DecodeString(46512);
                    row[DecodeString(47115)] = definition.Maximum;
                    break;
                default:
                    row[DecodeString(47085)] = getValueFromRecordIndex((short)definition.Minimum);
                    row[DecodeString(47092)] = DecodeString(46512);
                    row[DecodeString(47115)] = getValueFromRecordIndex((short)definition.Maximum);
                    row[DecodeString(47122)] = DecodeString(46512);
                    break;
            }

            if (definition.FormatType == 0)
            {
                row[DecodeString(47145)] = definition.Format;
            }
            else
            {
                row[DecodeString(47145)] = getValueFromRecordIndex((short)definition.Format);
                row[DecodeString(47158)] = DecodeString(46512);
            }

            if (definition.Conversion != 65535)
            {
                row[DecodeString(47187)] = DecodeString(41312);
            }
            else
            {
                row[DecodeString(47187)] = DecodeString(17577);
            }

            if (definition.Unit.UnitString != 65535)
            {
                if (definition.Unit.UnitString > 32767)
                {
                    row[DecodeString(47212)] = definition.Unit.UnitString - 32768;
                    row[DecodeString(47239)] = DecodeString(44786);
                }
                else
                {
                    row[DecodeString(47212)] = definition.Unit.UnitString;
                    row[DecodeString(47239)] = DecodeString(47571);
                }
            }

            if (definition.Conversion != 65535)
            {
                row[DecodeString(47268)] = DecodeString(47268) + definition.Conversion.ToString();
            }

            table.AddRow(row);
            row_count++;
        }

        /// <summary>
        /// Builds one value row. The name is a decoded prefix plus the running number, and the
        /// other columns take fixed decoded values.
        /// </summary>
        private static PlainRow CreateValueRow(SimpleDataTable table, int value_number, int value_index, object type, object value)
        {
            return new PlainRow(table)
            {
                [DecodeString(47909)] = value_number,
                [DecodeString(45659)] = DecodeString(45659) + value_number.ToString(),
                [DecodeString(46495)] = value_index,
                [DecodeString(22877)] = type,
                [DecodeString(47467)] = value,
                [DecodeString(47940)] = DecodeString(48266),
                [DecodeString(46512)] = DecodeString(46512)
            };
        }

        /// <summary>
        /// Walks vector IDs from -20 to 19, so rows are grouped by ID with firmware vectors first.
        /// Vectors whose ID falls outside that range add no values. Each ID step rescans the whole
        /// vector table.
        /// </summary>
        private void AddVariableValueRows(ref SimpleDataTable table, ref int row_count)
        {
            IDataTable vectors = GetDataTable(DecodeString(47011), null);
            int value_number = 0;
            short chunk_size = 15;

            for (short vector_id = -20; vector_id < 20; vector_id++)
            {
                for (int i = 0; i < vectors.Rows.Count; i++)
                {
                    RowValues vector = (RowValues)vectors.Rows[i];
                    short id = short.Parse(vector[DecodeString(17120)].ToString());
                    if (id != vector_id)
                    {
                        continue;
                    }

                    short first_index = short.Parse(vector[DecodeString(48076)].ToString());
                    short count = short.Parse(vector[DecodeString(48053)].ToString());

                    // Values are read in chunks of up to 15 and the last chunk shrinks to what
                    // remains. For example, first index 100 and count 40 read 15 at 100, 15 at 115
                    // and 10 at 130.
                    for (short value_index = first_index; value_index < first_index + count; value_index += chunk_size)
                    {
                        if (first_index + count - value_index < chunk_size)
                        {
                            chunk_size = (short)(first_index + count - value_index);
                        }

                        // A vector with no type name uses type number 0 for the read.
                        ushort type_number = 0;
                        if (vector[DecodeString(22877)] != null)
                        {
                            type_number = IecTypeTable.GetTypeNumber(vector[DecodeString(22877)].ToString());
                        }

                        IList<IVariableValue> values;
                        // Non-negative IDs read at the index with its top bit cleared and store
                        // the index as is. Negative IDs read at the negated index and store the
                        // index negated. Either way, a value row's stored index gives back the
                        // vector and position it came from.
                        if (id >= 0)
                        {
                            if (m_variable_object.GetValuesByIndex((short)(value_index & 32767), out values, chunk_size, type_number, null))
                            {
                                for (int k = 0; k < values.Count; k++)
                                {
                                    var row = CreateValueRow(table, value_number, value_index + k,
                                        vector[DecodeString(22877)], values[k].ValueAsString);
                                    value_number++;
                                    table.AddRow(row);
                                    row_count++;
                                }
                            }
                        }
                        else if (m_variable_object.GetValuesByIndex((short)(value_index * -1), out values, chunk_size, type_number, null))
                        {
                            for (int k = 0; k < values.Count; k++)
                            {
                                var row = CreateValueRow(table, value_number, -(value_index + k),
                                    vector[DecodeString(22877)], values[k].ValueAsString);
                                value_number++;
                                table.AddRow(row);
                                row_count++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A positive index is negated and a non-positive one has its top bit masked off, then the
        /// value table is searched for that stored index. For example, 5 looks up -5, while 32773
        /// cast to short is -32763 and masks to 5. Returns an empty string when nothing matches.
        /// </summary>
        private string getValueFromRecordIndex(short index)
        {
            string value = "";
            short record_index = index;
            if (record_index > 0)
            {
                record_index *= -1;
            }
            else
            {
                record_index &= 32767;
            }

            for (int i = 0; i < m_value_table.Rows.Count; i++)
            {
                RowValues row = (RowValues)m_value_table.Rows[i];
                if (short.Parse(row[DecodeString(46495)].ToString()) == record_index)
                {
                    value = row[DecodeString(45659)].ToString();
                    break;
                }
            }

            return value;
        }

        /// <summary>
        /// Adds one column per file name, then reads each file's records from record 1 until a read
        /// fails. File 1 creates one row per text. Each later file writes its text into the row
        /// already built for the same index.
        /// </summary>
        protected void AddNamedRecords(ref SimpleDataTable table, byte directory, ref int row_count, ReadPool pool)
        {
            var offsets = new List<ushort>();
            ushort record = 1;
            ushort file = 1;
            ushort pool_number = 0;
            ushort directory_type = 0;
            bool ok = true;

            List<string> file_names = GetFileNames();
            for (int i = 0; i < file_names.Count; i++)
            {
                table.AddColumn(file_names[i]);
            }

            // Secondary reads pool 2 with directory type 2, and Primary reads pool 1 with
            // directory type 1.
            if (pool == ReadPool.Secondary)
            {
                pool_number = 2;
                directory_type = 2;
            }
            else if (pool == ReadPool.Primary)
            {
                pool_number = 1;
                directory_type = 1;
            }

            for (int file_index = 0; file_index < file_names.Count; file_index++)
            {
                // Each file reads its records from record 1 until a read fails.
                ok = true;
                while (ok)
                {
                    IVfsReadRecord request = new VfsReadRecord(false)
                    {
                        Index = VfsCommand.VFS_RECORD_OBJ,
                        Pool = pool_number,
                        DirectoryType = directory_type,
                        DirectoryNumber = directory,
                        FileType = 4,
                        FileNumber = file,
                        RecordType = 11,
                        RecordNumber = record,
                        TransferBlock = 1
                    };

                    ushort length;
                    byte[] data;
                    ok = m_vfs_object.SendRead(ref request, out length, out data);
                    if (ok)
                    {
                        // Record layout: a 16-bit count, a 16-bit first index, count 16-bit text
                        // offsets, and then the text area, which the offsets are relative to.
                        offsets.Clear();
                        ushort count = 0;
                        ushort first_index = 0;
                        if (data.Length >= 4)
                        {
                            count = EndianBitConverter.ReadUInt16(data, 0, m_asyc_connect_invovled);
                            first_index = EndianBitConverter.ReadUInt16(data, 2, m_asyc_connect_invovled);
                            // The count is capped by how many offsets the data can hold. For
                            // example, 20 bytes claiming 10 entries allow only (20-4)/2 = 8.
                            count = (ushort)Math.Min((int)count, (data.Length - 4) / 2);
                        }

                        for (int k = 0; k < count; k++)
                        {
                            offsets.Add(EndianBitConverter.ReadUInt16(data, 4 + k * 2, m_asyc_connect_invovled));
                        }

                        int text_start = 4 + count * 2;
                        for (int k = 0; k < count; k++)
                        {
                            // An offset past the end is clamped to the data length, which gives an
                            // empty string rather than an out-of-range read.
                            int text_pos = Math.Min(text_start + offsets[k], data.Length);
                            ushort text_length = 0;
                            for (int pos = text_pos; pos < data.Length; pos++)
                            {
                                if (data[pos] == 0)
                                {
                                    break;
                                }
                                text_length++;
                            }

                            string text = m_ansi_encoder.GetString(data, text_pos, text_length);

                            PlainRow row;
                            // File 1 rows are keyed by first index plus k. Later files find their
                            // row at position first index + k - 1, which lines up when file 1's
                            // rows begin at index 1.
                            if (file == 1)
                            {
                                row = new PlainRow(table) { [DecodeString(45608)] = first_index + k };
                            }
                            else
                            {
                                int row_index = first_index + k - 1;
                                // Texts whose computed position lies outside the rows already
                                // built are dropped.
                                if (row_index < 0 || row_index >= table.Rows.Count)
                                {
                                    continue;
                                }
                                row = (PlainRow)table.Rows[row_index];
                            }

                            row[file_names[file - 1]] = text;
                            table.AddRow(row);
                            row_count++;
                        }

                        record++;
                    }
                }

                file++;
                record = 1;
            }
        }

        /// <summary>
        /// Probes record 1 of record type 10 for file numbers 1, 2 and so on. It stops at a failed
        /// read, empty data or a leading zero byte.
        /// </summary>
        private void AddFileNameRows(ref SimpleDataTable table, byte directory)
        {
            ushort file = 1;
            bool ok = true;

            while (ok)
            {
                IVfsReadRecord request = new VfsReadRecord(false)
                {
                    Index = VfsCommand.VFS_RECORD_OBJ,
                    Pool = 1,
                    DirectoryType = 1,
                    DirectoryNumber = directory,
                    FileType = 4,
                    FileNumber = file,
                    RecordType = 10,
                    RecordNumber = 1,
                    TransferBlock = 1
                };

                ushort length;
                byte[] data;
                ok = m_vfs_object.SendRead(ref request, out length, out data);
                if (ok)
                {
                    if (data.Length == 0 || data[0] == 0)
                    {
                        break;
                    }

                    int name_length = 0;
                    // The name ends at the first zero byte or at 13 bytes, whichever comes first,
                    // so a 20-byte name with no zero byte is cut to 13 characters.
                    while (name_length < data.Length && data[name_length] != 0)
                    {
                        name_length++;
                        if (name_length >= m_max_name_length)
                        {
                            break;
                        }
                    }

                    string name = m_ansi_encoder.GetString(data, 0, name_length);
                    table.AddRow(new PlainRow(table) { [DecodeString(47986)] = name });
                    file++;
                }
            }
        }

        /// <summary>
        /// Builds the file-name table again from the device on every call, rather than using the
        /// cached field.
        /// </summary>
        private List<string> GetFileNames()
        {
            var names = new List<string>();
            IDataTable file_table = GetDataTable(DecodeString(46986), null);

            for (int i = 0; i < file_table.Rows.Count; i++)
            {
                names.Add(((RowValues)file_table.Rows[i])[DecodeString(47986)].ToString());
            }

            return names;
        }

        /// <summary>
        /// The enum values do not equal the pool numbers. AddNamedRecords maps Secondary to pool 2
        /// and Primary to pool 1.
        /// </summary>
        protected enum ReadPool : int
        {
            Secondary = 1,
            Primary = 2,
        }
    }
}
