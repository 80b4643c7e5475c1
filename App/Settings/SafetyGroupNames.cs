/*
 * Holds upper-case group names as internal static strings with underscores between words. Unlike
 * the plausibility keys they share no prefix, and the later safety-function groups all end in
 * _GROUP.
 */
namespace App.Settings { using System;
using System.Text;



internal static class SafetyGroupNames
{
    internal static string Verification = "VERIFICATION";
    internal static string Ramp1 = "RAMP1";
    internal static string Ramp2 = "RAMP2";
    internal static string Inputs = "INPUTS";
    internal static string Outputs = "OUTPUTS";
    internal static string TestPulse = "TEST_PULSE";
    internal static string Encoder = "ENCODER";
    internal static string AdvancedIomp = "RAADVANCED_IOMP";
    /// <summary>
    /// Numbered families (custom outputs 1 and 2, debounce inputs 1 to 4, output groups 1 to 8) get
    /// one field per number, with the number in both the field name and the text.
    /// </summary>
    internal static string CustomDout1 = "CUSTOM_DOUT_1";
    internal static string CustomDout2 = "CUSTOM_DOUT_2";
    internal static string DebounceInput1 = "DEBOUNCE_INPUT_1";
    internal static string DebounceInput2 = "DEBOUNCE_INPUT_2";
    internal static string DebounceInput3 = "DEBOUNCE_INPUT_3";
    internal static string DebounceInput4 = "DEBOUNCE_INPUT_4";
    /// <summary>
    /// Common, Fieldbus and Profisafe hold the field name in upper case with no suffix.
    /// </summary>
    internal static string Common = "COMMON";
    internal static string Fieldbus = "FIELDBUS";
    internal static string Profisafe = "PROFISAFE";
    internal static string EstimatedSpeedConfiguration = "ESTIMATED_SPEED_CONFIGURATION";
    /// <summary>
    /// From here to SmsGroup each text is the abbreviation followed by _GROUP, so SlsGroup holds
    /// SLS_GROUP.
    /// </summary>
    internal static string SdiGroup = "SDI_GROUP";
    internal static string StoGroup = "STO_GROUP";
    internal static string SbcGroup = "SBC_GROUP";
    internal static string Ss1Group = "SS1_GROUP";
    internal static string Ss2Group = "SS2_GROUP";
    internal static string SosGroup = "SOS_GROUP";
    internal static string SqsGroup = "SQS_GROUP";
    internal static string SsrGroup = "SSR_GROUP";
    internal static string SlsGroup = "SLS_GROUP";
    internal static string SarGroup = "SAR_GROUP";
    internal static string SsmGroup = "SSM_GROUP";
    internal static string SmsGroup = "SMS_GROUP";
    /// <summary>
    /// These texts keep _GROUP after the numbered stem, so DoutGroup3 holds DOUT_GROUP3_GROUP;
    /// compare against the full text.
    /// </summary>
    internal static string DoutGroup1 = "DOUT_GROUP1_GROUP";
    internal static string DoutGroup2 = "DOUT_GROUP2_GROUP";
    internal static string DoutGroup3 = "DOUT_GROUP3_GROUP";
    internal static string DoutGroup4 = "DOUT_GROUP4_GROUP";
    internal static string DoutGroup5 = "DOUT_GROUP5_GROUP";
    internal static string DoutGroup6 = "DOUT_GROUP6_GROUP";
    internal static string DoutGroup7 = "DOUT_GROUP7_GROUP";
    internal static string DoutGroup8 = "DOUT_GROUP8_GROUP";
}
}
