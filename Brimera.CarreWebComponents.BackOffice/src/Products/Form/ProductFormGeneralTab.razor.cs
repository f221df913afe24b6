/*
 * Edits the general fields of the bound product through dialogs: name, category and subcategory,
 * season and season year. Each handler opens a dialog through the injected dialog service, awaits
 * the answer and writes it into Model.Product, returning without changes when the dialog is
 * dismissed. Only the name edit raises the Changed callback; the other handlers just change the
 * model. Name and category edits first show a warning when the name is locked for a non-admin
 * user, but the edit still goes ahead.
 */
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

/// <summary>
/// L'onglet "General" de la fiche produit : identification, prix de vente,
/// TVA, taxes.
/// </summary>
[Authorize]
public partial class ProductFormGeneralTab : ComponentBase
{
    #region Fields
    /// <summary>
    /// Sentinel choice value that switches season selection from the preset list to free text
    /// entry.
    /// </summary>
    private const string OtherSeason = "*";

    /// <summary>
    /// Preset season names; each one is used both as the displayed label and as the stored value.
    /// </summary>
    private static readonly string[] S_Seasons =
    [
        "PRINTEMPS",
        "ETE",
        "AUTOMNE",
        "HIVER"
    ];

    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductFormText> F { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;
    #endregion

    #region Parameters
    [Parameter, EditorRequired] public ProductFormModel Model { get; set; } = null!;
    [Parameter] public EventCallback Changed { get; set; }
    #endregion

    #region Methods
    private async Task SetName(string name)
    {
        Model.Product.Name = name;
        await Changed.InvokeAsync();
    }

    private void WarnIfNameLocked()
    {
        // The warning is the only effect here: nothing stops the caller from continuing with the
        // edit afterwards.
        if (!Model.Product.IsNameLocked || Model.IsAdmin)
            return;

        Snackbar.Add(F["NameLockedWarning"], Severity.Warning);
    }

    private async Task EnterName()
    {
        WarnIfNameLocked();

        var name = await TextPromptDialog.AskAsync(
            DialogService, Model.Product.Name, F["Name"], Model.Product.Name ?? string.Empty);

        // Null means the prompt was dismissed; an empty string is still accepted and stored as the
        // name.
        if (name is not null)
            await SetName(name);
    }

    private async Task SelectSubCategory()
    {
        WarnIfNameLocked();

        var parameters = new DialogParameters<SelectCategoryDialog>
        {
            { x => x.Title, Model.Product.Name },
            { x => x.InitialCategoryName, Model.Product.ProductCategoryName },
            { x => x.InitialSubCategoryName, Model.Product.ProductSubCategoryName },
            { x => x.IsSubCategoryRequired, true }
        };

        var dialog = await DialogService.ShowAsync<SelectCategoryDialog>(Model.Product.Name, parameters);
        var result = await dialog.Result;
        if (result is null || result.Canceled)
            return;

        // The result is applied only when it is a tuple whose category and subcategory are both
        // non-null; any other data is ignored.
        if (result.Data is ValueTuple<ProductCategory, ProductSubCategory> { Item1: { } category, Item2: { } sub })
            Model.SetSubCategory(category, sub);
    }

    private async Task SelectSeason()
    {
        // The "None" entry carries an empty value, which is later stored as a null season.
        var choices = new List<ChoiceDialog.Choice>
        {
            new(F["None"], string.Empty)
        };
        choices.AddRange(S_Seasons.Select(s => new ChoiceDialog.Choice(s, s)));
        choices.Add(new ChoiceDialog.Choice(F["OtherSeason"], OtherSeason));

        var choice = await ChoiceDialog.AskAsync(
            DialogService, F["SelectSeason"], choices, selectedValue: Model.Product.SeasonName);
        if (choice is null)
            return;

        if (choice.Value != OtherSeason)
        {
            // Preset or "None" choice: "ETE" is stored as is, while the empty value becomes null.
            Model.Product.SeasonName = choice.Value is { Length: > 0 } ? choice.Value : null;

            return;
        }

        var season = await TextPromptDialog.AskAsync(
            DialogService, F["Season"], F["EnterSeason"], Model.Product.SeasonName ?? string.Empty);
        if (season is not null)
            Model.Product.SeasonName = season;
    }

    private async Task SelectSeasonYear()
    {
        // SeasonYear is held as text, so an empty or unparsable value such as "2k" makes the
        // prompt start at the current year.
        var current = int.TryParse(Model.Product.SeasonYear, out var y)
            ? y
            : DateTime.Today.Year;

        var year = await NumberPromptDialog.AskAsync(
            DialogService, F["EnterSeasonYear"], false, current);
        if (year is not null)
            Model.Product.SeasonYear = ((int)year).ToString();
    }
    #endregion
}
