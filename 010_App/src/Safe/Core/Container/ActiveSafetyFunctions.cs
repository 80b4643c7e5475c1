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
    }
}
