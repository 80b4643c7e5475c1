using System.Collections.Generic;

namespace App.SafetyConfig
{
    /// <summary>
    /// Shared base for a configuration snapshot; both lists stay null until a caller or a derived
    /// constructor sets them.
    /// </summary>
    public class SafetyConfiguration
    {
        public SafetyConfiguration()
        {
        }

        /// <summary>
        /// The count of Safety Functions doesn't need to be the same in every log.
        /// </summary>
        public IList<SafetyFunctionInfo> SafetyFunctions { get; set; }

        public IList<PortStatus> IoParameters { get; set; }
    }
}
