/*
 * Holds a string tagged with ErrorKind.ErrNone through the VfsStatement base; the constructor sets
 * the string once.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Application;

namespace App
{
    class TextStatement : VfsStatement
    {

        private string _str;
        public TextStatement(string text)
                : base(ErrorKind.ErrNone)
        {
            Str = text;
        }

        public string Str
        {
            get { return _str; }
            private set { _str = value; }
        }
    }
}
