/*
 * Edits one keyboard page in a floating MudBlazor dialog. It works on a deep copy of the page and
 * on four per-language names read from a shared translation blob. Tap fields open sub-dialogs that
 * change only that copy or `_Names`. Closing through `SaveAndCloseAsync` writes the names first,
 * then the page, and reports `Saved` or `None` to the awaiting `OpenAsync` caller. `DeleteAsync`
 * asks for confirmation, then runs `DeleteRefusalAsync` across pages, items and subcategories
 * before calling the delete API. `_Snapshot` and `_LoadedNames` are the baselines against which
 * changes are detected.
 */
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Services;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Keyboards;

/// <summary>
/// Dialogue unifié de l'édition d'une page clavier (fenêtre flottante). Un seul dialogue pour
/// la page et ses 4 libellés : une frise d'onglets groupe les sections du formulaire, l'en-tête
/// porte l'action retour (un clic sauvegarde la page et ses libellés puis ferme) et un menu
/// en haut à droite expose l'action « supprimer ».
/// </summary>
[Authorize]
public partial class KeyboardPageFormDialog
{
    /// <summary>
    /// Cascaded dialog instance, used to close with an `EResult` or to cancel after a refused save
    /// retry.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>
    /// Read only to build the working copy `_Page`, so edits never reach the caller's instance.
    /// </summary>
    [Parameter, EditorRequired] public ProductPage Page { get; set; } = null!;

    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private SystemConfigurationStateApiService SystemConfigurationStateApiService { get; set; } = null!;
    [Inject] private BackOfficeChanges Changes { get; set; } = null!;
    // L'auto-traduction pilotée par l'IA ne s'affiche que si BackOfficeFeatures l'active.
    [Inject] private Brimera.Objects.Services.BusinessServices.AIService AIService { get; set; } = null!;
    [Inject] private BlobDataApiService BlobDataApiService { get; set; } = null!;
    [Inject] private ProductSubCategoryApiService SubCategoryApiService { get; set; } = null!;
    [Inject] private ProductItemApiService ProductItemApiService { get; set; } = null!;
    [Inject] private ProductPageApiService ProductPageApiService { get; set; } = null!;
    [Inject] private BackOfficeFeatures Features { get; set; } = null!;
    [Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Outcome returned by `OpenAsync`; `None` covers "nothing changed", cancellation and any
    /// result that is not an `EResult`.
    /// </summary>
    public enum EResult { None, Saved, Deleted }

    /// <summary>
    /// These codes are exactly the keys of `_Names` and `_LoadedNames`; FR is the AI translation
    /// source and falls back to the page name.
    /// </summary>
    private static readonly string[] S_Languages = { "FR", "EN", "ES", "DE" };

    private MudMenu? _Menu;
    private readonly Dictionary<string, string> _Thumbs = new();
    // Noms de niveaux lus de la configuration système.
    private NameDictionary _LevelNames = null!;
    /// <summary>
    /// Set when the translation blob failed to load for a reason other than "404"; name changes are
    /// then not written back.
    /// </summary>
    private bool _StoreReadOnly;
    private ProductPage _Page = new();
    /// <summary>
    /// JSON of `_Page` taken right after copying; `PageChanged` compares against it.
    /// </summary>
    private string _Snapshot = string.Empty;
    private ProductPageTranslationStore _Store = new();
    private Dictionary<string, string> _Names = new();
    /// <summary>
    /// Baseline for `NamesChanged`, refreshed after a successful translation save.
    /// </summary>
    private Dictionary<string, string> _LoadedNames = new();
    private bool _Loading = true;
    private bool _Busy;
    /// <summary>
    /// Message from the last AI translation attempt: success count, nothing to translate, or the
    /// exception text.
    /// </summary>
    private string? _AiStatus;
    private string? _AiQualifier;

    /// <summary>Ouvre le dialogue d'édition d'une page clavier (fenêtre flottante).</summary>
    public static async Task<EResult> OpenAsync(IDialogService dialogService, ProductPage page)
    {
        DialogParameters<KeyboardPageFormDialog> parameters = new();
        parameters.Add(x => x.Page, page);

        // With no header and with Escape and backdrop clicks disabled, the dialog closes only
        // through its own actions.
        DialogOptions options = new()
        {
            MaxWidth = MaxWidth.ExtraLarge,
            FullWidth = true,
            NoHeader = true,
            CloseOnEscapeKey = false,
            BackdropClick = false
        };

        IDialogReference dialog = await dialogService.ShowAsync<KeyboardPageFormDialog>(page.Name, parameters, options);
        var result = await dialog.Result;
        // A cancelled dialog, or data that is not an `EResult`, yields `None`.
        return result is { Canceled: false, Data: EResult outcome } ? outcome : EResult.None;
    }

    protected override async Task OnInitializedAsync()
    {
        // A serialize/deserialize round trip builds an independent copy, so abandoning the dialog
        // leaves `Page` untouched.
        _Page = ObjectHelper.DeserializeObject<ProductPage>(ObjectHelper.SerializeObject(Page, false), false);
        // Uses the same serializer flags as `PageChanged`, so an unedited page compares equal.
        _Snapshot = ObjectHelper.SerializeObject(_Page, false);

        ApiResult<BlobData> translationResult = await BlobDataApiService.GetBlobDataApiAsync("ProductPageTraductions");
        // A 404 means no blob exists yet: the store starts empty but stays writable. Any other
        // failure blocks saving, so the unread blob cannot be replaced by one built from an empty
        // store.
        _StoreReadOnly = !translationResult.IsSuccess && ApiMessages.ForDisplay(translationResult.ErrorMessage) != "404";
        if (_StoreReadOnly)
        {
            Snackbar.Add($"{L["TranslationsLoadError"]} : {ApiMessages.ForDisplay(translationResult.ErrorMessage)}", Severity.Error);
        }
        _Store = ProductPageTranslationService.FromBlobData(translationResult.IsSuccess ? translationResult.Data : null);

        ProductPageTranslation? translation = _Store.Get(_Page.ProductPageId.ToString());
        // With no stored translation and a page named "Boissons", this gives FR = "Boissons" and
        // EN, ES and DE = "".
        _Names = S_Languages.ToDictionary(lang => lang, lang => translation?.GetName(lang) ?? (lang == "FR" ? _Page.Name ?? string.Empty : string.Empty));
        // Separate copy, so later edits to `_Names` show up as differences.
        _LoadedNames = new Dictionary<string, string>(_Names);

        // `_Loading` clears before the AI qualifier call, so that call does not hold back the
        // form.
        _LevelNames = (await LevelNames.GetLevelNameManagerAsync(SystemConfigurationStateApiService)).Names;
        _Loading = false;

        if (Features.AiEnabled)
        {
            _AiQualifier = await AIService.GetAiSourceQualifierAsync();
        }
    }

    /// <summary>
    /// Re-serializes on every read; a change to any page field made by any editor counts.
    /// </summary>
    private bool PageChanged => ObjectHelper.SerializeObject(_Page, false) != _Snapshot;

    /// <summary>
    /// The indexers rely on both dictionaries holding every code from `S_Languages`, as set in
    /// `OnInitializedAsync`.
    /// </summary>
    private bool NamesChanged => S_Languages.Any(lang => _Names[lang] != _LoadedNames[lang]);

    /// <summary>Ferme le menu puis exécute l'action choisie.</summary>
    private async Task FromMenuAsync(Func<Task> gesture)
    {
        // Closes the menu first so it does not stay open under the dialog that the gesture opens.
        if (_Menu is not null)
        {
            await _Menu.CloseMenuAsync();
        }
        await gesture();
    }

    // Nom du niveau ; libellés « direct » / « niveau N » en repli.
    private string LevelName(int level) => LevelNames.NameOr(_LevelNames, level,
        level == 0 ? L["LevelDirect"] : L["LevelFollow", level]);

    // --- Éditeurs (tap-field → dialog générique) ---

    private async Task EditNameAsync()
    {
        string? value = await TextPromptDialog.AskAsync(DialogService, L["EnterName"], L["Name"], _Page.Name ?? string.Empty);
        // A cancelled prompt (null) or an empty entry keeps the current name, so a name cannot be
        // cleared here.
        if (value is { Length: > 0 })
        {
            _Page.Name = value;
        }
    }

    private async Task EditDescriptionAsync()
    {
        string? value = await TextPromptDialog.AskAsync(DialogService, L["EnterDescription"], L["Description"], _Page.Description ?? string.Empty);
        if (value is { Length: > 0 })
        {
            _Page.Description = value;
        }
    }

    private async Task SelectLevelAsync()
    {
        List<ChoiceDialog.Choice> choices = LevelNames.All
            .Select(level => new ChoiceDialog.Choice(LevelName(level), level.ToString()))
            .ToList();
        ChoiceDialog.Choice? chosen = await ChoiceDialog.AskAsync(DialogService, L["ChooseFollowLevel"], choices,
            2, null, _Page.SalesOrderDetailLevel.ToString());
        if (chosen?.Value is not null)
        {
            // Choice values come from `level.ToString()`, so parsing them back restores the int.
            _Page.SalesOrderDetailLevel = int.Parse(chosen.Value);
        }
    }

    private async Task SelectColorAsync(bool foreColor)
    {
        LocalizedString title = foreColor ? L["ForeColor"] : L["BackColor"];
        DialogParameters<ColorSelectDialog> parameters = new();
        parameters.Add(x => x.Title, title.Value);
        parameters.Add(x => x.InitialColor, foreColor ? _Page.ForeColor : _Page.BackColor);
        IDialogReference dialog = await DialogService.ShowAsync<ColorSelectDialog>(title, parameters);
        DialogResult? result = await dialog.Result;
        // A cancelled dialog or non-string data leaves both colors unchanged.
        if (result is { Canceled: false, Data: string color })
        {
            if (foreColor)
            {
                _Page.ForeColor = color;
            }
            else
            {
                _Page.BackColor = color;
            }
        }
    }

    private async Task SelectPresetImageAsync()
    {
        DialogParameters<TouchImageSelectDialog> parameters = new();
        parameters.Add(x => x.SelectedName, _Page.ImageSource);
        IDialogReference dialog = await DialogService.ShowAsync<TouchImageSelectDialog>(L["PredefinedImage"], parameters);
        DialogResult? result = await dialog.Result;
        if (result is { Canceled: false, Data: string source })
        {
            _Page.ImageSource = source;
        }
    }

    private async Task SelectLibraryImageAsync(string category)
    {
        DialogParameters<ImagePickerDialog> parameters = new();
        parameters.Add(x => x.Category, category);
        parameters.Add(x => x.SelectedCode, _Page.ImageSource);
        IDialogReference dialog = await DialogService.ShowAsync<ImagePickerDialog>(L["SelectImage"], parameters,
            new DialogOptions { MaxWidth = MaxWidth.ExtraExtraLarge, FullWidth = true });
        DialogResult? result = await dialog.Result;
        // An empty code is ignored, so the picker cannot clear the image.
        if (result is { Canceled: false, Data: string code } && code.Length > 0)
        {
            _Page.ImageSource = code;
        }
    }

    private async Task SelectAutoFillAsync()
    {
        DialogParameters<SelectCategoryDialog> parameters = new();
        // `NameAlias1` holds the auto-fill category tag; the helpers extract the current pair to
        // preselect.
        parameters.Add(x => x.InitialCategoryName, ProductPage.GetProductCategory(_Page.NameAlias1));
        parameters.Add(x => x.InitialSubCategoryName, ProductPage.GetProductSubCategory(_Page.NameAlias1));
        parameters.Add(x => x.IsSubCategoryRequired, false);
        IDialogReference dialog = await DialogService.ShowAsync<SelectCategoryDialog>(L["SelectCategory"], parameters);
        DialogResult? result = await dialog.Result;
        if (result is { Canceled: false, Data: ValueTuple<ProductCategory, ProductSubCategory> selection } && selection.Item1 is ProductCategory category)
        {
            ProductSubCategory? subCategory = selection.Item2;
            // `NoProductCategoryId` gives ""; category "Y" with subcategory "X" gives "[Y],[X]"; a
            // null subcategory or "AUCUNE" gives "[Y]".
            _Page.NameAlias1 = category.ProductCategoryId == ProductCategory.NoProductCategoryId
                ? string.Empty
                : subCategory is not null && subCategory.Name != "AUCUNE"
                    ? $"[{category.Name}],[{subCategory.Name}]"
                    : $"[{category.Name}]";
        }
    }

    private async Task TranslateWithAiAsync()
    {
        // Only the FR name is translated, so a blank FR name stops here without calling the
        // service.
        if (string.IsNullOrWhiteSpace(_Names["FR"]))
        {
            _AiStatus = L["NothingToTranslate"];
            return;
        }

        _Busy = true;
        try
        {
            // A single item keyed "NAME"; the same key is used to read the result back.
            Dictionary<string, string> items = new()
            {
                ["NAME"] = _Names["FR"]
            };
            Dictionary<string, Brimera.Objects.Services.BusinessServices.AITranslationResult> results =
                await AIService.TranslateBatchAsync(items);

            int applied = 0;
            if (results.TryGetValue("NAME", out Brimera.Objects.Services.BusinessServices.AITranslationResult? result))
            {
                // Empty results keep the existing name; `applied` counts the languages
                // overwritten, from 0 to 3.
                foreach ((string lang, string value) in new[] { ("EN", result.EN), ("ES", result.ES), ("DE", result.DE) })
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        _Names[lang] = value;
                        applied++;
                    }
                }
            }
            _AiStatus = L["TranslationsApplied", applied];
        }
        catch (Exception ex)
        {
            // Errors are reported in the status text instead of propagating, and `finally` still
            // clears `_Busy`.
            _AiStatus = $"{L["Error"]} : {ex.Message}";
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>Retour : sauvegarde la page puis ses libellés, ferme au succès.</summary>
    private async Task SaveAndCloseAsync()
    {
        // With nothing changed, the dialog closes with `None` and makes no API call.
        if (!PageChanged && !NamesChanged)
        {
            MudDialog.Close(DialogResult.Ok(EResult.None));
            return;
        }

        _Busy = true;
        try
        {
            // Translations are saved before the page. If that save fails, the `return` keeps the
            // dialog open with the page unsaved. A read-only store silently skips names while the
            // page is still saved.
            if (NamesChanged && !_StoreReadOnly)
            {
                ProductPageTranslation translation = _Store.GetOrCreate(_Page.ProductPageId.ToString());
                foreach (string lang in S_Languages)
                {
                    // All four languages are written, not just the ones that changed.
                    translation.SetName(lang, _Names[lang]);
                }
                ApiResult<BlobData> saveTranslations = await BlobDataApiService.SaveBlobDataApiAsync(ProductPageTranslationService.ToBlobData(_Store)!);
                if (!saveTranslations.IsSuccess)
                {
                    Snackbar.Add($"{L["TranslationsSaveError"]} : {ApiMessages.ForDisplay(saveTranslations.ErrorMessage)}", Severity.Error);
                    return;
                }
                // Resetting the baseline means a later retry after a page failure does not resend
                // the translations.
                _LoadedNames = new Dictionary<string, string>(_Names);
            }

            if (PageChanged)
            {
                // Set once before the loop, so every retry sends the same timestamp.
                _Page.xModifiedDate = DateTime.Now;
                ApiResult<ProductPage> save;
                do
                {
                    save = await ProductPageApiService.SaveProductPageApiAsync(_Page);
                    if (save is { IsSuccess: false })
                    {
                        // Yes loops and retries. No cancels the dialog, so the caller gets `None`
                        // even if the translations were saved. A dismissed box (null) returns and
                        // keeps the dialog open with the edits.
                        bool? retry = await DialogService.ShowMessageBoxAsync(L["SaveError"], L["RetrySave", ApiMessages.ForDisplay(save.ErrorMessage) ?? string.Empty], L["Yes"], L["No"]);
                        if (retry != true)
                        {
                            if (retry == false)
                            {
                                MudDialog.Cancel();
                            }
                            return;
                        }
                    }
                } while (save is { IsSuccess: false });
            }

            // Reached after the saves that ran have succeeded; this also happens when only names
            // changed and the store was read-only.
            Changes.Mark(ETransferConfigDataFlag.ProductPage);
        }
        finally
        {
            _Busy = false;
        }
        // Outside the try block, so `_Busy` is reset before closing; the early returns above skip
        // this line.
        MudDialog.Close(DialogResult.Ok(EResult.Saved));
    }

    /// <summary>
    /// Suppression (menu ⋮) : refusée tant que la page a des touches sur son clavier ou qu'une
    /// touche d'une autre page y renvoie, ou tant qu'une sous-catégorie route son upsell vers
    /// la page — sinon l'opération laisserait des données orphelines.
    /// </summary>
    private async Task DeleteAsync()
    {
        // The box has a valid button and a cancel button but no "no" button; only an explicit true
        // continues.
        bool? confirmed = await DialogService.ShowMessageBoxAsync(L["Confirm"], L["DeletePageNamed", _Page.Name ?? string.Empty], L["Valid"], null, L["Cancel"]);
        if (confirmed != true)
        {
            return;
        }

        _Busy = true;
        try
        {
            // The reference checks run only after confirmation and while `_Busy` is set; a
            // non-null reason aborts the deletion.
            string? refusal = await DeleteRefusalAsync();
            if (refusal is not null)
            {
                await DialogService.ShowMessageBoxAsync(L["Error"], refusal, "OK");
                return;
            }

            ApiResult<bool> delete = await ProductPageApiService.DeleteProductPageApiAsync(_Page.ProductPageId);
            if (!delete.IsSuccess)
            {
                await DialogService.ShowMessageBoxAsync(L["Error"], ApiMessages.ForDisplay(delete.ErrorMessage) ?? string.Empty, "OK");
                return;
            }

            Changes.Mark(ETransferConfigDataFlag.ProductPage);
            MudDialog.Close(DialogResult.Ok(EResult.Deleted));
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>Motif de refus de suppression de la page, ou null si l'opération est sans
    /// risque (aucune touche, aucun renvoi depuis une touche, aucun upsell).</summary>
    private async Task<string?> DeleteRefusalAsync()
    {
        // Items owned by this page, i.e. the keys on its own keyboard; a failed query refuses with
        // the API message.
        ApiResult<ProductItem[]> owned = await ProductItemApiService.GetProductItemsApiAsync(_Page.ProductPageId);
        if (!owned.IsSuccess)
        {
            return ApiMessages.ForDisplay(owned.ErrorMessage);
        }
        if ((owned.Data ?? []).Length != 0)
        {
            return L["PageHasKeys"];
        }

        // One query per `EProductPageType` value, run in parallel; the first failed result aborts
        // with its message.
        ApiResult<ProductPage[]>[] pageResults = await Task.WhenAll(
            Enum.GetValues<EProductPageType>().Select(type => ProductPageApiService.GetProductPagesApiAsync(new ProductPageFilter { ProductPageTypeValue = (int)type })));
        var failedPages = pageResults.FirstOrDefault(r => !r.IsSuccess);
        if (failedPages is not null)
        {
            return ApiMessages.ForDisplay(failedPages.ErrorMessage);
        }

        // Excludes this page, then loads the items of every other page in parallel, one request
        // per page.
        ProductPage[] otherPages = pageResults.SelectMany(r => r.Data ?? []).Where(p => p.ProductPageId != _Page.ProductPageId).ToArray();
        ApiResult<ProductItem[]>[] itemResults = await Task.WhenAll(otherPages.Select(p => ProductItemApiService.GetProductItemsApiAsync(p.ProductPageId)));
        var failedItems = itemResults.FirstOrDefault(r => !r.IsSuccess);
        if (failedItems is not null)
        {
            return ApiMessages.ForDisplay(failedItems.ErrorMessage);
        }
        // Refused if any key on another page links to this page's id.
        if (itemResults.Any(r => (r.Data ?? []).Any(i => i.LinkedProductPageId == _Page.ProductPageId)))
        {
            return L["PageLinkedFromKeys"];
        }

        ApiResult<ProductSubCategory[]> subCategories = await SubCategoryApiService.GetProductSubCategoriesApiAsync();
        if (!subCategories.IsSuccess)
        {
            return ApiMessages.ForDisplay(subCategories.ErrorMessage);
        }
        // Subcategories refer to the upsell page by name, so the check uses the working copy's
        // current, possibly unsaved, name.
        if ((subCategories.Data ?? []).Any(s => s.ExternalUpSellProductPageName == _Page.Name))
        {
            return L["PageIsUpsell"];
        }

        // Null means no owned keys, no incoming links and no upsell use, so deletion may proceed.
        return null;
    }
}
