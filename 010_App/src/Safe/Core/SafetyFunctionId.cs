namespace Safe.Core
{
    /// <summary>
    /// The entries from Sto to Sdi are safety functions. General_Parameters, Input_Output, FieldBus
    /// and Unknown follow them. Adding a value before Unknown shifts its numeric value.
    /// </summary>
    public enum SafetyFunctionId
    {
        Sto,
        Ss1,
        Ss2,
        Sqs,
        Sos,
        Sbc,
        Sls,
        Ssr,
        Sms,
        Ssm,
        Sar,
        Sdi,
        General_Parameters,
        Input_Output,
        FieldBus,
        Unknown
    }
    /// <summary>
    /// The three Requested values mark where a request came from: Din, Plc or Drive.
    /// </summary>
    public enum SafetyFunctionStatus
    {
        Reached,
        Activity,
        Idle,
        RequestedDin,
        RequestedPlc,
        RequestedDrive
    }
}
