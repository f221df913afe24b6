using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public partial class ProductFormProductionTab : ComponentBase
{
    /// <summary>
    /// Renommage local des niveaux (brouillon). Tant qu'<c>null</c>, les noms du réglage sont utilisés :
    /// ils ne sont touchés que si l'opérateur valide l'édition.
    /// </summary>
    NameDictionary? _LevelNames;

    [Parameter, EditorRequired]
    public ProductFormModel Model { get; set; } = null!;

    /// <summary>Libellé d'affichage d'un emplacement d'impression : son nom, complété de sa fonction.</summary>
    string Printer(EPrintLocation location, string captionKey)
    {
        // A missing location leaves name null, so the label shows only the localized function
        // caption.
        Model.Settings.PrinterNames.TryGetValue(location, out string? name);
        return $"{name} {F[captionKey]}";
    }

    /// <summary>Renommage courant : le brouillon, sinon le réglage.</summary>
    NameDictionary Names => _LevelNames ?? Model.Settings.LevelNames;

    /// <summary>
    /// Libellé complet du niveau choisi pour le produit, dans la langue courante
    /// (« Niveau 1 - Departure », « Idem préparation », « Aucun »…).
    /// </summary>
    string LevelName(int? level) => level switch
    {
        null => F["LevelNone"],
        0 => LevelNames.NameOr(Names, 0, F["LevelDirect"]),
        int value => LevelNames.NameOr(Names, value, F["LevelFollow", value])
    };

    async Task SelectAffectedLevel()
    {
        // The "none" entry comes first, then every level in LevelNames.All order, each labelled
        // through the current draft names.
        List<ChoiceDialog.Choice> levels =
        [
            new(LevelName(null), string.Empty),
            .. LevelNames.All.Select(level => new ChoiceDialog.Choice(LevelName(level), level.ToString()))
        ];
        // The current level is passed as the preselected value; null preselects nothing.
        ChoiceDialog.Choice? levelChoice = await ChoiceDialog.AskAsync(DialogService, F["SelectLevelTitle"], levels, columns: 1,
            selectedValue: Model.Product.AffectedLevel?.ToString());
        // Choix nul = annulé
        if (levelChoice != null)
        {
            // A choice whose value does not parse as an int is the "none" entry (built with no
            // value), so it clears the level; any listed level keeps its number, 0 included.
            Model.Product.AffectedLevel = int.TryParse(levelChoice.Value, out int level) ? level : null;
        }
    }

    /// <summary>Ouvre l'éditeur des noms de niveaux, en brouillon.</summary>
    async Task EditLevelNamesAsync()
    {
        NameDictionary? names = await LevelNamesDialog.ShowAsync(DialogService, F["LevelNames"]);
        if (names != null)
        {
            // Only the draft is replaced; the settings' names stay untouched until the edit is
            // committed, and a cancelled dialog (null) keeps the previous draft.
            _LevelNames = names;
        }
    }
}
