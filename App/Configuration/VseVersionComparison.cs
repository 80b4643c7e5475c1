using System;

namespace App.Configuration
{
    /// <summary>
    /// How the VSE version of a dummy device compares to the expected one
    /// </summary>
    internal enum VseVersionComparison
    {
        /// <summary>
        /// No comparison result given
        /// </summary>
        Unspecified = 0,
        /// <summary>
        /// Version is to be seen as higher
        /// </summary>
        Higher = 1,
        /// <summary>
        /// Version is to be seen as lower
        /// </summary>
        Lower = 2,
    }
}
