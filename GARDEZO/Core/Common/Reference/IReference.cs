/*
 * Merges every reference kind into one type; IReferenceFactory returns this type for every kind it
 * creates.
 */
using System;

namespace GARDEZO.Core.Common.Reference
{
    public interface IReference : IIdOrIndexReference, IIdReference, IIndexReference, IMtrReference, IMtReference, IDdcpReference, IFcReference, IPMVReference, INameReference
    {
        /// <summary>
        /// Type of the reference.
        /// </summary>
        Type ReferenceType { get; }
    }
}
