/*
 * Provides the appearance tab of a product form, where MudBlazor dialogs let the user pick a fore
 * or back color, a preset touch image or a custom image. Each handler passes the current value to
 * its dialog as the initial selection, awaits the dialog's result, and writes a returned string
 * straight into Model.Product. The preset and custom image pickers both write ImageSource, so a
 * choice from one replaces a choice from the other.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public partial class ProductFormAppearanceTab : ComponentBase
{
    /// <summary>
    /// The parent must supply this model; the handlers change its Product in place rather than
    /// returning values.
    /// </summary>
    [Parameter, EditorRequired] public ProductFormModel Model { get; set; } = default!;
    [Parameter, EditorRequired] public Dictionary<string,string> Thumbs { get; set; } = [];
    [Inject] IDialogService DialogService { get; set; } = default!;
    [Inject] IStringLocalizer<ProductFormText> F { get; set; } = default!;
    [Inject] IStringLocalizer<ProductsText> L { get; set; } = default!;
    [Inject] EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// One method serves both colors: the flag selects the dialog title, the initial color and the
    /// property that gets the result.
    /// </summary>
    async Task SelectColor(bool foreColor)
    {
        LocalizedString title = foreColor ? F["ForeColor"] : F["BackColor"];

        DialogParameters<ColorSelectDialog> parameters = new()
        {
            { x => x.Title, title.Value },
            { x => x.InitialColor, foreColor ? Model.Product.ForeColor : Model.Product.BackColor }
        };

        var dialog = await DialogService.ShowAsync<ColorSelectDialog>(title, parameters);
        var result = await dialog.Result;

        // The property pattern also rejects a null result, so cancelling or returning non-string
        // data leaves both colors unchanged.
        if (result is { Canceled: false } && result.Data is string newColor)
        {
            if (foreColor)
            {
                Model.Product.ForeColor = newColor;
            }
            else
            {
                Model.Product.BackColor = newColor;
            }
        }
    }

    async Task SelectPresetImage()
    {
        DialogParameters<TouchImageSelectDialog> parameters = new()
        {
            { x => x.SelectedName, Model.Product.ImageSource }
        };

        var dialog = await DialogService.ShowAsync<TouchImageSelectDialog>(F["SelectPredefinedImage"], parameters);
        var result = await dialog.Result;

        if (result is { Canceled: false } && result.Data is string chosenName)
        {
            Model.Product.ImageSource = chosenName;
        }
    }

    async Task SelectCustomImage()
    {
        DialogParameters<ImagePickerDialog> parameters = new()
        {
            { x => x.Category, "ProductMin" },
            { x => x.SelectedCode, Model.Product.ImageSource }
        };

        var dialog = await DialogService.ShowAsync<ImagePickerDialog>(F["CustomImage"], parameters, new DialogOptions
        {
            MaxWidth = MaxWidth.ExtraExtraLarge,
            FullWidth = true,
        });
        var result = await dialog.Result;

        // Unlike the preset handler, this one ignores an empty code, so an empty pick keeps the
        // current ImageSource instead of clearing it.
        if (result is { Canceled: false } && result.Data is string chosenCode && chosenCode.Length > 0)
        {
            Model.Product.ImageSource = chosenCode;
        }
    }
}
