/*
 * Runs the properties tab of a product form. Each handler opens a prompt or choice dialog and
 * writes the result into the shared Model, either directly on Model.Product or through one of
 * Model's setter methods. Picker lists come from Source through LoadAsync. When that load fails,
 * the user sees an error toast and the handler stops before any dialog opens. A cancelled dialog
 * returns null and leaves the model as it was. Rejected input, such as a tare out of range or too
 * many adjective categories, is reported as a warning toast and not applied.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
namespace Brimera.CarreWebComponents.BackOffice.Products.Form
{

    [Authorize]
    /// <summary>Properties tab of the product form.</summary>
    public partial class ProductFormPropertiesTab
    {
        /// <summary>
        /// Most categories allowed in one adjective list. A larger selection is refused as a whole,
        /// not trimmed.
        /// </summary>
        private const int MaxAdjectiveCategories = 10;

        /// <summary>The shared form model.</summary>
        [Parameter, EditorRequired] public ProductFormModel Model { get; set; } = default!;

        /// <summary>The snack bar service (toasts).</summary>
        [Inject] private ISnackbar Snackbar { get; set; } = default!;
        /// <summary>The dialog service.</summary>
        [Inject] private IDialogService DialogService { get; set; } = default!;
        /// <summary>The product form source (picker lists).</summary>
        [Inject] private IProductFormSource Source { get; set; } = default!;
        /// <summary>The form string localizer.</summary>
        [Inject] private IStringLocalizer<ProductFormText> F { get; set; } = default!;
        /// <summary>The products string localizer.</summary>
        [Inject] private IStringLocalizer<ProductsText> L { get; set; } = default!;
        /// <summary>The establishment currency.</summary>
        [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

        /// <summary>
        /// True only for customizable product types, and false whenever the settings mark the
        /// establishment as a boutique.
        /// </summary>
        private bool IsKitchenCustomizable => Model.Product.IsCustomizableProductType && !Model.Settings.IsBoutique;

        private async Task SelectTare()
        {
            // The prompt accepts decimals, but the int cast below truncates toward zero, so 2.9
            // reaches SetTare as 2. When SetTare returns false, the warning shows the entered
            // value rather than the truncated one.
            var value = await NumberPromptDialog.AskAsync(DialogService, F["EnterTare"], allowDecimals: true, initial: 0.0m);
            if (value != null && !Model.SetTare((int)value.Value))
                Snackbar.Add(F["TareOutOfRange", value.Value], Severity.Warning);
        }

        private async Task EditDrinkControl()
        {
            // The quantity is stored before the code prompt opens. Cancelling the code prompt
            // keeps the new quantity, while cancelling this prompt changes nothing. Decimals are
            // truncated by the cast.
            var quantity = await NumberPromptDialog.AskAsync(DialogService, F["EnterDrinkQty"], allowDecimals: true, initial: Model.Product.BDIS_Qty1);
            if (quantity == null) return;
            Model.Product.BDIS_Qty1 = (int)quantity.Value;
            var code = await TextPromptDialog.AskAsync(DialogService, F["DrinkControl"], F["EnterDrinkCode"], Model.Product.BDIS_Code1 ?? string.Empty);
            if (code != null) Model.Product.BDIS_Code1 = code;
        }

        /// <summary>
        /// On success a null Data becomes an empty array, so callers can tell an empty list (empty
        /// array) apart from a failed load (null).
        /// </summary>
        private async Task<string[]?> LoadAsync(Task<ApiResult<string[]>> call)
        {
            var result = await call;
            if (result.IsSuccess) return result.Data ?? Array.Empty<string>();
            Snackbar.Add($"{F["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
            return null;
        }

        private async Task SelectAdjectiveCategories(int list)
        {
            var values = await LoadAsync(Source.GetAdjectiveCategoriesAsync());
            if (values == null) return;
            var current = Model.AdjectiveCategories(list);
            // The title key is built from the list number, so list 1 uses "AdjectiveList1". The
            // current categories come in as the preselected values.
            var choices = await ChoiceDialog.AskManyAsync(DialogService, F["AdjectiveList" + list], values.Select(c => new ChoiceDialog.Choice(c, c)).ToList(), 2, F["ChooseAdjectiveCategories"], current.ToArray());
            if (choices == null) return;
            if (choices.Count > MaxAdjectiveCategories)
            {
                // The warning text comes from the list's description key, for example
                // "AdjectiveList1Description".
                Snackbar.Add(F["AdjectiveList" + list + "Description"], Severity.Warning);
                return;
            }
            Model.SetAdjectiveCategories(list, choices.Select(c => c.Name).ToList());
        }

        private async Task SelectSideDishPage()
        {
            var values = await LoadAsync(Source.GetSideDishPageNamesAsync());
            if (values == null) return;
            // A leading "None" choice with an empty-string value lets the user clear the page
            // name. Clearing it stores an empty string, not null.
            var choice = await ChoiceDialog.AskAsync(DialogService, F["SelectSidedishePageTitle"], new[] { new ChoiceDialog.Choice(F["None"], string.Empty) }.Concat(values.Select(p => new ChoiceDialog.Choice(p, p))).ToList(), selectedValue: Model.Product.SideDishProductPageName);
            if (choice != null) Model.Product.SideDishProductPageName = choice.Value;
        }

        private async Task SelectConfigurationGroup()
        {
            var values = await LoadAsync(Source.GetGroupNamesAsync());
            if (values == null) return;
            // As with side dish pages, choosing "None" stores an empty string as the group name.
            var choice = await ChoiceDialog.AskAsync(DialogService, F["Declined"], new[] { new ChoiceDialog.Choice(F["None"], string.Empty) }.Concat(values.Select(g => new ChoiceDialog.Choice(g, g))).ToList(), selectedValue: Model.Product.ConfigurationGroupName, message: F["ChooseGroupName"]);
            if (choice != null) Model.Product.ConfigurationGroupName = choice.Value;
        }

        private async Task EditModifiers()
        {
            var parameters = new DialogParameters<ProductModifierDialog>
            {
                { x => x.ProductName, Model.Product.Name },
                { x => x.Modifiers, Model.Modifiers }
            };
            // Escape is disabled, so the dialog closes only through its own actions.
            var dialog = await DialogService.ShowAsync<ProductModifierDialog>(F["Modifier"], parameters, new DialogOptions { MaxWidth = MaxWidth.Large, FullWidth = true, NoHeader = true, CloseOnEscapeKey = false });
            var result = await dialog.Result;
            // Modifiers are replaced only for a result that is not cancelled and carries a
            // List<ProductModifier>. Any other data is ignored.
            if (result != null && !result.Canceled && result.Data is List<ProductModifier> modifiers) Model.SetModifiers(modifiers);
        }

        private async Task SelectAllergens()
        {
            // When RecipeId is set, the dialog never opens and the allergens stay unchanged.
            if (Model.Product.RecipeId != null) return;
            var all = Allergen.GetAll().Select(a => new ChoiceDialog.Choice(a.Name, ((int)a.Code).ToString(), $"_content/Brimera.CarreWebComponents/images/allergens/{a.ImageName}", a.Description)).ToList();
            var choices = await ChoiceDialog.AskManyAsync(DialogService, F["ChooseAllergens"], all, 1, selectedValues: Model.SelectedAllergens.Select(code => code.ToString()).ToArray());
            if (choices != null) Model.SetAllergens(choices.Select(c => c.Value).OfType<string>().Select(int.Parse));
        }

        private async Task SelectTags()
        {
            // With no named tags there is nothing to pick, so an info toast replaces the dialog.
            if (Model.NamedTags.Length == 0)
            {
                Snackbar.Add(F["NoNamedTag"], Severity.Info);
                return;
            }
            var choices = await ChoiceDialog.AskManyAsync(DialogService, F["ChooseTags"], Model.NamedTags.Select(t => new ChoiceDialog.Choice(t.Name, t.Code)).ToList(), 1, selectedValues: Model.AssignedTags);
            if (choices != null)
            {
                // Unlike the other handlers, tags are saved right away through SaveTagsAsync. A
                // non-null return is an error message, shown as an error toast.
                var tagError = await Model.SaveTagsAsync(choices.Select(c => c.Value).OfType<string>().ToArray());
                if (tagError != null) Snackbar.Add($"{F["Error"]} : {tagError}", Severity.Error);
            }
        }
    }
}
