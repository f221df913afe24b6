/*
 * Maps one bulk-edit field to a picked value through the single method AskValueAsync, which
 * switches on the property name and sends each group of fields to its picker: yes/no, number
 * prompt, a list loaded from an API service, a fixed list, or a dedicated dialog (colour, image,
 * category). Callers must read null as "change nothing": a cancelled picker, a load that failed
 * (after an error snackbar) and an unhandled field all give it. Fields allowing several picks fold
 * them into one joined string or one combined flag number.
 */
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Choice = Brimera.CarreWebComponents.BackOffice.Products.Dialogs.ChoiceDialog.Choice;

namespace Brimera.CarreWebComponents.BackOffice.Products;

/// <summary>
/// The value pickers of the bulk edit, one per field, as the caisse offers them: the value is sent
/// as text under the field's name (UpdateProductRequest), the name is what the button shows.
/// </summary>
public partial class ProductBulkEdit
{
    /// <summary>
    /// Season codes for SeasonName, shown and sent unchanged.
    /// </summary>
    private static readonly string[] S_Seasons = ["PRINTEMPS", "ETE", "AUTOMNE", "HIVER"];

    /// <summary>The value chosen for the field, or null when the picker was cancelled or the field has none.</summary>
    private async Task<Choice?> AskValueAsync(string property)
    {
        // Localized title for the dialogs; the number prompts get the raw "Field_" key instead of
        // this text.
        string title = L[$"Field_{property}"];
        // Matching is on plain name strings, so a property name missing from every case falls to
        // default and yields null.
        switch (property)
        {
            // All these flag fields share the same yes/no picker, titled by the field.
            case "Active" or nameof(Product.IsFree) or nameof(Product.OffSales) or nameof(Product.IsSideDishRequired)
                or nameof(Product.IsAdjectiveRequired) or "IsAdjectiv2eRequired" or nameof(Product.IsAdjective3Required)
                or nameof(Product.IsUsedForGuestCount) or nameof(Product.IsAttachedProduct) or nameof(Product.PrintLabel)
                or nameof(Product.IsLabelSplitQty) or nameof(Product.PrintProductVoucher) or nameof(Product.IsVoucherSplitQty)
                or nameof(Product.IsSendStatusToReady) or nameof(Product.UseFidCoeff) or nameof(Product.IsReadBalanceRequired)
                or nameof(Product.IsPromptTare) or nameof(Product.IsOffLevel):
                return await AskYesNoAsync(title);

            // Prices and the loyalty coefficient accept decimals.
            case nameof(Product.StandardUnitSellPrice) or nameof(Product.UnitPrice1) or nameof(Product.UnitPrice2) or nameof(Product.FidCoeff):
                return await AskNumberAsync($"Field_{property}", allowDecimals: true);

            // These two fields take whole numbers only.
            case nameof(Product.GuestValue) or nameof(Product.FidSellValue):
                return await AskNumberAsync($"Field_{property}", allowDecimals: false);

            // The caisse sends the brand's and the supplier's name.
            case nameof(Product.BrandId):
                // The brand name is both the label and the sent value.
                return await AskFromApiAsync(BrandApiService.GetBrandsApiAsync(), brands => brands.Select(b => new Choice(b.Name, b.Name)), $"Field_{property}");

            case "Supplier":
                return await AskFromApiAsync(SupplierApiService.GetSuppliersApiAsync(), suppliers => suppliers.Select(s => new Choice(s.Name, s.Name)), $"Field_{property}");

            // Taxes show their name and percent ("TVA : 20,00 %"); the id is sent.
            case nameof(Product.DefaultTaxId):
                // The "p" format multiplies by 100 in the current culture, so a tax Value of 0.2
                // shows as 20 percent; the TaxId text is what gets sent.
                return await AskFromApiAsync(TaxApiService.GetTaxesApiAsync(), taxes => taxes.Select(t => new Choice($"{t.Name} : {t.Value:p}", t.TaxId.ToString())), $"Field_{property}");

            // Side-dish pages (type 2), by distinct name.
            case "SideDishPage":
                // Distinct then Order lists a name shared by several side-dish pages once,
                // alphabetically.
                return await AskFromApiAsync(ProductPageApiService.GetProductPagesApiAsync(new ProductPageFilter { ProductPageTypeValue = 2 }),
                    pages => pages.Select(p => p.Name).Distinct().Order().Select(name => new Choice(name, name)), $"Field_{property}");

            // One or more comment categories, joined by ", ".
            case nameof(Product.AdjectiveCategory) or nameof(Product.AdjectiveCategory2) or nameof(Product.AdjectiveCategory3):
            {
                var adjectives = await AdjectiveApiService.GetProductAdjectivesApiAsync();
                // A failed load shows the error and returns before any dialog opens.
                if (!adjectives.IsSuccess)
                {
                    Snackbar.Add($"{L["Error"]} : {adjectives.ErrorMessage.ForDisplay()}", Severity.Error);
                    return null;
                }
                // Null data counts as empty; blank categories are dropped and duplicates merged
                // before sorting.
                List<Choice> categories = [.. (adjectives.Data ?? []).Select(a => a.Category).Where(c => !string.IsNullOrWhiteSpace(c)).Distinct().Order().Select(c => new Choice(c, c))];
                List<Choice>? chosen = await ChoiceDialog.AskManyAsync(DialogService, title, categories, columns: 2);
                if (chosen is null) return null;
                // Label and value are the same joined text: picking "Sauces" and "Cuissons" gives
                // "Sauces, Cuissons".
                string joined = string.Join(", ", chosen.Select(c => c.Name));
                return new Choice(joined, joined);
            }

            case nameof(Product.SeasonName):
                return await ChoiceDialog.AskAsync(DialogService, title, [.. S_Seasons.Select(s => new Choice(s, s))], columns: 2);

            case nameof(Product.SeasonYear):
            {
                // Local clock year Y offers Y-3 through Y+2, six years.
                int year = DateTime.Now.Year;
                return await ChoiceDialog.AskAsync(DialogService, title, [.. Enumerable.Range(year - 3, 6).Select(y => new Choice(y.ToString(), y.ToString()))], columns: 2);
            }

            // Only the "deleted" status (2) is offered.
            case nameof(Product.ProductStatus):
                // A single choice, sent as the enum member's integer value in text.
                return await ChoiceDialog.AskAsync(DialogService, title, [new Choice(L["StatusDeleted"], ((int)EProductStatus.Deactivated).ToString())]);

            case "AccountingAccountGroupName":
                return await ChoiceDialog.AskAsync(DialogService, title, [.. ProductAccountingAccountGroup.ProductAccountingAccountGroups.Select(g => new Choice(g.Name, g.Name))]);

            // Live (0) and the six follow-up levels.
            case nameof(Product.AffectedLevel):
                // Range(0, 7) yields levels 0 to 6, each labelled by its "Level_n" resource.
                return await ChoiceDialog.AskAsync(DialogService, title, [.. Enumerable.Range(0, 7).Select(level => new Choice(L[$"Level_{level}"], level.ToString()))], columns: 2);

            case nameof(Product.UnitCode):
                return await ChoiceDialog.AskAsync(DialogService, title, [.. ProductFormModel.UnitCodes.Select(u => new Choice(u, u))], columns: 2);

            // The chosen places are OR-ed into one EPrintLocation, sent as its number.
            case nameof(Product.PrintLocation):
            {
                // Place names keyed by flag; each choice carries its flag's integer as text, so
                // int.Parse below always reads a number it produced.
                IReadOnlyDictionary<EPrintLocation, string> names = await PrintLocationNames.GetAsync();
                List<Choice>? chosen = await ChoiceDialog.AskManyAsync(DialogService, title, [.. names.Select(n => new Choice(n.Value, ((int)n.Key).ToString()))], columns: 2);
                if (chosen is null) return null;
                // Bitwise OR of the picks: choices valued 1 and 4 combine into 5; an empty
                // selection stays None.
                EPrintLocation locations = chosen.Aggregate(EPrintLocation.None, (all, c) => all | (EPrintLocation)int.Parse(c.Value));
                // The label is the formatted set of places, the value the combined number.
                return new Choice(PrintLocationNames.Format(locations, names), ((int)locations).ToString());
            }

            case nameof(Product.BackColor) or nameof(Product.ForeColor):
            {
                var parameters = new DialogParameters<ColorSelectDialog> { { x => x.Title, title } };
                DialogResult? result = await (await DialogService.ShowAsync<ColorSelectDialog>(title, parameters)).Result;
                // Only a string result counts; a cancel or any other data gives null.
                return result is { Canceled: false, Data: string color } ? new Choice(color, color) : null;
            }

            // An empty name is the picker's "remove the image".
            case nameof(Product.ImageSource):
            {
                // The image picker opens with no parameters; its string result is used as both
                // label and value.
                DialogResult? result = await (await DialogService.ShowAsync<TouchImageSelectDialog>(title, new DialogParameters<TouchImageSelectDialog>())).Result;
                return result is { Canceled: false, Data: string image } ? new Choice(image, image) : null;
            }

            case nameof(Product.ProductSubCategoryId):
            {
                var parameters = new DialogParameters<SelectCategoryDialog> { { x => x.Title, title }, { x => x.IsSubCategoryRequired, true } };
                DialogResult? result = await (await DialogService.ShowAsync<SelectCategoryDialog>(title, parameters)).Result;
                // Both the category and its subcategory must be present; the label reads "Category
                // / Sub" and the subcategory id is sent.
                return result is { Canceled: false, Data: ValueTuple<ProductCategory, ProductSubCategory> { Item1: { } category, Item2: { } sub } }
                    ? new Choice($"{category.Name} / {sub.Name}", sub.ProductSubCategoryId.ToString())
                    : null;
            }

            // Tags: the chosen label codes, joined by ",", added to each product's labels (AddTagsAsync).
            case "Tags":
            {
                var labels = await LabelApiService.GetLabelsApiAsync();
                if (!labels.IsSuccess)
                {
                    Snackbar.Add($"{L["Error"]} : {labels.ErrorMessage.ForDisplay()}", Severity.Error);
                    return null;
                }
                // Labels without a name are left out; the name is shown, the code is sent.
                List<Choice> all = [.. (labels.Data ?? []).Where(l => !string.IsNullOrEmpty(l.Name)).Select(l => new Choice(l.Name, l.Code))];
                // With no usable label the user is told so and no dialog opens.
                if (all.Count == 0)
                {
                    Snackbar.Add(L["NoTagAvailable"], Severity.Info);
                    return null;
                }
                List<Choice>? chosen = await ChoiceDialog.AskManyAsync(DialogService, title, all, columns: 2);
                // Names are joined with ", " for display, codes with "," for sending; an empty
                // selection gives null, unlike the comment categories above.
                return chosen is { Count: > 0 } ? new Choice(string.Join(", ", chosen.Select(c => c.Name)), string.Join(",", chosen.Select(c => c.Value))) : null;
            }

            // Family has no value picker, as on the caisse.
            default:
                // Any property name not matched above also ends here.
                return null;
        }
    }
}
