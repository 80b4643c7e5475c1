namespace App
{
    using System.Diagnostics.CodeAnalysis;

    using GARDEZO.Core.Common.Reference;
    using System.Collections.Generic;

    /// <summary>
    /// Provides equality comparison for MT references
    /// </summary>
    public class MtReferenceComparer : IEqualityComparer<IMtReference>
    {
        /// <summary>
        /// Returns true if the specified references are equal
        /// </summary>
        /// <param name="x">First reference</param>
        /// <param name="y">Second reference</param>
        /// <returns>True if equal, false otherwise</returns>
        public bool Equals(
            IMtReference x,
            IMtReference y)
        {
            // special case for both reference null
            if (x == null)
            {
                // Two nulls are equal; one null and one non-null are not.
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

            // checks individual parts
            return (x.Module == y.Module) &&
                            (x.Table == y.Table);
        }

        /// <summary>
        /// Caalculates a hash code for the specified reference
        /// </summary>
        /// <param name="obj">Reference to calculate hash code for</param>
        /// <returns>Calculated hash code</returns>
        public int GetHashCode(
            IMtReference obj)
        {
            // special case that obj can be null
            if (obj != null)
            {
                // The hash uses exactly the fields compared in Equals, keeping equal references on
                // equal hash codes.
                return HashCombiner.Combine(new int[] { obj.Module, obj.Table });
            }

            return 0;
        }
    }
}
