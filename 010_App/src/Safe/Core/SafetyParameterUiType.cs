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
        // Other names: 008 (App.Settings) ControlType and 009 (ServiceHandlers) ParameterDataType.
        Bool = Boolean,
        Double = Number,
        Selection = Select,
        TextBox = String,
        Phone = TextArea,
        DateTime = Date,
        Time = Timespan,
        Error = Unkown,
        Real = Number,
        Integer = Select,
        Frontplate = Boolean,
        ByteString = TextArea,
        Enumeration = Date,
        LongEnumeration = Timespan,
    }
}
