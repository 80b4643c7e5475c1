/*
 * A tree node of settings keyed by dot-separated paths, where each node can hold a number, a text
 * value and named children. SplitPath peels off the first path segment. SetValueAt, Append and
 * GetNumber then recurse into the matching child with the remainder until the path is empty and
 * the current node answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    class SettingGroup : ITextBuffer
    {
        internal int numberValue;
        internal String textValue;
        internal Dictionary<String, ITextBuffer> children = new Dictionary<String, ITextBuffer>();

        public SettingGroup() { }

        public SettingGroup(int value)
        {
            numberValue = value;
        }

        public SettingGroup(String value)
        {
            textValue = value;
        }

        /// <summary>
        /// Splits at the first dot, so "A.B.C" gives "A" and "B.C". A path with no dot, or one
        /// starting with a dot, stays whole as head with an empty rest.
        /// </summary>
        public static void SplitPath(String path, out String head, out String rest)
        {
            int dot;

            dot = path.IndexOf('.');

            if (dot < 1)
            {
                head = path;
                rest = "";
                return;
            }

            head = path.Substring(0, dot);
            rest = path.Substring(dot + 1);
        }

        public void SetValueAt(String head, ITextBuffer value)
        {
            String rest;
            SplitPath(head, out head, out rest);
            if (rest == "")
            {
                // The last segment is created or overwritten. Intermediate segments must already
                // exist, because the indexer below throws KeyNotFoundException for a missing key.
                children[head] = value;
                return;
            }

            ITextBuffer child = children[head];
            if (child.GetType() != typeof(SettingGroup)) Logger2.Throw(String.Format("[GARDEZO] runtime error: unable to descends tree via sub node!"));

            ((SettingGroup) child).SetValueAt(rest, value);
        }

        /// <summary>
        /// Returns the node the path names rather than appending anything. Each segment must exist
        /// as a child.
        /// </summary>
        public ITextBuffer Append(String path)
        {
            String head;
            SplitPath(path, out head, out path);

            if (!children.ContainsKey(head)) Logger2.Throw(new Exception(String.Format("[GARDEZO] runtime error: invalid default key-value '{0}' requested on key '{1}'!", head, path)));

            if (path == "") return children[head];

            ITextBuffer child = children[head];
            return child.Append(path);
        }

        /// <summary>
        /// True for any non-zero number, which is how the 1/0 condition flags are tested.
        /// </summary>
        public bool Matches(String path)
        {
            return GetNumber(path) != 0;
        }

        public int Count(String path)
        {
            return GetNumber(path);
        }

        public String Read(String path)
        {
            if (path != "") return ((SettingGroup) Append(path)).Read("");
            return textValue;
        }

        int GetNumber(String path)
        {
            int result;
            if (path == "")
            {
                result = numberValue;
                // Text takes priority over the number when both are set, and it must parse as an
                // int or int.Parse throws.
                if (textValue != null) result = int.Parse(textValue);
            }
            else
            {
                String head;
                SplitPath(path, out head, out path);

                ITextBuffer child = Append(head);
                result = child.Count(path);
            }

            return result;
        }
    }
}
