/*
 * Attribute whose constructor takes a string argument but keeps none of it.
 */
using System;

namespace App.SafetyConfig
{
    public class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
