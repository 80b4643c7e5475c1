namespace Safe.Core.Monitoring
{
    /// <summary>
    /// Values are explicit, so members can be reordered without changing their numbers.
    /// </summary>
    public enum ExtraSafetyFunctionStatusInfo
    {
        NotDefined = 0,
        Sls1 = 1,
        Sls2 = 2,
        Sls3 = 3,
        SdiPlus = 4,
        SdiMinus = 5,
        RequestAck = 6,
        RequestReset = 7,

        // The same values under the names the handlers (009) use.
        Input_1 = NotDefined,
        Feedback_Loop = SdiPlus,
        Safety_Function_for_Inputs_3_and_4 = SdiMinus,
        Success = RequestAck,
        Fail = RequestReset,

        // The same values under the names the real drives (004) use.
        MonitoredLimit1 = Sls1,
        MonitoredLimit2 = Sls2,
        MonitoredLimit3 = Sls3,
        SafeDirectionPlus = SdiPlus,
        SafeDirectionMinus = SdiMinus,
        Acknowledge = RequestAck,
        Reset = RequestReset,
    }
}
