/*
 * Reads characters one at a time from a StreamReader and lets callers push characters back. Pushed
 * characters come out first, the latest first, before the stream is read again.
 */
using System.IO;
using System.Collections.Generic;

namespace App
{
    public class PushbackReader
    {
        private readonly StreamReader _reader;
        private string _name;

        private readonly Stack<char> _pushback = new Stack<char>();

        public PushbackReader(StreamReader reader, string name)
        {
            _reader = reader;
            Name = name;
        }

        public string Name
        {
            get { return _name; }
            private set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Returns false, with ch set to '\0', only when nothing is pushed back and Peek reports
        /// the end of the stream.
        /// </summary>
        public bool TryRead(out char ch)
        {
            if (_pushback.Count > 0)
            {
                ch = _pushback.Pop();
                return true;
            }
            if (_reader.Peek() > -1)
            {
                ch = (char)_reader.Read();
                return true;
            }
            ch = '\0';
            return false;
        }

        public void Unread(char ch)
        {
            _pushback.Push(ch);
        }
    }

}
