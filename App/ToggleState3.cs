namespace App
{
    /// <summary>
    /// Off is 0, so default(ToggleState3) reads as Off.
    /// </summary>
    public enum ToggleState3 : int
    {
        Off = 0,
        On = 1,
    }
}
