/*
 * Names encoder setups as numbers in which each single option owns one bit, from 1 to 128, and
 * each combined setup is the sum of its bits; for example, TtlAndProximitySwitch1WithTermination
 * is Ttl 4 + ProximitySwitch1 16 + TerminationResistor 128 = 148.
 */
namespace Safe.Core.Container
{
    public enum SupportedEncoderSelect
    {
        NoEncoder = 0,
        SinCos = 1,
        Htl = 2,
        Ttl = 4,
        Resolver = 8,
        ProximitySwitch1 = 16,
        ProximitySwitch2 = 32,
        ProximitySwitch1And2 = 48,
        EstimatedSpeed = 64,
        EstimatedSpeedAndProximitySwitch1 = 80,
        TerminationResistor = 128,
        HtlAndProximitySwitch1 = 18,
        TtlAndProximitySwitch1 = 20,
        HtlAndEstimatedSpeed = 66,
        TtlAndEstimatedSpeed = 68,
        SinCosAndProximitySwitch1 = 17,
        /// <summary>
        /// Adding the termination bit 128 to a setup gives its terminated form: SinCos is 1, so
        /// SinCosWithTermination is 1 + 128 = 129.
        /// </summary>
        SinCosWithTermination = 129,
        TtlWithTermination = 132,
        TtlAndProximitySwitch1WithTermination = 148,
        TtlAndEstimatedSpeedWithTermination = 196,
        SinCosAndProximitySwitch1WithTermination = 145,
        // Names with values of their own, from 1000, so none equals an option above.
        Encoder1 = 1000,
        INCREMENTAL_ENCODER1_1 = 1001,
        INCREMENTAL_ENCODER2_1 = 1002,
        ABSOLUTE_ENCODER1_1 = 1003,
        INCREMENTAL_NO_TEST_PULSES_ENCODER1_1 = 1004,
        INCREMENTAL_ON_THE_FLY1_1 = 1005,
    }
}
