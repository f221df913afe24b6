using System.Net.Http.Json;

namespace Brimera.Objects.ApiClient.AppProfiles;

/// <summary>
/// Helpers métier de lecture des profils.
/// </summary>
public static class AppProfileAccess
{
    public const string ManagerProfileId = "manager";
    public const string ManagerProfileName = "Gérant";

    /// <summary>
    /// Résout les applications accessibles par le compte :
    /// - profileId fourni → liste des applications de ce profil ;
    /// - compte seul, aucun profil → accueil sans liste blanche (unknown) ;
    /// - compte seul, 1 profil → ses applications ;
    /// - compte seul, N > 1 → unknown si pas union (sélection requise) ;
    /// - union = true → applications d'au moins un des profils (gérant inclus).
    /// </summary>
    public static async Task<AppProfileResult<string>> GetApplicationsAsync(
        IAppProfileProvider provider,
        AppProfileTarget target,
        string? profileId = null,
        CancellationToken cancellationToken = default,
        bool union = false)
    {
        cancellationToken.ThrowIfCancellationRequested();
        if (provider is null || target is null)
            return AppProfileResult<string>.Unknown("Fournisseur ou compte de profil non configuré.");

        // Sélection explicite d'un profil.
        if (!string.IsNullOrWhiteSpace(profileId))
            return await provider.GetApplicationsAsync(target, profileId, cancellationToken);

        var profilesResult = await provider.GetProfilesAsync(target, cancellationToken);
        if (!profilesResult.IsConfirmed)
        {
            // The timestamps are copied so callers know when the stale list expires.
            return AppProfileResult<string>.Unknown(profilesResult.Reason ?? "Liste des profils périmée.") with
            {
                CheckedAtUtc = profilesResult.CheckedAtUtc,
                ExpiresAtUtc = profilesResult.ExpiresAtUtc
            };
        }

        // In union mode the manager profile is always queried. It is appended only when absent, so
        // it is never read twice. With no profiles at all, only the manager is queried.
        IEnumerable<AppProfile> effectiveProfiles = union
            ? (profilesResult.Items.Any(profile => profile.Id == ManagerProfileId)
                ? profilesResult.Items
                : [.. profilesResult.Items, new AppProfile(ManagerProfileId, ManagerProfileName)])
            : profilesResult.Items;

        if (!union)
        {
            // State None returns early, before the single-profile or multi-profile branch is
            // reached.
            if (profilesResult.State == AppProfileState.None)
            {
                return AppProfileResult<string>.Unknown("Aucun profil configuré : accueil sans liste blanche.") with
                {
                    CheckedAtUtc = profilesResult.CheckedAtUtc,
                    ExpiresAtUtc = profilesResult.ExpiresAtUtc
                };
            }
            // Several profiles without union yield Unknown with no check or expiry times attached.
            return profilesResult.Items.Count == 1
                ? await provider.GetApplicationsAsync(target, profilesResult.Items[0].Id, cancellationToken)
                : AppProfileResult<string>.Unknown("Plusieurs profils disponibles : sélectionner un profil.");
        }

        var codes = new List<string>();
        foreach (var profile in effectiveProfiles)
        {
            var applicationsResult = await provider.GetApplicationsAsync(target, profile.Id, cancellationToken);
            // One unreadable profile makes the whole union Unknown, carrying that profile's
            // timestamps, rather than returning a partial whitelist.
            if (!applicationsResult.IsConfirmed)
                return AppProfileResult<string>.Unknown(applicationsResult.Reason ?? "Applications d'un profil illisibles.") with
                {
                    CheckedAtUtc = applicationsResult.CheckedAtUtc,
                    ExpiresAtUtc = applicationsResult.ExpiresAtUtc
                };
            codes.AddRange(applicationsResult.Items);
        }
        // Codes are merged case-insensitively, so "Sales" from one profile and "sales" from
        // another yield a single code.
        return AppProfileResult<string>.Confirmed(codes.Distinct(StringComparer.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Projette les codes d'applications autorisés
    /// (null si le résultat n'est pas confirmé).
    /// </summary>
    public static IReadOnlySet<string>? AllowedCodes(this AppProfileResult<string>? result)
        => result?.IsConfirmed == true
            ? result.Items.ToHashSet(StringComparer.OrdinalIgnoreCase)
            : null;
}
