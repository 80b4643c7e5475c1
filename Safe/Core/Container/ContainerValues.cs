namespace Safe.Core.Container
{
    /// <summary>
    /// The digital input a function listens to. Input1 to Input4 share their numbers with
    /// Ss1AndSs2RampSelectEnum.Din1 to Din4 and with the inputs of SsmInputSelect, because the
    /// catalog casts between them.
    /// </summary>
    public enum InputSelect
    {
        None = 0,
        Input1 = 1,
        Input2 = 2,
        Input3 = 3,
        Input4 = 4,
    }

    /// <summary>
    /// Like InputSelect, but SSM can also be switched on or off for good instead of by an input.
    /// </summary>
    public enum SsmInputSelect
    {
        None = 0,
        Input1 = 1,
        Input2 = 2,
        Input3 = 3,
        Input4 = 4,
        Active = 5,
        Inactive = 6,
    }

    public enum OutputSelect
    {
        None = 0,
        Output1 = 1,
        Output2 = 2,
    }

    /// <summary>
    /// The output groups digital output 1 can show.
    /// </summary>
    public enum DigitalOut1GroupSelect
    {
        None = 0,
        Group1 = 1,
        Group2 = 2,
        Group3 = 3,
        Group4 = 4,
    }

    /// <summary>
    /// The output groups digital output 2 can show.
    /// </summary>
    public enum DigitalOut2GroupSelect
    {
        None = 0,
        Group5 = 5,
        Group6 = 6,
        Group7 = 7,
        Group8 = 8,
    }

    /// <summary>
    /// Signal level of an input channel.
    /// </summary>
    public enum InputMode
    {
        Low = 0,
        High = 1,
    }

    /// <summary>
    /// Mode of a channel of digital output 1.
    /// </summary>
    public enum OutputModeA
    {
        Disabled = 0,
        Enabled = 1,
    }

    /// <summary>
    /// Mode of a channel of digital output 2 and of the STO output.
    /// </summary>
    public enum OutputModeB
    {
        Inactive = 0,
        Active = 1,
    }

    /// <summary>
    /// Stuck-at-high diagnostics of an output channel.
    /// </summary>
    public enum StuckAtHighTime
    {
        Both = 0,
    }

    public enum ServerType
    {
        None = 0,
    }

    /// <summary>
    /// Output groups 1 and 5, in the order of the SafetyParameterId Group1 entries.
    /// </summary>
    public enum OutGroupEntryA
    {
        StoReached = 0,
        Ss1Reached = 1,
        Ss2Reached = 2,
        Item3 = 3,
        Item4F = 4,
        SbcReached = 5,
        StoSbcReached = 6,
    }

    /// <summary>
    /// Output groups 2 and 6, in the order of the SafetyParameterId Group2 entries.
    /// </summary>
    public enum OutGroupEntryB
    {
        SLS_1_REACHED = 0,
        Sls2Reached = 1,
        Sls3Reached = 2,
        KEAssertSsrReached = 3,
        Item4F = 4,
        KEAssertSsmReached = 5,
        AboveMaxLimit = 6,
        KEAssertSsmBelowMinLimit = 7,
        SarReached12 = 8,
        SDI_PLUS_MINUS_REACHED = 9,
        SDI_PLUS_REACHED = 10,
    }

    /// <summary>
    /// Output groups 3 and 7, in the order of the SafetyParameterId Group3 entries.
    /// </summary>
    public enum OutGroupEntryC
    {
        KE_STO = 0,
        Item1 = 1,
        Ss2Active = 2,
        Item3 = 3,
        SLS_1_ACTIVITY = 4,
        Sls2Activated = 5,
        Sls3Activated = 6,
        KE_SSR_FM_ForceMovementDone = 7,
        SmsActivated = 8,
        SsmActive = 9,
        SarActivityOutput = 10,
        SdiMinusActivityOutput = 11,
        SDI_PLUS_ACTIVITY = 12,
    }

    /// <summary>
    /// Output groups 4 and 8, in the order of the SafetyParameterId Group4 entries.
    /// </summary>
    public enum OutGroupEntryD
    {
        WarningInAnySafetyFunction = 0,
        LimitVioalationAnySafety = 1,
    }
}
