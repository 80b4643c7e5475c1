namespace Safe.Core.Container
{
    /// <summary>
    /// Implicit values start at zero with SqsSto.
    /// </summary>
    public enum SqsTypeValue
    {
        SqsSto,
        SqsSs1,
        SqsSs2,
        // Other names: the SQS type options; Ss2Sos is the third option (pictures SQS_SS2_SOS_*).
        Sto = SqsSto,
        Ss1 = SqsSs1,
        Ss2 = SqsSs2,
        Ss2Sos = SqsSs2,
    }
}
