/*
 * Pairs an integer value with a size under the fixed ErrorKind.ErrCode1, which goes to the
 * VfsStatement base; the constructor sets both once.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Application;

namespace App
{
    class ValueStatement : VfsStatement
    {

        private int _value;
        private int _size;
        public ValueStatement(int value, int size)
                : base(ErrorKind.ErrCode1)
        {
            Value = value;
            // Neither argument is checked, so a zero or negative size is stored as given.
            Size = size;
        }

        public int Value
        {
            get { return _value; }
            private set { _value = value; }
        }

        public int Size
        {
            get { return _size; }
            private set { _size = value; }
        }
    }
}
