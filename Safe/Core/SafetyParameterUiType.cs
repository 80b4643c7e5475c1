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
        // 009 (ServiceHandlers) ParameterDataType names. The catalog answer sends Double, String/Phone,
        // DateTime/Time, Selection and Bool; project values are written as numbers for Real, Integer and
        // Frontplate (Integer carries the option list) and as text for the others; Error stands for no type.
        Bool = Boolean,
        Double = Number,
        Selection = Select,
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
