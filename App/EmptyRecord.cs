/*
 * Represents a statement with no fields of its own, adding nothing to what VfsStatementBase
 * provides.
 */
using System.Collections.Generic;
using System.Text;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    public class EmptyRecord : VfsStatementBase
    {
        public EmptyRecord(IList<IVfsValue[]> lines, string name, Encoding encoding)
            : base(lines, name, encoding)
        {
        }
    }
}
