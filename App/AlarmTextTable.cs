/*
 * Holds a fixed, shared table from alarm codes to their texts, built once when the class is first
 * used. The keys are sparse: 0–7, then selected codes from 10 to 52. Callers should therefore use
 * TryGetValue or ContainsKey, because reading a missing code such as 8 through the indexer throws
 * KeyNotFoundException.
 */
namespace App
{
    using System.Collections.Generic;

    public static class AlarmTextTable
    {
        /// <summary>
        /// readonly fixes only the field's reference. Any code that reaches this public field can
        /// still add, remove or replace entries, and every caller sees those changes.
        /// </summary>
        public static readonly Dictionary<int, string> AlarmTexts = new Dictionary<int, string>() { 
            { 0, EncodedStrings.DecodeString(48607) }, 
            { 1, EncodedStrings.DecodeString(70608) }, 
            { 2, EncodedStrings.DecodeString(70623) }, 
            { 3, EncodedStrings.DecodeString(70640) }, 
            { 4, EncodedStrings.DecodeString(70651) }, 
            { 5, EncodedStrings.DecodeString(70666) }, 
            { 6, EncodedStrings.DecodeString(70683) }, 
            { 7, EncodedStrings.DecodeString(70698) }, 
            { 10, EncodedStrings.DecodeString(70719) }, 
            { 20, EncodedStrings.DecodeString(70734) }, 
            { 22, EncodedStrings.DecodeString(70745) }, 
            { 27, EncodedStrings.DecodeString(70766) }, 
            { 28, EncodedStrings.DecodeString(70777) }, 
            { 36, EncodedStrings.DecodeString(70796) }, 
            { 39, EncodedStrings.DecodeString(70815) }, 
            { 40, EncodedStrings.DecodeString(70828) }, 
            { 41, EncodedStrings.DecodeString(70845) }, 
            { 42, EncodedStrings.DecodeString(70860) }, 
            { 43, EncodedStrings.DecodeString(70885) }, 
            { 44, EncodedStrings.DecodeString(70904) }, 
            { 45, EncodedStrings.DecodeString(70917) }, 
            { 46, EncodedStrings.DecodeString(70934) }, 
            { 47, EncodedStrings.DecodeString(70947) }, 
            { 48, EncodedStrings.DecodeString(70958) }, 
            { 49, EncodedStrings.DecodeString(70971) }, 
            { 50, EncodedStrings.DecodeString(70986) }, 
            { 51, EncodedStrings.DecodeString(70995) }, 
            { 52, EncodedStrings.DecodeString(71028) }
         };
    }
}
