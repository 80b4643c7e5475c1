/*
 * Numeric parameter kinds: None at 0 and five value types after it.
 */
using System;

namespace App
{
    public enum ParameterKind : int
    {
        None = 0,
        Byte = 1,
        Word = 2,
        Long = 3,
        Single = 4,
        Double = 5,
    }
}
