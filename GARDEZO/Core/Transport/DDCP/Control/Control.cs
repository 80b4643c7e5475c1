using System;

namespace GARDEZO.Core.Transport.DDCP.Control
{
    /// <summary>
    /// Keys of the local control panel, one bit each.
    /// </summary>
    [Flags]
    public enum Keys : uint
    {
        NoKeyPressed = 0,
        OkKeyboardBit = 1 << 0,
        UpKeyboardBit = 1 << 1,
        DownKeyboardBit = 1 << 2,
        HandKeyboardBit = 1 << 3,
        OffKeyboardBit = 1 << 4,
        AutoKeyboardBIt = 1 << 5,
        ResetKeyboardBit = 1 << 6
    }

    /// <summary>
    /// Panel state answered to a key press, one bit each.
    /// </summary>
    [Flags]
    public enum KeyPressStatus : uint
    {
        HandLedOn = 1 << 0,
        AutoLedOn = 1 << 1,
        LocalRefActive = 1 << 2
    }
}
