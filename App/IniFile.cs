#region using

using System.IO;
using System.Collections.Generic;

#endregion

namespace App
{
    /// <summary>
    /// Class that defines like a API to read ini files
    /// </summary>
    public class IniFile
    {
        #region variables

        /// <summary>
        /// this string contains the Comment delimiter
        /// </summary>
        private string _CommentDelimiter = null;

        /// <summary>
        /// this byte array contains the raw blob
        /// </summary>
        private byte[] _blob = null;

        /// <summary>
        /// this dictionary contains the config entries
        /// </summary>
        private Dictionary<string, string> dConfigEntries = new Dictionary<string, string>();

        #endregion

        #region constructors

        /// <summary>
        /// Parses the blob at once through the Content setter; a null blob makes the stream
        /// constructor throw.
        /// </summary>
        public IniFile(byte[] blob, string _comment = ";")
        {
            CommentDelimiter = _comment;
            this.Content = blob;
        }

        public IniFile()
        {
            CommentDelimiter = ";";
        }

        #endregion

        #region properties

        /// <summary>
        /// gets or sets the string of the comment delimiter
        /// </summary>
        public string CommentDelimiter
        {
            get
            {
                return _CommentDelimiter;
            }
            set
            {
                _CommentDelimiter = value;
            }
        }

        /// <summary>
        /// gets or sets the byte blob where we should read the settings from
        /// </summary>
        public byte[] Content
        {
            get
            {
                return _blob;
            }
            set
            {
                // Old entries are cleared before parsing, so assigning new content replaces all
                // settings rather than merging them.
                this._blob = null;
                this.dConfigEntries.Clear();

                this._blob = value;
                using (StreamReader oConfigReader = new StreamReader(new MemoryStream(this._blob)))
                {
                    string sCurrentGroupName = "";

                    string sLine;
                    while ((sLine = oConfigReader.ReadLine()) != null)
                    {
                        sLine = sLine.Trim();

                        if (sLine.Length == 0)
                        {
                            continue;
                        }

                        // An empty or null delimiter disables comment detection, so every line is
                        // parsed.
                        if ((string.IsNullOrEmpty(CommentDelimiter)) || (!sLine.StartsWith(CommentDelimiter)))
                        {
                            // A '[' line without ']' is not a group and falls through to the
                            // key/value check.
                            if (sLine.StartsWith("["))
                            {
                                if (sLine.Contains("]"))
                                {
                                    int end_group = sLine.IndexOf(']');
                                    // Text after the first ']' is ignored. For example, "[ Net ]
                                    // x" selects group "Net".
                                    sCurrentGroupName = sLine.Substring(1, end_group - 1).Trim();

                                    continue;
                                }
                            }

                            if (sLine.Contains("="))
                            {
                                // Only the first '=' splits the line, so values may contain '='.
                                // For example, "a=b=c" gives key a, value "b=c".
                                int pos_eq = sLine.IndexOf('=');
                                string key = sLine.Substring(0, pos_eq).Trim();
                                string sValue = sLine.Substring(pos_eq + 1).Trim();

                                // Keys are stored lowercase as "/group/key", so lookups are
                                // case-insensitive. Entries before any group use "//key".
                                string fullkey = string.Format("/{0}/{1}", sCurrentGroupName, key).ToLower();

                                // Only one pair of enclosing quotes is removed; a single '"' is
                                // kept as is.
                                if (sValue.StartsWith("\""))
                                {
                                    if (sValue.EndsWith("\""))
                                    {
                                        sValue = sValue.Substring(1, sValue.Length - 2);
                                    }
                                }

                                // Repeated keys are kept in order as "key #2", "key #3", and so
                                // on, which GetValues reads back. The numbering starts at 2
                                // because i is incremented before its first use.
                                if (dConfigEntries.ContainsKey(fullkey))
                                {
                                    // found duplicate
                                    int i = 1;
                                    string duplicate_key;
                                    do
                                    {
                                        duplicate_key = string.Format("{0} #{1}", fullkey, ++i);
                                    } while (dConfigEntries.ContainsKey(duplicate_key));
                                    dConfigEntries.Add(duplicate_key, sValue);
                                }
                                else
                                {
                                    dConfigEntries.Add(fullkey, sValue);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// this internal function returns the raw value of the entry
        /// </summary>
        /// <param name="Group"></param>
        /// <param name="Key"></param>
        /// <param name="value"></param>
        /// <returns>true if found, false if not</returns>
        private bool _getSettingsEntry(string Group, string Key, out string value)
        {
            string fullkey;

            // A leading "/" on Group is optional; both forms build the same stored key.
            if (Group.StartsWith("/"))
            {
                fullkey = string.Format("{0}/{1}", Group, Key).ToLower();
            }
            else
            {
                Group = "/" + Group;
                fullkey = string.Format("{0}/{1}", Group, Key).ToLower();
            }

            return this.dConfigEntries.TryGetValue(fullkey, out value);
        }

        /// <summary>
        /// Returns a string entry, or the default value if it cannot be read or found etc.
        /// </summary>
        /// <param name="Group"></param>
        /// <param name="Key"></param>
        /// <param name="defaultvalue"/>
        /// <returns>settings entry as a string</returns>
        public string GetString(string Group, string Key, string defaultvalue = null)
        {
            string result;

            if (!_getSettingsEntry(Group, Key, out result))
            {
                return defaultvalue;
            }

            return result;
        }

        public string this[string Group, string Key]
        {
            get
            {
                return GetString(Group, Key, null);
            }
        }

        /// <summary>
        /// Returns an int entry, or the default value if it cannot be read or found etc.
        /// </summary>
        /// <param name="Group"></param>
        /// <param name="Key"></param>
        /// <param name="defaultvalue"/>
        /// <param name="min"/>
        /// <param name="max">/</param>
        /// <returns>settings entry as an int</returns>
        public int GetInt(string Group, string Key, int defaultvalue = 0,
            int min = int.MinValue, int max = int.MaxValue)
        {
            // Non-integer numbers such as "2.7" are parsed as a double and truncated toward zero,
            // giving 2. Parsing uses the current culture.
            string result;

            if (!_getSettingsEntry(Group, Key, out result))
            {
                return defaultvalue;
            }

            int value;

            if (!int.TryParse(result, out value))
            {
                double actualvalue;
                if (!double.TryParse(result, out actualvalue))
                {
                    return defaultvalue;
                }
                else
                {
                    value = (int)actualvalue;
                }
            }

            // Out-of-range values are clamped to [min, max]; unparsable or missing values return
            // defaultvalue unclamped.
            if (value < min)
            {
                value = min;
            }

            if (value > max)
            {
                value = max;
            }

            return value;
        }

        /// <summary>
        /// Returns a double entry, or the default value if it cannot be read or found etc.
        /// </summary>
        /// <param name="Group"></param>
        /// <param name="Key"></param>
        /// <param name="defaultvalue"/>
        /// <param name="min"/>
        /// <param name="max">/</param>
        /// <returns>settings entry as a double</returns>
        public double GetDouble(string Group, string Key, double defaultvalue = 0, double min = double.MinValue,
            double max = double.MaxValue)
        {
            string result;

            if (!_getSettingsEntry(Group, Key, out result))
            {
                return defaultvalue;
            }

            double value;
            if (!double.TryParse(result, out value))
            {
                return defaultvalue;
            }

            if (value < min)
            {
                value = min;
            }

            if (value > max)
            {
                value = max;
            }

            return value;
        }

        /// <summary>
        /// Returns a bool entry, or the default value if it cannot be read or found etc.
        /// </summary>
        /// <param name="Group"></param>
        /// <param name="Key"></param>
        /// <param name="defaultvalue">/</param>
        /// <returns>settings entry as a bool</returns>
        public bool GetBool(string Group, string Key, bool defaultvalue = false)
        {
            string result;

            if (!_getSettingsEntry(Group, Key, out result))
            {
                return defaultvalue;
            }

            // Only values starting with "0" are false, so any other text, including
            // "false" or "no", reads as true.
            if (result != "1")
            {
                return !result.StartsWith("0", System.StringComparison.CurrentCultureIgnoreCase);

            }
            return true;
        }

        /// <summary>
        /// Find all entries with the given group and key. Keys are automatically supported in the form Key #2, Key #3, etc.
        /// </summary>
        /// <param name="Group"></param>
        /// <param name="Key"></param>
        /// <returns>A list of values of all entries.</returns>
        public string[] GetValues(string Group, string Key)
        {
            // Generate the search key
            string search;
            if (Group.StartsWith("/"))
            {
                search = string.Format("{0}/{1}", Group, Key).ToLower();
            }
            else
            {
                search = string.Format("/{0}/{1}", Group, Key).ToLower();
            }

            // Find the first entry
            string value;
            // Returns null, not an empty array, when the key is absent. Collection stops at the
            // first missing "#n" suffix.
            if (!this.dConfigEntries.TryGetValue(search, out value))
            {
                return null;
            }

            // Read all entries
            List<string> result = new List<string>();
            result.Add(value);

            int i = 1;
            while (true)
            {
                string suffixSearch = string.Format("{0} #{1}", search, ++i);
                if (!this.dConfigEntries.TryGetValue(suffixSearch, out value))
                {
                    break;
                }
                result.Add(value);
            }

            return result.ToArray();
        }
        #endregion
    }
}
