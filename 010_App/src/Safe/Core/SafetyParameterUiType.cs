using System;

namespace Safe.Core
{
    /// <summary>
    /// Unkown is zero, so a default value means no editor field kind has been set.
    /// </summary>
    public enum SafetyParameterUiType
    {
        Unkown,
        Number,
        String,
        Select,
        Boolean,
        TextArea,
        Date,
        Timespan,
    }
}
