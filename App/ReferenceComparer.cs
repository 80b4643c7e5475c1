namespace App
{
    using System;
    using GARDEZO.Core.Common.Reference;
    using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Provides equality comparison for references
	/// </summary>
	public class ReferenceComparer : IEqualityComparer<IReference>
    {
        /// <summary>
        /// Returns true if the specified references are equal
        /// </summary>
        /// <param name="x">First reference</param>
        /// <param name="y">Second reference</param>
        /// <returns>True if equal, false otherwise</returns>
        public bool Equals(
            IReference x,
            IReference y)
        {
            // special case for both reference null
            if (x == null)
            {
                if (y == null)
                {
                    return true;
                }
            }

            // no part can be null at this point
            if (x == null || y == null)
            {
                return false;
            }

            // check for the type first of all
            if (x.ReferenceType != y.ReferenceType)
            {
                return false;
            }

            // now depending on type, check individual parts
            if (x.ReferenceType == typeof(IPMVReference))
            {
				// y is assumed to expose the same fields as x because both share the same
				// ReferenceType.
				return (x.PowerUnitNumber == y.PowerUnitNumber) &&
						(x.PowerUnitModule == y.PowerUnitModule) &&
						(x.PowerUnitVariable == y.PowerUnitVariable);
			}

            if (x.ReferenceType == typeof(IMtrReference))
            {
				return (x.Module == y.Module) &&
						(x.Table == y.Table) &&
						(x.Row == y.Row);
			}

			if (x.ReferenceType == typeof(IIdReference))
			{
				return (x.Id == y.Id);
			}

			if (x.ReferenceType == typeof(IIndexReference))
			{
				return (x.IsSystemIndex == y.IsSystemIndex) &&
						(x.Index == y.Index) &&
						(x.Slot == y.Slot);
			}

			// Only number and index are compared; ParameterSetup is ignored here, unlike in
			// FcReferenceComparer.
			if (x.ReferenceType == typeof(IFcReference))
			{
				return (x.ParameterOrMenuNumber == y.ParameterOrMenuNumber) &&
						(x.ParameterIndex == y.ParameterIndex);
			}

			// Any reference kind not listed above makes Equals throw, so a dictionary using this
			// comparer fails on such keys.
			throw new NotImplementedException("Comparison of this type of reference is not supported");
        }

        /// <summary>
        /// Caalculates a hash code for the specified reference
        /// </summary>
        /// <param name="obj">Reference to calculate hash code for</param>
        /// <returns>Calculated hash code</returns>
        public int GetHashCode(
            IReference obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // now depending on type, calculate all parts
            if (obj.ReferenceType == typeof(IMtrReference))
            {
                // Each branch hashes the same fields its Equals branch compares, so equal
                // references share a hash code.
                return HashCombiner.Combine(new int[] { obj.Module, obj.Table, obj.Row });
            }

			if (obj.ReferenceType == typeof(IIdReference))
			{
                // Id is used directly as the hash since it is the only compared field.
                return obj.Id;
			}

			if (obj.ReferenceType == typeof(IIndexReference))
			{
                // The bool is turned into 0 or 1 so it can join the integer hash.
                return HashCombiner.Combine(new int[] { obj.Index, Convert.ToInt32(obj.IsSystemIndex), obj.Slot });
			}

			if (obj.ReferenceType == typeof(IFcReference))
			{
                return HashCombiner.Combine(new int[] { obj.ParameterOrMenuNumber, obj.ParameterIndex });
			}

			// Power-unit references and unknown kinds all hash to 0; that is allowed but puts them
			// all in one bucket.
			return 0;
        }
    }
}
