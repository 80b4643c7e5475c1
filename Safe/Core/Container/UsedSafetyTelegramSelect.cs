namespace Safe.Core.Container
{
    /// <summary>
    /// Member values equal the telegram numbers themselves rather than indexes.
    /// </summary>
    public enum UsedSafetyTelegramSelect
    {
        Value30 = 30,
        Value31 = 31,
        Value58000 = 58000,
        // No telegram: the value of a new container.
        None = 0,
        // Names with values of their own, apart from the telegram numbers above.
        Cip = 1,
        RedundantDigital = 2,
    }
}
