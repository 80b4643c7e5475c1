/*
 * Wraps a VfsStatement whose ErrorKind comes from the caller and carries no payload.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Application;

namespace App
{
    class BareStatement : VfsStatement
    {
        public BareStatement(ErrorKind type)
                : base(type)
        {
        }
    }
}
