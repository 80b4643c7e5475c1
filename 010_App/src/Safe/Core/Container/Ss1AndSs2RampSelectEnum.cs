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
        // Other names: the ramp-select options (GlobalPlc, RampRamp1, RampRamp2), the ramp whose parameters
        // depend on the value, and Fieldbus, the value that needs the fieldbus function.
        Fieldbus = Plc,
        SelectOtherRamp = Plc,
        SelectRamp4 = Ramp1,
        SelectRamp5 = Ramp2,
        SS2_S_TYPE = Ramp1,
        SS2_I_TYPE = Ramp2,
        // Names that no evidence ties to a value above.
        Both = 7,
        SLS_S_NONLINEAR = 8,
    }
}
