/*
 * Edits the per-language names and catalog descriptions of one product, which are kept in a shared
 * "ProductTranslations" blob keyed by the product's external reference. Initialization loads that
 * blob, switches to read-only when loading fails, and seeds the editing dictionaries from stored
 * translations, falling back to the product's own French text. A serialized snapshot taken right
 * after seeding lets Quit tell whether anything changed. The optional AI action fills English,
 * Spanish and German from the French fields. Quit writes the edits back into the store and the
 * product, saves the whole blob, and marks the configuration changed before closing with true.
 */
namespace Brimera.CarreWebComponents.BackOffice.Products.Form
{
    using Brimera.ApplicationObjects;
    using Brimera.Blazor.Core;
    using Brimera.CarreWebComponents.BackOffice.Components;
    using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
    using Brimera.CarreWebComponents.BackOffice.Products.Resources;
    using Brimera.Objects;
    using Brimera.Objects.Services;
    using Brimera.Objects.Services.ApiServices;
    using Brimera.Objects.Services.BusinessServices;
    using Brimera.TechnicalServices;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.Extensions.Localization;
    using MudBlazor;

    /// <summary>Catalog translations of the edited product.</summary>
    [Authorize]
    public partial class ProductTranslationDialog
    {
        [Inject] private ISnackbar Snackbar { get; set; } = null!;
        [Inject] private AIService AIService { get; set; } = null!;
        [Inject] private BackOfficeChanges Changes { get; set; } = null!;
        [Inject] private BlobDataApiService BlobDataApiService { get; set; } = null!;
        [Inject] private BackOfficeFeatures Features { get; set; } = null!;
        [Inject] private IStringLocalizer<ProductFormText> F { get; set; } = null!;
        [Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

        [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

        /// <summary>The edited product (carries the translation reference).</summary>
        [Parameter, EditorRequired] public Product Product { get; set; } = null!;

        /// <summary>
        /// The set and order of editable languages. Both dictionaries are keyed by exactly these
        /// codes, so lookups such as _Names["FR"] rely on FR being listed.
        /// </summary>
        private static readonly string[] S_Languages = ["FR", "EN", "ES", "DE"];

        private ProductTranslationStore _Store = new();
        private ProductTranslation _Translation = new();
        private Dictionary<string, string> _Names = [];
        private Dictionary<string, string> _Descriptions = [];
        /// <summary>
        /// JSON of both dictionaries taken right after loading. Quit closes without saving when the
        /// current serialization equals it.
        /// </summary>
        private string _Snapshot = string.Empty;
        private bool _ReadOnly;
        private bool _Loading = true;
        private bool _Saving;
        private bool _Translating;
        private string _AiStatus = string.Empty;
        private string _AiQualifier = string.Empty;

        /// <inheritdoc />
        protected override async Task OnInitializedAsync()
        {
            // ExternalRef is reassigned here because GetOrCreate below uses it as the key into the
            // store.
            Product.ExternalRef = Product.ReferenceNameAtCreation(Product.ExternalRef, Product.Name);

            ApiResult<BlobData> result = await BlobDataApiService.GetBlobDataApiAsync("ProductTranslations");
            // After a failed load the dialog becomes read-only, so Quit never saves a store that
            // was built without the loaded data.
            _ReadOnly = !result.IsSuccess;
            if (_ReadOnly)
                Snackbar.Add($"{F["TranslationsLoadError"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);

            _Store = ProductTranslationService.FromBlobData(result.IsSuccess ? result.Data : null);
            _Translation = _Store.GetOrCreate(Product.ExternalRef!);

            // For each language the stored name is used first. When it is null, FR falls back to
            // the product's own name and the other languages to empty. For example, with no stored
            // entry and a product named "Tarte", FR is "Tarte" and EN, ES and DE are "".
            _Names = S_Languages.ToDictionary(l => l, l => _Translation.GetName(l) ?? (l == "FR" ? Product.Name ?? string.Empty : string.Empty));
            _Descriptions = S_Languages.ToDictionary(l => l, l => _Translation.GetCatalogDescription(l) ?? (l == "FR" ? Product.CatalogDescription ?? string.Empty : string.Empty));
            // The snapshot is taken after the fallbacks, so opening and closing the dialog without
            // edits does not count as a change even when defaults were filled in.
            _Snapshot = Snapshot();

            _Loading = false;
            if (Features.AiEnabled)
                _AiQualifier = await AIService.GetAiSourceQualifierAsync();
        }

        private string Snapshot() =>
            ObjectHelper.SerializeObject(new { Names = _Names, Descriptions = _Descriptions });

        private async Task TranslateWithAi()
        {
            _Translating = true;
            try
            {
                // Only the French name and description are sent, under the keys NAME and DESC that
                // the result is read back by.
                Dictionary<string, AITranslationResult> result = await AIService.TranslateBatchAsync(new Dictionary<string, string>
                {
                    ["NAME"] = _Names["FR"],
                    ["DESC"] = _Descriptions["FR"]
                });
                int applied = 0;
                if (result.TryGetValue("NAME", out AITranslationResult? names))
                    applied += Apply(_Names, names);
                if (result.TryGetValue("DESC", out AITranslationResult? descriptions))
                    applied += Apply(_Descriptions, descriptions);
                // applied counts the fields actually overwritten, at most 6 (3 languages times 2
                // fields).
                _AiStatus = F["TranslationsApplied", applied];
            }
            catch (Exception ex)
            {
                _AiStatus = F["AiError", ex.Message];   // French fields untouched
            }
            finally
            {
                _Translating = false;
            }
        }

        /// <summary>
        /// Writes EN, ES and DE only where the translated text is non-empty, keeping any existing
        /// value otherwise, and returns how many entries were written.
        /// </summary>
        private static int Apply(Dictionary<string, string> values, AITranslationResult translation)
        {
            int count = 0;
            foreach ((string language, string? text) in new[] { ("EN", translation.EN), ("ES", translation.ES), ("DE", translation.DE) })
                if (!string.IsNullOrEmpty(text)) { values[language] = text; count++; }
            return count;
        }

        private async Task Quit()
        {
            // In read-only mode, or when nothing changed, the dialog closes with false and no
            // save.
            if (_ReadOnly || Snapshot() == _Snapshot)
            {
                MudDialog.Close(DialogResult.Ok(false));
                return;
            }

            foreach (string language in S_Languages)
            {
                _Translation.SetName(language, _Names[language]);
                _Translation.SetCatalogDescription(language, _Descriptions[language]);
            }
            // A blank French name leaves Product.Name unchanged, while the French description is
            // copied even when empty.
            if (!string.IsNullOrWhiteSpace(_Names["FR"]))
                Product.Name = _Names["FR"];
            Product.CatalogDescription = _Descriptions["FR"];

            _Saving = true;
            ApiResult<BlobData> result = await BlobDataApiService.SaveBlobDataApiAsync(ProductTranslationService.ToBlobData(_Store));
            _Saving = false;
            // On failure the dialog stays open. The edits are already applied to _Translation and
            // Product, so Quit can be retried.
            if (!result.IsSuccess)
            {
                Snackbar.Add($"{F["TranslationsSaveError"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
                return;
            }
            // The change is flagged only after a successful save.
            Changes.Mark(ETransferConfigDataFlag.VoiceAssistantConfiguration);
            MudDialog.Close(DialogResult.Ok(true));
        }
    }
}
