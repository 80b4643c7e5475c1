namespace Safe.Core.Container
{
    /// <summary>
    /// None is zero, so a default value means no ramp is selected.
    /// </summary>
    public enum SsrAndSlsRampSelectValue
    {
        None,
        Ramp1,
        Ramp2,
        // Other names: ValueN names the value; One and Two, and on the SLS page the modes whose pictures and
        // dependent ramp parameters match None, Ramp1 and Ramp2.
        Value0 = None,
        Value1 = Ramp1,
        Value2 = Ramp2,
        One = Ramp1,
        Two = Ramp2,
        Configuration = None,
        ConfigurationAndDatabaseValues = Ramp1,
        DatabaseValues = Ramp2,
    }
}
