namespace App
{
    using System.Diagnostics.CodeAnalysis;

    using GARDEZO.Core.Common.Reference;
    using System.Collections.Generic;

    /// <summary>
    /// Provides equality comparison for MTL references
    /// </summary>
    public class MtlReferenceComparer : IEqualityComparer<IMtlReference>
    {
        /// <summary>
        /// Returns true if the specified references are equal
        /// </summary>
        /// <param name="x">First reference</param>
        /// <param name="y">Second reference</param>
        /// <returns>True if equal, false otherwise</returns>
        public bool Equals(
            IMtlReference x,
            IMtlReference y)
        {
            // special case for both reference null
            if (x == null && y == null)
            {
                // Both null counts as equal, matching the hash of 0 for null.
                return true;
            }

            // no part can be null at this point
            if (x == null || y == null)
            {
                return false;
            }

            // checks individual parts
            return (x.Module == y.Module) &&
                            (x.Table == y.Table) &&
                        (x.Language == y.Language);
        }

        /// <summary>
        /// Caalculates a hash code for the specified reference
        /// </summary>
        /// <param name="obj">Reference to calculate hash code for</param>
        /// <returns>Calculated hash code</returns>
        public int GetHashCode(
            IMtlReference obj)
        {
            // special case that obj can be null
            if (obj != null)
            {
                // All three compared fields are hashed so equal keys always share a hash code.
                return HashCombiner.Combine(new int[] { obj.Module, obj.Table, obj.Language });
            }

            return 0;
        }
    }
}
