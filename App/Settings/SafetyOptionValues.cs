/*
 * Collects the option value keys as internal static strings, grouped by region. Each key is
 * written in upper snake case after a group prefix such as GLOBAL_, DIN_, DOUT_ or
 * SUPPORTED_ENCODER_. The class is static and internal, so it is never instantiated and is read by
 * name only from inside this assembly.
 */
namespace App.Settings
{
    internal static class SafetyOptionValues
    {
        #region Global constants

        /// <summary>
        /// These are static fields, not const or readonly. That means they cannot serve as switch
        /// case labels or attribute arguments, and any code in the assembly could assign a new
        /// string that every later reader would see.
        /// </summary>
        internal static string GlobalNotUsed = "GLOBAL_NOTUSED";
        internal static string GlobalEnabled = "GLOBAL_ENABLED";
        internal static string GlobalDisabled = "GLOBAL_DISABLED";
        internal static string AcknowledgeAutomatic = "ACKNOWLEDGE_AUTOMATIC";
        internal static string AcknowledgeManual = "ACKNOWLEDGE_MANUAL";
        internal static string GlobalPlc = "GLOBAL_PLC";
        internal static string GlobalNone = "GLOBAL_NONE";
        #endregion

        #region Digital Input (dIn)

        internal static string DinAcknowledge = "DIN_ACKNOWLEDGE";
        internal static string DinReset = "DIN_RESET";
        internal static string DinAcknowledgeAndReset = "DIN_ACKNOWLEDGE_AND_RESET";
        /// <summary>
        /// Not every value in this region carries the DIN_ prefix: the RAMP_, ORDER_, MONITORING_
        /// and SQS_TYPE_ values and GLOBAL_SSM also sit here, so DIN_ alone does not identify the
        /// region.
        /// </summary>
        internal static string RampRamp1 = "RAMP_RAMP1";
        internal static string RampRamp2 = "RAMP_RAMP2";
        internal static string OrderSbcBeforeSto = "ORDER_SBC_BEFORE_STO";
        internal static string OrderSbcAfterSto = "ORDER_SBC_AFTER_STO";
        internal static string MonitoringTime = "MONITORING_TIME";
        internal static string MonitoringTimeZeroSpeed = "MONITORING_TIME_ZERO_SPEED";
        internal static string MonitoringTimeZeroSpeedRamp = "MONITORING_TIME_ZERO_SPEED_RAMP";
        internal static string SqsTypeSto = "SQS_TYPE_STO";
        internal static string SqsTypeSs1 = "SQS_TYPE_SS1";
        internal static string SqsTypeSs2 = "SQS_TYPE_SS2";

        internal static string DinStoSbc = "DIN_STO_SBC";
        internal static string DinSs1 = "DIN_SS1";
        internal static string DinSs1Ramp = "DIN_SS1_RAMP";
        internal static string DinSs2Sos = "DIN_SS2_SOS";
        internal static string DinSs2SosRamp = "DIN_SS2_SOS_RAMP";
        internal static string DinSqs = "DIN_SQS";
        /// <summary>
        /// The text does not follow mechanically from the field name. DinSls1 becomes DIN_SLS_1,
        /// with an underscore before the digit, while DoutGroup1 becomes DOUT_GROUP1, without one,
        /// so a new entry must spell out its exact text.
        /// </summary>
        internal static string DinSls1 = "DIN_SLS_1";
        internal static string DinSls2 = "DIN_SLS_2";
        internal static string DinSsr = "DIN_SSR";
        internal static string DinSdiPlus = "DIN_SDI_PLUS";
        internal static string DinSdiMinus = "DIN_SDI_MINUS";
        internal static string DinSar = "DIN_SAR";
        internal static string GlobalSsm = "GLOBAL_SSM";
        internal static string DinSms = "DIN_SMS";

        #endregion

        #region Digital Output (dOut)
        internal static string DoutSbc = "DOUT_SBC";
        internal static string DoutGroup1 = "DOUT_GROUP1";
        internal static string DoutGroup2 = "DOUT_GROUP2";
        internal static string DoutGroup3 = "DOUT_GROUP3";
        internal static string DoutGroup4 = "DOUT_GROUP4";
        internal static string DoutGroup5 = "DOUT_GROUP5";
        internal static string DoutGroup6 = "DOUT_GROUP6";
        internal static string DoutGroup7 = "DOUT_GROUP7";
        internal static string DoutGroup8 = "DOUT_GROUP8";
        #endregion

        #region FieldBus Type
        /// <summary>
        /// The prefix FIELDBUSTYPE_ is written with no underscore between its two words, unlike
        /// SUPPORTED_ENCODER_ below.
        /// </summary>
        internal static string FieldbusTypeProfibus = "FIELDBUSTYPE_PROFIBUS";
        internal static string FieldbusTypeProfinet = "FIELDBUSTYPE_PROFINET";
        internal static string FieldbusTypeEthercat = "FIELDBUSTYPE_ETHERCAT";

        #endregion

        #region SIL
        /// <summary>
        /// The level number is part of the text (SIL_1 to SIL_3, plus SIL_NO), not a separate
        /// integer.
        /// </summary>
        internal static string SilNo = "SIL_NO";
        internal static string Sil1 = "SIL_1";
        internal static string Sil2 = "SIL_2";
        internal static string Sil3 = "SIL_3";

        #endregion

        #region DriveTelegram
        /// <summary>
        /// The telegram number is embedded in the text, as in TELEGRAM_58000 for Telegram58000.
        /// </summary>
        internal static string Telegram0 = "TELEGRAM_0";
        internal static string Telegram30 = "TELEGRAM_30";
        internal static string Telegram31 = "TELEGRAM_31";
        internal static string Telegram58000 = "TELEGRAM_58000";

        #endregion

        #region SupportedEncoders

        /// <summary>
        /// The voltage is part of the text with an underscore before V, so EncPowerSupply12V gives
        /// ENC_POWER_SUPPLY_12_V.
        /// </summary>
        internal static string EncPowerSupply0V = "ENC_POWER_SUPPLY_0_V";
        internal static string EncPowerSupply5V = "ENC_POWER_SUPPLY_5_V";
        internal static string EncPowerSupply12V = "ENC_POWER_SUPPLY_12_V";
        internal static string EncPowerSupply15V = "ENC_POWER_SUPPLY_15_V";
        internal static string EncPowerSupply24V = "ENC_POWER_SUPPLY_24_V";

        internal static string EncRefSignalNoReferenceSignal = "ENC_REF_SIGNAL_NO_REFERENCE_SIGNAL";
        internal static string EncRefSignalReferenceSignalChosen = "ENC_REF_SIGNAL_REFERENCE_SIGNAL_CHOSEN";

        /// <summary>
        /// Single encoder kinds come first. The later groups are combinations whose text joins
        /// these names, for example INCREMENTAL_HTL and PROXIMITY_SWITCH_1 in
        /// SUPPORTED_ENCODER_INCREMENTAL_HTL_PROXIMITY_SWITCH_1.
        /// </summary>
        internal static string SupportedEncoderNoEncoder = "SUPPORTED_ENCODER_NO_ENCODER";
        internal static string SupportedEncoderSincos = "SUPPORTED_ENCODER_SINCOS";
        internal static string SupportedEncoderIncrementalHtl = "SUPPORTED_ENCODER_INCREMENTAL_HTL";
        internal static string SupportedEncoderIncrementalTtl = "SUPPORTED_ENCODER_INCREMENTAL_TTL";
        internal static string SupportedEncoderResolver = "SUPPORTED_ENCODER_RESOLVER";
        internal static string SupportedEncoderProximitySwitch1 = "SUPPORTED_ENCODER_PROXIMITY_SWITCH_1";
        internal static string SupportedEncoderProximitySwitch2 = "SUPPORTED_ENCODER_PROXIMITY_SWITCH_2";
        internal static string SupportedEncoderEstimatedSpeed = "SUPPORTED_ENCODER_ESTIMATED_SPEED";

        /// <summary>
        /// Each combination is its own literal, not built from the single-kind fields, so editing a
        /// single kind's text leaves every combination that contains it unchanged.
        /// </summary>
        internal static string SupportedEncoderIncrementalHtlProximitySwitch1 = "SUPPORTED_ENCODER_INCREMENTAL_HTL_PROXIMITY_SWITCH_1";
        internal static string SupportedEncoderIncrementalTtlProximitySwitch1 = "SUPPORTED_ENCODER_INCREMENTAL_TTL_PROXIMITY_SWITCH_1";
        internal static string SupportedEncoderEstimatedSpeedProximitySwitch1 = "SUPPORTED_ENCODER_ESTIMATED_SPEED_PROXIMITY_SWITCH_1";

        internal static string SupportedEncoderIncrementalHtlEstimatedSpeed = "SUPPORTED_ENCODER_INCREMENTAL_HTL_ESTIMATED_SPEED";
        internal static string SupportedEncoderIncrementalTtlEstimatedSpeed = "SUPPORTED_ENCODER_INCREMENTAL_TTL_ESTIMATED_SPEED";

        internal static string SupportedEncoderSincosProximitySwitch1 = "SUPPORTED_ENCODER_SINCOS_PROXIMITY_SWITCH_1";

        /// <summary>
        /// Termination variants are listed only for kinds based on SINCOS or INCREMENTAL_TTL; there
        /// is none for HTL, resolver or estimated speed alone.
        /// </summary>
        internal static string SupportedEncoderSincosTermination = "SUPPORTED_ENCODER_SINCOS_TERMINATION";
        internal static string SupportedEncoderIncrementalTtlTermination = "SUPPORTED_ENCODER_INCREMENTAL_TTL_TERMINATION";
        internal static string SupportedEncoderIncrementalTtlProximitySwitch1Termination = "SUPPORTED_ENCODER_INCREMENTAL_TTL_PROXIMITY_SWITCH_1_TERMINATION";
        internal static string SupportedEncoderIncrementalTtlEstimatedSpeedTermination = "SUPPORTED_ENCODER_INCREMENTAL_TTL_ESTIMATED_SPEED_TERMINATION";
        internal static string SupportedEncoderSincosProximitySwitch1Termination = "SUPPORTED_ENCODER_SINCOS_PROXIMITY_SWITCH_1_TERMINATION";

        #endregion

        #region Logic Function Block

        /// <summary>
        /// LOGIC_NAND and LOGIC_NOR are separate entries, not a negation flag on LOGIC_AND or
        /// LOGIC_OR.
        /// </summary>
        internal static string LogicAnd = "LOGIC_AND";
        internal static string LogicOr = "LOGIC_OR";
        internal static string LogicNand = "LOGIC_NAND";
        internal static string LogicNor = "LOGIC_NOR";

        #endregion
    }
}
