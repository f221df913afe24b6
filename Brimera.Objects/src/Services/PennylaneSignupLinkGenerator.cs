using Brimera.ApplicationObjects;
using System;
using System.Text;

namespace Brimera.Objects.Services
{
    /// <summary>
    /// Payload used to prefill the AccountJS Pennylane signup form.
    /// </summary>
    public class PennylaneSignupLinkPayload
    {
        /// <summary>SIREN — 9 numeric digits</summary>
        public string Siren { get; set; }

        /// <summary>Raison sociale</summary>
        public string CompanyName { get; set; }

        /// <summary>Prénom du dirigeant</summary>
        public string FirstName { get; set; }

        /// <summary>Nom du dirigeant</summary>
        public string LastName { get; set; }

        /// <summary>Email professionnel</summary>
        public string Email { get; set; }

        /// <summary>Téléphone (format E.164 recommandé)</summary>
        public string Phone { get; set; }

        /// <summary>POS abonnée ou Terminal (TPE)</summary>
        public string PosId { get; set; }

        /// <summary>
        /// Unix timestamp (seconds) of the link expiration. 0 = no expiry.
        /// </summary>
        public long ExpiresAtUnix { get; set; }
    }

    /// <summary>
    /// Generates an encrypted signup link URL that lets a remote customer prefill
    /// the Pennylane signup form (AccountJS) from a QR code or a shareable URL.
    /// </summary>
    public static class PennylaneSignupLinkGenerator
    {
        /// <summary>
        /// Encodes the payload as a URL-safe XOR-encrypted token.
        /// </summary>
        public static string Encode(PennylaneSignupLinkPayload payload)
        {
            if (payload == null)
                throw new ArgumentNullException(nameof(payload));

            // The token is the pipe-separated text, UTF-8 encoded, XORed with the UTF-8 bytes of
            // SystemConfig.QrEncryptionKey, then base64url encoded. TryDecode needs the same key.
            byte[] plain = Encoding.UTF8.GetBytes(Serialize(payload));
            byte[] key   = Encoding.UTF8.GetBytes(SystemConfig.QrEncryptionKey);
            return ReceiptQrCodeGenerator.Base64UrlEncode(ReceiptQrCodeGenerator.XorCipher(plain, key));
        }

        /// <summary>
        /// Builds the signup URL hosting the web page that reads the token
        /// and opens Pennylane signup with fields prefilled.
        /// </summary>
        public static string BuildSignupUrl(string baseUrl, PennylaneSignupLinkPayload payload)
        {
            if (string.IsNullOrEmpty(baseUrl))
                throw new ArgumentNullException(nameof(baseUrl));
            // Trailing slashes are trimmed so exactly one slash precedes "pennylane". The token is
            // escaped again for the query string.
            return baseUrl.TrimEnd('/') + "/pennylane?d=" + Uri.EscapeDataString(Encode(payload));
        }

        /// <summary>
        /// Returns true if the token is valid (decrypt OK + not expired).
        /// </summary>
        public static bool TryDecode(string encoded, out PennylaneSignupLinkPayload payload)
        {
            // The payload stays null on every false return. Any exception while decoding also ends
            // as false.
            payload = null;
            if (string.IsNullOrEmpty(encoded)) return false;
            try
            {
                byte[] enc   = ReceiptQrCodeGenerator.Base64UrlDecode(encoded);
                byte[] key   = Encoding.UTF8.GetBytes(SystemConfig.QrEncryptionKey);
                string psv   = Encoding.UTF8.GetString(ReceiptQrCodeGenerator.XorCipher(enc, key));
                PennylaneSignupLinkPayload p = Deserialize(psv);
                if (p == null) return false;
                // An expiry of 0 or less means no expiry. The link is still valid during the
                // expiry second itself.
                if (p.ExpiresAtUnix > 0 && p.ExpiresAtUnix < ToUnixSeconds(DateTime.UtcNow))
                    return false;
                payload = p;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static long ToUnixSeconds(DateTime utc)
        {
            // Fractional seconds are truncated. DateTime subtraction ignores Kind, so a local time
            // would be read as if it were UTC.
            return (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        private static string Serialize(PennylaneSignupLinkPayload p)
        {
            // The field order is the token format; Deserialize reads the same positions. Expiry is
            // stored in whole minutes, so 1700000059 becomes 28333334 and decodes to 1700000040,
            // which is 19 seconds earlier. A value of 0 stays 0.
            string[] fields = new string[]
            {
                EscapePsv(p.Siren),
                EscapePsv(p.CompanyName),
                EscapePsv(p.FirstName),
                EscapePsv(p.LastName),
                EscapePsv(p.Email),
                EscapePsv(p.Phone),
                EscapePsv(p.PosId),
                (p.ExpiresAtUnix / 60).ToString(System.Globalization.CultureInfo.InvariantCulture)
            };

            return string.Join("|", fields);
        }

        private static PennylaneSignupLinkPayload Deserialize(string psv)
        {
            if (string.IsNullOrEmpty(psv)) return null;

            string[] f = psv.Split('|');
            // Fewer than eight fields makes the token invalid. Any fields after the eighth are
            // ignored.
            if (f.Length < 8) return null;

            long exp;
            // If the expiry field does not parse, exp stays 0, which reads as no expiry.
            long.TryParse(f[7], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out exp);

            return new PennylaneSignupLinkPayload
            {
                Siren       = UnescapePsv(f[0]),
                CompanyName = UnescapePsv(f[1]),
                FirstName   = UnescapePsv(f[2]),
                LastName    = UnescapePsv(f[3]),
                Email       = UnescapePsv(f[4]),
                Phone       = UnescapePsv(f[5]),
                PosId       = UnescapePsv(f[6]),
                ExpiresAtUnix = exp * 60
            };
        }

        private static string EscapePsv(string s)
        {
            // Null and empty input both become an empty field, so a null property decodes as an
            // empty string.
            if (string.IsNullOrEmpty(s)) return string.Empty;
            return s.Replace("\\", "\\\\").Replace("|", "\\p");
        }

        private static string UnescapePsv(string s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            return s.Replace("\\p", "|").Replace("\\\\", "\\");
        }
    }
}
