namespace Safe.Core.Container
{
    /// <summary>
    /// Plc is zero; each later member's value depends on its position.
    /// </summary>
    public enum Ss1AndSs2RampSelectEnum
    {
        Plc,
        Din1,
        Din2,
        Din3,
        Din4,
        Ramp1,
        Ramp2,
        // Names with values of their own, after the selections above.
        Both = 7,
        SLS_S_NONLINEAR = 8,
    }
}
