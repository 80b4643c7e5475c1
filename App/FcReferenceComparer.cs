namespace App
{
    using System.Diagnostics.CodeAnalysis;

    using GARDEZO.Core.Common.Reference;
    using System.Collections.Generic;

    /// <summary>
    /// Provides equality comparison for base reference functions
    /// </summary>
    public class FcReferenceComparer : IEqualityComparer<IFcReference>
    {
        /// <summary>
        /// Returns true if the specified references are equal
        /// </summary>
        /// <param name="x">First reference</param>
        /// <param name="y">Second reference</param>
        /// <returns>True if equal, false otherwise</returns>
        public bool Equals(
            IFcReference x,
            IFcReference y)
        {
            // special case for both reference null
            if (x == null)
            {
                // Two null references count as equal, matching GetHashCode giving 0 for null.
                if (y == null)
                {
                    return true;
                }
            }

            // no part can be null at this point
            if (x == null || y == null)
            {
                // Reached with exactly one side null, since both-null already returned.
                return false;
            }

            // checks individual parts
            return (x.ParameterOrMenuNumber == y.ParameterOrMenuNumber) &&
                            (x.ParameterIndex == y.ParameterIndex) &&
                            (x.ParameterSetup == y.ParameterSetup);
        }

        /// <summary>
        /// Caalculates a hash code for the specified reference
        /// </summary>
        /// <param name="obj">Reference to calculate hash code for</param>
        /// <returns>Calculated hash code</returns>
        public int GetHashCode(
            IFcReference obj)
        {
            // special case that obj can be null
            if (obj != null)
            {
                // ParameterSetup is part of both equality and hash here, unlike the general
                // ReferenceComparer, which ignores it.
                return HashCombiner.Combine(new int[] { obj.ParameterOrMenuNumber, obj.ParameterIndex, obj.ParameterSetup });
            }

            // Null hashes to 0 so the comparer can be used with null keys without throwing.
            return 0;
        }
    }
}
