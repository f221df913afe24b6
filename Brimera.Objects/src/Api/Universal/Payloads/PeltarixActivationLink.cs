/*
 * Builds and reads an activation link. Build escapes the server name and code into "s=" and "c="
 * pairs after the fixed prefix, and TryParse reverses this, succeeding only when both values come
 * back non-blank.
 */
using System;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Link carrying an activation : the server name and the activation code, escaped after a fixed prefix.
    /// </summary>
    public static class PeltarixActivationLink
    {
        public const string Prefix = "peltarix-activation:v1?";

        public static string Build(string serverName, string code)
        {
            // Null inputs become empty strings, so Build("A B", null) gives the prefix followed by
            // "s=A%20B&c=".
            return Prefix + "s=" + Uri.EscapeDataString(serverName ?? string.Empty) + "&c=" + Uri.EscapeDataString(code ?? string.Empty);
        }

        public static bool TryParse(string text, out string serverName, out string code)
        {
            serverName = null;
            code = null;

            if (string.IsNullOrWhiteSpace(text)) return false;

            text = text.Trim();

            if (!text.StartsWith(Prefix, StringComparison.Ordinal)) return false;

            foreach (var pair in text.Substring(Prefix.Length).Split('&'))
            {
                var eq = pair.IndexOf('=');

                // Pairs with no '=' or an empty key are skipped, and unknown keys are ignored; a
                // repeated "s" or "c" overwrites the earlier value.
                if (eq <= 0) continue;

                var key = pair.Substring(0, eq);
                var value = Uri.UnescapeDataString(pair.Substring(eq + 1));

                if (key == "s") serverName = value;
                else if (key == "c") code = value;
            }

            if (string.IsNullOrWhiteSpace(serverName) || string.IsNullOrWhiteSpace(code))
            {
                // Both outputs are reset here, so a link missing either value never hands back the
                // other.
                serverName = null;
                code = null;
                return false;
            }

            return true;
        }
    }
}
