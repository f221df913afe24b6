/*
 * Shows the state of the client's connected services as one localized line of text and, only when
 * that state is Known, one small outlined chip per service name; with no Result it renders
 * nothing. OnParametersSet logs each new Result before it shows, and the instance, not its
 * content, decides what counts as new.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell.Resources;
using Brimera.Objects.ApiClient.ConnectedServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Bandeau des services tiers du client sous les tuiles de l'accueil</summary>
/// <remarks>Journalisation : une trace informative à chaque nouvelle relevée.</remarks>
[Authorize]
public class ConnectedServicesStatus : ComponentBase
{
    /// <summary>Relevée déjà tracée, pour ne pas inonder le journal au fil des repassages par l'accueil</summary>
    private ConnectedServicesResult? _Logged;

    [Parameter] public ConnectedServicesResult? Result { get; set; }

    [Inject] private ILogger<ConnectedServicesStatus> Logger { get; set; } = null!;
    [Inject] private IStringLocalizer<ShellText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    protected override void OnParametersSet()
    {
        // Compared by reference: passing the same instance again logs nothing, while a new
        // instance with identical values logs once more.
        if (Result is not null && !ReferenceEquals(Result, _Logged))
        {
            _Logged = Result;
            Logger.LogInformation(
                "Services connectés : État={State}, Raison={Reason}, Vérifié={CheckedAt:u}, Expire={ExpiresAt:u}",
                Result.State, Result.Reason, Result.CheckedAtUtc, Result.ExpiresAtUtc);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Captured by the child fragment below, so the text is chosen from the instance tested for
        // null here.
        var result = Result;
        if (result is null)
        {
            return;
        }

        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", Typo.body2);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            // Any state other than Known or None falls back to the ServicesUnknown text.
            var key = result.State switch
            {
                ConnectedServicesState.Known => "ServicesKnown",
                ConnectedServicesState.None => "ServicesNone",
                _ => "ServicesUnknown"
            };
            content.AddContent(3, L[key].Value);
        }));
        builder.CloseComponent();

        // For None or any other state only the text shows, even if Services holds entries.
        if (result.State == ConnectedServicesState.Known)
        {
            foreach (var service in result.Services)
            {
                builder.OpenComponent<MudChip<string>>(4);
                builder.AddComponentParameter(5, "Size", (Size?)Size.Small);
                builder.AddComponentParameter(6, "Variant", (Variant?)Variant.Outlined);
                builder.AddComponentParameter(7, "Class", "ma-1");
                builder.AddAttribute(8, "ChildContent", (RenderFragment)(chip => chip.AddContent(9, service)));
                builder.CloseComponent();
            }
        }
    }
}
