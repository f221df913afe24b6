/*
 * Named on/off switch with a compact text form. ToText joins switches into comma-separated code=1
 * or code=0 pairs, and FromText parses that form back into a list, treating null text as empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class WebAppSwitch
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        /// <summary>'code=1,code=0' — the whole switch list in one line.</summary>
        public static string ToText(IEnumerable<WebAppSwitch> switches)
        {
            return string.Join(",", switches.Select(it => it.Code + "=" + (it.IsEnabled ? "1" : "0")));
        }

        /// <summary>Reads 'code=1,code=0' ; anything that is not a pair with 0 or 1 after the '=' is ignored.</summary>
        public static List<WebAppSwitch> FromText(string text)
        {
            var result = new List<WebAppSwitch>();
            foreach (string item in (text ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                int dot = item.IndexOf('=');
                // The '=' must come after the first character, with exactly one character after
                // it. 'a=1' passes (dot 1, length 3), while '=1', 'a=10' and 'a' (dot -1) are
                // skipped.
                if (dot <= 0 || dot != item.Length - 2) continue;
                if (item[dot + 1] != '0' && item[dot + 1] != '1') continue;
                // The code is trimmed, so ' a =1' yields 'a'.
                result.Add(new WebAppSwitch { Code = item.Substring(0, dot).Trim(), IsEnabled = item[dot + 1] == '1' });
            }
            return result;
        }
    }
}
