/*
 * Holds a text string tagged with the fixed ErrorKind.ErrCode20 through the VfsStatement base.
 */
using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Application;

namespace App
{
    class LiteralStatement : VfsStatement
    {

        private string _string;
        public LiteralStatement(string text)
                : base(ErrorKind.ErrCode20)
        {
            String = text;
        }

        public string String
        {
            get { return _string; }
            // Only the constructor calls this setter, so the string is fixed once assigned; null
            // is stored as given.
            private set { _string = value; }
        }
    }
}
