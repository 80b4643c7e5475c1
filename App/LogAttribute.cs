using System;

namespace App
{
    /// <summary>
    /// Marks an assembly, class or method for logging.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class LogAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogAttribute"/> class.
        /// </summary>
        public LogAttribute()
        {
        }
    }
}
