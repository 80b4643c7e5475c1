/*
 * Holds the text keys of plausibility messages as internal static strings, each the prefix
 * PLAUSIBILITY. followed by an upper-case suffix. Field names restate that suffix in Pascal case,
 * so SrsSf00295 holds PLAUSIBILITY.SRS_SF_00295.
 */
namespace App.Settings { using System;

internal static class PlausibilityMessageKeys
{
    /// <summary>
    /// The numbered keys are not in numeric order (00295 comes before 00294, 00158 before 00156),
    /// so look a key up by its full name rather than by its position here.
    /// </summary>
    internal static string SrsSf00295 = "PLAUSIBILITY.SRS_SF_00295";
    internal static string SrsSf00294 = "PLAUSIBILITY.SRS_SF_00294";
    /// <summary>
    /// These two break the numbered pattern: the suffix is made of words, written with underscores
    /// where the field name starts a new word.
    /// </summary>
    internal static string ReqEncoder = "PLAUSIBILITY.REQ_ENCODER";
    internal static string EncoderAccuracy = "PLAUSIBILITY.ENCODER_ACCURACY";
    internal static string SrsSf00555 = "PLAUSIBILITY.SRS_SF_00555";
    internal static string SrsSf00154 = "PLAUSIBILITY.SRS_SF_00154";
    internal static string SrsSf00155 = "PLAUSIBILITY.SRS_SF_00155";
    internal static string SrsSf00158 = "PLAUSIBILITY.SRS_SF_00158";
    internal static string SrsSf00159 = "PLAUSIBILITY.SRS_SF_00159";
    internal static string SrsSf00160 = "PLAUSIBILITY.SRS_SF_00160";
    internal static string SrsSf00733 = "PLAUSIBILITY.SRS_SF_00733";
    internal static string SrsSf00734 = "PLAUSIBILITY.SRS_SF_00734";
    internal static string SrsSf00156 = "PLAUSIBILITY.SRS_SF_00156";
    internal static string SrsSf00157 = "PLAUSIBILITY.SRS_SF_00157";
    internal static string SrsSf00224 = "PLAUSIBILITY.SRS_SF_00224";
    internal static string SrsSf00225 = "PLAUSIBILITY.SRS_SF_00225";
    internal static string SrsSf00226 = "PLAUSIBILITY.SRS_SF_00226";
    internal static string SrsSf00227 = "PLAUSIBILITY.SRS_SF_00227";
    internal static string SrsSf00228 = "PLAUSIBILITY.SRS_SF_00228";
    internal static string SrsSf00229 = "PLAUSIBILITY.SRS_SF_00229";
    internal static string SrsSf00230 = "PLAUSIBILITY.SRS_SF_00230";
    internal static string SrsSf00735 = "PLAUSIBILITY.SRS_SF_00735";
    internal static string SrsSf00736 = "PLAUSIBILITY.SRS_SF_00736";
    internal static string SrsSf00344 = "PLAUSIBILITY.SRS_SF_00344";
    internal static string SrsSf00345 = "PLAUSIBILITY.SRS_SF_00345";
    internal static string SrsSf00346 = "PLAUSIBILITY.SRS_SF_00346";
    internal static string SrsSf00347 = "PLAUSIBILITY.SRS_SF_00347";
    /// <summary>
    /// The run from 00480 skips 00486; only the numbers written out here have a key, and a
    /// neighbouring number cannot be assumed to exist.
    /// </summary>
    internal static string SrsSf00480 = "PLAUSIBILITY.SRS_SF_00480";
    internal static string SrsSf00481 = "PLAUSIBILITY.SRS_SF_00481";
    internal static string SrsSf00482 = "PLAUSIBILITY.SRS_SF_00482";
    internal static string SrsSf00483 = "PLAUSIBILITY.SRS_SF_00483";
    internal static string SrsSf00484 = "PLAUSIBILITY.SRS_SF_00484";
    internal static string SrsSf00485 = "PLAUSIBILITY.SRS_SF_00485";
    internal static string SrsSf00487 = "PLAUSIBILITY.SRS_SF_00487";
    internal static string SrsSf00488 = "PLAUSIBILITY.SRS_SF_00488";
    internal static string SrsSf00489 = "PLAUSIBILITY.SRS_SF_00489";
    internal static string SrsSf00741 = "PLAUSIBILITY.SRS_SF_00741";
    internal static string SrsSf00742 = "PLAUSIBILITY.SRS_SF_00742";
    internal static string SrsSf00403 = "PLAUSIBILITY.SRS_SF_00403";
    internal static string SrsSf00404 = "PLAUSIBILITY.SRS_SF_00404";
    internal static string SrsSf00405 = "PLAUSIBILITY.SRS_SF_00405";
    internal static string SrsSf00406 = "PLAUSIBILITY.SRS_SF_00406";
    internal static string SrsSf00407 = "PLAUSIBILITY.SRS_SF_00407";
    internal static string SrsSf00408 = "PLAUSIBILITY.SRS_SF_00408";
    internal static string SrsSf00409 = "PLAUSIBILITY.SRS_SF_00409";
    internal static string SrsSf00410 = "PLAUSIBILITY.SRS_SF_00410";
    /// <summary>
    /// 00738 has no key either; 00737 is followed directly by 00739.
    /// </summary>
    internal static string SrsSf00737 = "PLAUSIBILITY.SRS_SF_00737";
    internal static string SrsSf00739 = "PLAUSIBILITY.SRS_SF_00739";
    internal static string SrsSf00699 = "PLAUSIBILITY.SRS_SF_00699";
    internal static string SrsSf00700 = "PLAUSIBILITY.SRS_SF_00700";
    internal static string SrsSf00701 = "PLAUSIBILITY.SRS_SF_00701";
    /// <summary>
    /// A word key placed among numbered ones, written as EQUAL_LIMITS_REQUIRED after the same
    /// prefix.
    /// </summary>
    internal static string EqualLimitsRequired = "PLAUSIBILITY.EQUAL_LIMITS_REQUIRED";
    internal static string SrsSf00651 = "PLAUSIBILITY.SRS_SF_00651";
    internal static string SrsSf00652 = "PLAUSIBILITY.SRS_SF_00652";
    internal static string SrsSf00653 = "PLAUSIBILITY.SRS_SF_00653";
    internal static string SrsSf00654 = "PLAUSIBILITY.SRS_SF_00654";
    internal static string SrsSf00655 = "PLAUSIBILITY.SRS_SF_00655";
    /// <summary>
    /// The number 00750 has two keys, told apart by _1 and _2 after the number, while 00751 next to
    /// it has a single key.
    /// </summary>
    internal static string SrsSf00750Part1 = "PLAUSIBILITY.SRS_SF_00750_1";
    internal static string SrsSf00750Part2 = "PLAUSIBILITY.SRS_SF_00750_2";
    internal static string SrsSf00751 = "PLAUSIBILITY.SRS_SF_00751";
    /// <summary>
    /// The digit stays attached to SS in the text, giving SS2_ENCODER rather than SS_2_ENCODER.
    /// </summary>
    internal static string Ss2Encoder = "PLAUSIBILITY.SS2_ENCODER";
    internal static string SrsSf00605 = "PLAUSIBILITY.SRS_SF_00605";
    internal static string SrsSf00606 = "PLAUSIBILITY.SRS_SF_00606";
    internal static string SrsSf00607 = "PLAUSIBILITY.SRS_SF_00607";
    internal static string SrsSf00552 = "PLAUSIBILITY.SRS_SF_00552";
    internal static string SrsSf00553 = "PLAUSIBILITY.SRS_SF_00553";
    /// <summary>
    /// The last two keys are word keys; in INVALID_CHAR_PROJECTNAME the words project and name are
    /// joined without an underscore, although the field name separates them.
    /// </summary>
    internal static string HexFormatRequired = "PLAUSIBILITY.HEX_FORMAT_REQUIRED";
    internal static string InvalidCharProjectName = "PLAUSIBILITY.INVALID_CHAR_PROJECTNAME";
}
}
