using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace App
{
    /// <summary>
    /// One command of a boot-loader script: what it does, the property id or ids it works on,
    /// the response node it fills, and the criteria that must hold before it runs.
    /// </summary>
    public class FileRequest
    {
        public enum CommandCode
        {
            None,
            Append,
            Get,
            Set,
            Rebuild,
            SetPropertyBits,
            ClearPropertyBits,
            Sign,
            Erase,
            Uuid,
            Truncate,
            Dump
        }

        private readonly List<Criterion> criteria = new List<Criterion>();

        public CommandCode Command { get; set; }

        public bool IsMultiValue { get; set; }

        public ushort Value { get; set; }

        public ushort[] Values { get; set; }

        public string Key { get; set; }

        public string Label { get; set; }

        public MbootNode Target { get; set; }

        /// <summary>
        /// Where a Get command writes what it read; null when it is not written out.
        /// </summary>
        public Stream FileStream { get; set; }

        public List<Criterion> Criteria
        {
            get { return criteria; }
        }

        /// <summary>
        /// The property id, or the ids joined by '/', as the script writes them.
        /// </summary>
        public string ValueText
        {
            get { return IsMultiValue && Values != null ? string.Join("/", Values.Select(v => v.ToString())) : Value.ToString(); }
        }
    }

    /// <summary>
    /// A condition of a script command on one property (or several): that it exists, equals or
    /// matches its response node, or the negation; Priority says what a failed condition does.
    /// </summary>
    public class Criterion
    {
        public enum ConditionKind
        {
            NoCondition,
            Exists,
            Equals,
            Match,
            NotExist,
            NotEqual,
            NotMatch
        }

        public enum Slot
        {
            Primary,
            Secondary,
            Tertiary,
            Quaternary
        }

        public Criterion(ConditionKind condition, ushort value)
        {
            Condition = condition;
            Value = value;
        }

        public Criterion(ConditionKind condition, ushort[] values)
        {
            Condition = condition;
            Values = values;
            IsMultiValue = true;
        }

        public ConditionKind Condition { get; private set; }

        public bool IsMultiValue { get; private set; }

        public ushort Value { get; private set; }

        public ushort[] Values { get; private set; }

        public string Text { get; set; }

        public Slot Priority { get; set; }

        public MbootNode Target { get; set; }

        public string ValueText
        {
            get { return IsMultiValue && Values != null ? string.Join("/", Values.Select(v => v.ToString())) : Value.ToString(); }
        }
    }
}
