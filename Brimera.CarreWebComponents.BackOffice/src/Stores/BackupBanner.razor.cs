/*
 * A Blazor component that shows a fixed warning banner at the bottom of the screen while the back
 * office runs in backup mode. It adds the current store's backup date when that date can be read.
 * OnInitializedAsync resolves the optional backup service and reads the date only in backup mode
 * and in an interactive render. BuildRenderTree picks the dated or the plain text from _SavedAt.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.api.DTO;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>Le bandeau de sauvegarde du mode restauration.</summary>
/// <remarks>
/// Affiché seulement en mode restauration ; la date de sauvegarde du magasin courant est relue à
/// l'initialisation, en rendu interactif.
/// </remarks>
[Authorize]
public class BackupBanner : ComponentBase
{
    [Inject]
    private IServiceProvider Services { get; set; } = null!;
    [Inject]
    private IStringLocalizer<StoresText> L { get; set; } = null!;
    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    private IBackOfficeBackupStores _Backup;
    private DateTimeOffset? _SavedAt;

    protected override async Task OnInitializedAsync()
    {
        _Backup = Services.GetService(typeof(IBackOfficeBackupStores)) as IBackOfficeBackupStores;

        // During prerendering or outside backup mode no date is fetched, and the banner, if shown,
        // uses the undated text.
        if (!(_Backup?.IsBackup ?? false) || !RendererInfo.IsInteractive) return;

        var store = (Services.GetService(typeof(IBackOfficeStores)) as IBackOfficeStores)?.Current;

        // Only the date from the returned pair is kept; with no current store _SavedAt stays null.
        if (store is not null)
            (_, _SavedAt) = await _Backup.GetBackupAsync(store);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_Backup?.IsBackup ?? false)
        {
            builder.OpenComponent<MudAlert>(0);
            builder.AddComponentParameter(1, "Severity", Severity.Warning);
            builder.AddComponentParameter(2, "Variant", Variant.Filled);
            builder.AddComponentParameter(3, "Dense", true);
            builder.AddComponentParameter(4, "Class", "bb-banner");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(banner => banner.AddContent(6, _SavedAt is { } savedAt
                ? L["BackupBannerDated", BackupDates.Format(savedAt)].Value
                : L["BackupBanner"].Value)));
            builder.CloseComponent();
        }

        // pointer-events: none lets clicks reach the page under the banner; the z-index falls back
        // to 1500 when the MudBlazor variable is not defined.
        builder.AddMarkupContent(7, "<style>\r\n    .bb-banner { position: fixed; left: 50%; bottom: 8px; transform: translateX(-50%); z-index: var(--mud-zindex-snackbar, 1500); max-width: calc(100% - 32px); pointer-events: none; }\r\n</style>");
    }
}
