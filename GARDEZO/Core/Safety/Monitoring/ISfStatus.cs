namespace GARDEZO.Core.Safety.Monitoring
{
    public interface ISfStatus1
    {
        bool StoRequestedDin { get; }

        bool Ss1RequestedDin { get; }

        bool Ss2RequestedDin { get; }

        bool SqsRequestedDin { get; }

        bool SsrRequestedDin { get; }

        bool Sls1RequestedDin { get; }

        bool Sls2RequestedDin { get; }

        bool Sls3RequestedDin { get; }
    }

    public interface ISfStatus2
    {
        bool SdiPlusRequestedDin { get; }

        bool SdiMinusRequestedDin { get; }

        bool SsmRequestedDin { get; }

        bool SmsRequestedDin { get; }

        bool SarRequestedDin { get; }
    }

    public interface ISfStatus3
    {
        bool StoRequestedPlc { get; }

        bool Ss1RequestedPlc { get; }

        bool Ss2RequestedPlc { get; }

        bool SqsRequestedPlc { get; }

        bool SsrRequestedPlc { get; }

        bool Sls1RequestedPlc { get; }

        bool Sls2RequestedPlc { get; }

        bool Sls3RequestedPlc { get; }
    }

    public interface ISfStatus4
    {
        bool SdiPlusRequestedPlc { get; }

        bool SdiMinusRequestedPlc { get; }

        bool SsmRequestedPlc { get; }

        bool SmsRequestedPlc { get; }

        bool SarRequestedPlc { get; }
    }

    public interface ISfStatus5
    {
        bool StoActivity { get; }

        bool Ss1Activity { get; }

        bool Ss2Activity { get; }

        bool SqsActivity { get; }

        bool SsrActivity { get; }

        bool Sls1Activity { get; }

        bool Sls2Activity { get; }

        bool Sls3Activity { get; }
    }

    public interface ISfStatus6
    {
        bool SdiPlusActivity { get; }

        bool SdiMinusActivity { get; }

        bool SsmActivity { get; }

        bool SmsActivity { get; }

        bool SarActivity { get; }
    }

    public interface ISfStatus7
    {
        bool StoReached { get; }

        bool Ss1Reached { get; }

        bool Ss2Reached { get; }

        bool SqsReached { get; }

        bool SsrReached { get; }

        bool Sls1Reached { get; }

        bool Sls2Reached { get; }

        bool Sls3Reached { get; }
    }

    public interface ISfStatus8
    {
        bool SdiPlusReached { get; }

        bool SdiMinusReached { get; }

        bool SsmReached { get; }

        bool SmsReached { get; }

        bool SarReached { get; }

        bool SosReached { get; }

        bool SbcReached { get; }
    }

    public interface ISfStatus9
    {
        bool Din1State { get; }

        bool Din2State { get; }

        bool Din3State { get; }

        bool Din4State { get; }

        bool Dout1State { get; }

        bool Dout2State { get; }

        bool SsmAboveMaxLimit { get; }

        bool SsmBelowMinLimit { get; }
    }

    public interface ISfStatus10
    {
        bool AcknowledgeRequestedDin { get; }

        bool AcknowledgeRequestedPlc { get; }

        bool AcknowledgeRequestedDrive { get; }

        bool Ss1RampSelected { get; }

        bool Ss2RampSelected { get; }

        bool ResetRequestedDin { get; }

        bool ResetRequestedPlc { get; }

        bool ResetRequestedDrive { get; }
    }

    public interface IProfiSafeStatus
    {
        bool IParOk { get; }

        bool VseInFault { get; }

        bool CommunicationCrcFault { get; }

        bool CommunicationWatchDogFault { get; }

        bool VseInFailState { get; }

        bool ToggleBit { get; }

        bool ConsecutiveNumberReset { get; }
    }
}
