/*
 * Defines the JSON data contracts for an update catalog, update requests and per-node status
 * reports, together with checks that reject malformed or out-of-policy documents. UpdateProtocol
 * serializes and deserializes with DataContractJsonSerializer under a size cap and supplies
 * validators that throw InvalidDataException on a bad identifier, machine name, hash, relative
 * path, version or UTC validity window. Each contract's Validate calls those helpers;
 * UpdateRelease.Validate also descends into its compatibility entries and packages, and each
 * package validates its artifact. UpdateRelease.EnsureCanInstall runs Validate first and then
 * decides whether the given source installation may move to this release.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;

namespace Brimera.Objects.Updates;

// Modèles uniquement. Aucune entrée/sortie, secret ou effet de bord.
public static class UpdateProtocol
{
 public const int SchemaVersion = 1;
 public const int MaximumDocumentBytes = 1 << 20;
 public const int MaximumPayloadBytes = 512 * 1024;
 public const string CatalogPurpose = "RenriLia.UpdateCatalog.v1";
 public const string RequestPurpose = "RenriLia.UpdateRequest.v1";
 public static byte[] Serialize<T>(T value)
 {
  if (value == null) throw new ArgumentNullException(nameof(value));
  using (MemoryStream stream = new MemoryStream())
  {
   new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
   // The size is checked after writing, so an oversized object is fully serialized before it is
   // refused.
   if (stream.Length > MaximumDocumentBytes) throw new InvalidDataException("Document de mise à jour trop volumineux.");
   return stream.ToArray();
  }
 }
 public static T Deserialize<T>(byte[] data)
 {
  // Null, empty and oversized inputs are refused before any parsing.
  if (data == null || data.Length == 0 || data.Length > MaximumDocumentBytes) throw new InvalidDataException("Taille de document de mise à jour invalide.");
  using (MemoryStream stream = new MemoryStream(data, false))
  {
   T result = (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
   // A document that deserializes to null is refused, so callers never receive null.
   if (result == null) throw new InvalidDataException("Document de mise à jour absent.");
   return result;
  }
 }
 public static void ValidateIdentifier(string value)
 {
  // \A and \z anchor the whole string, so a trailing newline is rejected as well; the first
  // character must be a letter or digit, which excludes "." and "..".
  if (string.IsNullOrEmpty(value) || value.Length > 100 || !Regex.IsMatch(value, @"\A[A-Za-z0-9][A-Za-z0-9_.-]*\z", RegexOptions.CultureInvariant))
   throw new InvalidDataException("Identifiant de mise à jour invalide.");
 }
 public static void ValidateMachineName(string value)
 {
  // Rejects whitespace-only names, names over 128 characters and names with leading or trailing
  // whitespace.
  if (string.IsNullOrWhiteSpace(value) || value.Length > 128 || value != value.Trim())
   throw new InvalidDataException("Nom de participant invalide.");
  foreach (char character in value) if (char.IsControl(character)) throw new InvalidDataException("Nom de participant invalide.");
 }
 public static void ValidateHash(string value)
 {
  // Exactly 64 hexadecimal digits, in either case.
  if (value == null || !Regex.IsMatch(value, @"\A[0-9a-fA-F]{64}\z", RegexOptions.CultureInvariant))
   throw new InvalidDataException("Une empreinte SHA-256 valide est obligatoire.");
 }
 public static void ValidateRelativePath(string value)
 {
  // Backslashes are refused outright, so '/' is the only separator.
  if (string.IsNullOrEmpty(value) || value.Length > 200 || value.Contains("\\")) throw new InvalidDataException("Chemin d'artefact invalide.");
  foreach (string part in value.Split('/'))
  {
   // Every segment must be an identifier, so empty segments from "a//b", a leading '/', and "." or
   // ".." segments all fail.
   ValidateIdentifier(part);
   // Also refuses a segment ending in '.', and device names alone or with an extension in any
   // case, e.g. "nul" or "COM1.zip".
   if (part.EndsWith(".", StringComparison.Ordinal) || Regex.IsMatch(part, @"\A(CON|PRN|AUX|NUL|COM[0-9]|LPT[0-9])(?:\.|\z)", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase))
    throw new InvalidDataException("Chemin d'artefact réservé.");
  }
 }
 public static Version ReadVersion(string value)
 {
  Version version;
  if (value == null || value.Length > 50 || !Version.TryParse(value, out version) || version.Build < 0 || version.Revision < 0 || value != version.ToString(4))
   throw new InvalidDataException("Version attendue au format majeur.mineur.build.révision.");
  return version;
 }
 public static DateTime ReadUtc(string value)
 {
  DateTime result;
  // The trailing 'Z' must be literal, and the result has Kind Utc; a null value makes the parse
  // fail and throws.
  if (!DateTime.TryParseExact(value, "yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out result))
   throw new InvalidDataException("Date UTC invalide (yyyy-MM-ddTHH:mm:ssZ attendu).");
  return result;
 }
 public static void ValidateWindow(string issuedUtc, string expiresUtc, DateTime utcNow, TimeSpan maximumLifetime)
 {
  if (utcNow.Kind != DateTimeKind.Utc) throw new ArgumentException("Une horloge UTC est requise.", nameof(utcNow));
  DateTime issued = ReadUtc(issuedUtc), expires = ReadUtc(expiresUtc);
  // Issued may be up to 5 minutes after utcNow. Expiry must be strictly after both now and issued,
  // and a lifetime exactly equal to the maximum passes, e.g. 24 hours under a 24-hour limit.
  if (issued > utcNow.AddMinutes(5) || expires <= utcNow || expires <= issued || expires - issued > maximumLifetime)
   throw new InvalidDataException("Document expiré, prématuré ou durée de validité excessive.");
 }
 public static Uri ResolveArtifact(Uri repository, string relativePath)
 {
  if (repository == null || !repository.IsAbsoluteUri || repository.Scheme != Uri.UriSchemeHttps || !string.IsNullOrEmpty(repository.UserInfo) || !string.IsNullOrEmpty(repository.Query) || !string.IsNullOrEmpty(repository.Fragment) || !repository.AbsolutePath.EndsWith("/", StringComparison.Ordinal))
   throw new InvalidDataException("Le dépôt doit être un répertoire HTTPS sans identifiants ni paramètres.");
  ValidateRelativePath(relativePath);
  Uri artifact = new Uri(repository, relativePath);
  // After combining, the artifact must still lie under the repository path.
  if (!repository.IsBaseOf(artifact)) throw new InvalidDataException("Artefact hors du dépôt autorisé.");
  return artifact;
 }
}

[DataContract]
public sealed class UpdateArtifact
{
 [DataMember(IsRequired = true)] public string Path { get; set; }
 [DataMember(IsRequired = true)] public long Length { get; set; }
 [DataMember(IsRequired = true)] public string Sha256 { get; set; }
 public void Validate()
 {
  UpdateProtocol.ValidateRelativePath(Path); UpdateProtocol.ValidateHash(Sha256);
  // Length must be at least 1 byte and at most 8 GiB.
  if (Length <= 0 || Length > 8L * 1024 * 1024 * 1024) throw new InvalidDataException("Taille d'artefact invalide.");
 }
}

[DataContract]
public sealed class UpdateRelease
{
 [DataMember(IsRequired = true)] public string ReleaseId { get; set; }
 [DataMember(IsRequired = true)] public string Version { get; set; }
 [DataMember(IsRequired = true)] public string DataSchema { get; set; }
 [DataMember(IsRequired = true)] public string ProtocolVersion { get; set; }
 [DataMember(IsRequired = true)] public string MinimumUpdaterVersion { get; set; }
 [DataMember(IsRequired = true)] public string MinimumWindowsVersion { get; set; }
 [DataMember(IsRequired = true)] public UpdateCompatibility[] CompatibleSources { get; set; }
 /// <summary>
 /// False is left out when serializing, and a missing field reads as false.
 /// </summary>
 [DataMember(EmitDefaultValue = false)] public bool AcceptsAnySource { get; set; }
 [DataMember(IsRequired = true)] public UpdatePackage[] Packages { get; set; }
 public void Validate()
 {
  UpdateProtocol.ValidateIdentifier(ReleaseId); UpdateProtocol.ReadVersion(Version); UpdateProtocol.ValidateIdentifier(DataSchema);
  UpdateProtocol.ValidateIdentifier(ProtocolVersion); UpdateProtocol.ReadVersion(MinimumUpdaterVersion); UpdateProtocol.ReadVersion(MinimumWindowsVersion);
  // Between 1 and 500 compatibility entries and between 1 and 9 packages are required.
  if (CompatibleSources == null || CompatibleSources.Length == 0 || CompatibleSources.Length > 500 || Packages == null || Packages.Length == 0 || Packages.Length > 9)
   throw new InvalidDataException("Compatibilités ou paquets manquants.");
  HashSet<string> sources = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
  foreach (UpdateCompatibility item in CompatibleSources)
  {
   if (item == null) throw new InvalidDataException("Compatibilité absente.");
   item.Validate();
   // Source release ids must be unique ignoring case, so the ordinal lookup in EnsureCanInstall
   // matches at most one entry.
   if (!sources.Add(item.ReleaseId)) throw new InvalidDataException("Compatibilité source dupliquée.");
  }
  HashSet<string> packages = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
  foreach (UpdatePackage package in Packages)
  {
   if (package == null) throw new InvalidDataException("Paquet absent.");
   package.Validate();
   // The key joins role and architecture, so each combination can appear once.
   if (!packages.Add(package.Role + ":" + package.Architecture)) throw new InvalidDataException("Paquet dupliqué pour un rôle et une architecture.");
  }
 }
 public void EnsureCanInstall(string sourceReleaseId, string sourceVersion, string sourceDataSchema, string sourceProtocolVersion)
 {
  // The release is fully validated first, so a malformed catalog cannot authorize a transition.
  Validate(); UpdateProtocol.ValidateIdentifier(sourceReleaseId); Version source = UpdateProtocol.ReadVersion(sourceVersion);
  if (AcceptsAnySource)
  {
   // In this mode only the protocol version must match and the target must not be older than the
   // source; the source release id and data schema are not compared.
   if (sourceProtocolVersion != ProtocolVersion || UpdateProtocol.ReadVersion(Version) < source) throw new InvalidDataException("Transition de version non autorisée.");
   return;
  }
  UpdateCompatibility compatibility = CompatibleSources.SingleOrDefault(item => item.ReleaseId == sourceReleaseId);
  if (compatibility == null || compatibility.Version != sourceVersion || compatibility.DataSchema != sourceDataSchema || compatibility.ProtocolVersion != sourceProtocolVersion || (UpdateProtocol.ReadVersion(Version) < source && !compatibility.AllowDowngrade))
   throw new InvalidDataException("Transition de version ou de données non explicitement autorisée.");
 }
}

[DataContract]
public sealed class UpdateCompatibility
{
 [DataMember(IsRequired = true)] public string ReleaseId { get; set; }
 [DataMember(IsRequired = true)] public string Version { get; set; }
 [DataMember(IsRequired = true)] public string DataSchema { get; set; }
 [DataMember(IsRequired = true)] public string ProtocolVersion { get; set; }
 [DataMember(IsRequired = true)] public bool AllowDowngrade { get; set; }
 public void Validate()
 {
  UpdateProtocol.ValidateIdentifier(ReleaseId); UpdateProtocol.ReadVersion(Version); UpdateProtocol.ValidateIdentifier(DataSchema); UpdateProtocol.ValidateIdentifier(ProtocolVersion);
 }
}

[DataContract]
public sealed class UpdatePackage
{
 [DataMember(IsRequired = true)] public string Role { get; set; }
 [DataMember(IsRequired = true)] public string Architecture { get; set; }
 [DataMember(IsRequired = true)] public UpdateArtifact Artifact { get; set; }
 public void Validate()
 {
  // Role and architecture are compared case-sensitively against fixed values.
  if (!(Role == "Server" || Role == "Client" || Role == "Standalone")) throw new InvalidDataException("Rôle de paquet inconnu.");
  if (!(Architecture == "x86" || Architecture == "x64" || Architecture == "AnyCPU")) throw new InvalidDataException("Architecture de paquet inconnue.");
  if (Artifact == null) throw new InvalidDataException("Artefact absent.");
  Artifact.Validate();
  // The .zip suffix check ignores case, so "app.ZIP" passes.
  if (!Artifact.Path.EndsWith(".zip", StringComparison.OrdinalIgnoreCase)) throw new InvalidDataException("Un paquet applicatif doit être une archive ZIP.");
 }
}

[DataContract]
public sealed class UpdateRequest
{
 [DataMember(IsRequired = true)] public int SchemaVersion { get; set; }
 [DataMember(IsRequired = true)] public Guid CampaignId { get; set; }
 [DataMember(IsRequired = true)] public string ReleaseId { get; set; }
 [DataMember(IsRequired = true)] public string CoordinatorMachine { get; set; }
 [DataMember(IsRequired = true)] public string[] Participants { get; set; }
 [DataMember(IsRequired = true)] public string IssuedUtc { get; set; }
 [DataMember(IsRequired = true)] public string ExpiresUtc { get; set; }
 public void Validate(DateTime utcNow, string localMachine)
 {
  // Requires the current schema version, a non-empty campaign id and 1 to 256 participants.
  if (SchemaVersion != UpdateProtocol.SchemaVersion || CampaignId == Guid.Empty || Participants == null || Participants.Length == 0 || Participants.Length > 256)
   throw new InvalidDataException("Demande de mise à jour incomplète.");
  UpdateProtocol.ValidateIdentifier(ReleaseId); UpdateProtocol.ValidateMachineName(CoordinatorMachine); UpdateProtocol.ValidateMachineName(localMachine);
  // Requests may be valid for at most 24 hours.
  UpdateProtocol.ValidateWindow(IssuedUtc, ExpiresUtc, utcNow, TimeSpan.FromHours(24));
  HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
  foreach (string name in Participants) { UpdateProtocol.ValidateMachineName(name); if (!names.Add(name)) throw new InvalidDataException("Participant dupliqué."); }
  // The lookups use the set's case-insensitive comparer, so the coordinator and local machine may
  // differ in case from the listed names.
  if (!names.Contains(CoordinatorMachine) || !names.Contains(localMachine)) throw new InvalidDataException("Le coordinateur et la machine locale doivent participer à la campagne.");
 }
}

[DataContract]
public sealed class UpdateNodeStatus
{
 [DataMember(IsRequired = true)] public int SchemaVersion { get; set; }
 [DataMember(IsRequired = true)] public Guid CampaignId { get; set; }
 [DataMember(IsRequired = true)] public string Participant { get; set; }
 [DataMember(IsRequired = true)] public long Sequence { get; set; }
 [DataMember(IsRequired = true)] public UpdateNodeState State { get; set; }
 [DataMember(IsRequired = true)] public string ReleaseId { get; set; }
 [DataMember] public string ErrorCode { get; set; }
 public void Validate()
 {
  // Sequence must be positive, and State must be a named member of UpdateNodeState, not an
  // arbitrary number.
  if (SchemaVersion != UpdateProtocol.SchemaVersion || CampaignId == Guid.Empty || Sequence <= 0 || !Enum.IsDefined(typeof(UpdateNodeState), State)) throw new InvalidDataException("État de mise à jour invalide.");
  UpdateProtocol.ValidateMachineName(Participant); UpdateProtocol.ValidateIdentifier(ReleaseId);
  // ErrorCode is optional, but when present it must be a valid identifier.
  if (ErrorCode != null) UpdateProtocol.ValidateIdentifier(ErrorCode);
 }
}
