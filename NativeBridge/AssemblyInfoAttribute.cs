/*
 * Attribute whose constructor accepts a string but keeps no state.
 */
namespace NativeBridge
{
    using System;

    public class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
