using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

/// <summary>
/// Advanced tab — classifies the product: brand, family, supplier, references, cost.
/// Pure UI over <see cref="ProductFormModel"/> scalars.
///
/// The family is a free text field; its adornment opens a choice dialog listing the
/// distinct configured product family messages.
/// </summary>
[Authorize]
public partial class ProductFormAdvancedTab
{
    [Parameter, EditorRequired] public ProductFormModel Model { get; set; } = default!;

    [Inject] private IDialogService DialogService { get; set; } = default!;

    [Inject] private ConfigApiService ConfigApi { get; set; } = default!;

    [Inject] private IStringLocalizer<ProductFormText> F { get; set; } = default!;

    [Inject] private IStringLocalizer<ProductsText> L { get; set; } = default!;

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Open the choice dialog over the configured product family messages and apply the picked value.
    /// </summary>
    private async Task ChooseFamilyAsync()
    {
        // The config is fetched on every click, so edits to the family messages show up without
        // reloading the form.
        ApiResult<ConfigObject> configResult = await ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter
        {
            Flags = ETransferConfigDataFlag.PreparedMessages
        });
        // On failure the message box is shown and the family stays as it was; an error text that
        // cannot be displayed becomes an empty body.
        if (!configResult.IsSuccess)
        {
            await DialogService.ShowMessageBoxAsync(F["Error"], ApiMessages.ForDisplay(configResult.ErrorMessage) ?? string.Empty, "OK");
            return;
        }
        // Only family-type messages are offered; blank entries and a lone "-" are dropped. Values
        // are trimmed before the case-insensitive dedup, so " Bio" and "bio" collapse into one
        // choice, keeping the first casing seen. A missing config or message list yields an empty
        // choice list rather than an error.
        List<ChoiceDialog.Choice> choices = (configResult.Data?.PreparedMessages ?? [])
            .Where(m => m.Type == EPreparedMessageType.ProductFamily && !string.IsNullOrWhiteSpace(m.Message) && m.Message != "-")
            .Select(m => m.Message.Trim())
            .Distinct(StringComparer.CurrentCultureIgnoreCase)
            .OrderBy(m => m, StringComparer.CurrentCultureIgnoreCase)
            .Select(m => new ChoiceDialog.Choice(m, m))
            .ToList();
        // The current family is shown as the placeholder. The field changes only when the dialog
        // returns a non-null value, so cancelling leaves any typed text untouched.
        if (await ChoiceDialog.AskAsync(DialogService, F["ChooseFamily"], choices, selectedValue: Model.Product.Family) is { Value: { } picked })
            Model.Product.Family = picked;
    }
}
