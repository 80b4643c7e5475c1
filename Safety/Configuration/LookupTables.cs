/*
 * Holds two shared string-to-integer maps as static fields, null until assigned.
 */
namespace Safety.Configuration
{
    using System.Collections.Generic;

    internal class LookupTables
    {
        internal static Dictionary<string, int> FirstLookup;
        internal static Dictionary<string, int> SecondLookup;
    }
}
