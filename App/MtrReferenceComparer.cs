namespace App
{
    using System.Diagnostics.CodeAnalysis;

    using GARDEZO.Core.Common.Reference;
    using System.Collections.Generic;

    /// <summary>
    /// Provides equality comparison for MTR references
    /// </summary>
    public class MtrReferenceComparer : IEqualityComparer<IMtrReference>
    {
        /// <summary>
        /// Returns true if the specified references are equal
        /// </summary>
        /// <param name="x">First reference</param>
        /// <param name="y">Second reference</param>
        /// <returns>True if equal, false otherwise</returns>
        public bool Equals(
            IMtrReference x,
            IMtrReference y)
        {
            // special case for both reference null
            if (x == null)
            {
                // Two null references are equal here; a single null is handled below.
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
                            (x.Table == y.Table) &&
                            (x.Row == y.Row);
        }

        /// <summary>
        /// Caalculates a hash code for the specified reference
        /// </summary>
        /// <param name="obj">Reference to calculate hash code for</param>
        /// <returns>Calculated hash code</returns>
        public int GetHashCode(
            IMtrReference obj)
        {
            // special case that obj can be null
            if (obj != null)
            {
                // Hashing module, table and row matches the fields Equals compares.
                return HashCombiner.Combine(new int[] { obj.Module, obj.Table, obj.Row });
            }

            return 0;
        }
    }
}
