/*
 * Lets the user edit, save, restyle or delete one product subcategory inside a MudBlazor dialog.
 * OnInitialized serializes the SubCategory parameter into a baseline string and deserializes a
 * separate working copy from it; the picker methods and the form write only to that copy, and
 * HasChanges compares it with the baseline. SaveAsync is shared by SaveAndClose and
 * ApplyToProducts: it trims and sends the copy, lets the user retry failures, and on success
 * refreshes the baseline and marks product data as changed. ApplyToProducts then copies colors and
 * image onto matching products, while Delete checks that no product still uses the stored name
 * before deleting by id.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Products.Categories
{
    [Authorize]
    public partial class SubCategoryFormDialog : ComponentBase
    {
        [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = default!;

        [Inject] private ISnackbar Snackbar { get; set; } = default!;
        [Inject] private IDialogService DialogService { get; set; } = default!;
        [Inject] private BackOfficeChanges Changes { get; set; } = default!;
        [Inject] private ProductPageApiService ProductPageApiService { get; set; } = default!;
        [Inject] private ProductApiService ProductApiService { get; set; } = default!;
        [Inject] private ProductSubCategoryApiService SubCategoryApiService { get; set; } = default!;
        [Inject] private IStringLocalizer<ProductsText> L { get; set; } = default!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

        /// <summary>Sous-catégorie à créer ou à modifier/supprimer.</summary>
        [Parameter, EditorRequired] public ProductSubCategory SubCategory { get; set; } = default!;

        [Parameter] public string CategoryName { get; set; } = string.Empty;

        /// <summary>
        /// Working copy bound to the form; it is a separate object, so edits never reach the
        /// SubCategory parameter and cancelling leaves the caller's object as it was.
        /// </summary>
        private Brimera.Objects.ProductSubCategory _SubCategory = new();
        /// <summary>
        /// Serialized baseline: set from the parameter at start and replaced after every successful
        /// save, so HasChanges and Delete compare against the last stored state.
        /// </summary>
        private string _Original = string.Empty;
        private string _Title = string.Empty;
        /// <summary>
        /// True while a save, product update or delete is running, and reset in finally blocks even
        /// when the operation returns early.
        /// </summary>
        private bool _Saving = false;

        private bool NameMissing => string.IsNullOrWhiteSpace(_SubCategory.Name);
        /// <summary>
        /// Serializes the copy on each read; editing a color and setting it back gives the same
        /// string again, so that counts as no change.
        /// </summary>
        private bool HasChanges => ObjectHelper.SerializeObject(_SubCategory) != _Original;

        protected override void OnInitialized()
        {
            _Original = ObjectHelper.SerializeObject(SubCategory);
            // The round trip through JSON produces the independent copy; the null-forgiving
            // operator assumes the baseline always deserializes.
            _SubCategory = ObjectHelper.DeserializeObject<ProductSubCategory>(_Original)!;
            // The title is captured once and does not follow a rename typed into the form.
            _Title = SubCategory.Name;
        }

        private async Task SelectUpsellPage()
        {
            // The page-type filter value is passed as given; only the names of the returned pages
            // are used.
            var pagedResult = await ProductPageApiService.GetProductPagesApiAsync(new ProductPageFilter { ProductPageTypeValue = 2 });
            if (!pagedResult.IsSuccess)
            {
                Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(pagedResult.ErrorMessage)}", Severity.Error);
                return;
            }

            // The "None" entry comes first with an empty value, which is later stored as null to
            // clear the upsell page.
            var choices = new List<ChoiceDialog.Choice> { new(L["None"], string.Empty) };
            // Null names are dropped, then duplicates removed and sorted, so each page name
            // appears once and is both label and value.
            choices.AddRange((pagedResult.Data ?? []).Select(p => p.Name).OfType<string>().Distinct().Order().Select(n => new ChoiceDialog.Choice(n, n)));
            var picked = await ChoiceDialog.AskAsync(DialogService, L["ChooseUpsellPage"], choices, 1, selectedValue: _SubCategory.ExternalUpSellProductPageName);
            // A null pick means the chooser was dismissed, which leaves the current upsell page
            // unchanged.
            if (picked is not null)
            {
                _SubCategory.ExternalUpSellProductPageName = string.IsNullOrEmpty(picked.Value) ? null : picked.Value;
            }
        }

        /// <summary>
        /// One method serves both colors: isForeColor picks the dialog title, the starting color
        /// and the field that receives the result.
        /// </summary>
        private async Task SelectColor(bool isForeColor)
        {
            var parameters = new DialogParameters<ColorSelectDialog>
            {
                { x => x.Title, isForeColor ? L["SelectForeColor"] : L["SelectBackColor"] },
                { x => x.InitialColor, isForeColor ? _SubCategory.ForeColor : _SubCategory.BackColor },
            };

            var result = await (await DialogService.ShowAsync<ColorSelectDialog>(string.Empty, parameters)).Result;
            // Only a confirmed dialog that returns a string changes the color; a cancel or any
            // other data type leaves it as it was.
            if (result is not null && !result.Canceled && result.Data is string color)
            {
                if (isForeColor)
                {
                    _SubCategory.ForeColor = color;
                }
                else
                {
                    _SubCategory.BackColor = color;
                }
            }
        }

        private async Task SelectPresetImage()
        {
            // The current image name is preselected; a new name is stored only when the dialog is
            // confirmed with a string.
            var parameters = new DialogParameters<TouchImageSelectDialog> { { x => x.SelectedName, _SubCategory.ImageSource } };
            var options = new DialogOptions { MaxWidth = MaxWidth.ExtraLarge, FullWidth = true };
            var result = await (await DialogService.ShowAsync<TouchImageSelectDialog>(string.Empty, parameters, options)).Result;
            if (result is not null && !result.Canceled && result.Data is string name)
            {
                _SubCategory.ImageSource = name;
            }
        }

        /// <summary>Sauvegarde la sous-catégorie.</summary>
        /// <returns>true si sauvegardé ; null si l'utilisateur renonce à réessayer (le formulaire est alors annulé) ; false sinon.</returns>
        private async Task<bool?> SaveAsync()
        {
            // The empty-name check runs before anything is sent, so no request is made for a blank
            // name.
            if (string.IsNullOrWhiteSpace(_SubCategory.Name))
            {
                Snackbar.Add(L["NameRequired"], Severity.Warning);
                return false;
            }

            _SubCategory.Name = _SubCategory.Name.Trim();
            _SubCategory.AccountingAccountGroupCode = CategoryAccount.Clean(_SubCategory.AccountingAccountGroupCode);
            while (true)
            {
                // The loop resends the same copy until it succeeds or the user stops; a null
                // result is handled like success.
                var result = await SubCategoryApiService.SaveProductSubCategoryApiAsync(_SubCategory);
                if (result is null || result.IsSuccess)
                {
                    break;
                }

                // The message box gives true for Yes, false for No and null when closed without a
                // choice.
                var retry = await DialogService.ShowMessageBoxAsync(L["SaveError"], L["RetrySave", ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty], L["Yes"], L["No"]);
                if (retry != true)
                {
                    // No (false) returns null, so the caller cancels the form; closing the box
                    // (null) returns false, so the form stays open with the edits.
                    return retry is null ? false : null;
                }
            }

            // Refreshing the baseline after success makes HasChanges false and gives Delete the
            // newly stored name.
            _Original = ObjectHelper.SerializeObject(_SubCategory);
            Changes.Mark(ETransferConfigDataFlag.Products);
            return true;
        }

        /// <summary>Enregistre et ferme la boîte de dialogue (bouton retour).</summary>
        private async Task SaveAndClose()
        {
            // With nothing edited the dialog closes with Ok(false) and nothing is saved.
            if (!HasChanges)
            {
                MudDialog.Close(DialogResult.Ok(false));
                return;
            }

            _Saving = true;
            try
            {
                var success = await SaveAsync();
                // Three outcomes: true closes with Ok(true), null cancels the dialog, and false
                // keeps it open for correction.
                if (success is true)
                {
                    MudDialog.Close(DialogResult.Ok(true));
                }
                else if (success is null)
                {
                    MudDialog.Cancel();
                }
            }
            finally
            {
                _Saving = false;
            }
        }

        /// <summary>Applique l'apparence (couleurs + visuel) à tous les articles de la sous-catégorie.</summary>
        private async Task ApplyToProducts()
        {
            _Saving = true;
            try
            {
                // The subcategory is always saved first, so products are matched against the
                // trimmed, stored name.
                if (await SaveAsync() != true)
                {
                    return;
                }

                if (await DialogService.ShowMessageBoxAsync(L["Confirm"], L["ApplyToProductsQuestion"], L["Yes"], L["No"]) != true)
                {
                    return;
                }

                var productLinesResult = await ProductApiService.GetProductLinesApiAsync(new ProductFilters());
                if (!productLinesResult.IsSuccess)
                {
                    Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(productLinesResult.ErrorMessage)}", Severity.Error);
                    return;
                }
                // Matching needs both the category name given by the caller and the subcategory
                // name, since the same subcategory name can exist under another category.
                List<Guid> productIds = [.. (productLinesResult.Data?.ProductLines ?? []).Where(p => p.ProductCategoryName == CategoryName && p.ProductSubCategoryName == _SubCategory.Name).Select(p => p.ProductId)];

                if (productIds.Count > 0)
                {
                    // One bulk request per field; for example 4 matching products give 3 requests,
                    // each carrying the same 4 ids, and a null color or image is sent as null.
                    foreach (var (fieldName, value) in new (string, string?)[] { ("BackColor", _SubCategory.BackColor), ("ForeColor", _SubCategory.ForeColor), ("ImageSource", _SubCategory.ImageSource) })
                    {
                        var result = await ProductApiService.UpdateProductsApiAsync(new UpdateProductRequest(productIds, fieldName, value));
                        if (!result.IsSuccess)
                        {
                            Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
                            // Stopping here leaves any fields already sent applied to the
                            // products; the remaining fields are not sent.
                            return;
                        }
                    }
                }
                // With no matching products no request is made and the success message reports a
                // count of 0.
                Snackbar.Add(L["AppliedToProducts", productIds.Count], Severity.Success);
            }
            finally
            {
                _Saving = false;
            }
        }

        private async Task Delete()
        {
            // The special "none" subcategory is refused before any confirmation or request.
            if (SubCategory.IsNone)
            {
                await DialogService.ShowMessageBoxAsync(L["Information"], L["CannotDeleteSubCategory"]);
                return;
            }

            if (await DialogService.ShowMessageBoxAsync(L["Confirm"], L["DeleteSubCategoryConfirm", SubCategory.Name], L["Valid"], cancelText: L["Cancel"]) != true)
            {
                return;
            }
            _Saving = true;
            try
            {
                var productLinesResult = await ProductApiService.GetProductLinesApiAsync(new ProductFilters());
                if (!productLinesResult.IsSuccess)
                {
                    Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(productLinesResult.ErrorMessage)}", Severity.Error);
                    return;
                }
                // The check uses the last stored name from the baseline snapshot, not the edited copy,
                // so an unsaved rename in the form does not hide products that still use the stored name.
                var storedName = ObjectHelper.DeserializeObject<ProductSubCategory>(_Original)!.Name;
                if ((productLinesResult.Data?.ProductLines ?? []).Any(p => p.ProductCategoryName == CategoryName && p.ProductSubCategoryName == storedName))
                {
                    await DialogService.ShowMessageBoxAsync(L["Error"], L["SubCategoryHasProducts"]);
                    return;
                }
                // Deletion uses the id from the parameter, which a save does not change.
                var result = await SubCategoryApiService.DeleteProductSubCategoryApiAsync(SubCategory.ProductSubCategoryId);
                if (!result.IsSuccess)
                {
                    await DialogService.ShowMessageBoxAsync(L["Error"], ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty);
                    return;
                }
                Changes.Mark(ETransferConfigDataFlag.Products);
                Snackbar.Add(L["Deleted", SubCategory.Name], Severity.Success);
                // Closing with Ok(true) after a delete, as after a save, lets the caller know its
                // data changed.
                MudDialog.Close(DialogResult.Ok(true));
            }
            finally
            {
                _Saving = false;
            }
        }
    }
}
