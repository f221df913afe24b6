/*
 * Edits the French, English, Spanish and German names of a list of adjectives and of their shared
 * category. Loaded starts a background load of the translation store through
 * AdjectiveTraductionService, builds one editable item per adjective, and publishes the items and
 * category fields on the main thread. Values change through on-screen keyboard commands or by
 * pasting an AI response that is parsed into position-based keys. Quit writes the edits back into
 * the store, saves any changed French name onto the adjective itself, uploads the store as blob
 * data in the background, then closes the dialog and invokes the callback.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Storage;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Dtos;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects.Services;

namespace SelvoLio.ViewModels
{
    public partial class AdjectiveTraductionDialogModel : BaseBusinessDialogViewModel
    {
        #region ===========[ FIELDS ]=======================

        /// <summary>
        /// Null until LoadTraductions finishes. SaveTraductions returns early while it is null, so
        /// quitting before the load completes saves nothing.
        /// </summary>
        private AdjectiveTraductionStore _Store;
        /// <summary>
        /// The first adjective's category entry from the store, keyed by language code.
        /// SaveTraductions writes the four category fields into it before the store is serialized.
        /// It is null when the adjective list is empty.
        /// </summary>
        private Dictionary<string, string> _CategoryTrad;
        private readonly List<Adjective> _AdjectiveList;
        private readonly ProductAdjectiveService _AdjectiveService;
        private readonly BlobDataService _BlobDataService;

        #endregion
        #region ===========[ AI PANEL PROPERTIES ]=======================

        [ObservableProperty]
        private bool _IsAiPanelVisible;

        [ObservableProperty]
        private string _AiResponseText;

        [ObservableProperty]
        private string _AiStatusMessage;

        #endregion

        #region ===========[ CALLBACK ]=======================

        /// <summary>
        /// Quit invokes this after the dialog closes, with true and a null adjective.
        /// </summary>
        public Action<bool, Adjective> Callback { get; set; }

        #endregion

        #region ===========[ OBSERVABLES ]=======================

        [ObservableProperty]
        private ObservableCollection<AdjectiveNameItem> _AdjectiveItems = new ObservableCollection<AdjectiveNameItem>();

        [ObservableProperty]
        private string _CategoryFR = string.Empty;

        [ObservableProperty]
        private string _CategoryEN = string.Empty;

        [ObservableProperty]
        private string _CategoryES = string.Empty;

        [ObservableProperty]
        private string _CategoryDE = string.Empty;

        #endregion

        #region ===========[ CONSTRUCTOR ]=======================

        public AdjectiveTraductionDialogModel(
            ViewModelService viewModelService,
            ProductAdjectiveService adjectiveService,
            BlobDataService blobDataService,
            Adjective adjective,
            List<Adjective> adjectiveList = null,
            int adjectiveIndex = 0)
            : base(viewModelService)
        {
            _AdjectiveService = adjectiveService;
            _BlobDataService = blobDataService;
            // A null list is replaced by a one-item list holding the given adjective. When a list
            // is supplied, the adjective argument is not added to it.
            _AdjectiveList = adjectiveList ?? new List<Adjective> { adjective };
        }

        #endregion

        #region ===========[ LOADING ]=======================

        [ObservableProperty]
        private string _PromptText = string.Empty;

        #endregion

        public override void Loaded()
        {
            base.Loaded();
            // The returned task is not awaited, so Loaded returns at once and the items appear
            // later on the main thread.
            LoadTraductionsAsync();
        }

        private async Task LoadTraductionsAsync()
        {
            // The load runs on a worker thread because the store loader below blocks on an async
            // call.
            await Task.Run(LoadTraductions);
        }

        private void LoadTraductions()
        {
            #region Load Store (cached)
            
            // Load traduction store (from cache or provider)
            _Store = AdjectiveTraductionService.GetCachedStore(code =>
            {
                // The loader callback is synchronous, so the async fetch is waited with .Result.
                // This runs on the worker thread started by LoadTraductionsAsync.
                var result = _BlobDataService.GetBlobDataApiAsync(code).Result;
                return result.IsSuccess ? result.Data : null;
            });

            #endregion

            #region Load Adjective Items

            // A fresh collection is built off the UI thread and swapped in whole on the main
            // thread. The bound collection is never changed from the worker thread.
            var items = new ObservableCollection<AdjectiveNameItem>();

            foreach (var adj in _AdjectiveList)
            {
                var trad = _Store.GetOrCreate(adj.AdjectiveId.ToString());

                // French falls back to the adjective's current Name, and the other languages fall
                // back to empty. For example, an adjective named "Rouge" with nothing stored shows
                // "Rouge" in French and blanks elsewhere.
                items.Add(new AdjectiveNameItem(adj)
                {
                    NameFR = trad.GetName("FR") ?? adj.Name,
                    NameEN = trad.GetName("EN") ?? string.Empty,
                    NameES = trad.GetName("ES") ?? string.Empty,
                    NameDE = trad.GetName("DE") ?? string.Empty,
                });
            }

            // The category comes from the first adjective only, and the same entry is written back
            // for the whole list.
            var categoryName = _AdjectiveList.Count > 0 ? _AdjectiveList[0].Category : null;
            _CategoryTrad = categoryName != null ? _Store.GetOrCreateCategory(categoryName) : null;

            // The dictionary is read here on the worker thread, so the main-thread lambda only
            // assigns values.
            string catFR = _CategoryTrad != null && _CategoryTrad.TryGetValue("FR", out var fr) ? fr : null;
            string catEN = _CategoryTrad != null && _CategoryTrad.TryGetValue("EN", out var en) ? en : null;
            string catES = _CategoryTrad != null && _CategoryTrad.TryGetValue("ES", out var es) ? es : null;
            string catDE = _CategoryTrad != null && _CategoryTrad.TryGetValue("DE", out var de) ? de : null;

            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
            {
                AdjectiveItems = items;
                // French falls back to the raw category name when no French translation is stored.
                CategoryFR = catFR ?? categoryName ?? string.Empty;
                CategoryEN = catEN ?? string.Empty;
                CategoryES = catES ?? string.Empty;
                CategoryDE = catDE ?? string.Empty;
            });

            #endregion
        }

        private void SaveTraductions()
        {
            if (_Store == null)
                return;

            #region Sync Items to Store

            foreach (var item in AdjectiveItems)
            {
                var trad = _Store.GetOrCreate(item.Adjective.AdjectiveId.ToString());
                // Empty or null names are passed to SetName as they are.
                trad.SetName("FR", item.NameFR);
                trad.SetName("EN", item.NameEN);
                trad.SetName("ES", item.NameES);
                trad.SetName("DE", item.NameDE);

                // Only a non-blank French name that differs from Name is copied to the adjective
                // and saved. A blank French name leaves Name unchanged. SaveAdjectiveAsync is not
                // awaited, so these saves run while Quit goes on to close the dialog.
                if (!string.IsNullOrWhiteSpace(item.NameFR) && item.Adjective.Name != item.NameFR)
                {
                    item.Adjective.Name = item.NameFR;
                    SaveAdjectiveAsync(item.Adjective);
                }
            }

            // When there is no category entry, category edits are not written into the store.
            if (_CategoryTrad != null)
            {
                _CategoryTrad["FR"] = CategoryFR;
                _CategoryTrad["EN"] = CategoryEN;
                _CategoryTrad["ES"] = CategoryES;
                _CategoryTrad["DE"] = CategoryDE;
            }

            #endregion

            #region Save Store

            // The store is serialized here, before the background task starts, so the uploaded
            // data reflects the edits just synced.
            var blobData = AdjectiveTraductionService.ToBlobData(_Store);
            // The upload is fire-and-forget. Quit does not wait for it, and its outcome is handled
            // later on the main thread.
            Task.Run(async () =>
            {
                var result = await _BlobDataService.SaveBlobDataApiAsync(blobData, false);
                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (!result.IsSuccess)
                    {
                        // On failure the cache is invalidated instead of being updated with the
                        // store that failed to save, and a popup reports the error.
                        AdjectiveTraductionService.InvalidateCache();
                        ViewModelService.ShowPopupAsync("ERREUR SAUVEGARDE TRADUCTIONS", 2000, "#323232", "White");
                    }
                    else
                    {
                        AdjectiveTraductionService.UpdateCache(_Store);
                    }
                });
            });

            #endregion
        }

        private async Task SaveAdjectiveAsync(Adjective adjective)
        {
            // The success handler does nothing. On error, a popup shows the message, or a fallback
            // text when the message is null.
            await this.CallApiAsync<Adjective>(
                () => _AdjectiveService.SaveProductAdjectiveApiAsync(adjective),
                nameof(SaveAdjectiveAsync),
                (data) =>
                {
                },
                (errorMessage, ex) =>
                {
                    ViewModelService.ShowPopupAsync("Erreur de sauvegarde : " + (errorMessage ?? "Erreur inconnue"), 2000, "#323232", "White");
                },
                isBusy: false,
                busyMessage: "Sauvegarde...");
        }

        private void RefreshPrompt()
        {
            // Names are taken in display order because ApplyResponse matches the AI reply to items
            // by their 1-based position.
            var namesFR = AdjectiveItems.Select(i => i.NameFR).ToList();
            PromptText = AdjectiveTraductionService.GenerateListTranslationPrompt(namesFR, CategoryFR);
        }

        [RelayCommand]
        private void ToggleAiPanel()
        {
            IsAiPanelVisible = !IsAiPanelVisible;
            if (IsAiPanelVisible)
            {
                // The prompt is rebuilt only when the panel opens, so it picks up edits made while
                // the panel was closed.
                RefreshPrompt();
                AiStatusMessage = null;
            }
        }

        [RelayCommand]
        private async Task CopyPrompt()
        {
            // The prompt is rebuilt before copying so it includes the latest edits.
            RefreshPrompt();
            try
            {
                await Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard.Default.SetTextAsync(PromptText);
                AiStatusMessage = "PROMPT COPIÉ DANS LE PRESSE-PAPIERS";
            }
            catch
            {
                // Any clipboard exception becomes a status message instead of propagating.
                AiStatusMessage = "ERREUR : IMPOSSIBLE D'ACCÉDER AU PRESSE-PAPIERS";
            }
        }

        [RelayCommand]
        private void ApplyResponse()
        {
            if (string.IsNullOrWhiteSpace(AiResponseText))
            {
                AiStatusMessage = "COLLEZ LA RÉPONSE DE L'IA DANS LA ZONE CI-DESSUS";
                return;
            }

            // Keys look like "CAT_EN" for the category and "1_EN" for the first item. An empty
            // result means nothing was recognized.
            var parsed = AdjectiveTraductionService.ParseListTranslationResponse(AiResponseText, AdjectiveItems.Count);
            if (parsed.Count == 0)
            {
                AiStatusMessage = "FORMAT NON RECONNU - VÉRIFIEZ LA RÉPONSE DE L'IA";
                return;
            }

            int applied = 0;

            // Missing or empty values are skipped, so existing translations are kept. French is
            // never overwritten from the response.
            if (parsed.TryGetValue("CAT_EN", out var catEN) && !string.IsNullOrEmpty(catEN)) { CategoryEN = catEN; applied++; }
            if (parsed.TryGetValue("CAT_ES", out var catES) && !string.IsNullOrEmpty(catES)) { CategoryES = catES; applied++; }
            if (parsed.TryGetValue("CAT_DE", out var catDE) && !string.IsNullOrEmpty(catDE)) { CategoryDE = catDE; applied++; }

            for (int i = 0; i < AdjectiveItems.Count; i++)
            {
                var item = AdjectiveItems[i];
                // For example, the third item reads "3_EN", "3_ES" and "3_DE".
                var pos = i + 1;

                if (parsed.TryGetValue($"{pos}_EN", out var en) && !string.IsNullOrEmpty(en)) { item.NameEN = en; applied++; }
                if (parsed.TryGetValue($"{pos}_ES", out var es) && !string.IsNullOrEmpty(es)) { item.NameES = es; applied++; }
                if (parsed.TryGetValue($"{pos}_DE", out var de) && !string.IsNullOrEmpty(de)) { item.NameDE = de; applied++; }
            }

            // Each non-empty value counts once. For example, three category values plus two items
            // fully translated gives 3 + 6 = 9.
            AiStatusMessage = $"{applied} TRADUCTION(S) APPLIQUÉE(S)";
        }

        [RelayCommand]
        private async Task Quit()
        {
            // The store is synced and the upload started before closing. The upload itself may
            // finish after the dialog is gone.
            SaveTraductions();
            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(true, null);
        }

        [RelayCommand]
        public void SelectNameFR(AdjectiveNameItem item)
        {
            // Only a confirmed, non-null keyboard result replaces the value. Cancelling leaves it
            // unchanged. The other Select commands follow the same rule.
            ViewModelService.ShowKeyboard("NOM (FR)", null, item.NameFR, (r, v) =>
            {
                if (r == true && v != null) item.NameFR = v;
            }, false);
        }

        [RelayCommand]
        public void SelectNameEN(AdjectiveNameItem item)
        {
            ViewModelService.ShowKeyboard("NOM (EN)", null, item.NameEN, (r, v) =>
            {
                if (r == true && v != null) item.NameEN = v;
            }, false);
        }

        [RelayCommand]
        public void SelectNameES(AdjectiveNameItem item)
        {
            ViewModelService.ShowKeyboard("NOM (ES)", null, item.NameES, (r, v) =>
            {
                if (r == true && v != null) item.NameES = v;
            }, false);
        }

        [RelayCommand]
        public void SelectNameDE(AdjectiveNameItem item)
        {
            ViewModelService.ShowKeyboard("NOM (DE)", null, item.NameDE, (r, v) =>
            {
                if (r == true && v != null) item.NameDE = v;
            }, false);
        }

        [RelayCommand]
        public void SelectCategoryEN()
        {
            // The category edits made here reach the store only through SaveTraductions when the
            // dialog is quit.
            ViewModelService.ShowKeyboard("CATÉGORIE (EN)", null, CategoryEN, (r, v) =>
            {
                if (r == true && v != null) CategoryEN = v;
            }, false);
        }

        [RelayCommand]
        public void SelectCategoryES()
        {
            ViewModelService.ShowKeyboard("CATÉGORIE (ES)", null, CategoryES, (r, v) =>
            {
                if (r == true && v != null) CategoryES = v;
            }, false);
        }

        [RelayCommand]
        public void SelectCategoryDE()
        {
            ViewModelService.ShowKeyboard("CATÉGORIE (DE)", null, CategoryDE, (r, v) =>
            {
                if (r == true && v != null) CategoryDE = v;
            }, false);
        }
    }
}
