using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.Catalog;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs;

/// <summary>
/// Dialog de sélection d'une couleur applicative. Grille des couleurs usuelles cliquables +
/// champ libre pour une couleur personnalisée hors palette.
/// </summary>
[Authorize]
public partial class ColorSelectDialog
{
    [CascadingParameter] private IMudDialogInstance? MudDialog { get; set; }

    /// <summary>Titre affiché dans l'en-tête du dialog.</summary>
    [Parameter] public string? Title { get; set; }

    /// <summary>Couleur initiale (nom ou code hexa).</summary>
    [Parameter] public string? InitialColor { get; set; }

    /// <summary>
    /// Holds the edited colour; the swatch grid and Save both read it, so a null or blank value
    /// closes the dialog with that value unchanged.
    /// </summary>
    private string? _Color;

    protected override void OnInitialized()
    {
        _Color = InitialColor;
    }

    /// <summary>
    /// Blank or null colour renders as transparent so the preview never emits an empty
    /// background-color; other text is passed through as CSS.
    /// </summary>
    private static string SwatchStyle(string? color, int size)
    {
        return $"width: {size}px; height: {size}px; background-color: {(string.IsNullOrWhiteSpace(color) ? "transparent" : color)};";
    }
}
