namespace Safe.Core.Container
{
    /// <summary>
    /// Members are implicitly numbered from zero in declaration order, so inserting or reordering
    /// changes the stored value of every later member.
    /// </summary>
    public enum ActiveSafetyFunctions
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
        // Other names: the short names in upper case and the spelled-out names.
        STO = Sto,
        SS1 = Ss1,
        SS2 = Ss2,
        SQS = Sqs,
        SOS = Sos,
        SBC = Sbc,
        SLS = Sls,
        SSR = Ssr,
        SMS = Sms,
        SSM = Ssm,
        SAR = Sar,
        SDI = Sdi,
        SafeBrakeControl = Sbc,
        // Functions named by 009 that have no entry above.
        SFC = 12,
        SLA = 13,
        SLP = 14,
        SLI = 15,
    }
}
