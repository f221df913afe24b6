/*
 * Picks and checks software updates. Channel names map to fixed repository addresses, a catalog is
 * validated, and a release is chosen from it for the installed version. Documents travel in an
 * RSA-SHA256 envelope whose Verify throws before deserializing if the purpose, key, sizes or
 * signature fail. SecondaryUpdateGuard compares a reported main version string with the local
 * version and limits a wait to two hours.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;

namespace Brimera.Objects.Updates;

/// <summary>RenriLia expose trois canaux publics : saas, nf et connect. Les dépôts officiels sont inscrits en dur pour qu'une caisse ne puisse pas être redirigée vers un catalogue choisi par un tiers.</summary>
public static class RenriLiaUpdateChannels
{
    public const string Nf = "nf";
    public const string Saas = "saas";
    public const string Connect = "connect";

    /// <summary>
    /// Trims and lowercases with the invariant culture, so " NF " yields "nf". Null, blank or any
    /// other name returns false with channel set to null.
    /// </summary>
    public static bool TryParse(string content, out string channel)
    {
        channel = null;
        if (string.IsNullOrWhiteSpace(content))
        {
            return false;
        }
        var normalized = content.Trim().ToLowerInvariant();
        if (normalized != Nf && normalized != Saas && normalized != Connect)
        {
            return false;
        }
        channel = normalized;
        return true;
    }

    /// <summary>
    /// Throws ArgumentException for any name TryParse refuses. The URI ends with a slash, so
    /// combining it with a relative path through new Uri(base, relative) keeps the channel segment.
    /// </summary>
    public static Uri RepositoryOf(string channel)
    {
        if (!TryParse(channel, out var normalized))
        {
            throw new ArgumentException("Canal de mise à jour inconnu.", nameof(channel));
        }
        return new Uri($"https://updates.example/setup/pos/{normalized}/", UriKind.Absolute);
    }
}

/// <summary>Le résultat pur de la décision de mise à jour. Release se renseigne dès qu'une release a été lue ; Package ne se renseigne que lorsque le téléchargement doit effectivement démarrer.</summary>
public sealed class RenriLiaUpdateDecision
{
    public RenriLiaUpdateOutcome Outcome { get; set; }
    public UpdateRelease Release { get; set; }
    public UpdatePackage Package { get; set; }
}

public static class RenriLiaUpdatePlanner
{
    /// <summary>
    /// Passed to EnsureCanInstall together with the installed release id, version and data schema.
    /// </summary>
    public const string ProtocolVersion = "protocol-1";

    /// <summary>
    /// IsUsable accepts a package only when its Role and Architecture equal these constants
    /// exactly, using ordinal, case-sensitive comparison.
    /// </summary>
    public const string PackageRole = "Standalone";

    public const string PackageArchitecture = "AnyCPU";

    /// <summary>
    /// Example: version 1.2.2405.7 gives "renrilia-1.2.2405.7". ToString(4) throws if a component
    /// is undefined.
    /// </summary>
    public static string ReleaseIdOf(Version version)
    {
        return $"renrilia-{version.ToString(4)}";
    }

    /// <summary>La date que porte un numéro de version dont le build commence par aamm.</summary>
    public static DateTime VersionDate(Version version)
    {
        // The first two build digits give the year after 2000 and the next two give the month:
        // build 2405 gives year 2024, month 5, day 1. A build of 913, an undefined build (-1) or a
        // month outside 1 to 12 throws, and digits after the fourth are ignored.
        var build = version.Build.ToString();
        if (build.Length < 4 ||
            !int.TryParse(build[..2], out var year) ||
            !int.TryParse(build.Substring(2, 2), out var month) ||
            month is < 1 or > 12)
        {
            throw new ArgumentException($"Numéro de version sans date aamm : {version}", nameof(version));
        }
        return new(2000 + year, month, 1);
    }

    public static RenriLiaUpdateDecision Decide(UpdateCatalog catalog, Version installed, string installedDataSchema, Func<DateTime, bool> isLicenceValid)
    {
        return Decide(catalog, installed, installedDataSchema, isLicenceValid, null);
    }

    public static RenriLiaUpdateDecision Decide(UpdateCatalog catalog, Version installed, string installedDataSchema, Func<DateTime, bool> isLicenceValid, Version onlyVersion)
    {
        ArgumentNullException.ThrowIfNull(catalog);
        ArgumentNullException.ThrowIfNull(installed);
        ArgumentNullException.ThrowIfNull(isLicenceValid);
        // Keeps releases that have a usable package and, when onlyVersion is set, exactly that
        // version. They are sorted highest first, and because OrderByDescending is stable, equal
        // versions keep catalog order.
        var releases = catalog.Releases
            .Where(release => release.Packages.Any(IsUsable) && (onlyVersion is null || UpdateProtocol.ReadVersion(release.Version) == onlyVersion))
            .OrderByDescending(release => UpdateProtocol.ReadVersion(release.Version))
            .ToArray();
        if (releases.Length == 0)
        {
            return new() { Outcome = RenriLiaUpdateOutcome.NoPackage };
        }
        var latest = releases[0];
        var version = UpdateProtocol.ReadVersion(latest.Version);
        // Only the highest candidate is compared. If it is not newer than installed, the result is
        // UpToDate, even when onlyVersion names an older or equal version.
        if (version <= installed)
        {
            return new() { Outcome = RenriLiaUpdateOutcome.UpToDate, Release = latest };
        }
        // Only InvalidDataException from EnsureCanInstall becomes NotCompatible; any other
        // exception propagates out of Decide.
        try
        {
            latest.EnsureCanInstall(ReleaseIdOf(installed), installed.ToString(4), installedDataSchema, ProtocolVersion);
        }
        catch (InvalidDataException)
        {
            return new() { Outcome = RenriLiaUpdateOutcome.NotCompatible, Release = latest };
        }
        // The licence callback receives the first day of the target's build month. An
        // ArgumentException from VersionDate is not caught here.
        if (!isLicenceValid(VersionDate(version)))
        {
            return new() { Outcome = RenriLiaUpdateOutcome.LicenceNotCovered, Release = latest };
        }
        // The same usable test admitted this release, so First finds at least one package.
        return new()
        {
            Outcome = RenriLiaUpdateOutcome.Proceed,
            Release = latest,
            Package = latest.Packages.First(IsUsable)
        };
    }

    private static bool IsUsable(UpdatePackage package)
    {
        return package.Role == PackageRole && package.Architecture == PackageArchitecture;
    }
}

public static class SecondaryUpdateGuard
{
    public static bool ShouldFollow(string mainVersion, Version ownVersion, out Version main)
    {
        ArgumentNullException.ThrowIfNull(ownVersion);
        main = null;
        if (string.IsNullOrWhiteSpace(mainVersion) || !Version.TryParse(mainVersion.Trim(), out var version) || version <= ownVersion)
        {
            return false;
        }
        main = version;
        return true;
    }

    /// <summary>
    /// Requires exact Version equality, so "1.2" does not match a target of 1.2.0, because the
    /// missing build reads as -1.
    /// </summary>
    public static bool MayProceed(string mainVersion, Version target)
    {
        ArgumentNullException.ThrowIfNull(target);
        return !string.IsNullOrWhiteSpace(mainVersion) &&
               Version.TryParse(mainVersion.Trim(), out var version) &&
               version == target;
    }

    /// <summary>
    /// True once at least two hours have passed. A now earlier than waitingSince gives a negative
    /// span and false, and DateTime kinds are not converted before subtracting.
    /// </summary>
    public static bool IsWaitOver(DateTime waitingSince, DateTime now) => now - waitingSince >= MaxWait;

    public static readonly TimeSpan MaxWait = TimeSpan.FromHours(2);
}

[DataContract]
public sealed class UpdateCatalog
{
    [DataMember(IsRequired = true)] public int SchemaVersion { get; set; }
    [DataMember(IsRequired = true)] public long Sequence { get; set; }
    [DataMember(IsRequired = true)] public string IssuedUtc { get; set; }
    [DataMember(IsRequired = true)] public string ExpiresUtc { get; set; }
    [DataMember(IsRequired = true)] public string UpdaterVersion { get; set; }
    [DataMember(IsRequired = true)] public UpdateArtifact Updater { get; set; }
    [DataMember(IsRequired = true)] public UpdateRelease[] Releases { get; set; }

    public void Validate(DateTime utcNow, long minimumSequence)
    {
        // SchemaVersion must be exactly 1. A Sequence equal to minimumSequence passes, a lower or
        // non-positive one fails, and a negative minimumSequence fails every catalog.
        if (SchemaVersion != 1 || minimumSequence < 0 ||
            Sequence <= 0 || Sequence < minimumSequence)
        {
            throw new InvalidDataException("Catalogue incompatible ou antérieur à la dernière publication acceptée.");
        }
        UpdateProtocol.ValidateWindow(IssuedUtc, ExpiresUtc, utcNow, TimeSpan.FromDays(30));
        var minimumUpdater = UpdateProtocol.ReadVersion(UpdaterVersion);
        // UpdaterVersion is parsed before these null checks. The catalog must hold between 1 and
        // 500 releases.
        if (Updater is null || Releases is null || Releases.Length == 0 || Releases.Length > 500)
        {
            throw new InvalidDataException("Catalogue incomplet.");
        }
        Updater.Validate();
        // The path set ignores case and starts with the updater's path, so no package artifact may
        // reuse that path in any letter case.
        var paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { Updater.Path };
        if (!Updater.Path.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidDataException("L'utilitaire doit être un exécutable autonome.");
        }
        var ids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var release in Releases)
        {
            if (release is null)
            {
                throw new InvalidDataException("Release absente.");
            }
            release.Validate();
            var minimumUpdaterVersion = UpdateProtocol.ReadVersion(release.MinimumUpdaterVersion);
            // Release ids are compared ignoring case. A release needing a newer updater than the
            // catalog's UpdaterVersion is refused, while an equal version passes.
            if (!ids.Add(release.ReleaseId) || minimumUpdaterVersion > minimumUpdater)
            {
                throw new InvalidDataException("Release dupliquée ou utilitaire incompatible.");
            }
            // Un artefact référencé par deux releases reste une ambiguité.
            foreach (var package in release.Packages)
            {
                if (!paths.Add(package.Artifact.Path))
                {
                    throw new InvalidDataException("Un chemin d'artefact doit être unique dans le catalogue.");
                }
            }
        }
    }

    /// <summary>
    /// Matches ids case-sensitively. A missing id or null Releases throws InvalidDataException,
    /// while two exact matches, possible only if Validate was not run, make SingleOrDefault throw
    /// InvalidOperationException.
    /// </summary>
    public UpdateRelease FindRelease(string releaseId)
    {
        UpdateProtocol.ValidateIdentifier(releaseId);
        var release = Releases?.SingleOrDefault(item => item is not null && item.ReleaseId == releaseId);
        return release ?? throw new InvalidDataException("Version cible absente du catalogue.");
    }
}

/// <summary>Enveloppe de signature RSA-SHA256. La signature couvre le purpose, l'identifiant de clé et la charge reçue.</summary>
[DataContract]
public sealed class SignedUpdateDocument
{
    [DataMember(IsRequired = true)] public string Purpose { get; set; }
    [DataMember(IsRequired = true)] public string KeyId { get; set; }
    [DataMember(IsRequired = true)] public string Payload { get; set; }
    [DataMember(IsRequired = true)] public string Signature { get; set; }

    /// <summary>
    /// Checks the purpose, the key id and a key size of 2048 to 8192 bits. It then serializes the
    /// value, caps it at 512 KiB, and signs purpose, key id and payload together with SHA-256 and
    /// PKCS#1 v1.5.
    /// </summary>
    public static SignedUpdateDocument Sign<T>(T value, string purpose, string keyId, RSA privateKey)
    {
        ValidatePurpose(purpose);
        UpdateProtocol.ValidateIdentifier(keyId);
        if (privateKey is null || privateKey.KeySize is < 2048 or > 8192)
        {
            throw new CryptographicException("Clé RSA de 2048 à 8192 bits requise.");
        }
        var payload = UpdateProtocol.Serialize(value);
        if (payload.Length > 512 * 1024)
        {
            throw new InvalidDataException("Charge signée trop volumineuse.");
        }
        var input = GetSignatureInput(purpose, keyId, payload);
        var signature = privateKey.SignData(input, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return new() { Purpose = purpose, KeyId = keyId, Payload = Convert.ToBase64String(payload), Signature = Convert.ToBase64String(signature) };
    }

    public T Verify<T>(string expectedPurpose, IDictionary<string, string> trustedPublicKeys)
    {
        ValidatePurpose(expectedPurpose);
        UpdateProtocol.ValidateIdentifier(KeyId);
        if (Purpose != expectedPurpose)
        {
            throw new CryptographicException("Usage de signature incorrect.");
        }
        // 699052 is the Base64 length of 512 KiB, computed as 4 × ceil(524288 / 3). An 8192-bit
        // signature is 1024 bytes, or 1368 Base64 characters, which stays under the 1400 limit.
        if (string.IsNullOrEmpty(Payload) || Payload.Length > 699052 || string.IsNullOrEmpty(Signature) || Signature.Length > 1400)
        {
            throw new InvalidDataException("Enveloppe signée invalide.");
        }
        if (trustedPublicKeys is null || !trustedPublicKeys.TryGetValue(KeyId, out var publicKey))
        {
            throw new CryptographicException("Clé de signature non autorisée.");
        }
        var payload = Convert.FromBase64String(Payload);
        var signature = Convert.FromBase64String(Signature);
        if (payload.Length == 0 || payload.Length > 512 * 1024)
        {
            throw new InvalidDataException("Charge signée trop volumineuse ou vide.");
        }
        // PersistKeyInCsp false keeps the imported key from being stored in the CSP, and using
        // disposes it when Verify ends.
        using var rsa = new RSACryptoServiceProvider();
        rsa.PersistKeyInCsp = false;
        rsa.FromXmlString(publicKey);
        // A key with private parameters, an out-of-range size, or a signature not exactly KeySize
        // / 8 bytes long (256 for 2048 bits) is refused before VerifyData runs.
        if (!rsa.PublicOnly || rsa.KeySize is < 2048 or > 8192 ||
            signature.Length != rsa.KeySize / 8 ||
            !rsa.VerifyData(GetSignatureInput(Purpose, KeyId, payload), signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
        {
            throw new CryptographicException("Signature de mise à jour invalide.");
        }
        // The payload is deserialized only after the signature over the stored Purpose and KeyId
        // has been verified.
        return UpdateProtocol.Deserialize<T>(payload);
    }

    private static void ValidatePurpose(string purpose)
    {
        if (purpose != "RenriLia.UpdateCatalog.v1" && purpose != "RenriLia.UpdateRequest.v1")
        {
            throw new InvalidDataException("Usage de signature non reconnu.");
        }
    }

    /// <summary>
    /// Joins purpose and key id, each followed by a newline, as UTF-8, then appends the raw
    /// payload. Sign and Verify both build this layout, so any change to it breaks existing
    /// signatures.
    /// </summary>
    private static byte[] GetSignatureInput(string purpose, string keyId, byte[] payload)
    {
        var prefix = Encoding.UTF8.GetBytes(purpose + "\n" + keyId + "\n");
        var input = new byte[prefix.Length + payload.Length];
        Buffer.BlockCopy(prefix, 0, input, 0, prefix.Length);
        Buffer.BlockCopy(payload, 0, input, prefix.Length, payload.Length);
        return input;
    }
}
