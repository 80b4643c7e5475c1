using Safe.Core;

namespace Safe.Adapter.SafetyFunction.Enums
{
    public enum DigitalOutputValue
    {
        /// <summary>
        /// Means no status is assigned to the output.
        /// </summary>
        None = 0,
        /// <summary>
        /// Safe Stop Monitoring.
        /// </summary>
        Ssm = 1,
        /// <summary>
        /// Status of the SBC (Safe Brake Control) output.
        /// </summary>
        Sbc = 2,
        /// <summary>
        /// Group1 to Group8 occupy 3 to 10 consecutively, so the group index equals the value minus
        /// 2.
        /// </summary>
        Group1 = 3,
        Group2 = 4,
        Group3 = 5,
        Group4 = 6,
        Group5 = 7,
        Group6 = 8,
        Group7 = 9,
        Group8 = 10
    }
}
