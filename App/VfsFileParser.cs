/*
 * Turns a line-based definition file, read as code page 1252, into a list of statement objects and
 * follows include directives recursively. Parse normalizes each line by stripping comments and
 * then removing whitespace outside quotes, and it tracks block comments across lines. It sends
 * terminated lines that contain "baudrate" to LoadVariable and other statements to ParseStatement.
 * ParseStatement gathers brace groups, possibly across several lines; SplitArguments cuts each
 * group at commas, and CreateStatement evaluates the pieces and picks a record class by name.
 * Variables, block-comment state and the statement list live in instance fields, so included files
 * and later lines share them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Application;

namespace App
{
    public class VfsFileParser : IVfsParser
    {
        #region Constants

        const string LineComment = "//";
        const string BlockCommentStart = "/*";
        const string BlockCommentEnd = "*/";
        const string StatementTerminator = ";";
        const string IncludeDirective = "#include";
        const string IncludeDirectiveUpper = "#INCLUDE";
        const string BaudRateKeyword = "baudrate";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Persists between lines and between Parse calls, including the recursive ones for
        /// includes, so a comment left open at the end of an included file is still open in the
        /// including file.
        /// </summary>
        private bool _inBlockComment;
        private readonly ILogger _logger;
        /// <summary>
        /// Name-to-value table filled by LoadVariable and read by each expression evaluation; a
        /// repeated name overwrites the earlier value, and a line can see only definitions read
        /// before it.
        /// </summary>
        private readonly Dictionary<string, long> _variables = new Dictionary<string, long>();
        /// <summary>
        /// Each Parse call, recursive ones included, appends to this same list and returns it, so
        /// one parser instance accumulates the statements from all files it has read.
        /// </summary>
        private readonly IList<IVfsStatement> _statements = new List<IVfsStatement>();

        #endregion Fields

        #region Constructors

        public VfsFileParser(ILogger logger)
        {
            _logger = logger;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Code page 1252 is used for the input file and for the in-memory streams made by
        /// CreateReader, and it is passed on to each record that CreateStatement builds.
        /// </summary>
        private static readonly Encoding FileEncoding = Encoding.GetEncoding(1252);
        public IList<IVfsStatement> Parse(IVfsFileProvider fileProvider, Stream stream)
        {

            using (var reader = new LineReader(new StreamReader(stream, FileEncoding)))
            {
                // ParseStatement may consume further lines from this same reader, so one pass of
                // this loop can cover several physical lines.
                while (reader.PeekLine() != null)
                {

                    var rawLine = reader.NextLine();
                    var line = NormalizeLine(rawLine);
                    // Skip empty lines
                    if (line.Length == 0)
                    {

                        _logger.DebugWithFormat("Skipping empty line: '{0}'", rawLine);
                        continue;
                    }

                    if (_inBlockComment)
                    {
                        _logger.DebugWithFormat("Skipping empty line: '{0}'", rawLine);
                        if (line.Contains(BlockCommentEnd))
                        {
                            _inBlockComment = false;
                        }
                        continue;
                    }

                    if (line.Contains(BlockCommentStart))
                    {
                        _logger.DebugWithFormat("Skipping empty line: '{0}'", rawLine);
                        _inBlockComment = true;
                        continue;
                    }

                    // Terminated lines are handled before the include test, so an #include line
                    // ending in ';' is treated as a statement. The "baudrate" test is
                    // case-sensitive, so other casings go to ParseStatement.
                    if (line.EndsWith(StatementTerminator))
                    {
                        if (line.Contains(BaudRateKeyword))
                        {
                            LoadVariable(line);
                        }
                        else
                        {
                            _statements.Add(ParseStatement(line, reader));
                        }
                        continue;
                    }

                    if (line.ToLower().StartsWith(IncludeDirective))
                    {
                        // The file name is whatever remains after removing the directive in its
                        // all-lower or all-upper spelling; quotes around the name survive
                        // RemoveWhitespace and stay in it.
                        var fileName = line.Replace(IncludeDirective, "").Replace(IncludeDirectiveUpper, "").Replace(LineComment, "");
                        _logger.DebugWithFormat("LoadImports: '{0}'", fileName);
                        // Parses the included entry with this same instance, so its variables,
                        // statements and comment state merge into this file's; the returned list
                        // is the shared field, so it is not needed here.
                        Parse(fileProvider, new MemoryStream(fileProvider.GetEntry(fileName)));
                    }
                    else
                    {
                        // A line that is neither terminated nor an include starts a
                        // brace-delimited statement, which ParseStatement may continue over the
                        // following lines.
                        _statements.Add(ParseStatement(line, reader));
                    }
                }
            }

            return _statements;
        }

        /// <summary>
        /// Drops spaces and tabs outside quotes, so name = "a b" becomes name="a b".
        /// </summary>
        private string RemoveWhitespace(string text)
        {
            // Text with no space or tab is returned unchanged.
            if (!text.Contains(" ")
                    && !text.Contains("\t")) return text;

            var chars = text.ToCharArray();
            int singleQuotes = 0,
                doubleQuotes = 0;

            var ret = new StringBuilder();
            for (var i = 0; i < chars.Length; i++)
            {
                var ch = chars[i];

                // A quote of one kind counts only while the other kind's count is even, meaning
                // closed; an odd count marks an open quote, so an apostrophe inside "..." does not
                // start a single-quoted span.
                if (ch == '"')
                {
                    if (singleQuotes == 0 || singleQuotes % 2 == 0)
                    {
                        doubleQuotes++;
                    }
                }

                if (ch == '\'')
                {
                    if (doubleQuotes == 0 || doubleQuotes % 2 == 0)
                    {
                        singleQuotes++;
                    }
                }

                // Quote characters fall through here and are kept; only whitespace reaches the
                // checks below.
                if (ch != ' ' && ch != '\t')
                {
                    ret.Append(ch);
                    continue;
                }

                // Whitespace is kept only inside an open quote of either kind; otherwise the
                // iteration ends without appending it.
                if (singleQuotes != 0 && singleQuotes % 2 != 0)
                {
                    ret.Append(ch);
                    continue;
                }
                if (doubleQuotes != 0 && doubleQuotes % 2 != 0)
                {
                    ret.Append(ch);
                    continue;
                }

            }

            return ret.ToString();
        }

        private string StripComments(string text)
        {
            if (text.Contains(BlockCommentStart))
            {
                if (text.Contains(BlockCommentEnd))
                {
                    var upper = text
                        .Substring(0, text.IndexOf(BlockCommentStart, StringComparison.Ordinal));
                    var idx = text.IndexOf(BlockCommentEnd, StringComparison.Ordinal) + BlockCommentEnd.Length;
                    var lower = text
                        .Substring(idx, text.Length - idx);
                    text = upper + lower;
                }
            }

            if (text.Contains(LineComment))
            {
                text = text
                    .Substring(0, text.IndexOf(LineComment, StringComparison.Ordinal));
            }

            return text;
        }

        /// <summary>
        /// Comments go first so that the quote counting in RemoveWhitespace never sees comment
        /// text; Parse and ParseStatement both use the result to decide whether a line is empty.
        /// </summary>
        internal string NormalizeLine(string text)
        {
            var withoutComments = StripComments(text);
            var normalized = RemoveWhitespace(withoutComments);
            return normalized;
        }

        /// <summary>
        /// Encodes the text in code page 1252 into a memory stream so the Tokenizer reads it like
        /// file input; the text itself is also handed to the PushbackReader.
        /// </summary>
        private PushbackReader CreateReader(string text)
        {
            return new PushbackReader(new StreamReader(new MemoryStream(FileEncoding.GetBytes(text)), FileEncoding),
                    text);
        }

        /// <summary>
        /// Reads the line as two expressions, the first giving the name and the second the value,
        /// with the tokenizer advanced once between them, and stores the value for later ParseValue
        /// calls.
        /// </summary>
        private void LoadVariable(string text)
        {
            var tokenizer = new Tokenizer(CreateReader(text), _logger);
            var name = ExpressionParser.ParseExpression(tokenizer, _variables);

            tokenizer.Advance();

            var value = ExpressionParser.ParseExpression(tokenizer, _variables);
            // Indexer assignment, so redefining a name replaces its value rather than failing.
            _variables[name.Name] = value.Value;
            // The log shows the first expression's Value, not the value just stored.
            var loggedValue = name.Value;
            _logger.DebugWithFormat("LoadVariable: '{0}' -> '{1}'", text, loggedValue);
        }

        /// <summary>
        /// Evaluates one argument string against the variables defined so far and logs the
        /// expression with its result.
        /// </summary>
        private IVfsValue ParseValue(string expression)
        {
            var tokenizer = new Tokenizer(CreateReader(expression), _logger);
            var result = ExpressionParser.ParseExpression(tokenizer, _variables);
            var loggedValue = result.Value;
            _logger.DebugWithFormat("l:{0}->{1}", expression, loggedValue);
            return result;
        }

        /// <summary>
        /// Builds a statement from a line that either carries a ';' or opens a brace block; in the
        /// brace case it pulls further lines from reader until the outer braces close.
        /// </summary>
        private VfsStatementBase ParseStatement(string line, LineReader reader)
        {

            if (line.Contains(StatementTerminator))
            {
                // Every ';' is removed, not just the trailing one. A name starting with "baudrate"
                // in any casing is passed on with the keyword as its type and one argument holding
                // the lowercased remainder, so BaudRate=9600 yields the argument "=9600".
                var statement = line.Replace(StatementTerminator, "");
                if (statement.ToLower().StartsWith(BaudRateKeyword))
                {
                    var keyword = BaudRateKeyword;
                    return CreateStatement(keyword, new List<string[]>()
                        {
                            new string[]
                            {
                                statement.ToLower().Replace(BaudRateKeyword, ""),
                            }
                        });
                }
                // With no brace block, the whole remaining text is the type name, and
                // CreateStatement receives null, so no arguments are evaluated.
                return CreateStatement(statement, null);
            }

            var text = line;
            string typeName = null;
            // depth counts open braces; characters are collected into current only at depth 2 or
            // more, inside an inner group, and each inner '}' turns current into one argument row.
            var depth = 0;
            var arguments = new List<string[]>();
            var current = string.Empty;

            // For option{{1,2},{3}} the type name is "option" and the rows are ["1","2"] and
            // ["3"]; the comma between the groups, at depth 1, is ignored, and the last '}' brings
            // depth to 0.
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i].Equals('{'))
                {
                    // Only the first '{' sets the name, and a name written on an earlier line is
                    // included because continuation lines are appended to text.
                    if (typeName == null)
                        typeName = text.Substring(0, i);

                    depth++;
                    current = string.Empty;
                }
                else if (text[i].Equals('}'))
                {
                    depth--;
                    if (depth != 0)
                    {
                        arguments.Add(SplitArguments(current));
                    }
                }
                else
                {
                    if (depth > 1)
                    {
                        current += text[i].ToString();
                    }
                }


                // Stops as soon as the outer block closes, so characters after it on the same line
                // are ignored.
                if (typeName != null && depth == 0)
                {
                    break;
                }

                // At the last character, with braces still open or no '{' seen yet, the next
                // non-empty normalized line is appended; the loop condition rereads text.Length,
                // so scanning continues into it. If the reader has no more lines, the loop ends
                // with whatever has been gathered.
                if (i == text.Length - 1)
                {
                    if (reader.PeekLine() != null)
                    {
                        // Skip empty lines
                        while (NormalizeLine(reader.PeekLine()).Length == 0)
                        {
                            _logger.DebugWithFormat("Skipping empty line: '{0}'", reader.NextLine());
                        }

                        text += NormalizeLine(reader.NextLine());
                    }
                }
            }

            _logger.DebugWithFormat("Type: '{0}', Value: '{1}'", typeName, text);
            return CreateStatement(typeName, arguments);
        }

        /// <summary>
        /// Cuts text at commas outside quotes, with the same parity counting as RemoveWhitespace,
        /// and keeps the quotes in the pieces: 'a,b',c gives "'a,b'" and "c". Empty text gives one
        /// empty string, and a trailing comma gives a trailing empty piece.
        /// </summary>
        private string[] SplitArguments(string text)
        {
            var doubleQuotes = 0;
            var singleQuotes = 0;
            var val = new StringBuilder();
            var seg = new List<string>();
            for (var i = 0; i < text.Length; i++)
            {
                var ch = text[i];

                if (ch == '"')
                {
                    if (singleQuotes == 0 || singleQuotes % 2 == 0)
                    {
                        doubleQuotes++;
                    }
                }
                if (ch == '\'')
                {
                    if (doubleQuotes == 0 || doubleQuotes % 2 == 0)
                    {
                        singleQuotes++;
                    }
                }

                if (ch == ',')
                {
                    if (singleQuotes == 0 || singleQuotes % 2 == 0)
                    {
                        if (doubleQuotes == 0 || doubleQuotes % 2 == 0)
                        {
                            seg.Add(val.ToString());
                            val = new StringBuilder();
                            continue;
                        }
                    }
                }

                val.Append(ch);
            }
            seg.Add(val.ToString());

            return seg.ToArray();
        }

        /// <summary>
        /// Converts each raw argument to a value, then picks the record class from the lowercased
        /// type name; each constructor receives that lowercased name and code page 1252.
        /// </summary>
        private VfsStatementBase CreateStatement(string typeName,
                IList<string[]> rawArguments )
        {
            IList<IVfsValue[]> arguments = null;
            if (rawArguments != null)
            {
                arguments = new List<IVfsValue[]>();
                foreach (var line in rawArguments)
                {
                    var ret = new IVfsValue[line.Length];
                    for (var i = 0; i < ret.Length; i++)
                    {
                        // Order matters: the // and #include prefixes are tested first, then a
                        // piece with exactly two dots, such as 1.2.3 (three parts after Split), is
                        // kept as literal text instead of being evaluated; anything else goes
                        // through ParseValue.
                        if (line[i].StartsWith(LineComment))
                        {
                            ret[i] = new StringNode(line[i].Replace(LineComment, ""));
                        }
                        else if (line[i].StartsWith(IncludeDirective))
                        {
                            ret[i] = new SingleCharValue(line[i].Replace(IncludeDirective, ""));
                        }
                        else if (line[i].Split('.').Length == 3)
                        {
                            ret[i] = new StringNode(line[i]);
                        }
                        else
                        {
                            ret[i] = ParseValue(line[i]);
                        }
                    }
                    arguments.Add(ret);
                }
            }
            // Matching goes through ToLower, so Header and HEADER both reach the header case.
            switch (typeName.ToLower())
            {
                case "defineflash":
                    return new DirectoryRecord(arguments, typeName.ToLower(), FileEncoding);
                case "option":
                    return new FileRecord(arguments, typeName.ToLower(), FileEncoding);
                case "vfsoption":
                    return new EmptyRecord(arguments, typeName.ToLower(), FileEncoding);
                case "chassis":
                    return new RawStatement(arguments, typeName.ToLower(), FileEncoding);
                case "curveoption":
                    return new PoolRecord(arguments, typeName.ToLower(), FileEncoding);
                case "baudrateoption":
                    return new ReportControlStatement(arguments, typeName.ToLower(), FileEncoding);
                case "header":
                    // Only the header case passes an extra false flag to its constructor.
                    return new RecordWriteStatement(arguments, typeName.ToLower(), FileEncoding, false);
                default:
                    _logger.WarningWithFormat("Unknown Type: '{0}'", typeName);
                    // An unknown name yields null, which Parse adds to its list as it is, so
                    // callers may receive null entries.
                    return null;
            }
        }

        #endregion
    }
}
