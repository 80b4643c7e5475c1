namespace App
{
    /// <summary>
    /// Values start at 1, so a zero default matches no named kind.
    /// </summary>
    internal enum MenuItemKind : int
    {
        Text = 1,
        Numeric = 2,
        Choice = 3,
        Date = 4,
        Time = 5,
        Hidden = 6,
        ReadOnly = 7,
        Group = 8,
    }
}
