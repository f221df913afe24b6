using Brimera.Objects.ApiClient.ConnectedServices;
using Brimera.Objects.Permissions;
using Brimera.Objects.ApiClient.AppProfiles;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Catalogue des applis, sans dépendance à Blazor ni à l'appelant. Sert aussi aux tests.
/// </summary>
public sealed partial class BackOfficeAppCatalog
{
    /// <summary>
    /// Compared ignoring case, so a code listed in another case still counts as carrying its own
    /// application catalogue.
    /// </summary>
    private readonly IReadOnlySet<string> _CatalogueCodes;
    private readonly IReadOnlyDictionary<string, string> _CatalogueAliases;

    public BackOfficeAppCatalog(IEnumerable<BackOfficeApp> apps, IEnumerable<string>? catalogueCodes = null, IReadOnlyDictionary<string, string>? catalogueAliases = null)
    {
        ArgumentNullException.ThrowIfNull(apps);
        Apps = Array.AsReadOnly(apps.ToArray());

        // Codes are the keys used by Find, aliases and profile lists, so an empty code or two
        // codes differing only in case would make lookups ambiguous.
        if (Apps.Any(app => string.IsNullOrWhiteSpace(app.Code)) || Apps.Select(app => app.Code).Distinct(StringComparer.OrdinalIgnoreCase).Count() != Apps.Count)
            throw new ArgumentException("Codes du catalogue vides ou dupliqués.", nameof(apps));

        foreach (var app in Apps)
        {
            // Seeding with the app's own code makes a section chain that loops back to the app
            // fail on the first revisit.
            var Visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { app.Code };
            // Walks every parent up to the root; each parent must exist and appear once, which
            // lets IsAllowed and AllowsEntry recurse up the chain without looping.
            for (var Section = app.Section; Section is not null; Section = Find(Section)?.Section)
                if (Find(Section) is null || !Visited.Add(Section))
                    throw new ArgumentException("Rubrique absente ou cycle dans le catalogue.", nameof(apps));
        }
        // Without an explicit list, the codes declared in BackOfficeApps apply.
        _CatalogueCodes = (catalogueCodes ?? BackOfficeApps.CatalogueCodes).ToHashSet(StringComparer.OrdinalIgnoreCase);
        // Copied into a case-insensitive dictionary whatever comparer the caller's dictionary
        // used.
        _CatalogueAliases = new Dictionary<string, string>(catalogueAliases ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
    }

    public IReadOnlyList<BackOfficeApp> Apps { get; }

    /// <summary>L'appli la plus précise d'une adresse : la route la plus longue qui la couvre.</summary>
    public BackOfficeApp? Match(string path)
        => Apps.Where(app => app.Route.Length > 0 && (path.Equals(app.Route, StringComparison.OrdinalIgnoreCase) || path.StartsWith(app.Route + "/", StringComparison.OrdinalIgnoreCase)))
            .MaxBy(app => app.Route.Length);

    /// <summary>Adresse du retour « rubrique précédente » : jamais notre propre page.</summary>
    public string? ParentOf(string path)
    {
        // The longest matching route wins, so "/stock/items/5" belongs to an app at "/stock/items"
        // rather than one at "/stock".
        var Owner = Match(path);
        // Home has no parent section to return to.
        if (Owner?.Code == BackOfficeApps.Home.Code) return null;

        // Une sous-page d'une appli revient à la page de cette appli.
        var OwnerRoute = Owner?.Route;
        // With no owning app this returns null; on a sub-page it returns the owner's route.
        if (OwnerRoute is null || !path.Equals(OwnerRoute, StringComparison.OrdinalIgnoreCase))
            return OwnerRoute;
        // La page de l'appli elle-même revient à sa rubrique, sinon à l'accueil.
        return Owner?.Section is { } Section ? Find(Section)?.Route ?? BackOfficeApps.Home.Route : BackOfficeApps.Home.Route;
    }

    /// <summary>
    /// First match only; the constructor has already rejected duplicate codes.
    /// </summary>
    public BackOfficeApp? Find(string code)
        => Apps.FirstOrDefault(app => app.Code.Equals(code, StringComparison.OrdinalIgnoreCase));

    /// <summary>L'application du back-office embarqué qui porte un catalogue applicatif.</summary>
    public string CatalogueCodeOf(BackOfficeApp app)
        => _CatalogueAliases.TryGetValue(app.Code, out var Alias) ? Alias
            : _CatalogueCodes.Contains(app.Code) ? app.Code
            : app.Section == "agent" ? "agent"
            : app.Code == "statistics" ? "stats"
            : "backoffice";

    /// <summary>
    /// Le même codage pour une destination (chemin ou adresse complète) ; « backoffice »
    /// quand aucune appli ne la couvre.
    /// </summary>
    public string CatalogueCodeOf(string? url)
    {
        // Drops the query and fragment, then normalises the slashes: "stock/items/?x=1#top"
        // becomes "/stock/items".
        // A complete address keeps only its path; scheme and host are dropped.
        var Target = Uri.TryCreate(url, UriKind.Absolute, out var Absolute) && !Absolute.IsFile ? Absolute.AbsolutePath : url;
        var Owner = Match("/" + (Target ?? string.Empty).Split('?', '#')[0].Trim('/'));
        if (Owner is null) return "backoffice";
        return CatalogueCodeOf(Owner);
    }

    /// <summary>
    /// Vrai si le profil autorise l'appli, une de ses rubriques parentes ou un de ses enfants.
    /// Sans liste d'autorisations, renvoie Vrai.
    /// </summary>
    public bool IsAllowed(BackOfficeApp app, IReadOnlySet<string>? allowed)
        => app.Code == BackOfficeApps.Home.Code || allowed is null || AllowsEntry(app, allowed)
           || Apps.Any(child => child.Section == app.Code && IsAllowed(child, allowed));

    /// <summary>Autorisée par son code, son code de catalogue ou celui d'une rubrique parente.</summary>
    private bool AllowsEntry(BackOfficeApp app, IReadOnlySet<string> allowed)
    {
        // The entry is allowed by its own code or its catalogue code; failing that, it inherits
        // permission from the nearest allowed parent section.
        if (!allowed.Contains(app.Code) && !allowed.Contains(CatalogueCodeOf(app)))
        {
            return app.Section is { } Parent && Find(Parent) is { } ParentApp && AllowsEntry(ParentApp, allowed);
        }
        return true;
    }

    /// <summary>Rattachée à un magasin, ou sans équivalent natif quand la machine est incluse.</summary>
    private static bool IsOffered(BackOfficeApp app, bool includeMachine)
        => app.IsOffered || (includeMachine && !app.HasNativeEquivalent);

    /// <summary>Les tuiles d'une rubrique, filtrées comme les boutons d'accueil.</summary>
    public IEnumerable<BackOfficeApp> Tiles(string? section, IReadOnlySet<string>? hidden = null, IReadOnlySet<string>? allowed = null, bool includeMachine = false)
        => Offered(section, hidden, allowed, includeMachine, inOptionsMenu: false);

    /// <summary>Les commandes du menu d'en-tête (« Options »), filtrées comme les tuiles.</summary>
    public IEnumerable<BackOfficeApp> Options(string? section, IReadOnlySet<string>? hidden = null, IReadOnlySet<string>? allowed = null, bool includeMachine = false)
        => Offered(section, hidden, allowed, includeMachine, inOptionsMenu: true);

    /// <summary>
    /// A section page counts only if Tiles finds at least one child under the same filters, and
    /// that check recurses down the nested sections.
    /// </summary>
    private IEnumerable<BackOfficeApp> Offered(string? section, IReadOnlySet<string>? hidden, IReadOnlySet<string>? allowed, bool includeMachine, bool inOptionsMenu)
        => Apps.Where(app => app.Code != BackOfficeApps.Home.Code && app.Route.Length > 0
            && app.Section == section && app.InOptionsMenu == inOptionsMenu && IsOffered(app, includeMachine) && IsAllowed(app, allowed)
            && hidden?.Contains(CatalogueCodeOf(app)) != true && hidden?.Contains(app.Code) != true
            // Un conteneur sans enfant utilisable est une impasse.
            && (!IsSectionPage(app) || Tiles(app.Code, hidden, allowed, includeMachine).Any()));

    // Les pages de rubrique sont servies sous /section/.
    private static bool IsSectionPage(BackOfficeApp app) => app.Route.StartsWith("/section/", StringComparison.Ordinal);

    /// <summary>
    /// Vrai si <paramref name="rights"/> juge l'appli et que le droit **n'est pas accordé**.
    /// Sans jugement, l'échelon de rôle minimal de l'appli décide.
    /// </summary>
    public static bool IsRoleRefused(BackOfficeApp app, string role, Func<UserPermission, bool?>? rights = null)
        => app.RequiredPermission is { } Needed && rights?.Invoke(Needed) is { } Has ? !Has
            : app.MinRole is { } Floor && !BackOfficeApps.Reaches(role, Floor);

    /// <summary>Vrai si <paramref name="rights"/> se prononce sur le droit que l'appli demande.</summary>
    private static bool IsJudgedOnRights(BackOfficeApp app, Func<UserPermission, bool?>? rights)
        => app.RequiredPermission is { } Needed && rights?.Invoke(Needed) is not null;

    /// <summary>
    /// Reason runs its checks in order and reports only the first refusal: scope, profile, licence,
    /// offline till, then the catalogue refusal, then role.
    /// </summary>
    public BackOfficeAppFilterResult Evaluate(ConnectedServicesResult services, bool? posOnline, string role,
        IReadOnlyDictionary<string, string>? catalogueRefusals = null, AppProfileResult<string>? profileApplications = null, bool includeMachine = false,
        Func<UserPermission, bool?>? rights = null)
    {
        var allowed = AppProfileAccess.AllowedCodes(profileApplications);
        return new BackOfficeAppFilterResult(Apps.Select(app =>
        {
            string? Reason(string? refusal)
            {
                if (app.Code == BackOfficeApps.Home.Code) return null;
                if (!IsOffered(app, includeMachine)) return "Scope";
                if (!IsAllowed(app, allowed)) return "Profile";
                if (!services.Allows(app.RequiredConnectedService)) return "Licence";
                // A null posOnline means the state is unknown and does not refuse.
                if (app.RequiresPosOnline && posOnline is false) return "PosOffline";
                // A catalogue refusal other than "Role" beats the local role check.
                if (refusal is not null and not "Role") return refusal;
                if (IsRoleRefused(app, role, rights)) return "Role";
                // A catalogue "Role" refusal is dropped when rights decide the app; otherwise it
                // stays.
                return refusal == "Role" && IsJudgedOnRights(app, rights) ? null : refusal;
            }
            // Refusals are looked up by catalogue code, so every app sharing that code gets the
            // same refusal.
            string? refusal = catalogueRefusals?.GetValueOrDefault(CatalogueCodeOf(app));

            // Computed twice: once with the full refusal, once without the establishment or
            // disabled refusals, which activation would remove.
            string? reason = Reason(refusal);
            return new BackOfficeAppAvailability(app, reason)
            {
                // Le motif qui resterait une fois l'appli activée : sans refus d'établissement ni de désactivation.
                ActivationReason = Reason(refusal is "Establishment" or "Disabled" ? null : refusal)
            };
        }).ToArray(), services, allowed, profileApplications);
    }
}
