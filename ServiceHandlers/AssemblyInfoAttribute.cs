using System;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Safe.Adapter.ServiceInteraction")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Systems")]
[assembly: AssemblyProduct("Safe.Adapter.ServiceInteraction")]
[assembly: AssemblyCopyright("Copyright © 2015")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: Guid("6936c56f-d3b3-4cfd-90ad-9140bdb07c28")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]

namespace ServiceHandlers
{
    /// <summary>
    /// AllowMultiple lets this attribute appear several times on one assembly. The constructor
    /// discards its string, so a usage stores no value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
