namespace App.SafetyConfig
{
    /// <summary>
    /// A display pair of name and value, with an optional unit.
    /// </summary>
    public class NamedValue
    {
        string _name;
        string _value;
        string _unit;

        /// <summary>
        /// Leaves Unit null, so callers must handle a missing unit.
        /// </summary>
        public NamedValue(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public NamedValue(string name, string value, string unit)
        {
            Name = name;
            Value = value;
            Unit = unit;
        }

        /// <summary>
        /// Name e.g. Speed.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Unit like mm/s, °, hours, ...
        /// </summary>
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// The value can contain a complete sentence.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
