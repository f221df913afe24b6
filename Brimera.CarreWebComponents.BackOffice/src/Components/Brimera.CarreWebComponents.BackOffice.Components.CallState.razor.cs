/*
 * Shows exactly one of four states, checked in order: an indeterminate progress bar while Loading,
 * a dense warning alert when Error is non-empty, a ListEmpty placeholder when IsEmpty is true, and
 * otherwise ChildContent. OnParametersSet logs each new non-empty error once by remembering the
 * last Error seen outside loading, so re-renders that carry the same message stay silent.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Components;

// Libellé d'état d'un appel de liste : barre de progression pendant le
// chargement, bandeau d'erreur, état vide quand la liste revient vide, le
// contenu sinon.
[Authorize]
public class CallState : ComponentBase
{
    [Parameter] public bool Loading { get; set; }
    [Parameter] public string? Error { get; set; }
    [Parameter] public bool IsEmpty { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public string EmptyText { get; set; } = string.Empty;
    [Parameter] public string EmptyIcon { get; set; } = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 3H5c-1.1 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm0 16H5v-3h3.56c.69 1.19 1.97 2 3.45 2s2.75-.81 3.45-2H19v3zm0-5h-4.99c0 1.1-.9 2-2 2s-2-.9-2-2H5V5h14v9z\"/>";

    [Inject] private ILogger<CallState> Logger { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    // On ne logue que les changements d'erreur.
    private string? _Logged;

    /// <summary>
    /// Returning before the bookkeeping leaves _Logged untouched during loading. For example, Error
    /// "x" is logged, a reload sets Loading to true, then Loading goes back to false with "x"
    /// again: it compares equal to _Logged and is not logged a second time.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (Loading)
        {
            return;
        }

        if (!string.IsNullOrEmpty(Error) && Error != _Logged)
        {
            Logger.LogWarning("Appel en échec : {Error}", Error);
        }
        // Storing even a null or empty Error resets the memory, so "x", then a cleared error, then
        // "x" again logs a second warning.
        _Logged = Error;
    }

    /// <summary>
    /// Branch order sets the priority: Loading hides an error, and an error hides the empty state,
    /// because each branch returns early. The sequence numbers are fixed literals that stay
    /// distinct across branches, and the renderer uses them to match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Loading)
        {
            builder.OpenComponent<MudProgressLinear>(0);
            builder.AddComponentParameter(1, "Color", Color.Primary);
            builder.AddComponentParameter(2, "Indeterminate", true);
            builder.CloseComponent();
            return;
        }

        if (!string.IsNullOrEmpty(Error))
        {
            builder.OpenComponent<MudAlert>(3);
            builder.AddComponentParameter(4, "Severity", Severity.Warning);
            builder.AddComponentParameter(5, "Dense", true);
            builder.AddComponentParameter(6, "Class", "ma-2");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(8, Error)));
            builder.CloseComponent();
            return;
        }

        if (IsEmpty)
        {
            builder.OpenComponent<ListEmpty>(9);
            builder.AddComponentParameter(10, "Icon", EmptyIcon);
            builder.AddComponentParameter(11, "Text", EmptyText);
            builder.CloseComponent();
            return;
        }

        builder.AddContent(12, ChildContent);
    }
}
