/*
 * Holds a settable list of LogEntry records. The list starts null, because the constructor assigns
 * nothing.
 */
using System.Collections.Generic;

namespace App.SafetyConfig
{
    /// <summary>
    /// Collection of activity log entries.
    /// </summary>
    public class ActivityLogSet
    {
        IList<LogEntry> _activities;

        public ActivityLogSet()
        {
        }

        /// <summary>
        /// The setter stores the caller's list reference, so later changes to that list show
        /// through this property.
        /// </summary>
        public IList<LogEntry> ActivityLog
        {
            get { return _activities; }
            set { _activities = value; }
        }
    }
}
