using System;
using System.IO;

namespace App {
    /// <summary>
    /// Wrapper class to StreamReader that allows peeking one line ahead.
    /// </summary>
    public class LineReader : IDisposable {
        private readonly StreamReader reader;
        private string peekedLine;
        
        public LineReader (StreamReader reader) {
            this.reader = reader;
        }

        /// <summary>
        /// Repeated peeks return the same buffered line without reading further. At end of stream
        /// nothing is buffered and null is returned.
        /// </summary>
        public string PeekLine () {
            if (peekedLine != null)
                return peekedLine;

            string line = reader.ReadLine ();
            if (line == null)
                return null;
            peekedLine = line;
            return line;
        }

        public string NextLine () {
            if (peekedLine == null)
                return reader.ReadLine ();

            // Else, we have peeked data; return that and set to null.
            string returnMe = peekedLine;
            // Clearing the buffer makes the next call read from the stream.
            peekedLine = null;
            return returnMe;
        }

         public void Dispose() {
            // Also disposes the StreamReader passed to the constructor.
            reader.Dispose();
        }
    }
}
