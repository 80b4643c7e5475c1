using System.Collections.Generic;
namespace App.SafetyConfig
{
    /// <summary>
    /// Supplies a list of names; the interface says nothing of order or duplicates.
    /// </summary>
    public interface IStringListProvider
    {
        IList<string> GetNames();
    }
}
