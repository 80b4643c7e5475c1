/*
 * Turns a parameter database file into a ParameterBackup. GatherParameters opens the file through
 * OpenConnection and reads the first Application_Info row. It then builds one list from the
 * Parameter, OptionBoardParameter and SystemParameter tables, each handled by its own parser,
 * appended in that order. Each parser names rows by matching their indexes against embedded format
 * tables and cleans values with ConvertValue. When an archive and drive family are supplied,
 * Parameter names can also be replaced by names found in the archive's own database.
 */
using GARDEZO.Core;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Model;
using GARDEZO.Core.Platform.Data;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Platform.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    /// <summary>
    /// Holds no state between calls apart from the injected factory and logger, and reloads the
    /// embedded format tables on every parse.
    /// </summary>
    public class ParameterParser : IParameterParser
    {
        /// <summary>
        /// Opens both the backup file's database and, when an archive is given, the archive's
        /// database for the drive family.
        /// </summary>
        private readonly IDbConnectionFactory connectionFactory;
        private readonly ILogger logger;

        public ParameterParser(IDbConnectionFactory connectionFactory, ILogger logger)
        {
            this.connectionFactory = connectionFactory;
            this.logger = logger;
        }

        /// <summary>
        /// Application_Info must have at least one row, because every value is read from Rows[0].
        /// The archive is only used for Parameter rows. CreatedUtc records when this call ran, not
        /// when the file was made.
        /// </summary>
        public ParameterBackup GatherParameters(string filename, IArchive TalsatorArchive = null)
        {
            IDbConnection connection = this.OpenConnection(filename);
            IDataTable applicationInfo = connection.GetDataTable("Application_Info", null);
            this.logger.DebugWithFormat("AppInfo - DriveFamily: {0}; DesignName: {1}, DesignOwner: {2}; ParameterDatabaseVersion: {3}; DriveClosedLoopStatus: {4}", new object[]
            {
                applicationInfo.Rows[0]["DriveFamily"],
                applicationInfo.Rows[0]["DesignName"],
                applicationInfo.Rows[0]["DesignOwner"],
                applicationInfo.Rows[0]["DatabaseVersion"],
                applicationInfo.Rows[0]["DriveClosedLoopStatus"]
            });
            // The database version also selects which format table ParseSystemParameters uses,
            // through GetDataSetTable.
            string databaseVersion = applicationInfo.Rows[0]["DatabaseVersion"].ToString();
            List<ParameterDto> parameters = new List<ParameterDto>();
            // The three AddRange calls fix the order of the result: regular parameters, then
            // option board parameters, then system parameters.
            parameters.AddRange(this.ParseParameters(connection.GetDataTable("Parameter", null), TalsatorArchive, applicationInfo.Rows[0]["DriveFamily"].ToString()));
            parameters.AddRange(this.ParseOptionBoardParameters(connection.GetDataTable("OptionBoardParameter", null)));
            parameters.AddRange(this.ParseSystemParameters(connection.GetDataTable("SystemParameter", null), databaseVersion));
            this.logger.DebugWithFormat("Parameter count: {0} - parameter import finished for {1}", new object[]
            {
                parameters.Count,
                filename
            });
            return new ParameterBackup
            {
                CreatedUtc = DateTime.UtcNow,
                Parameters = parameters
            };
        }

        /// <summary>
        /// Builds one DTO per Parameter row, so no row is skipped here, unlike the other two
        /// parsers. The name comes from the format table or ShortName, and may then be replaced by
        /// an archive mapping.
        /// </summary>
        private IEnumerable<ParameterDto> ParseParameters(IDataTable parameterTable, IArchive archive = null, string driveFamily = null)
        {
            // FieldIndex in this table is compared with each row's DataSetIndex.
            IDataTable formatTable = new TableFile(EmbeddedResources.GetResourceStream("Parameter2FormatTable"))["DataTable"];
            List<ParameterDto> list = new List<ParameterDto>();
            IDataTable tableData = null;
            IDataTable archivedParameters = null;
            IDataTable archivedOptionBoardParameters = null;
            string mappedName = null;
            // The archive tables are loaded once per call, and only when both archive and
            // driveFamily are non-null. The same test guards their use further down.
            if (archive != null && driveFamily != null)
            {
                // An archive that already implements IDbArchive is used as is; any other archive
                // is wrapped in a DbArchive.
                IDbArchive dbArchive = (archive as IDbArchive) ?? new DbArchive(archive);
                IDbConnection dbConnection = dbArchive.GetDbConnection(driveFamily, this.connectionFactory);
                tableData = dbConnection.GetDataTable("TableData", "TableType");
                archivedParameters = dbConnection.GetDataTable("Parameter", null);
                archivedOptionBoardParameters = dbConnection.GetDataTable("OptionBoardParameter", null);
            }
            foreach (IDataTableRow row in parameterTable.Rows)
            {
                string value = row["Value"].ToString();
                string formatTableIndex = row["FormatTableIndex"].ToString();
                // Only a FormatTableIndex of exactly "2" sends the value through ConvertValue. Any
                // other value keeps the raw text, including whitespace and any "/" suffix.
                if (formatTableIndex != "Value")
                {
                    if (formatTableIndex == "2")
                    {
                        value = ConvertValue(value);
                    }
                }
                short index = ToShort(row["DataSetIndex"]);
                // This is a linear scan of the whole format table for every row. Any FieldIndex
                // that is not a valid number makes ToShort throw and aborts the parse.
                List<IDataTableRow> formatRows = (from candidate in formatTable.Rows
                                                  where ToShort(candidate["FieldIndex"]) == index
                                                  select candidate).ToList<IDataTableRow>();
                // The first matching format row wins. With no match, the row's own ShortName is
                // used.
                string name = (formatRows.Count > 0) ? formatRows.First<IDataTableRow>()["FormatIndex"].ToString() : row["ShortName"].ToString();
                // DataType is looked up from the variable type name through IecTypeTable. Id is
                // ParameterIndex and Index is DataSetIndex.
                ParameterDto parameterDto = new ParameterDto
                {
                    Type = GARDEZO.Core.Drive.Model.ParameterType.Parameter,
                    Name = name,
                    DataType = IecTypeTable.GetTypeNumber(row["VariableType"].ToString()),
                    Reference = new Reference
                    {
                        Id = ToShort(row["ParameterIndex"]),
                        Index = index
                    },
                    Value = value
                };
                if (archive != null && driveFamily != null)
                {
                    // Reset for each row, so a mapping found for one parameter never renames the
                    // next.
                    mappedName = null;
                    // A TableData row of type "Parameter" maps this DTO if three conditions hold.
                    // The archived Parameter row with the same ShortName and Index must have this
                    // Id as its ParameterIndex. The archived OptionBoardParameter row with that
                    // ShortName and Index must have this Index as its DataSetIndex. The first
                    // TableData row that matches wins.
                    foreach (IDataTableRow tableDataRow in tableData.Rows)
                    {
                        if (tableDataRow["TableDataType"]?.ToString() == "Parameter")
                        {
                            string parameterIndexText = null;
                            IDataTableRowCollection parameterRows = archivedParameters.Rows
                                .Select("ShortName", tableDataRow["ShortName"]?.ToString(), SelectQuery.Equals)
                                .Select("Index", tableDataRow["Index"]?.ToString(), SelectQuery.Equals);
                            if (parameterRows.Count > 0)
                            {
                                parameterIndexText = parameterRows[0]["ParameterIndex"].ToString();
                                IDataTableRowCollection optionBoardRows = archivedOptionBoardParameters.Rows
                                    .Select("ShortName", tableDataRow["ShortName"]?.ToString(), SelectQuery.Equals)
                                    .Select("Index", tableDataRow["Index"]?.ToString(), SelectQuery.Equals);
                                if (optionBoardRows.Count > 0)
                                {
                                    // Convert.ToInt16 throws if the archived DataSetIndex is not
                                    // numeric; ParameterIndex is parsed leniently on the next
                                    // lines.
                                    short dataSetIndex = Convert.ToInt16(optionBoardRows[0]["DataSetIndex"]);
                                    short parameterIndex;
                                    // If TryParse fails, parameterIndex stays 0, so the row can
                                    // then only match a DTO whose Id is 0.
                                    short.TryParse(parameterIndexText, out parameterIndex);
                                    if (parameterIndex == parameterDto.Reference.Id && dataSetIndex == parameterDto.Reference.Index)
                                    {
                                        mappedName = tableDataRow["2"].ToString();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Without a match, the name from the format table or ShortName stays.
                    if (mappedName != null)
                    {
                        parameterDto.Name = mappedName;
                    }
                }
                list.Add(parameterDto);
            }
            return list;
        }

        /// <summary>
        /// The row's FormatTableType picks which table in the embedded OptionBoardFormatTable to
        /// search by FieldIndex.
        /// </summary>
        private IEnumerable<ParameterDto> ParseOptionBoardParameters(IDataTable optionBoardTable)
        {
            TableFile formatTables = new TableFile(EmbeddedResources.GetResourceStream("OptionBoardFormatTable"));
            TableFile ioConfigurationTables = new TableFile(EmbeddedResources.GetResourceStream("DigitalIOConfigurationTable"));
            List<ParameterDto> list = new List<ParameterDto>();
            foreach (IDataTableRow row in optionBoardTable.Rows)
            {
                short index = ToShort(row["DataSetIndex"]);
                string formatTableType = row["FormatTableType"].ToString();
                List<IDataTableRow> formatRows = (from candidate in formatTables[formatTableType].Rows
                                                  where ToShort(candidate["FieldIndex"]) == index
                                                  select candidate).ToList<IDataTableRow>();
                string Name = null;
                string format = null;
                // A row with no format entry is still added, with a null Name and Format, after
                // the warning.
                if (!formatRows.Any<IDataTableRow>())
                {
                    this.logger.Warning(string.Format("Could not find Option Board Parameter Index: [{0}] with dataset index: [{1}], skipping", index, formatTableType));
                }
                else
                {
                    IDataTableRow formatRow = formatRows.First<IDataTableRow>();
                    // A format row that exists but is not "Analog" drops the whole option board
                    // row from the result.
                    if (formatRow["FormatTableType"]?.ToString() != "Analog")
                    {
                        continue;
                    }
                    format = formatRow["AnalogTypeFormatString"].ToString();
                    IDataTable pointTable = null;
                    IDataTable ioConfigurationTable = ioConfigurationTables["DigitalIOConfigurationTable"];
                    // The point table is optional. It is named after the format table type with
                    // "DataTable" appended.
                    if (formatTables.HasTable(formatTableType + "DataTable"))
                    {
                        pointTable = formatTables[formatTableType + "DataTable"];
                    }
                    string baseName = formatRow["BaseName"].ToString();
                    string variableName = formatRow["VariableName"].ToString();
                    // For the "Analog" variable with a point table, the name is the DefaultPoint
                    // of the first row with the same BaseName. With no such row the name stays
                    // null, with no fallback.
                    if (variableName == "Analog" && pointTable != null)
                    {
                        List<IDataTableRow> pointRows = (from candidate in pointTable.Rows
                                                         where candidate["BaseName"].ToString() == baseName
                                                         select candidate).ToList<IDataTableRow>();
                        Name = ((pointRows.Count > 0) ? pointRows.First<IDataTableRow>()["DefaultPoint"].ToString() : null);
                    }
                    else
                    {
                        // Otherwise the IO configuration row whose TableType equals the BaseName
                        // supplies the name.
                        List<IDataTableRow> ioRows = (from candidate in ioConfigurationTable.Rows
                                                      where candidate["TableType"].ToString() == baseName
                                                      select candidate).ToList<IDataTableRow>();
                        Name = ((ioRows.Count > 0) ? ioRows.First<IDataTableRow>()["BaseName"].ToString() : null);
                        // With no IO configuration match, the name is built from the two fields.
                        // For example, VariableName "Relay" and BaseName "RO1" give "Relay:RO1".
                        if (Name == null)
                        {
                            Name = variableName + ":" + baseName;
                        }
                    }
                }
                // Slot is parsed as a short and then cast to byte, so values above 255 wrap (256
                // becomes 0). DataType is read as a number here, while ParseParameters maps a type
                // name. The value always goes through ConvertValue.
                ParameterDto parameterDto = new ParameterDto
                {
                    Type = GARDEZO.Core.Drive.Model.ParameterType.OptionBoardParameter,
                    Name = Name,
                    Reference = new Reference
                    {
                        Slot = (byte)ToShort(row["Slot"]),
                        Index = index
                    },
                    DataType = (ushort)ToShort(row["VariableType"]),
                    Format = format,
                    Value = ConvertValue(row["Value"].ToString())
                };
                list.Add(parameterDto);
            }
            return list;
        }

        /// <summary>
        /// Here dataSetIndex is the database version. It selects the format table, whose FieldIndex
        /// is matched against each row's ParameterIndex.
        /// </summary>
        private IEnumerable<ParameterDto> ParseSystemParameters(IDataTable systemParameterTable, string dataSetIndex)
        {
            IDataTable formatTable = ParameterParser.GetDataSetTable(new TableFile(EmbeddedResources.GetResourceStream("Parameter2FormatTable")), dataSetIndex);
            List<ParameterDto> list = new List<ParameterDto>();
            foreach (IDataTableRow row in systemParameterTable.Rows)
            {
                short parameterIndex = ToShort(row["ParameterIndex"]);
                List<IDataTableRow> formatRows = (from candidate in formatTable.Rows
                                                  where ToShort(candidate["FieldIndex"]) == parameterIndex
                                                  select candidate).ToList<IDataTableRow>();
                // A system parameter with no format entry is logged as an error and left out of
                // the result.
                if (formatRows.Count == 0)
                {
                    this.logger.ErrorWithFormat("Could not locate SystemParameter {ParameterIndex} in Parameter2FormatTable", new object[]
                    {
                        parameterIndex
                    });
                }
                else
                {
                    IDataTableRow formatRow = formatRows.First<IDataTableRow>();
                    // DataType comes from the format row, not from the system parameter row.
                    short variableType = ToShort(formatRow["VariableType"]);
                    short mappedIndex = CodeMapper.MapCode(parameterIndex);
                    short formatParameterIndex = ToShort(formatRow["ParameterIndex"]);
                    // Reference.Id comes from the format row's ParameterIndex and Index from
                    // CodeMapper; IsSystem marks the record as a system parameter.
                    ParameterDto parameterDto = new ParameterDto
                    {
                        Type = GARDEZO.Core.Drive.Model.ParameterType.SystemParameter,
                        Name = formatRow["FormatIndex"].ToString(),
                        Reference = new Reference
                        {
                            Id = formatParameterIndex,
                            Index = mappedIndex,
                            IsSystem = true
                        },
                        Value = ConvertValue(row["Value"].ToString()),
                        DataType = (ushort)variableType
                    };
                    list.Add(parameterDto);
                }
            }
            return list;
        }

        /// <summary>
        /// Empty text gives 0. Other text must be a whole number from -32768 to 32767, or
        /// short.Parse throws. A null value throws when ToString is called on it.
        /// </summary>
        private static short ToShort(object value)
        {
            string text = value.ToString();
            if (!string.IsNullOrEmpty(text))
            {
                return short.Parse(text);
            }
            return 0;
        }

        /// <summary>
        /// Keeps only the part before the first '/', trims it, and turns "Yes" into "1". For
        /// example, "Yes / No" becomes "Yes " after the cut, then "Yes" after the trim, then "1". A
        /// '/' at position 0 is not cut, so "/5" is kept whole. "No" is returned unchanged.
        /// </summary>
        private static string ConvertValue(string value)
        {
            int slashIndex = value.IndexOf('/');
            if (slashIndex > 0)
            {
                value = value.Substring(0, slashIndex);
            }
            value = value.Trim();
            if (value == "Yes")
            {
                value = "1";
            }
            return value;
        }

        /// <summary>
        /// The first DataSetTable row whose DataSetIndex equals the given text supplies the
        /// ShortName, which names the table returned from the same data set.
        /// </summary>
        private static IDataTable GetDataSetTable(IDataSet dataSet, string dataSetIndex)
        {
            object shortName = dataSet["DataSetTable"].Rows.Select("DataSetIndex", dataSetIndex, SelectQuery.Equals)[0]["ShortName"];
            string name;
            if (shortName == null)
            {
                name = null;
            }
            else
            {
                name = shortName.ToString();
            }
            string tableName = name;
            return dataSet[tableName];
        }

        /// <summary>
        /// Reads the whole file into memory and builds an MDB connection from the bytes. If the
        /// read fails, a plain Exception is thrown instead of returning null.
        /// </summary>
        public IDbConnection OpenConnection(string filename)
        {
            byte[] content;
            if (FileReader.TryReadAllBytes(filename, out content))
            {
                return this.connectionFactory.CreateMdbConnection(content);
            }
            throw new Exception("Unable to read database from Backup/ParameterSet-file (MS store 'TalsatorParameterSet.bkp').");
        }
    }
}
