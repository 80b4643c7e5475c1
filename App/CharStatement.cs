/*
 * Carries one character together with the fixed ErrorKind.ErrCode27, which it passes to the
 * VfsStatement base.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Application;

namespace App
{
    class CharStatement : VfsStatement
    {

        private char _character;
        public CharStatement(char character)
                : base(ErrorKind.ErrCode27)
        {
            Character = character;
        }

        public char Character
        {
            get { return _character; }
            // Only the constructor sets this, so the character cannot change after creation.
            private set { _character = value; }
        }
    }
}
