using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Services;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Labels
{
    /// <summary>
    /// Edition des noms par langue (FR, EN, ES, DE) d'une étiquette,
    /// parcourue dans l'ordre de la liste (précédent / suivant). Les noms sont
    /// mémorisés dans le blob de traductions "LabelTranslations" — la langue FR
    /// (seule stockée en base) est le nom par défaut quand aucun nom n'est défini
    /// pour le code dans le blob. Une traduction automatique (optionnelle) complète
    /// les 3 autres langues depuis le français.
    /// La réinitialisation efface les noms traduits et restaure le nom par défaut
    /// "Etiquette NN" de la base, sans descriptif.
    /// </summary>
    [Authorize]
    public partial class LabelTranslationDialog : ComponentBase
    {
        // Langues gérées ; FR (le nom stocké en base) reste la langue par défaut
        // quand aucun nom traduit n'est défini pour le code.
        private static readonly string[] S_Languages = { "FR", "EN", "ES", "DE" };
        private MudMenu? _Menu;

        /// <summary>
        /// Exécute une action depuis un item de menu : on ferme le menu avant d'agir.
        /// </summary>
        private async Task FromMenuAsync(Func<Task> gesture)
        {
            // _Menu is only set after the first render, so it can be null.
            if (_Menu != null)
            {
                await _Menu.CloseMenuAsync();
            }

            // The menu is closed before the action runs, so it does not stay open over the
            // confirmation box.
            await gesture();
        }

        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; } = null!;

        /// <summary>
        /// La liste des étiquettes à parcourir (taille 1 au minimum).
        /// </summary>
        [Parameter, EditorRequired]
        public List<Label> Labels { get; set; } = new();

        /// <summary>
        /// L'index initial de l'étiquette affichée.
        /// </summary>
        [Parameter]
        public int Index { get; set; }

        private int _Index;

        private Label Current => Labels[_Index];

        private NameTranslationStore _Store = new();
        private Dictionary<string, string> _Names = new();
        private Dictionary<string, string> _Loaded = new();
        private bool _Loading = true;
        private bool _ReadOnly;
        private bool _Busy;
        private bool _Changed;
        private string? _AiStatus;
        private string _AiQualifier = string.Empty;

        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Inject]
        private IDialogService DialogService { get; set; } = null!;

        [Inject]
        private BackOfficeChanges Changes { get; set; } = null!;

        [Inject]
        private AIService AIService { get; set; } = null!;

        [Inject]
        private BlobDataApiService BlobDataApiService { get; set; } = null!;

        [Inject]
        private LabelApiService LabelApiService { get; set; } = null!;

        [Inject]
        private BackOfficeFeatures Features { get; set; } = null!;

        [Inject]
        private IStringLocalizer<ProductsText> L { get; set; } = null!;

        [Inject]
        private EstablishmentCurrency Currency { get; set; } = null!;

        /// <summary>
        /// Ouvre le dialogue sur l'étiquette <paramref name="index"/> de la liste.
        /// Renvoie true si au moins un nom ou une réinitialisation
        /// a été enregistré pendant la session.
        /// </summary>
        public static async Task<bool> OpenAsync(IDialogService dialogService, List<Label> labels, int index)
        {
            DialogParameters<LabelTranslationDialog> parameters = new()
            {
                { x => x.Labels, labels },
                { x => x.Index, Math.Max(index, 0) }
            };
            DialogOptions options = new()
            {
                MaxWidth = MaxWidth.Large,
                FullWidth = true,
                NoHeader = true,
                CloseOnEscapeKey = false,
                BackdropClick = false
            };
            DialogResult result = await (await dialogService.ShowAsync<LabelTranslationDialog>(null, parameters, options)).Result;
            // This is true only when the dialog closed through Valid after at least one save;
            // Cancel always yields false.
            return result != null && !result.Canceled && result.Data is true;
        }

        protected override async Task OnInitializedAsync()
        {
            // Navigation uses this copy, so the Index parameter itself is never changed.
            _Index = Index;

            ApiResult<BlobData?> blobResult = await BlobDataApiService.GetBlobDataApiAsync("LabelTranslations");

            // 404 = blob absent (premier usage) : repartir d'un store vide. Toute autre erreur
            // empêche la sauvegarde, sous peine d'écraser des traductions par un store vide.
            _ReadOnly = !blobResult.IsSuccess
                && ApiMessages.ForDisplay(blobResult.ErrorMessage) is not "404";
            if (_ReadOnly)
            {
                Snackbar.Add($"{L["TranslationsLoadError"]} : {ApiMessages.ForDisplay(blobResult.ErrorMessage)}", Severity.Error);
            }
            // A failed load builds the store from null, so it starts empty: the FR name then falls
            // back to the base name and the other languages are blank.
            _Store = LabelTranslationService.FromBlobData(blobResult.IsSuccess ? blobResult.Data : null);

            LoadNames();
            _Loading = false;

            if (Features.AiEnabled)
            {
                _AiQualifier = await AIService.GetAiSourceQualifierAsync();
            }
        }

        /// <summary>
        /// Charge les noms de l'étiquette courante pour les 4 langues (le nom FR vient du
        /// store de traductions, avec repli sur le nom de base).
        /// </summary>
        private void LoadNames()
        {
            NameTranslation? translation = _Store.Get(Current.Code);
            // A FR name in the translation store takes precedence over the base name; the other
            // languages default to empty, never to the FR text.
            _Names = S_Languages.ToDictionary(
                lang => lang,
                lang => translation?.GetName(lang)
                    ?? (lang == "FR" ? (Current.Name ?? string.Empty) : string.Empty));
            // This is a separate copy, not a shared reference, so edits to _Names show up in
            // HasChanges.
            _Loaded = new Dictionary<string, string>(_Names);
            _AiStatus = null;
        }

        /// <summary>
        /// The comparison is exact and ordinal, so adding only whitespace still counts as a change
        /// and triggers a save.
        /// </summary>
        private bool HasChanges => S_Languages.Any(lang => _Names[lang] != _Loaded[lang]);

        /// <summary>
        /// Persiste les changements de l'étiquette affichée (nom de base si le FR a changé,
        /// noms traduits si une langue a changé).
        /// </summary>
        private async Task<bool> SaveCurrentAsync()
        {
            if (!HasChanges)
            {
                return true;
            }

            _Busy = true;
            try
            {
                // 1) Nom FR — stocké en base comme les autres champs ; l'objet retourné par
                //    le serveur prime sur l'objet local.
                string frName = _Names["FR"].Trim();
                // An empty FR name is never written to the base, but step 2 still stores it in the
                // blob, where trimming is not applied.
                if (frName.Length > 0 && frName != Current.Name)
                {
                    // The serialize/deserialize round trip gives a separate copy, so Current stays
                    // untouched if the save fails.
                    Label edited = ObjectHelper.DeserializeObject<Label>(ObjectHelper.SerializeObject(Current));
                    edited.Name = frName;
                    ApiResult<Label?> result = await LabelApiService.SaveLabelApiAsync(edited);
                    if (result == null || result.IsSuccess is false || result.Data is null)
                    {
                        Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
                        return false;
                    }
                    // The server's object replaces the list entry, so Current and the header show
                    // the saved values.
                    Labels[_Index] = result.Data;
                    Changes.Mark(ETransferConfigDataFlag.Labels);
                    _Changed = true;
                }

                // 2) Noms traduits — mémorisés dans le blob de traductions, y compris le FR.
                if (!_ReadOnly)
                {
                    // GetOrCreate means a label with no blob entry gets one as soon as any
                    // language changes.
                    NameTranslation translation = _Store.GetOrCreate(Current.Code);
                    foreach (string lang in S_Languages)
                    {
                        translation.SetName(lang, _Names[lang]);
                    }
                    // On failure _Loaded is not refreshed, so the change stays pending and can be
                    // retried, even though the base name may already have been saved in step 1.
                    if (!await PushStoreAsync())
                    {
                        return false;
                    }
                }

                _Loaded = new Dictionary<string, string>(_Names);
                return true;
            }
            finally
            {
                // This also runs on the early returns, so the buttons are re-enabled after a
                // failed save.
                _Busy = false;
            }
        }

        /// <summary>Pousse le store courant dans le blob de traductions.</summary>
        private async Task<bool> PushStoreAsync()
        {
            ApiResult<BlobData> blobResult = await BlobDataApiService.SaveBlobDataApiAsync(LabelTranslationService.ToBlobData(_Store));
            if (!blobResult.IsSuccess)
            {
                Snackbar.Add($"{L["TranslationsSaveError"]} : {ApiMessages.ForDisplay(blobResult.ErrorMessage)}", Severity.Error);
                return false;
            }
            _Changed = true;
            return true;
        }

        /// <summary>
        /// Passe à l'étiquette <paramref name="index"/> après avoir enregistré l'étiquette courante.
        /// </summary>
        private async Task GoToAsync(int index)
        {
            // An index out of range is ignored, and a failed save keeps the user on the current
            // label with the edits intact.
            if (index < 0 || index >= Labels.Count || !await SaveCurrentAsync())
            {
                return;
            }

            _Index = index;
            LoadNames();
        }

        /// <summary>
        /// Ferme le dialogue après avoir enregistré l'étiquette courante. Si l'enregistrement
        /// échoue, on propose de confirmer une sortie non sauvegardée.
        /// </summary>
        private async Task QuitAsync()
        {
            bool close = await SaveCurrentAsync();
            if (!close)
            {
                // The message box returns a nullable bool; comparing with true treats dismissing
                // the box the same as No.
                close = await DialogService.ShowMessageBoxAsync(L["Confirm"], L["QuitWithoutSaving"], L["Yes"], null, L["No"]) == true;
            }
            if (close)
            {
                MudDialog.Close(DialogResult.Ok(_Changed));
            }
        }

        private async Task TranslateWithAiAsync()
        {
            if (string.IsNullOrWhiteSpace(_Names["FR"]))
            {
                _AiStatus = L["NothingToTranslate"];
                return;
            }
            _Busy = true;
            try
            {
                // The batch holds a single entry keyed by the label code, which is why the lookup
                // below uses the same key.
                Dictionary<string, AITranslationResult> translated = await AIService.TranslateBatchAsync(
                    new Dictionary<string, string> { [Current.Code] = _Names["FR"] });
                int count = 0;
                if (translated.TryGetValue(Current.Code, out AITranslationResult? result))
                {
                    // FR is never overwritten. An empty value from the service leaves the existing
                    // text for that language in place.
                    foreach ((string lang, string? value) in new[] { ("EN", result.EN), ("ES", result.ES), ("DE", result.DE) })
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            _Names[lang] = value;
                            count++;
                        }
                    }
                }
                // count ranges from 0 to 3. The text is only changed in _Names, so nothing is
                // saved until navigation or Valid.
                _AiStatus = L["TranslationsApplied", count];
            }
            catch (Exception ex)
            {
                _AiStatus = $"{L["Error"]} : {ex.Message}";
            }
            finally
            {
                _Busy = false;
            }
        }

        /// <summary>
        /// Réinitialise l'étiquette courante à son état d'origine : le nom "Etiquette NN"
        /// par défaut de la base, aucun nom traduit et aucun descriptif.
        /// La retire également des fiches produit.
        /// </summary>
        private async Task ResetAsync()
        {
            // The number is the part of the code after its first three characters, for example
            // "ABC07" gives 7. A code of three characters or fewer, or with a non-numeric tail,
            // makes the reset do nothing, without any message.
            if (Current.Code is not { Length: > 3 } code
                || !int.TryParse(code[3..], out int number)
                || await DialogService.ShowMessageBoxAsync(L["Confirm"], L["ResetLabelConfirm"], L["Yes"], null, L["No"]) != true)
            {
                return;
            }

            _Busy = true;
            try
            {
                // The copy is made before any change, so a rejected save leaves Current as it was.
                Label edited = ObjectHelper.DeserializeObject<Label>(ObjectHelper.SerializeObject(Current));
                edited.Name = Label.BuildDefaultName(number);
                edited.Description = null;
                ApiResult<Label?> result = await LabelApiService.SaveLabelApiAsync(edited);
                if (result == null || result.IsSuccess is false || result.Data is null)
                {
                    Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
                    return;
                }

                // From here on the base reset counts as saved, whatever happens with the blob or
                // the products.
                Labels[_Index] = result.Data;
                Changes.Mark(ETransferConfigDataFlag.Labels);
                _Changed = true;

                // On retire les noms traduits de l'étiquette :
                if (!_ReadOnly)
                {
                    _Store.Remove(code);
                    // The result of the push is not checked; a failure has already been reported
                    // by PushStoreAsync and the reset continues.
                    await PushStoreAsync();
                }

                // On supprime l'étiquette des fiches produit
                await RemoveFromProductsAsync(code);

                // With the blob entry removed, FR falls back to the new default base name and the
                // other languages reload as empty.
                LoadNames();
            }
            finally
            {
                _Busy = false;
            }
        }

        private async Task RemoveFromProductsAsync(string code)
        {
            // This loads every product/label link, not just the links for this code; the filtering
            // happens locally below.
            ApiResult<ProductLabel[]?> result = await LabelApiService.GetProductLabelsApiAsync();
            if (!result.IsSuccess)
            {
                Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
                return;
            }

            // Assignments modifiés : fiches ayant l'étiquette, avec leurs codes restants.
            ProductLabelAssignment[] assignments = (result.Data ?? Array.Empty<ProductLabel>())
                .GroupBy(pl => pl.ProductId)
                .Where(g => g.Any(pl => pl.LabelCode == code))
                .Select(g => new ProductLabelAssignment
                {
                    ProductId = g.Key,
                    LabelCodes = g.Select(pl => pl.LabelCode).Where(c => c != code).ToArray()
                })
                .ToArray();
            // For example, if product 5 has A and B and A is removed, the result is {5, [B]}. A
            // product whose only label was A gets an empty array. When no product has the code,
            // nothing is sent.
            if (assignments.Length == 0)
            {
                return;
            }

            ApiResult<bool> saveResult = await LabelApiService.SaveProductLabelsApiAsync(assignments);
            if (saveResult.IsSuccess)
            {
                Changes.Mark(ETransferConfigDataFlag.Labels);
            }
            else
            {
                Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(saveResult.ErrorMessage)}", Severity.Error);
            }
        }
    }
}
