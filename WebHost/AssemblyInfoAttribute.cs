/*
 * Declares an attribute that accepts one string and stores nothing.
 */
using System;

namespace WebHost
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string s)
        {
        }
    }
}
