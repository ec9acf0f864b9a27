using System.Collections.Generic;

namespace WelbeLio.Eula
{
    public static class EULAMappingHelper
    {
        /// <summary>
        /// Country code to the suffix of the agreement document's name (..._EULA_&lt;suffix&gt;.rtf).
        /// </summary>
        public static readonly Dictionary<string, string> EULAContentMapping = new Dictionary<string, string>
        {
            { "US", "US" },
        };
    }
}
