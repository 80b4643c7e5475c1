/*
 * Abstract base that stores the ErrorKind each subclass constructor supplies; Type can only be
 * read from outside once it is constructed.
 */
using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Application;

namespace App
{
    public abstract class VfsStatement
    {
        private ErrorKind _type;
        protected VfsStatement(ErrorKind type)
        {
            Type = type;
        }

        public ErrorKind Type
        {
            get { return _type; }
            private set { _type = value; }
        }
    }
}
