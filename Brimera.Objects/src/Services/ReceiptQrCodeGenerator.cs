using System.Security.Cryptography;
using System.Text;
using Brimera.ApplicationObjects;

namespace Brimera.Objects.Services;

/// <summary>
///     Modele de donnees pour les QR code des tickets de caisse
/// </summary>
public class ReceiptQrPayload
{
    /// <summary>
    ///     Identifiant de la commande (document)
    /// </summary>
    public string SoId { get; set; }

    /// <summary>
    ///     Numero du document (ex: Ticket 236)
    /// </summary>
    public string Rn { get; set; }

    /// <summary>
    ///     Date de vente (format yyyy-MM-dd)
    /// </summary>
    public string Dt { get; set; }

    /// <summary>
    ///     Montant total TTC
    /// </summary>
    public string Ttc { get; set; }

    /// <summary>
    ///     Montant HT
    /// </summary>
    public string Ht { get; set; }

    /// <summary>
    ///     Numero de table
    /// </summary>
    public string Tbl { get; set; }

    /// <summary>
    ///     Numero de caisse
    /// </summary>
    public string Cvt { get; set; }

    /// <summary>
    ///     Nom du poste de caisse
    /// </summary>
    public string Pos { get; set; }

    /// <summary>
    ///     Nom de l'utilisateur (caissier)
    /// </summary>
    public string Usr { get; set; }

    /// <summary>
    ///     Mode de paiement (ESP, CB, CHQ, etc.)
    /// </summary>
    public string Pay { get; set; }
}

/// <summary>
///     Generateur de signature HMAC-SHA256 pour les QR code
/// </summary>
public static class ReceiptQrCodeGenerator
{
    // ===== Signature =====

    /// <summary>
    ///     Genere une signature HMAC-SHA256 (12 octets en Base64) a partir des donnees fournies
    /// </summary>
    /// <param name="data">Donnees brutes a signer</param>
    /// <returns>Signature Base64</returns>
    public static string GenerateSignature(string data)
    {
        // An empty string is rejected like null, with ArgumentNullException.
        if (string.IsNullOrEmpty(data))
        {
            throw new ArgumentNullException(nameof(data));
        }

        var key = SystemConfig.HmacKey;
        using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
        {
            var dataBytes = Encoding.UTF8.GetBytes(data);
            var hash = hmac.ComputeHash(dataBytes);
            // Prendre les 12 premiers octets (96 bits) pour un QR code plus court
            var truncated = new byte[12];
            // 12 bytes give 16 base64url characters, without padding.
            Array.Copy(hash, truncated, 12);
            return Base64UrlEncode(truncated);
        }
    }

    /// <summary>
    /// Signature du payload chiffre : HMAC-SHA256 du base64url du payload, tronque a 6 octets (48 bits).
    /// 6 octets en base64url = 8 caracteres, pour un QR plus court.
    /// </summary>
    private const int PayloadSignatureBytes = 6;

    /// <summary>
    /// The signature covers the base64url text of the encrypted payload (the "d" parameter), not
    /// the clear payload. The verifier must recompute it over that exact string.
    /// </summary>
    public static string SignPayload(string encryptedPayload, string secret)
    {
        if (string.IsNullOrEmpty(encryptedPayload))
        {
            throw new ArgumentNullException(nameof(encryptedPayload));
        }

        if (string.IsNullOrEmpty(secret))
        {
            throw new ArgumentNullException(nameof(secret));
        }

        using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
        {
            var dataBytes = Encoding.UTF8.GetBytes(encryptedPayload);
            var hash = hmac.ComputeHash(dataBytes);
            var truncated = new byte[PayloadSignatureBytes];
            Array.Copy(hash, truncated, PayloadSignatureBytes);
            return Base64UrlEncode(truncated);
        }
    }

    // ===== Verification =====

    /// <summary>
    ///     Verifie que la signature correspond au payload chiffre (comparaison en temps constant).
    /// </summary>
    public static bool VerifyPayload(string encryptedPayload, string secret, string signature)
    {
        if (string.IsNullOrEmpty(encryptedPayload) || string.IsNullOrEmpty(secret)
            || string.IsNullOrEmpty(signature))
        {
            return false;
        }

        var expected = SignPayload(encryptedPayload, secret);
        // A valid signature is always 8 characters, so only the length of the input is revealed by
        // this early return.
        if (expected.Length != signature.Length)
        {
            return false;
        }

        // Differences are OR-ed with no early exit, so the loop time does not depend on where the
        // first mismatching character is.
        var diff = 0;
        for (var i = 0; i < expected.Length; i++)
        {
            diff |= expected[i] ^ signature[i];
        }

        return diff == 0;
    }

    // ===== Chiffrement du payload =====

    /// <summary>
    ///     Serialise le payload (format compact pipe-separe, voir SerializePayload),
    ///     le chiffre par XOR avec la cle QrEncryptionKey, puis l'encode en base64url.
    /// </summary>
    public static string EncryptPayload(ReceiptQrPayload payload)
    {
        if (payload == null)
        {
            throw new ArgumentNullException(nameof(payload));
        }

        var json = SerializePayload(payload);
        var dataBytes = Encoding.UTF8.GetBytes(json);
        // The same key must be used in DecryptPayload. XOR with the same key restores the bytes.
        var keyBytes = Encoding.UTF8.GetBytes(SystemConfig.QrEncryptionKey);
        var encrypted = XorCipher(dataBytes, keyBytes);
        return Base64UrlEncode(encrypted);
    }

    /// <summary>
    ///     Dechiffre un payload chiffre (base64url XOR) issu de l'URL du QR code
    /// </summary>
    public static ReceiptQrPayload DecryptPayload(string encryptedBase64Url)
    {
        if (string.IsNullOrEmpty(encryptedBase64Url))
        {
            throw new ArgumentNullException(nameof(encryptedBase64Url));
        }

        // Invalid base64url makes Convert.FromBase64String throw FormatException, which is not
        // caught here.
        var encrypted = Base64UrlDecode(encryptedBase64Url);
        var keyBytes = Encoding.UTF8.GetBytes(SystemConfig.QrEncryptionKey);
        var decrypted = XorCipher(encrypted, keyBytes);
        return DeserializePayload(Encoding.UTF8.GetString(decrypted));
    }

    /// <summary>
    ///     Indique si le QR code est propose : il ne l'est pas lorsque la commande a un
    ///     client sans SIREN qui n'est pas de type entreprise
    /// </summary>
    /// <param name="customerId">Identifiant du client de la commande</param>
    /// <param name="customerSiren">SIREN du client (peut etre null)</param>
    /// <param name="isEnterpriseCustomer">Fonction determinant si un client est de type entreprise (IsPro)</param>
    public static bool IsOfferedFor(Guid? customerId, string customerSiren, Func<Guid, bool?> isEnterpriseCustomer)
    {
        // The QR code is withheld only when all three conditions hold: a customer is set, the
        // SIREN is null or empty, and isEnterpriseCustomer returns false. A null answer (unknown)
        // still offers it. The delegate is called only when the first two conditions hold.
        return !(customerId.HasValue && string.IsNullOrEmpty(customerSiren) &&
                 (isEnterpriseCustomer(customerId.Value) == false));
    }

    // ===== URL complete =====

    /// <summary>
    ///     Genere l'URL complete pour le QR code, avec le payload chiffre en parametre "d"
    ///     et la signature calculee sur ce payload chiffre en parametre "s".
    /// </summary>
    /// <param name="baseUrl">URL de base du serveur (ex: https://localhost:7124)</param>
    /// <param name="payload">Donnees du ticket de caisse</param>
    /// <param name="secret">Cle secrete servant a signer le payload chiffre</param>
    /// <returns>URL complete du QR code</returns>
    public static string GenerateQrCodeUrl(string baseUrl, ReceiptQrPayload payload, string secret)
    {
        if (string.IsNullOrEmpty(baseUrl))
        {
            throw new ArgumentNullException(nameof(baseUrl));
        }

        if (payload == null)
        {
            throw new ArgumentNullException(nameof(payload));
        }

        if (string.IsNullOrEmpty(secret))
        {
            throw new ArgumentNullException(nameof(secret));
        }

        var encryptedPayload = EncryptPayload(payload);
        // Encrypt first, then sign the encrypted string. The order must stay the same as in
        // VerifyPayload, which works on the encrypted text.
        var signature = SignPayload(encryptedPayload, secret);

        // Trailing slashes are removed so the URL never contains "//qr".
        var url = baseUrl.TrimEnd('/');
        // Base64url characters are all unreserved in URIs, so EscapeDataString leaves the values
        // unchanged.
        return url + "/qr?d=" + Uri.EscapeDataString(encryptedPayload)
                   + "&s=" + Uri.EscapeDataString(signature);
    }

    // ===== Chiffrement XOR =====

    /// <summary>
    ///     Chiffrement XOR simple avec une cle se repetant (key cycling)
    /// </summary>
    public static byte[] XorCipher(byte[] data, byte[] key)
    {
        // key must not be empty: a zero length makes the modulo below throw DivideByZeroException.
        var result = new byte[data.Length];
        for (var i = 0; i < data.Length; i++)
        {
            // The key repeats: with a 4-byte key, data byte 9 uses key byte 1.
            result[i] = (byte)(data[i] ^ key[i % key.Length]);
        }

        return result;
    }

    // ===== Base64 URL-safe =====

    /// <summary>
    ///     Encodage Base64 URL-safe sans padding
    /// </summary>
    public static string Base64UrlEncode(byte[] data)
    {
        var base64 = Convert.ToBase64String(data);
        var sb = new StringBuilder();
        foreach (var c in base64)
        {
            if (c == '+')
            {
                sb.Append('-');
            }
            else if (c == '/')
            {
                sb.Append('_');
            }
            else if (c != '=')
            {
                // '=' padding is dropped. Base64UrlDecode adds it back from the length.
                sb.Append(c);
            }
        }

        return sb.ToString();
    }

    /// <summary>
    ///     Decodage Base64 URL-safe (retablit les caracteres + et / remplaces par - et _,
    ///     puis le padding)
    /// </summary>
    public static byte[] Base64UrlDecode(string base64Url)
    {
        var sb = new StringBuilder();
        foreach (var c in base64Url)
        {
            if (c == '-')
            {
                sb.Append('+');
            }
            else if (c == '_')
            {
                sb.Append('/');
            }
            else
            {
                sb.Append(c);
            }
        }

        // Length mod 4 of 2 adds "==" and 3 adds "=". A remainder of 1 cannot come from
        // Base64UrlEncode, and FromBase64String throws for it.
        var paddingLength = sb.Length % 4;
        if (paddingLength > 0)
        {
            for (var i = 0; i < 4 - paddingLength; i++)
            {
                sb.Append('=');
            }
        }

        return Convert.FromBase64String(sb.ToString());
    }

    // ===== Serialisation du payload (format compact pipe-separe, pret pour signature/chiffrement) =====

    /// <summary>
    ///     Serialise le payload en format compact pipe-separe :
    ///     soId|rn|dt|ttc|tbl|cvt|pos|usr|pay|ht
    ///     Les valeurs sont echappees : '|' -> '\p', '\\' -> '\\\\'
    /// </summary>
    private static string SerializePayload(ReceiptQrPayload p)
    {
        // The field order, with Ht last, must match the indices read in DeserializePayload.
        return string.Join("|",
            EscapePsv(p.SoId),
            EscapePsv(p.Rn),
            EscapePsv(p.Dt),
            EscapePsv(p.Ttc),
            EscapePsv(p.Tbl),
            EscapePsv(p.Cvt),
            EscapePsv(p.Pos),
            EscapePsv(p.Usr),
            EscapePsv(p.Pay),
            EscapePsv(p.Ht));
    }

    // ===== Echappement des champs du format compact pipe-separe =====

    /// <summary>
    ///     Echappe les separateurs du format compact dans une valeur de champ :
    ///     '|' -> '\p', '\r','\n' supprimes, '\\' -> '\\\\'
    /// </summary>
    private static string EscapePsv(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }

        // The backslash is doubled before '|' becomes "\p", so the backslash added for the pipe is
        // not doubled. CR and LF are removed and do not come back after decoding.
        return s.Replace("\\", "\\\\").Replace("|", "\\p")
            .Replace("\r", "").Replace("\n", "");
    }

    private static string UnescapePsv(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }

        return s.Replace("\\p", "|").Replace("\\\\", "\\");
    }

    private static ReceiptQrPayload DeserializePayload(string data)
    {
        var r = new ReceiptQrPayload();
        if (string.IsNullOrEmpty(data))
        {
            return r;
        }

        // After escaping, field values contain no '|' character, so a plain split recovers the
        // fields.
        var f = data.Split('|');
        // Fields missing at the end stay null, while fields present but empty become "".
        if (f.Length > 0)
        {
            r.SoId = UnescapePsv(f[0]);
        }

        if (f.Length > 1)
        {
            r.Rn = UnescapePsv(f[1]);
        }

        if (f.Length > 2)
        {
            r.Dt = UnescapePsv(f[2]);
        }

        if (f.Length > 3)
        {
            r.Ttc = UnescapePsv(f[3]);
        }

        if (f.Length > 4)
        {
            r.Tbl = UnescapePsv(f[4]);
        }

        if (f.Length > 5)
        {
            r.Cvt = UnescapePsv(f[5]);
        }

        if (f.Length > 6)
        {
            r.Pos = UnescapePsv(f[6]);
        }

        if (f.Length > 7)
        {
            r.Usr = UnescapePsv(f[7]);
        }

        if (f.Length > 8)
        {
            r.Pay = UnescapePsv(f[8]);
        }

        if (f.Length > 9)
        {
            r.Ht = UnescapePsv(f[9]);
        }

        return r;
    }
}
