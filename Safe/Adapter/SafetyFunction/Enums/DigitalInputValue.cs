using Safe.Core;

namespace Safe.Adapter.SafetyFunction.Enums
{
    /// <summary>
    /// Functions that can be assigned to a digital input. The numbers are fixed codes, so new
    /// entries should be appended, not inserted.
    /// </summary>
    public enum DigitalInputValue
    {
        /// <summary>
        /// Means no function is assigned to the input.
        /// </summary>
        None = 0,
        /// <summary>
        /// Acknowledge fault input.
        /// </summary>
        Acknowledge = 1,
        /// <summary>
        /// Forces the SBC + STO the safe state.
        /// </summary>
        StoAndSbc = 2,
        /// <summary>
        /// Initiates SS1 if the specific SS1-controlled is enabled.
        /// </summary>
        Ss1 = 3,

        /// <summary>
        /// Initiates SOS if the specific SOS-controlled is enabled.
        /// </summary>
        Ss2AndSos = 4,

        /// <summary>
        /// Enables SQS if the specific SQS inhibit control is disabled.
        /// </summary>
        Sqs = 5,
        /// <summary>
        /// Enables SLS-1 if the specific SLS-1 control is disabled.
        /// </summary>
        Sls1 = 6,
        /// <summary>
        /// Enables SLS-2 if the specific SLS-2 control is disabled.
        /// </summary>
        Sls2 = 7,
        /// <summary>
        /// Enables SSR if the specific SSR control is disabled.
        /// </summary>
        Ssr = 8,

        /// <summary>
        /// Monitors movement in the positive direction of the SSM/SMS safe speed. This
        /// must only be used if SSR or SSM/SMS is enabled and 'Movement in positive
        /// direction' is checked under 'Speed range monitoring' or 'Stop monitoring'.
        /// </summary>
        SdIplus = 9,
        /// <summary>
        /// Monitors movement in the negative direction of the SSM/SMS safe speed. This
        /// must only be used if SSR or SSM/SMS is enabled and 'Movement in positive
        /// direction' is unchecked under 'Speed range monitoring' or 'Stop monitoring'.
        /// </summary>
        SdIminus = 10,
        /// <summary>
        /// Retriggers the stop monitoring time defined under 'Stop monitoring' if the
        /// specific SSR/SAR control is enabled.
        /// </summary>
        Sar = 11,
        /// <summary>
        /// Enables SSM/SMS in the direction defined under 'Speed range monitoring' if
        /// the specific SSM/SMS inhibit control is disabled.
        /// </summary>
        Ssm = 12,
        /// <summary>
        /// Enables SMS in the direction defined under 'Speed range monitoring' if the
        /// specific SMS control is disabled.
        /// </summary>
        Sms = 13,
        /// <summary>
        /// Ramp-monitored SS1 counterpart of Ss2Ramp.
        /// </summary>
        Ss1Ramp = 14,
        /// <summary>
        /// Starts monitoring with SS2-ramp in the direction defined under 'Stop
        /// monitoring' if the specific SS2-ramp control is disabled.
        /// </summary>
        Ss2Ramp = 15,
        /// <summary>
        /// Resets the Safe Drive Module.
        /// </summary>
        Reset = 16,
        /// <summary>
        /// Simultaneous, combined acknowledge and reset.
        /// </summary>
        AcknowledgeAndReset = 17
    }
}
