/*
 * Blazor component for the web tab of a product form, editing the ProductFormModel it receives
 * from its parent. It opens a translation dialog and an image picker that act on Model.Product,
 * and it can request an AI-generated description when the AI feature is enabled. After the
 * translation dialog closes, the parent is told through Changed. A chosen image is written into
 * Model.Product without raising Changed.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form
{
    [Authorize]
    public partial class ProductFormWebTab : ComponentBase
    {
        /// <summary>
        /// Set by the parent; the dialogs and the AI call work on this same instance, so their
        /// edits show up in the parent's model.
        /// </summary>
        [Parameter, EditorRequired] public ProductFormModel Model { get; set; } = null!;
        [Parameter] public EventCallback Changed { get; set; }
        [Parameter, EditorRequired] public Dictionary<string, string> Thumbs { get; set; } = [];

        [Inject] private IProductFormSource Source { get; set; } = null!;
        [Inject] private IDialogService DialogService { get; set; } = null!;
        [Inject] private BackOfficeFeatures Features { get; set; } = null!;
        [Inject] private IStringLocalizer<ProductFormText> F { get; set; } = null!;
        [Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

        /// <summary>
        /// True while DescribeWithAiAsync is running; the finally block resets it, so it also
        /// clears after a failure.
        /// </summary>
        private bool _Describing;
        /// <summary>
        /// Localized message for the most recent AI attempt; stays null until one has run.
        /// </summary>
        private string? _AiStatus;
        /// <summary>
        /// Loaded once at initialization and only when Features.AiEnabled is set; otherwise it
        /// stays null.
        /// </summary>
        private string? _AiQualifier;

        private async Task EditTranslations()
        {
            DialogParameters<ProductTranslationDialog> parameters = new()
            {
                { x => x.Product, Model.Product }
            };

            IDialogReference dialog = await DialogService.ShowAsync<ProductTranslationDialog>(
                F["Translations"],
                parameters,
                new DialogOptions
                {
                    MaxWidth = MaxWidth.Small,
                    FullWidth = true,
                    CloseOnEscapeKey = false
                });

            // The result is ignored, so Changed fires whether the dialog was confirmed or
            // cancelled.
            await dialog.Result;
            await Changed.InvokeAsync();
        }

        protected override async Task OnInitializedAsync()
        {
            if (Features.AiEnabled)
            {
                _AiQualifier = await Source.GetAiQualifierAsync();
            }
        }

        private async Task DescribeWithAi()
        {
            _Describing = true;
            try
            {
                bool hasDescription = await Model.DescribeWithAiAsync();
                // A false result shows the AiEmpty message, not an error.
                _AiStatus = hasDescription ? F["AiDone"] : F["AiEmpty"];
            }
            catch (Exception ex)
            {
                // The exception message is a format argument of the AiError text, and the
                // exception is not rethrown.
                _AiStatus = F["AiError", ex.Message];
            }
            finally
            {
                _Describing = false;
            }
        }

        private async Task SelectImage()
        {
            DialogParameters<ImagePickerDialog> parameters = new()
            {
                { x => x.Category, "ProductNormal" },
                { x => x.SelectedCode, Model.Product.ImagePath }
            };

            IDialogReference dialog = await DialogService.ShowAsync<ImagePickerDialog>(
                F["ImageUrl"], parameters,
                new DialogOptions { MaxWidth = MaxWidth.ExtraSmall, FullWidth = true });

            DialogResult? result = await dialog.Result;
            if (result != null && !result.Canceled)
            {
                // Non-string or empty data is ignored, so the picker cannot clear an existing
                // ImagePath.
                if (result.Data is string selectedImagePath && selectedImagePath.Length > 0)
                {
                    Model.Product.ImagePath = selectedImagePath;
                }
            }
        }
    }
}
