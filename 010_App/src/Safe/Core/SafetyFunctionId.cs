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
        // Other names of the entries above. 008 (App.Settings): the page icon a function id is given with, or
        // the page that holds the parameter a reference names; 009 (ServiceHandlers): the upper-case short
        // names and the spelled-out function names.
        None = Sto,
        SafetyFunction = Sqs,
        SsrRamp = Ssr,
        SS1 = Ss1,
        SS2 = Ss2,
        SOS = Sos,
        GeneralParameters = General_Parameters,
        Safety = General_Parameters,
        Drive = General_Parameters,
        ENCODER = General_Parameters,
        Encoder = General_Parameters,
        SpeedEncoder1 = General_Parameters,
        DigitalInput = Input_Output,
        DigitalInputs = Input_Output,
        DigitalOutput = Input_Output,
        Fieldbus = FieldBus,
        SafeFieldbus = FieldBus,
        SafetyLogic = FieldBus,
        STO = Sto,
        SQS = Sqs,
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
        // Names that no evidence ties to an entry above.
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
    }
}
