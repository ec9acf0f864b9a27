/*
 * Lookup table for manual folders, keyed either by a bare language (EN, JA) or by a language plus
 * a region or script (ZH-CN, SR-LATN).
 */
using System.Collections.Generic;

namespace WelbeLio.LanguageMappingMgr
{
    /// <summary>
    /// The default comparer is case-sensitive and needs an exact key, so en or EN-US finds no
    /// entry.
    /// </summary>
    public static class LanguageMappingHelper
    {
        /// <summary>
        /// Upper-case language key to the user manual's language folder.
        /// </summary>
        public static readonly Dictionary<string, string> PELVOVANManualMapping = new Dictionary<string, string>
        {
            { "EN", "ENG" },
            { "JA", "JPN" },
            { "ZH-CN", "CHS" },
            { "ZH-TW", "CHT" },
            { "AR-SA", "ARA" },
            { "DA-DK", "DAN" },
            { "SV-SE", "SVE" },
            { "UK-UA", "UKR" },
            { "SR-LATN", "SRL" },
        };
    }
}
