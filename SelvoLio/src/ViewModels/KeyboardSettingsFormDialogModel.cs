






/*
 * A view model for a dialog that edits one product page: its name, description, follow-up level,
 * category alias, image and colours, plus its name in four languages. On Loaded, the translation
 * store is fetched through BlobDataService on a background thread, and the Name* properties are
 * then set on the main thread. An AI panel builds a prompt from the French name and parses a
 * pasted reply into the EN, ES and DE names. Picker commands change the ProductPage object handed
 * to the constructor in place. Valid saves the translations in the background and then saves the
 * page through CallApiAsync. Callback reports the page on close, or null after a delete.
 */
using Brimera.Common;
using Brimera.Dtos;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Diagnostics.CodeAnalysis;
using ProductPage = Brimera.Objects.ProductPage;

namespace SelvoLio.ViewModels
{
    public partial class KeyboardSettingsFormDialogModel : BaseBusinessDialogViewModel
	{
		private readonly ProductPageService _ProductPageService;
		private readonly BlobDataService _BlobDataService;

		// Store + traduction en cours d'édition
		private ProductPageTraductionStore? _Store;
		/// <summary>
		/// Stays null until LoadTraductions has run, so SaveTraductions skips translation saving if
		/// Valid is pressed before loading finishes.
		/// </summary>
		private ProductPageTraduction? _Traduction;

		public ProductPageService ProductPageService => _ProductPageService;

		/// <summary>
		/// Backing fields are assigned directly rather than through the generated properties, so no
		/// change notifications are raised during construction.
		/// </summary>
		public KeyboardSettingsFormDialogModel(ViewModelService viewModelService,
			ProductPageService productPageService,
			BlobDataService blobDataService,
			string title, ProductPage productPage) : base(viewModelService)
		{
			_ProductPageService = productPageService;
			_BlobDataService = blobDataService;
			_ProductPage = productPage;
			_Title = title;

			_VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
		}


        [ObservableProperty]
        private Microsoft.Maui.Controls.LayoutOptions _VerticalOptions;

        [ObservableProperty]
        private string _Title;

        [ObservableProperty]
        private bool _OptionsVisible;

        /// <summary>
        /// Passed as the initial filters of the category dialog in SelectNameAlias1; nothing in
        /// this class assigns them.
        /// </summary>
        [ObservableProperty] private string _CategoryFilter;
        [ObservableProperty] private string _SubCategoryFilter;

        [ObservableProperty][NotNull] ProductPage? _ProductPage;

        [RelayCommand]
        private void ShowOptions()
        {
            OptionsVisible = !OptionsVisible;
        }

        // ── Traductions ───────────────────────────────────────────────────────

        [ObservableProperty][NotNull] private string _NameFR = string.Empty;
        [ObservableProperty][NotNull] private string _NameEN = string.Empty;
        [ObservableProperty][NotNull] private string _NameES = string.Empty;
        [ObservableProperty][NotNull] private string _NameDE = string.Empty;


       /// <summary>
       /// SelectTab parses its command parameter against these member names, so view parameters
       /// must match their exact spelling.
       /// </summary>
       public enum TabSelection
		{
			Identity,
			Appearance,
			AutoFill,
			Web
		}

		private TabSelection _currentTab;

		/// <summary>
		/// The setter raises only its own change; the four Is*Selected flags are refreshed by
		/// SelectTab, so setting CurrentTab directly leaves them stale in the view.
		/// </summary>
		public TabSelection CurrentTab
		{
			get => _currentTab;
			set
			{
				if (_currentTab != value)
				{
					_currentTab = value;
					OnPropertyChanged(nameof(CurrentTab));
				}
			}
		}

		[RelayCommand]
		public void SelectTab(string name)
		{
			// An unknown name fails the parse and leaves the tab unchanged; Enum.TryParse also
			// accepts numeric text, so "2" selects AutoFill.
			if (Enum.TryParse<TabSelection>(name, out var tab))
			{
				CurrentTab = tab;
				OnPropertyChanged(nameof(IsIdentitySelected));
				OnPropertyChanged(nameof(IsAppearanceSelected));
				OnPropertyChanged(nameof(IsAutoFillSelected));
				OnPropertyChanged(nameof(IsWebTabSelected));
			}
		}

		public bool IsIdentitySelected => CurrentTab == TabSelection.Identity;
		public bool IsAppearanceSelected => CurrentTab == TabSelection.Appearance;
		public bool IsAutoFillSelected => CurrentTab == TabSelection.AutoFill;
		
		public bool IsWebTabSelected => CurrentTab == TabSelection.Web;



        // ── État AI ───────────────────────────────────────────────────────────

        [ObservableProperty] private bool _IsAiPanelVisible;
        [ObservableProperty][NotNull] private string _PromptText = string.Empty;
        [ObservableProperty] private string? _AiResponseText;
        [ObservableProperty] private string? _AiStatusMessage;



	



		/// <summary>
		/// Opening the panel rebuilds the prompt from the current French name and clears the last
		/// status; closing it keeps the texts.
		/// </summary>
		[RelayCommand] private void ToggleAiPanel()
        {
            IsAiPanelVisible = !IsAiPanelVisible;
            if (IsAiPanelVisible)
            {
                PromptText = ProductPageTraductionService.GenerateTranslationPrompt(NameFR);
                AiStatusMessage = null;
            }
        }

        [RelayCommand]
        private async Task CopyPrompt()
        {
            // The prompt is rebuilt before copying so it includes any change to NameFR since the
            // panel opened.
            PromptText = ProductPageTraductionService.GenerateTranslationPrompt(NameFR);
            try
            {
                // Any clipboard failure is caught and shown as a status message instead of
                // propagating out of the command.
                await Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard.Default.SetTextAsync(PromptText);
                AiStatusMessage = "PROMPT COPIÉ DANS LE PRESSE-PAPIERS";
            }
            catch { AiStatusMessage = "ERREUR : IMPOSSIBLE D'ACCÉDER AU PRESSE-PAPIERS"; }
        }

        [RelayCommand]
        private void ApplyResponse()
        {
            if (string.IsNullOrWhiteSpace(AiResponseText))
            {
                AiStatusMessage = "COLLEZ LA RÉPONSE DE L'IA DANS LA ZONE CI-DESSUS";
                return;
            }

            // The parser returns values keyed like "NAME_EN"; an empty result means no key was
            // recognised.
            var translations = ProductPageTraductionService.ParseTranslationResponse(AiResponseText);
            if (translations.Count == 0)
            {
                AiStatusMessage = "FORMAT NON RECONNU - VÉRIFIEZ LA RÉPONSE DE L'IA";
                return;
            }

            // Only non-empty values count, and missing keys keep the current name, so a reply with
            // NAME_EN and NAME_DE gives "2 TRADUCTION(S) APPLIQUÉE(S)"; a French value is never
            // applied.
            int applied = 0;
            if (translations.TryGetValue("NAME_EN", out var en) && !string.IsNullOrEmpty(en)) { NameEN = en; applied++; }
            if (translations.TryGetValue("NAME_ES", out var es) && !string.IsNullOrEmpty(es)) { NameES = es; applied++; }
            if (translations.TryGetValue("NAME_DE", out var de) && !string.IsNullOrEmpty(de)) { NameDE = de; applied++; }

            AiStatusMessage = $"{applied} TRADUCTION(S) APPLIQUÉE(S)";
        }

		// ── Sélection clavier ────────────────────────────────────────────────

		[RelayCommand] public void SelectNameFR() =>
	   ViewModelService.ShowKeyboard("NOM (FR)", null, NameFR, (r, v) => { if (r == true && v != null) NameFR = v; }, false);

		/// <summary>
		/// Like the French one, each of these writes back only on a true result with a non-null
		/// value, so an empty string is accepted and clears the name.
		/// </summary>
		[RelayCommand] public void SelectNameEN() =>
			ViewModelService.ShowKeyboard("NOM (EN)", null, NameEN, (r, v) => { if (r == true && v != null) NameEN = v; }, false);

		[RelayCommand] public void SelectNameES() =>
			ViewModelService.ShowKeyboard("NOM (ES)", null, NameES, (r, v) => { if (r == true && v != null) NameES = v; }, false);

		[RelayCommand] public void SelectNameDE() =>
			ViewModelService.ShowKeyboard("NOM (DE)", null, NameDE, (r, v) => { if (r == true && v != null) NameDE = v; }, false);



		[RelayCommand] 
		async Task DeleteProductPage()
        {
			if (await ViewModelService.DisplayConfirmationAsync("Voulez-vous vraiment supprimer la page ?", "", "Supprimer", "Annuler"))
            {
				// The dialog closes and reports success only when the delete succeeds; the
				// callback then receives a null page.
				var deleteResult = await ViewModelService.ProductPageService.DeleteProductPageApiAsync(ProductPage);
				if (!deleteResult.IsSuccess)
				{
					// The popup is not awaited and the dialog stays open, so the user can try
					// again.
					ViewModelService.ShowPopupAsync("ERREUR SUPPRESSION PAGE", 2000);
					return;
				}

				await ViewModelService.CloseDialogAsync();
				Callback?.Invoke(true, null);
			}
		}

        [RelayCommand]
        void RemoveCustomProductImage()
		{
            // An empty string clears the custom image; SelectCustomProductImage and
            // SelectProductImage both write this same field.
            ProductPage.ImageSource = string.Empty;
        }



        [RelayCommand]
        async Task SelectNameKeyboard()
        {
            // Edits ProductPage.Name, which is separate from NameFR. Empty input is ignored, so
            // the name cannot be cleared here.
            await ViewModelService.ShowKeyboard("Entrer le nom", "", ProductPage.Name, (dialogResult, value) =>
            {
                if (dialogResult == true && !string.IsNullOrEmpty(value))
                {
                    ProductPage.Name = value;
                }
            });
        }

        [RelayCommand]
        void SelectLevel()
        {
            // Tag holds each level as an int, and Value holds the same number as text.
            var items = new System.Collections.Generic.List<ChoiceItem>
            {
                new ChoiceItem { Name = "EN DIRECT", Value = "0", Tag = 0 },
                new ChoiceItem { Name = "A SUIVRE 1", Value = "1", Tag = 1 },
                new ChoiceItem { Name = "A SUIVRE 2", Value = "2", Tag = 2 },
                new ChoiceItem { Name = "A SUIVRE 3", Value = "3", Tag = 3 },
                new ChoiceItem { Name = "A SUIVRE 4", Value = "4", Tag = 4 },
                new ChoiceItem { Name = "A SUIVRE 5", Value = "5", Tag = 5 },
                new ChoiceItem { Name = "A SUIVRE 6", Value = "6", Tag = 6 }
            };

            // The current level is passed as text, so level 3 is sent as "3".
            ViewModelService.ShowChoiceDialog("Choisir un niveau à suivre", string.Empty, ProductPage.SalesOrderDetailLevel.ToString(), items, 2, (dialogResult, value) =>
            {
                if (dialogResult == true && value != null && value.Tag != null)
                {
                    // Tag is unboxed to int, which holds because every item above stores an int.
                    ProductPage.SalesOrderDetailLevel = (int)value.Tag;
                }
            });
        }

        [RelayCommand]
        async Task SelectDescriptionKeyboard()
        {
            await ViewModelService.ShowKeyboard("Entrer la description", "", ProductPage.Description, (dialogResult, value) =>
            {
                if (dialogResult == true && !string.IsNullOrEmpty(value))
                {
                    ProductPage.Description = value;
                }
            });
        }

        [RelayCommand]
        void SelectNameAlias1()
        {
            // For category A and subcategory B the alias becomes "[A],[B]". A null subcategory or
            // one named "AUCUNE" gives "[A]", and the no-category choice gives an empty string.
            ViewModelService.ShowSelectCategoryDialog("Sélectionner une catégorie", CategoryFilter, SubCategoryFilter, false, (dialogResult, choiceCategory, choiceSubCategory) =>
            {
                if (dialogResult == true && choiceCategory != null)
                {
                    if(choiceCategory.ProductCategoryId == ProductCategory.NoProductCategoryId)
                    {
                        ProductPage.NameAlias1 = string.Empty;
                    }
                    else if (choiceSubCategory != null && choiceSubCategory.Name != "AUCUNE")
                    {
                        ProductPage.NameAlias1 = string.Format("[{0}],[{1}]", choiceCategory.Name, choiceSubCategory.Name);
                    }
                    else
                    {
                        ProductPage.NameAlias1 = string.Format("[{0}]", choiceCategory.Name);
                    }
                }
            });
        }

        [RelayCommand]
        void ClearNameAlias1()
        {
            // This sets null, while choosing no category in SelectNameAlias1 sets an empty string.
            ProductPage.NameAlias1 = null;
        }

        [RelayCommand]
        async Task SelectCustomProductImage()
        {
            // A custom image stores the blob's Code.
            await ViewModelService.ShowBlobDataSelectDialog("ProductMin", (dialogResult, blobData) =>
            {
                if (dialogResult && blobData != null)
                {
                    ProductPage.ImageSource = blobData.Code;
                }
            });
        }

		[RelayCommand]
		async Task SelectProductImage()
		{
			// A touch image stores its Name, which overwrites any custom image code.
			await ViewModelService.ShowTouchImageSelectDialog(ProductPage.ImageSource, "product", (dialogResult, touchImage) =>
			{
				if (dialogResult && touchImage != null)
				{
					ProductPage.ImageSource = touchImage.Name;
				}
			});
		}

		[RelayCommand]
        async Task SelectProductForeColor()
        {
            // The font colour changes only when the picker confirms with a non-null colour.
            await ViewModelService.ShowColorSelectDialog("Sélectionner la couleur de police", ProductPage.ForeColor, (dialogResult, color) =>
            {
                if (dialogResult && color != null)
                {
                    ProductPage.ForeColor = color;
                }
            });
        }

        [RelayCommand]
        async Task SelectProductBackColor()
        {
            // The background colour follows the same rule as the font colour.
            await ViewModelService.ShowColorSelectDialog("Sélectionner la couleur de fond", ProductPage.BackColor, (dialogResult, color) =>
            {
                if (dialogResult && color != null)
                {
                    ProductPage.BackColor = color;
                }
            });
        }


        /// <summary>
        /// Receives (true, page) after a save or after a failed save is abandoned, and (true, null)
        /// after a delete. The code here never passes false.
        /// </summary>
        public Action<bool?, ProductPage?>? Callback { get; set; }

		public override void Loaded()
		{
			base.Loaded();

			// Not awaited, so Loaded returns at once and the dialog can show before the names
			// arrive.
			_ = LoadTraductionsAsync();
		}


		async Task LoadTraductionsAsync()
		{
			// LoadTraductions blocks on .Result inside its loader, so it runs on the thread pool
			// to keep the UI thread free.
			await Task.Run(() =>
			{
				LoadTraductions();
			});
		}

		private void LoadTraductions()
		{
			// The loader delegate blocks on the blob API call and yields null when the call fails.
			_Store = ProductPageTraductionService.GetCachedStore(
				code => { var r = _BlobDataService.GetBlobDataApiAsync(code).Result; return r.IsSuccess ? r.Data : null; });

			// Translations are keyed by the page id as text; GetOrCreate gives the entry for this
			// page.
			var key = _ProductPage.ProductPageId.ToString();
			_Traduction = _Store.GetOrCreate(key);

			// These properties notify the bound view, so they are set on the main thread.
			MainThread.BeginInvokeOnMainThread(() =>
			{
				// French falls back to the page name, so a page with no translations shows its
				// Name as French.
				NameFR = _Traduction.GetName("FR") ?? _ProductPage.Name ?? string.Empty;
				NameEN = _Traduction.GetName("EN") ?? string.Empty;
				NameES = _Traduction.GetName("ES") ?? string.Empty;
				NameDE = _Traduction.GetName("DE") ?? string.Empty;
			});
		}

		private void SaveTraductions()
		{
			// Nothing is saved while loading has not completed.
			if (_Traduction == null || _Store == null) return;

			_Traduction.SetName("FR", NameFR);
			_Traduction.SetName("EN", NameEN);
			_Traduction.SetName("ES", NameES);
			_Traduction.SetName("DE", NameDE);

			// The blob is built before the background task starts, so it holds the names as they
			// were when Valid ran.
			var blobData = ProductPageTraductionService.ToBlobData(_Store);

			_ = Task.Run(async () =>
			{
				var result = await _BlobDataService.SaveBlobDataApiAsync(blobData);
				MainThread.BeginInvokeOnMainThread(() =>
				{
					// On failure the cached store is invalidated and a popup is shown. On success
					// the cache is updated with this store.
					if (!result.IsSuccess)
					{
						ProductPageTraductionService.InvalidateCache();
						ViewModelService.ShowPopupAsync("ERREUR SAUVEGARDE TRADUCTIONS", 2000);
					}
					else
					{
						ProductPageTraductionService.UpdateCache(_Store);
					}
				});
			});
		}

		[RelayCommand]
        void Valid()
        {
            // Translations are saved first and separately: a failed page save does not undo them,
            // and their result may arrive after the dialog has closed.
            SaveTraductions();

            IsBusy = true;
            BusyMessage = AppRes.Processing;
            SaveProductPage(ProductPage);
        }

        /// <summary>
        /// As async void it cannot be awaited, so Valid returns at once; the retry path calls it
        /// again with the same page.
        /// </summary>
        async void SaveProductPage(ProductPage productPage)
        {
            // Arguments: the API call, an operation name, the success handler, the error handler,
            // then a flag and the busy message.
            await CallApiAsync(() =>
            {
                return ViewModelService.ProductPageService.SaveProductPageApiAsync(productPage);
            },
            nameof(SaveProductPage),
            async (data) =>
            {
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, ProductPage);
            },
            (errorMessage, error) =>
            {
                // True retries the save. False closes the dialog and still calls Callback with
                // true and the page. Null does nothing and leaves the dialog open.
                ConfirmRetryAbord(AppRes.ConfirmRetry, errorMessage, error, (result) =>
                {
                    if (result == true)
                    {
                        SaveProductPage(productPage);
                        return;
                    }

                    if (result == false)
                    {
                        _ = ViewModelService.CloseDialogAsync();
                        Callback?.Invoke(true, ProductPage);
                    }
                });
            },
            true, AppRes.Processing);
        }
    }
}
