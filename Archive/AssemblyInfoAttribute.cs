using System;

namespace Archive
{
  /// <summary>
  /// Marks a type with an assembly description.
  /// </summary>
  internal class AssemblyInfoAttribute : Attribute
  {
    /// <summary>
    /// Initializes a new instance of the AssemblyInfoAttribute class.
    /// </summary>
    /// <param name="str">The description.</param>
    public AssemblyInfoAttribute(string str)
    {
    }
  }
}
