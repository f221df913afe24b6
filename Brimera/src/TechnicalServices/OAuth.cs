/*
 * Holds an access token with its expiry check, a static string-keyed Token dictionary shared by
 * all code in the process, and a record that bundles the inputs of a link-generation request.
 */
using Brimera.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Brimera.ApplicationObjects;


namespace Brimera.TechnicalServices
{
    public class Token
    {
        public static Dictionary<string, Token> Tokens_Dic = new Dictionary<string, Token>();
        public string access_token { get; set; } = string.Empty;
        public string token_type { get; set; } = string.Empty;
        public int expires_in { get; set; }
        public string scope { get; set; } = string.Empty;
        public DateTime? createDate { get; set; }
        public bool IsExpired(int marginInS = 600)
        {
            if (this.createDate == null)
                return false;
            // A token without createDate never expires. Otherwise it counts as expired marginInS
            // seconds before its real end: with expires_in 3600 and the default 600, it expires
            // 3000 s after createDate.
            if(DateTime.Now > ((DateTime)createDate).AddSeconds(expires_in- marginInS))
                return true;
            return false;
        }
    }

    public record GenerateLinkRequest(string CloudUser, string CloudPassword, string UserLogin, string PosMachineName, string Role, string ApiKey, string PosId,string PosMachineId, string ReturnUrl);
}
