using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Affiche son contenu seulement si le poste prend en charge la fonction, d'après le <see cref="IPosFeatures"/> enregistré</summary>
[Authorize]
public class PosFeature : ComponentBase
{
    /// <summary>Code de la fonction</summary>
    [Parameter, EditorRequired] public string Code { get; set; } = default!;

    /// <summary>Fonctions prises en charge par le poste</summary>
    [Inject] private IPosFeatures Features { get; set; } = null!;

    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Ce qui s'affiche quand la fonction est prise en charge</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Checked again on every render; an unsupported code renders nothing at all, not even an
        // empty wrapper.
        if (Features.Supports(Code))
        {
            builder.AddContent(0, ChildContent);
        }
    }
}
