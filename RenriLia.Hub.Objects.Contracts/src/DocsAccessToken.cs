using System;
using System.Buffers.Binary;
using System.Buffers.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace RenriLia.Hub.Objects.Contracts;

public sealed record DocsAccessClaims
{
    public int Version { get; init; }
    public string Audience { get; init; } = string.Empty;
    public string Id { get; init; } = string.Empty;
    public string Store { get; init; } = string.Empty;
    public long IssuedAt { get; init; }
    public long ExpiresAt { get; init; }
}

public readonly record struct DocsAccessCheck(
    DocsAccessVerdict Verdict,
    DocsAccessClaims? Claims)
{
    public bool IsAccepted => Verdict == DocsAccessVerdict.Accepted;
}

public static class DocsAccessToken
{
    public const string Audience = "docs";
    public const int CurrentVersion = 1;
    public static readonly TimeSpan MaxLifetime = TimeSpan.FromMinutes(15);
    public static readonly TimeSpan ClockSkew = TimeSpan.FromMinutes(1);

    /// <summary>
    /// Accepts only 256-bit keys; the key is disposed on any failure so no handle leaks.
    /// </summary>
    public static ECDsa ImportKey(string pem)
    {
        var key = ECDsa.Create();
        try
        {
            key.ImportFromPem(pem.AsSpan());
            if (key.KeySize != 256)
            {
                throw new CryptographicException("La clé n'est pas une clé ECDSA P-256.");
            }
            return key;
        }
        catch
        {
            key.Dispose();
            throw;
        }
    }
    /// <summary>
    /// Takes a base64 SubjectPublicKeyInfo; invalid base64 throws FormatException, after the key is
    /// disposed.
    /// </summary>
    public static ECDsa ImportPublicKey(string base64)
    {
        var key = ECDsa.Create();
        try
        {
            key.ImportSubjectPublicKeyInfo(Convert.FromBase64String(base64), out _);
            if (key.KeySize != 256)
            {
                throw new CryptographicException("La clé n'est pas une clé ECDSA P-256.");
            }
            return key;
        }
        catch
        {
            key.Dispose();
            throw;
        }
    }

    /// <summary>
    /// The lifetime is not capped here; a lifetime above MaxLifetime yields a token that Verify
    /// rejects as TooLong.
    /// </summary>
    public static string Issue(
        ECDsa privateKey,
        string store,
        DateTimeOffset now,
        TimeSpan lifetime)
    {
        var claims = new DocsAccessClaims
        {
            Version = CurrentVersion,
            Audience = Audience,
            Id = Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(16)),
            Store = store,
            IssuedAt = now.ToUnixTimeSeconds(),
            ExpiresAt = (now + lifetime).ToUnixTimeSeconds()
        };
        var payload = JsonSerializer.SerializeToUtf8Bytes(claims);
        var signature = privateKey.SignData(
            payload,
            HashAlgorithmName.SHA256,
            DSASignatureFormat.IeeeP1363FixedFieldConcatenation);

        // Token format is base64url(payload) "." base64url(signature), so it never contains
        // another dot.
        return Base64Url.EncodeToString(payload) + "." + Base64Url.EncodeToString(signature);
    }
    public static DocsAccessCheck Verify(
        ECDsa publicKey,
        string? token,
        DateTimeOffset now)
    {
        // A null token becomes empty and fails the two-part check as Malformed.
        var parts = (token ?? string.Empty).Split('.');
        if (parts.Length != 2)
        {
            return new DocsAccessCheck(DocsAccessVerdict.Malformed, null);
        }

        byte[] payload, signature;
        try
        {
            payload = Base64Url.DecodeFromChars(parts[0].AsSpan());
            signature = Base64Url.DecodeFromChars(parts[1].AsSpan());
        }
        catch (FormatException)
        {
            return new DocsAccessCheck(DocsAccessVerdict.Malformed, null);
        }

        // The signature is checked before parsing JSON, so unsigned content is never deserialised.
        if (!publicKey.VerifyData(
                payload,
                signature,
                HashAlgorithmName.SHA256,
                DSASignatureFormat.IeeeP1363FixedFieldConcatenation))
        {
            return new DocsAccessCheck(DocsAccessVerdict.BadSignature, null);
        }

        DocsAccessClaims? claims;
        try
        {
            claims = JsonSerializer.Deserialize<DocsAccessClaims>(payload);
        }
        catch (JsonException)
        {
            return new DocsAccessCheck(DocsAccessVerdict.Malformed, null);
        }
        if (claims is null || claims.Version != CurrentVersion || claims.Audience != Audience ||
            string.IsNullOrWhiteSpace(claims.Id) || string.IsNullOrWhiteSpace(claims.Store))
        {
            return new DocsAccessCheck(DocsAccessVerdict.Malformed, null);
        }

        // A token issued with a reversed or zero lifetime, or one over 15 minutes (900 s), is
        // refused even with a valid signature.
        if (claims.ExpiresAt <= claims.IssuedAt ||
            claims.ExpiresAt - claims.IssuedAt > MaxLifetime.TotalSeconds)
        {
            return new DocsAccessCheck(DocsAccessVerdict.TooLong, null);
        }

        var now0 = now.ToUnixTimeSeconds();
        // Expiry is exclusive: at exactly ExpiresAt the token is already expired.
        if (now0 >= claims.ExpiresAt)
        {
            return new DocsAccessCheck(DocsAccessVerdict.Expired, null);
        }
        // Allows issuers whose clock runs up to 60 s ahead; IssuedAt at now+61 s is NotYetValid.
        if (claims.IssuedAt > now0 + ClockSkew.TotalSeconds)
        {
            return new DocsAccessCheck(DocsAccessVerdict.NotYetValid, null);
        }

        return new DocsAccessCheck(DocsAccessVerdict.Accepted, claims);
    }
}

/// <summary>
/// Anti-rejeu des jetons d'accès à la documentation.
///
/// Garde en mémoire l'identifiant (<c>jti</c>) de chaque jeton accepté et le refuse s'il reparaît
/// avant son expiration. La mémoire est bornée d'elle-même : une entrée ne sert plus dès que son
/// <c>expires_at</c> est dépassé, donc la purge est paresseuse et ne demande aucun planificateur.
///
/// Optionnel : sans chemin de fichier fourni, le registre vit en mémoire seule et se perd au
/// redémarrage. Avec un fichier, un redémarrage n'ouvre pas de fenêtre pendant laquelle un
/// jeton déjà consommé redevient acceptable.
///
/// Thread-safe : plusieurs appels simultanés sont possibles.
/// </summary>
public sealed class DocsAccessGate
{
    /// <summary>
    /// Identifiants acceptés, avec leur expiration Unix (secondes).
    /// </summary>
    private readonly Dictionary<string, long> _Consumed = new(StringComparer.Ordinal);
    /// <summary>
    /// Guards _Consumed and the ledger file together, so a write always reflects a consistent set.
    /// </summary>
    private readonly object _Lock = new();
    private readonly ECDsa _PublicKey;
    private readonly string? _LedgerPath;
    private readonly TimeProvider _Clock;

    public DocsAccessGate(ECDsa publicKey, string? ledgerPath, TimeProvider clock)
    {
        _PublicKey = publicKey;
        _LedgerPath = ledgerPath;
        _Clock = clock;

        // Reprend les jetons encore actifs d'un redémarrage précédent. Une ligne illisible est
        // ignorée.
        if (ledgerPath is not null && File.Exists(ledgerPath))
        {
            var now = clock.GetUtcNow().ToUnixTimeSeconds();
            foreach (var line in File.ReadAllLines(ledgerPath))
            {
                var sep = line.IndexOf('\t');
                // A line needs a non-empty id before the tab and a numeric expiry after it.
                if (sep <= 0 || !long.TryParse(line.AsSpan(sep + 1), out var expiresAt))
                {
                    continue;
                }

                // Entries are kept for one extra skew minute past expiry, matching the purge rule
                // in Accept.
                if (expiresAt + DocsAccessToken.ClockSkew.TotalSeconds > now)
                {
                    _Consumed[line[..sep]] = expiresAt;
                }
            }
        }
    }

    /// <summary>
    /// Vérifie un jeton et le consomme. Un second appel avec le même <c>jti</c> échoue avec
    /// <see cref="DocsAccessVerdict.Replayed"/>.
    /// </summary>
    public DocsAccessCheck Accept(string? token)
    {
        var now = _Clock.GetUtcNow();
        var check = DocsAccessToken.Verify(_PublicKey, token, now);
        if (!check.IsAccepted)
        {
            return check;
        }

        // Claims is non-null whenever the verdict is Accepted.
        var claims = check.Claims!;
        lock (_Lock)
        {
            // Purge paresseuse : sans elle le registre grandirait sans borne.
            var nowSeconds = now.ToUnixTimeSeconds();
            foreach (var stale in _Consumed.Where(c => c.Value + DocsAccessToken.ClockSkew.TotalSeconds <= nowSeconds).Select(c => c.Key).ToList())
            {
                _Consumed.Remove(stale);
            }

            if (_Consumed.ContainsKey(claims.Id))
            {
                return new DocsAccessCheck(DocsAccessVerdict.Replayed, null);
            }

            // Recorded before persisting so the written file includes this id.
            _Consumed[claims.Id] = claims.ExpiresAt;

            // Une écriture disque refusée ne doit pas ouvrir une 2e utilisation : le jeton n'est
            // pas consommé et l'accès est refusé. Accepter sans persister reviendrait plus
            // tard à accepter le rejeu.
            if (!TryPersist())
            {
                _Consumed.Remove(claims.Id);
                return new DocsAccessCheck(DocsAccessVerdict.LedgerUnavailable, null);
            }
        }

        return check;
    }
    private bool TryPersist()
    {
        if (_LedgerPath is null)
        {
            return true;
        }

        try
        {
            // Writing to a temp file then moving over the ledger keeps a partial write from
            // replacing the old file.
            var temp = _LedgerPath + ".tmp";
            File.WriteAllLines(
                temp,
                _Consumed.Select(c => c.Key + "\t" + c.Value),
                new UTF8Encoding(false));
            // Replaces any existing ledger in one move.
            File.Move(temp, _LedgerPath, overwrite: true);
            return true;
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            return false;
        }
    }
}
