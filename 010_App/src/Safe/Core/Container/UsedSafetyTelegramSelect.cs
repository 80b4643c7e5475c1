namespace Safe.Core.Container
{
    /// <summary>
    /// Member values equal the telegram numbers themselves rather than indexes.
    /// </summary>
    public enum UsedSafetyTelegramSelect
    {
        Value30 = 30,
        Value31 = 31,
        Value58000 = 58000
    }
}
