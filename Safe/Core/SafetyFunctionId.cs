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
        Unknown,
        // 009 (ServiceHandlers) EventId names: the short names in upper case and the spelled-out names.
        SS1 = Ss1,
        SS2 = Ss2,
        SOS = Sos,
        Fieldbus = FieldBus,
        STO = Sto,
        SBC = Sbc,
        SLS = Sls,
        SSR = Ssr,
        SMS = Sms,
        SSM = Ssm,
        SAR = Sar,
        SDI = Sdi,
        General = General_Parameters,
        SafeTorqueOff = Sto,
        SafeStopOne = Ss1,
        SafeStopTwo = Ss2,
        SafeQuickStop = Sqs,
        SafeSpeedMonitor = Ssm,
        SafeDirection = Sdi,
        SafeLimitedSpeed = Sls,
        SafeMaximumSpeed = Sms,
        SafeSpeedRange = Ssr,
        SafeAccelerationRange = Sar,
        // Names with values of their own, after Unknown (Configuration is the catalog's).
        Configuration = 16,
        SFC = 17,
        SLA = 18,
        SLP = 19,
        SLI = 20,
        Input_Module_2 = 21,
        Input_Module_3 = 22,
        Input_Module_4 = 23,
        Input_Module_5 = 24,
        Reversal_Protection = 25,

        // The sources of acknowledge and reset requests in the real drives' activity log (004);
        // the handlers (009) read these three ids as request sources.
        Din = Input_Module_3,
        Drive = Input_Module_4,
        Plc = Input_Module_5,
        // The monitoring entries of the real drives (004): the three SLS limits are one entry;
        // Design and OpModeDependency have no entry above.
        Sls1 = Sls,
        ConfigurationMode = Configuration,
        Design = 26,
        OpModeDependency = 27,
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
        RequestedDrive,

        // The same values under the names the handlers (009) use.
        Active = Activity,
        Acknowledge = RequestedDin,
        Reset = RequestedPlc,
        Passive = RequestedDrive,

        // The states the real drives' monitoring (004) reports; Undefined is a function with no
        // state read yet.
        FunctionActive = Activity,
        FunctionTerminated = Reached,
        Undefined = 6,
    }
}
