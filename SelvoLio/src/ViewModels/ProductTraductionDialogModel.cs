/*
 * Edits the French, English, Spanish and German name and catalog description of a product,
 * optionally stepping through a list of products, and keeps them in a translation store that is
 * saved as blob data through the API. On load, a background task fetches the store and fills the
 * eight editing fields from the record keyed by the product's ExternalRef. Navigating or quitting
 * writes the fields back into that record, copies the French values onto the product (saving it
 * when they changed) and uploads the whole serialized store. Two AI panels build prompts to copy
 * to the clipboard and parse pasted responses back into the fields. The store record is written
 * only by SaveTraductions, so the fields are the working copy until it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Controls;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;

namespace SelvoLio.ViewModels
{
	public partial class ProductTraductionDialogModel : BaseBusinessDialogViewModel
	{
		#region properties specific to the product and properties list

		/// <summary>
		/// Both stay null until LoadTraductions has run; SaveTraductions returns early while either
		/// is null, so quitting before loading finishes writes nothing.
		/// </summary>
		private ProductTraductionStore? _Store = null;
		private ProductTraduction? _Traduction = null;

		/// <summary>
		/// When the caller passes no list, this holds only the dialog's product, so HasNavigation
		/// is false and both navigation commands stay disabled.
		/// </summary>
		private readonly List<Product> _ProductList;
		private readonly ProductService _ProductService;

		private ProductService ProductService => _ProductService;

		private readonly BlobDataService _BlobDataService;

		private BlobDataService BlobDataService => _BlobDataService;

		/// <summary>
		/// Zero-based position of Product in _ProductList; changing it refreshes HasNavigation and
		/// NavigationText, e.g. index 2 in a list of 5 shows "3 / 5".
		/// </summary>
		[ObservableProperty]
		[NotifyPropertyChangedFor(nameof(HasNavigation))]
		[NotifyPropertyChangedFor(nameof(NavigationText))]
		private int _ProductIndex;

		[ObservableProperty]
		private Product _Product;

		/// <summary>
		/// Quit invokes this after the dialog closes with true and whichever product is shown then,
		/// which after navigation may not be the one the dialog opened with.
		/// </summary>
		public Action<bool, Product>? Callback { get; set; }

		#endregion properties specific to the product and properties list

		#region text editing field value

		/// <summary>
		/// The French name is also the source for Product.Name when translations are saved.
		/// </summary>
		[ObservableProperty]
		private string? _NameFR = string.Empty;

		[ObservableProperty]
		private string? _NameEN = string.Empty;

		[ObservableProperty]
		private string? _NameES = string.Empty;

		[ObservableProperty]
		private string? _NameDE = string.Empty;

		[ObservableProperty]
		private string? _CatalogDescriptionFR = string.Empty;

		[ObservableProperty]
		private string? _CatalogDescriptionEN = string.Empty;

		[ObservableProperty]
		private string? _CatalogDescriptionES = string.Empty;

		[ObservableProperty]
		private string? _CatalogDescriptionDE = string.Empty;

		/// <summary>
		/// State of the translation AI panel: visibility, generated prompt, pasted response and
		/// feedback text.
		/// </summary>
		[ObservableProperty]
		private bool _IsAiPanelVisible = false;

		[ObservableProperty]
		private string? _PromptText = string.Empty;

		[ObservableProperty]
		private string? _AiResponseText = null;

		[ObservableProperty]
		private string? _AiStatusMessage = null;

		/// <summary>
		/// Same set for the panel that generates the French catalog description.
		/// </summary>
		[ObservableProperty]
		private bool _IsDescriptionAiPanelVisible = false;

		[ObservableProperty]
		private string? _DescriptionPromptText = string.Empty;

		[ObservableProperty]
		private string? _DescriptionAiResponseText = null;

		[ObservableProperty]
		private string? _DescriptionAiStatusMessage = null;

		#endregion text editing field value

		#region constructor and startup

		public ProductTraductionDialogModel(ViewModelService viewModelService, ProductService productService, BlobDataService blobDataService, Product product, List<Product>? productList = null, int productIndex = 0) : base(viewModelService)
		{
			this._ProductService = productService;
			this._BlobDataService = blobDataService;
			this._Product = product;
			// Without a list, the product is wrapped in a one-item list so index-based navigation
			// still works.
			this._ProductList = productList ?? [product];
			this._ProductIndex = productIndex;
			// ExternalRef is the key into the translation store; when empty, the product name is
			// written into it and kept as the key from then on.
			if(string.IsNullOrEmpty(Product.ExternalRef))
			{
				Product.ExternalRef = Product.Name;
			}

		}

		public bool HasNavigation => _ProductList.Count > 1;

		public string? NavigationText => _ProductList.Count > 0 ? $"{ProductIndex + 1} / {_ProductList.Count}" : null;

		public override void Loaded()
		{
			base.Loaded();
			// The load is started without awaiting, so the fields fill in once the background task
			// finishes.
			LoadTraductionsAsync();
		}

		#endregion constructor and startup

		#region data operation

		private async Task LoadTraductionsAsync()
		{
			// load traductions for this product
			await Task.Run(() => LoadTraductions());
		}

		private void LoadTraductions()
		{

			// The lambda passed to GetCachedStore waits on the blob request for the given code and
			// yields null when the API result is not a success.
			_Store = ProductTraductionService.GetCachedStore(code =>
			{
				ApiResult<BlobData> result = BlobDataService.GetBlobDataApiAsync(code).Result;
				return result.IsSuccess ? result.Data : null;
			});
			// Finds the record for this product's key, or creates one when the store has none.
			_Traduction = _Store.GetOrCreate(Product.ExternalRef);

			// Populate the editing fields for each language
			NameFR = _Traduction.GetName("FR") ?? Product.Name;
			NameEN = _Traduction.GetName("EN");
			NameES = _Traduction.GetName("ES");
			NameDE = _Traduction.GetName("DE");

			CatalogDescriptionFR = _Traduction.GetCatalogDescription("FR") ?? Product.CatalogDescription;
			CatalogDescriptionEN = _Traduction.GetCatalogDescription("EN");
			CatalogDescriptionES = _Traduction.GetCatalogDescription("ES");
			CatalogDescriptionDE = _Traduction.GetCatalogDescription("DE");

		}

		private void NavigateTo(int newIndex)
		{
			// Out-of-range targets are ignored; the CanExecute checks normally keep the commands
			// from asking for them.
			if(newIndex < 0 || newIndex >= _ProductList.Count) return;

			// Saving must come before Product and _Traduction change, because SaveTraductions
			// writes into the current record and product.
			SaveTraductions();

			ProductIndex = newIndex;
			Product = _ProductList[ProductIndex];
			if(string.IsNullOrEmpty(Product.ExternalRef))
			{
				Product.ExternalRef = Product.Name;
			}

			// Closes both AI panels and clears pasted responses so a response for the previous
			// product cannot be applied to the next one.
			IsAiPanelVisible = false;
			IsDescriptionAiPanelVisible = false;
			AiResponseText = null;
			DescriptionAiResponseText = null;

			// Here loading runs directly on the calling thread rather than through Task.Run.
			LoadTraductions();

			// ProductIndex changed, so both commands must recheck whether they can run.
			PreviousProductCommand.NotifyCanExecuteChanged();
			NextProductCommand.NotifyCanExecuteChanged();
		}

		private async Task SaveProductAsync()
		{
			// Captured before the await so the save sends this product even if navigation replaces
			// Product in the meantime.
			Product savedProduct = Product;
			await CallApiAsync(
				() => ProductService.SaveProductApiAsync(savedProduct),
				nameof(SaveProductAsync),
				data =>
				{
					// The server's returned product replaces the local one while it is still the one
					// shown, so later comparisons in SaveTraductions use the saved values.
					if(ReferenceEquals(Product, savedProduct)) Product = data;
				},
				(errorMessage, error) =>
				{
					// The product save only reports failures; the French fields stay as edited.
					ViewModelService.ShowPopupAsync("Erreur de sauvegarde :" + (errorMessage ?? "Erreur inconnue"), 2000, "#323232", "White");
				},
					false,
					"Sauvegarde du produit..."
			);

		}

		private void SaveTraductions()
		{
			if(_Traduction is null || _Store is null) return;

			// Write editing fields back into the store
			_Traduction.SetName("FR", NameFR);
			_Traduction.SetName("EN", NameEN);
			_Traduction.SetName("ES", NameES);
			_Traduction.SetName("DE", NameDE);

			_Traduction.SetCatalogDescription("FR", CatalogDescriptionFR);
			_Traduction.SetCatalogDescription("EN", CatalogDescriptionEN);
			_Traduction.SetCatalogDescription("ES", CatalogDescriptionES);
			_Traduction.SetCatalogDescription("DE", CatalogDescriptionDE);

			// Set when a French value differs from the product, so the product is saved only when
			// something actually changed.
			bool saveProduct = false;

			// keep product name and catalog description in sync with the FR trads
			if(Product.Name != NameFR && !string.IsNullOrWhiteSpace(NameFR))
			{
				// A blank French name never overwrites Product.Name, but the description is copied
				// even when null or empty; e.g. NameFR "  " leaves the name alone while an empty
				// CatalogDescriptionFR clears the product description.
				Product.Name = NameFR;
				saveProduct = true;
			}
			if(Product.CatalogDescription != CatalogDescriptionFR)
			{
				Product.CatalogDescription = CatalogDescriptionFR;
				saveProduct = true;
			}

			// The product save is not awaited and runs alongside the blob upload below.
			if(saveProduct) _ = SaveProductAsync();

			// Serialize and write to the API
			BlobData blobData = ProductTraductionService.ToBlobData(_Store);
			_ = Task.Run(async () =>
			{
				ApiResult<BlobData> apiResult = await BlobDataService.SaveBlobDataApiAsync(blobData);
				// The result is handled on the main thread: success puts this store into the
				// cache, failure invalidates the cache and shows an error popup.
				MainThread.BeginInvokeOnMainThread(() =>
				{
					if(apiResult.IsSuccess) ProductTraductionService.UpdateCache(_Store);
					else
					{
						ProductTraductionService.InvalidateCache();
						ViewModelService.ShowPopupAsync("ERREUR SAUVEGARDE TRADUCTIONS", 2000, "#323232", "White");
					}
				});
			});

		}

		#endregion data operation

		#region commands - AI

		[RelayCommand]
		private void ToggleAiPanel()
		{
			// Opening the panel rebuilds the prompt from the current French name and description;
			// closing it leaves the prompt text as it was.
			IsAiPanelVisible = !IsAiPanelVisible;
			if(IsAiPanelVisible)
			{
				PromptText = ProductTraductionService.GenerateTranslationPrompt(NameFR, CatalogDescriptionFR);
				AiStatusMessage = null;
			}
		}

		[RelayCommand]
		private async Task CopyPrompt()
		{
			// The prompt is regenerated before copying, so any edit made to PromptText is replaced
			// by the generated text.
			PromptText = ProductTraductionService.GenerateTranslationPrompt(NameFR, CatalogDescriptionFR);
			try
			{
				await Clipboard.Default.SetTextAsync(PromptText);
				AiStatusMessage = "PROMPT COPIÉ DANS LE PRESSE-PAPIERS";
			}
			catch
			{
				// Any exception from the clipboard is reported only as a status message.
				AiStatusMessage = "ERREUR : IMPOSSIBLE D'ACCÉDER AU PRESSE-PAPIERS";
			}
		}

		[RelayCommand]
		private void ApplyResponse()
		{
			if(string.IsNullOrWhiteSpace(AiResponseText))
			{
				AiStatusMessage = "COLLEZ LA RÉPONSE DE L'IA DANS LA ZONE CI-DESSUS";
				return;
			}

			// An empty result means nothing in the pasted text was recognised, and no field is
			// touched.
			Dictionary<string, string> fields = ProductTraductionService.ParseTranslationResponse(AiResponseText);
			if(fields.Count == 0)
			{
				AiStatusMessage = "FORMAT NON RECONNU - VÉRIFIEZ LA RÉPONSE DE L'IA";
				return;
			}

			// Only the seven keys below are read; none sets the French name. Empty values are
			// skipped and not counted, e.g. NAME_EN and DESC_EN filled with DESC_DE empty gives "2
			// TRADUCTION(S) APPLIQUÉE(S)".
			int applied = 0;
			if(fields.TryGetValue("DESC_FR", out string? descFr) && !string.IsNullOrEmpty(descFr))
			{
				CatalogDescriptionFR = descFr;
				applied++;
			}
			if(fields.TryGetValue("NAME_EN", out string? nameEn) && !string.IsNullOrEmpty(nameEn))
			{
				NameEN = nameEn;
				applied++;
			}
			if(fields.TryGetValue("NAME_ES", out string? nameEs) && !string.IsNullOrEmpty(nameEs))
			{
				NameES = nameEs;
				applied++;
			}
			if(fields.TryGetValue("NAME_DE", out string? nameDe) && !string.IsNullOrEmpty(nameDe))
			{
				NameDE = nameDe;
				applied++;
			}
			if(fields.TryGetValue("DESC_EN", out string? descEn) && !string.IsNullOrEmpty(descEn))
			{
				CatalogDescriptionEN = descEn;
				applied++;
			}
			if(fields.TryGetValue("DESC_ES", out string? descEs) && !string.IsNullOrEmpty(descEs))
			{
				CatalogDescriptionES = descEs;
				applied++;
			}
			if(fields.TryGetValue("DESC_DE", out string? descDe) && !string.IsNullOrEmpty(descDe))
			{
				CatalogDescriptionDE = descDe;
				applied++;
			}

			AiStatusMessage = $"{applied} TRADUCTION(S) APPLIQUÉE(S)";
		}

		[RelayCommand]
		private void ToggleDescriptionAiPanel()
		{
			IsDescriptionAiPanelVisible = !IsDescriptionAiPanelVisible;
			if(IsDescriptionAiPanelVisible)
			{
				// The description prompt is built from the French name alone.
				DescriptionPromptText = ProductTraductionService.GenerateDescriptionPrompt(NameFR);
				DescriptionAiStatusMessage = null;
			}
		}

		[RelayCommand]
		private async Task CopyDescriptionPrompt()
		{
			DescriptionPromptText = ProductTraductionService.GenerateDescriptionPrompt(NameFR);
			try
			{
				await Clipboard.Default.SetTextAsync(DescriptionPromptText);
				DescriptionAiStatusMessage = "PROMPT COPIÉ DANS LE PRESSE-PAPIERS";
			}
			catch
			{
				DescriptionAiStatusMessage = "ERREUR : IMPOSSIBLE D'ACCÉDER AU PRESSE-PAPIERS";
			}
		}

		[RelayCommand]
		private void ApplyDescriptionResponse()
		{
			if(string.IsNullOrWhiteSpace(DescriptionAiResponseText))
			{
				DescriptionAiStatusMessage = "COLLEZ LA RÉPONSE DE L'IA DANS LA ZONE CI-DESSUS";
				return;
			}

			string? description = ProductTraductionService.ParseDescriptionResponse(DescriptionAiResponseText);
			// A null or empty parse result means the response was not recognised, and the French
			// description is kept.
			if(string.IsNullOrEmpty(description))
			{
				DescriptionAiStatusMessage = "FORMAT NON RECONNU - VÉRIFIEZ LA RÉPONSE DE L'IA";
				return;
			}

			// Only the French description is filled; the other languages still come from the
			// translation panel or manual entry.
			CatalogDescriptionFR = description;
			DescriptionAiStatusMessage = "DESCRIPTION FR APPLIQUÉE";
		}

		#endregion commands - AI

		#region commands - navigation

		[RelayCommand]
		private async Task Quit()
		{
			// Translations are saved before the dialog closes, and the callback runs only after
			// closing completes.
			SaveTraductions();
			await ViewModelService.CloseDialogAsync();
			Callback?.Invoke(true, Product);
		}

		/// <summary>
		/// Previous is available on any item after the first.
		/// </summary>
		private bool CanNavigatePrevious() => ProductIndex > 0;

		[RelayCommand(CanExecute = nameof(CanNavigatePrevious))]
		private void PreviousProduct() => NavigateTo(ProductIndex - 1);

		/// <summary>
		/// Next is available on any item before the last; with a one-item list both checks are
		/// false.
		/// </summary>
		private bool CanNavigateNext() => ProductIndex < _ProductList.Count - 1;

		[RelayCommand(CanExecute = nameof(CanNavigateNext))]
		private void NextProduct() => NavigateTo(ProductIndex + 1);

		#endregion commands - navigation

		#region commands - text editing selection

		[RelayCommand]
		public void SelectNameFR()
		{
			// The keyboard dialog opens with the current value; only a confirmed, non-null result
			// replaces the field, so cancelling leaves it unchanged.
			ViewModelService.ShowKeyboard("NOM (FR)", null, NameFR, (dialogResult, value) =>
			{
				if(dialogResult == true && value is not null)
				{
					NameFR = value;
				}

			});
		}

		/// <summary>
		/// Same confirm-then-assign pattern as SelectNameFR; the changed field reaches the store
		/// only at the next SaveTraductions.
		/// </summary>
		[RelayCommand]
		public void SelectNameEN() => ViewModelService.ShowKeyboard("NOM (EN)", null, NameEN, (dialogResult, value) =>
{
	if(dialogResult == true && value is not null)
	{
		NameEN = value;
	}

});

		[RelayCommand]
		public void SelectNameES() => ViewModelService.ShowKeyboard("NOM (ES)", null, NameES, (dialogResult, value) =>
{
	if(dialogResult == true && value is not null)
	{
		NameES = value;
	}

});

		[RelayCommand]
		public void SelectNameDE() => ViewModelService.ShowKeyboard("NOM (DE)", null, NameDE, (dialogResult, value) =>
{
	if(dialogResult == true && value is not null)
	{
		NameDE = value;
	}

});

		[RelayCommand]
		public void SelectCatalogDescriptionFR() => ViewModelService.ShowKeyboard("DESCRIPTION (FR)", null, CatalogDescriptionFR, (dialogResult, value) =>
{
	if(dialogResult == true && value is not null)
	{
		CatalogDescriptionFR = value;
	}

});

		[RelayCommand]
		public void SelectCatalogDescriptionEN() => ViewModelService.ShowKeyboard("DESCRIPTION (EN)", null, CatalogDescriptionEN, (dialogResult, value) =>
{
	if(dialogResult == true && value is not null)
	{
		CatalogDescriptionEN = value;
	}

});

		[RelayCommand]
		public void SelectCatalogDescriptionES() => ViewModelService.ShowKeyboard("DESCRIPTION (ES)", null, CatalogDescriptionES, (dialogResult, value) =>
{
	if(dialogResult == true && value is not null)
	{
		CatalogDescriptionES = value;
	}

});

		/// <summary>
		/// As with the other selectors, the edited German description stays in the field until
		/// navigation or Quit saves it.
		/// </summary>
		[RelayCommand]
		public void SelectCatalogDescriptionDE() => ViewModelService.ShowKeyboard("DESCRIPTION (DE)", null, CatalogDescriptionDE, (dialogResult, value) =>
{
	if(dialogResult == true && value is not null)
	{
		CatalogDescriptionDE = value;
	}

});

		#endregion commands - text editing selection
	}
}
