/*
 * Drives the keyboard-layout editor: it loads every product page, groups the pages by page type,
 * and feeds the selected page into a ProductPageHolder that the view renders as a key grid. Taps
 * on keys arrive as ProductItemHolderMessage through the WeakReferenceMessenger. While auto-fill
 * is off, a tap opens a key menu, or, in move mode, moves or swaps product items between keys.
 * Changed items and new pages are saved through CallApiAsync, which offers a retry prompt on
 * failure. Loaded must run first, because the type-navigation commands do nothing while PageTypes
 * is still empty.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Converters;
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.ObjectModel;

namespace SelvoLio.ViewModels
{
    public partial class KeyboardSettingsPadViewModel : BaseBusinessPageViewModel
    {
        private readonly ProductPageService _ProductPageService;
		private readonly ProductItemService _ProductItemService;
		private readonly ProductService _ProductService;
		private readonly SystemConfigurationStateService _SystemConfigurationStateService;

        /// <summary>
        /// Receives the selected page in OnSelectProductPageChanged, and is rebuilt from scratch in
        /// ShowKeyboardSettings.
        /// </summary>
        [ObservableProperty]
		private ProductPageHolder _ProductPageHolder;

        [ObservableProperty]
        private int _KeyBoardWidth;

        [ObservableProperty]
        private int _KeyBoardHeight;

        /// <summary>
        /// Replaced in Loaded by the system configuration's options; ChangeDataTemplate flips its
        /// LayoutType, and ShowKeyboardSettings reads its ProductPageColumns.
        /// </summary>
        [ObservableProperty]
		private ProductPageOptions _Manager;

		/// <summary>
		/// Setting this to a non-null page runs OnSelectProductPageChanged; re-assigning the page
		/// that is already selected does not, because the generated setter skips equal values.
		/// </summary>
		[ObservableProperty]
		private ProductPage _SelectProductPage;

        [ObservableProperty]
		private ObservableCollection<ProductPage> _ProductPagesOfCurrentType;

		[ObservableProperty]
		private EProductPageType _CurrentPageType;

		[ObservableProperty]
		private bool _OptionsVisible;

		/// <summary>
		/// Chosen from the key menu and passed to KeyTappedMove: true allows only moves into empty
		/// keys, false also allows swaps.
		/// </summary>
		[ObservableProperty]
		private bool _OneMoveOnly;

		/// <summary>
		/// The source key for moves; it is set when a key-menu choice is confirmed and is changed
		/// again by each move.
		/// </summary>
		ProductItemHolder _selectedProductItemHolder;
		public ProductItemHolder SelectedProductItemHolder
		{
			get => _selectedProductItemHolder;
			set
			{
				if (_selectedProductItemHolder != value)
				{
					_selectedProductItemHolder = value;
					OnPropertyChanged(nameof(SelectedProductItemHolder));
				}
			}
		}

		/// <summary>
		/// While true, key taps go to KeyTappedMove instead of opening the key menu.
		/// </summary>
		[ObservableProperty]
		private bool _OptionMoveVisible;

		/// <summary>
		/// Distinct page types in the order of their first page by PageIndex; CurrentTypeIndex is
		/// the position of CurrentPageType in this list.
		/// </summary>
		private List<EProductPageType> PageTypes = new List<EProductPageType>();
		private int CurrentTypeIndex;

		/// <summary>
		/// True when the selected page has a non-empty NameAlias1; while set, every key tap is
		/// refused with a message.
		/// </summary>
		[ObservableProperty]
        private bool _IsAutoFillActive;

		/// <summary>
		/// Cache of all pages from ProductPageService; the per-type collection is filtered from it,
		/// and AddPage appends to it.
		/// </summary>
		List<ProductPage> AllProductPages = new List<ProductPage>();

		public ProductPageService ProductPageService => _ProductPageService;
		public ProductItemService ProductItemService => _ProductItemService;
		public ProductService ProductService => _ProductService;
		public SystemConfigurationStateService SystemConfigurationStateService => _SystemConfigurationStateService;

        public KeyboardSettingsPadViewModel(
			ViewModelService viewModelService,
            ProductPageService productPageService,
			SystemConfigurationStateService systemConfigurationStateService,
			ProductItemService productItemService,
			ProductService productService
        )
            : base(viewModelService)
        {
            _ProductPageService = productPageService;
			_SystemConfigurationStateService = systemConfigurationStateService;
			_ProductItemService = productItemService;
			_ProductService = productService;

			_KeyBoardWidth = 360;
			_KeyBoardHeight = 10;

			_Manager = new ProductPageOptions();

			// The same holder construction is repeated in ShowKeyboardSettings when the display
			// options change.
			_ProductPageHolder = new ProductPageHolder(
				productPageService, productItemService, productService,
				viewModelService.SalesOrderService, ViewModelService.SalesOrderDetailService,
				systemConfigurationStateService, 10, 5);

			ProductPagesOfCurrentType = new ObservableCollection<ProductPage>();

            // Stays registered until GoBackward unregisters it, so every key tap on this page goes
            // through this handler.
            WeakReferenceMessenger.Default.Register<ProductItemHolderMessage>(this, (r, m) =>
            {
                if (IsAutoFillActive)
                {
                    ViewModelService.DisplayInformationAsync("Attention : il est impossible de modifier le clavier si l’auto-remplissage est activé.");
                    return;
                }
				if (OptionMoveVisible)
					KeyTappedMove(m, OneMoveOnly);
				else
					KeyTappedMenu(m);
            });
        }

        public override void Loaded()
        {
            base.Loaded();
			// Options must be loaded before the pages so the grid uses the current configuration;
			// selecting the first page then runs OnSelectProductPageChanged.
			Manager = SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions;
			RefreshProductPages();
			SelectProductPage = ProductPagesOfCurrentType.FirstOrDefault();
        }

        partial void OnSelectProductPageChanged(ProductPage? value)
        {
            // A null selection is ignored, which lets ShowKeyboardSettings clear the selection
            // briefly without touching the holder.
            if (value == null) return;
            ProductPageHolder.ProductPage = value;
			// RefreshSelectedProductItems assigns the same page again, which the generated setter
			// ignores, so this does not recurse.
			RefreshSelectedProductItems(value);
			RefreshAutoFillActive();
        }

        [RelayCommand]
		private void NextPageType()
		{
			if (PageTypes.Count == 0) return;
			// Wraps forward, e.g. with 3 types, index 2 becomes (2+1)%3 = 0.
			CurrentTypeIndex = (CurrentTypeIndex + 1) % PageTypes.Count;
			CurrentPageType = PageTypes[CurrentTypeIndex];
			UpdateCurrentProductPageGroup();
			SelectProductPage = ProductPagesOfCurrentType.FirstOrDefault();
        }

        [RelayCommand]
        private void PreviousPageType()
		{
			if (PageTypes.Count == 0) return;
			// Adding Count keeps the value non-negative before the modulo, e.g. with 3 types,
			// index 0 becomes (0-1+3)%3 = 2.
			CurrentTypeIndex = (CurrentTypeIndex - 1 + PageTypes.Count) % PageTypes.Count;
			CurrentPageType = PageTypes[CurrentTypeIndex];
			UpdateCurrentProductPageGroup();
			SelectProductPage = ProductPagesOfCurrentType.FirstOrDefault();
        }

        [RelayCommand]
        private void ChangeKeyboardWidth()
        {
            ViewModelService.ShowNumberInputDialog(
            "Choisir la largeur", string.Empty, KeyBoardWidth.ToString(), false, false, false, (dialogResult, value) =>
            {
                // A cancelled dialog, or one with no value, leaves the width unchanged.
                if (dialogResult == true && value.HasValue)
                {
                    KeyBoardWidth = (int)value.Value;
                }
            });
        }

        private void KeyTappedMenu(ProductItemHolderMessage message)
		{
            var value = message.Value;

			// An unnamed key is titled "Touche libre", and confirmBusy is set only for named keys;
			// both are computed with null-conditionals before the null check below.
			string title = string.IsNullOrEmpty(value?.Name) ? "Touche libre" : value.Name;
			bool confirmBusy = !string.IsNullOrEmpty(value?.Name);

            if (value == null || SelectProductPage == null) return;

            ViewModelService.ShowKeyMenuDialog(
				title, string.Empty, confirmBusy, 
				value, SelectProductPage,
				(dialogResult, todo, ProductItemHolder) =>
			{
                if (dialogResult != true) return;
				// The tapped key becomes the move source, so a later move starts from it.
				SelectedProductItemHolder = value;
				switch (todo)
				{
					// Normal saves the item and then pushes the page into the holder again to
					// redraw the grid; Add only saves; the two move options turn on move mode with
					// single or repeated moves; any other choice just re-assigns the page.
					case EKeyMenu.Normal:
						SaveProductItem(value);
						if (SelectProductPage != null)
						{
							ProductPageHolder.ProductPage = SelectProductPage;
							RefreshSelectedProductItems(SelectProductPage);
						}
						break;
					case EKeyMenu.Add:
						SaveProductItem(value);
						break;
					case EKeyMenu.OneMoveOnly:
                        OneMoveOnly = true;
						OptionMoveVisible = true;
						break;
					case EKeyMenu.ManyMove:
						OneMoveOnly = false;
                        OptionMoveVisible = true;
						break;
					default:
						ProductPageHolder.ProductPage = SelectProductPage;
						break;
				}
            });
		}

		private void KeyTappedMove(ProductItemHolderMessage message, bool OneMoveOnly)
		{
			// p1 is the source picked earlier and p2 is the key just tapped; nothing happens
			// without a source or when the same key is tapped twice.
			ProductItemHolder? p1 = SelectedProductItemHolder;
			ProductItemHolder p2 = message.Value;
			if (p1 == null)
				return;
			if (p1 == p2)
				return;

			if (OneMoveOnly)
			{
				// In single-move mode only an occupied key into an empty key counts: the item
				// takes the target's Row and Column, and the emptied source stays selected, so
				// later taps in this mode do nothing.
				if (p1.ProductItem != null && p2.ProductItem == null)
				{
					var productItem = p1.ProductItem;
					productItem.Row = p2.Row;
					productItem.Column = p2.Column;
					p2.ProductItem = productItem;
					RefreshProperties(p2, false);
					p1.ProductItem = null;
					RefreshProperties(p1, true);
					p1.IsFree = true;
					p1.IsVisible = true;
					SelectedProductItemHolder = p1;
                    SaveProductItem(p2);
				}
                return;
			}

			if (p1.ProductItem != null && p2.ProductItem != null &&
				p1.ProductItem != null && p2.ProductItem != null)
			{
				// Swap of two occupied keys: only ProductId and LinkedProductPageId are exchanged,
				// so each item object keeps its own Row and Column; both items are then saved.
				var p1ProductId = p1.ProductItem.ProductId;
				var p1LinkedProductPageId = p1.ProductItem.LinkedProductPageId;
				p1.ProductItem.ProductId = p2.ProductItem.ProductId;
				p1.ProductItem.LinkedProductPageId = p2.ProductItem.LinkedProductPageId;
				RefreshProperties(p1, false);
				p2.ProductItem.ProductId = p1ProductId;
				p2.ProductItem.LinkedProductPageId = p1LinkedProductPageId;
				RefreshProperties(p2, false);
				SelectedProductItemHolder = p1;
				SaveProductItem(p1);
                SaveProductItem(p2);
				return;
			}

			// Move into an empty key in repeated-move mode: the item object itself is moved and
			// saved under the target position, and the empty source stays selected.
			if (p1.ProductItem != null && p2.ProductItem == null)
			{
				p1.ProductItem.Row = p2.Row;
				p1.ProductItem.Column = p2.Column;
				p2.ProductItem = p1.ProductItem;
				RefreshProperties(p2, false);
				p1.ProductItem = null;
				RefreshProperties(p1, true);
				p1.IsFree = true;
				p1.IsVisible = true;
				SelectedProductItemHolder = p1;
                SaveProductItem(p2);
				return;
			}

			if (p1.ProductItem == null && p2.ProductItem != null)
			{
                // With an empty source, tapping an occupied key picks it as the new source, which
                // is how the next move starts after a key has been emptied.
                SelectedProductItemHolder = p2;
			}
		}

		private void RefreshProperties(ProductItemHolder productItemHolder, bool isNull)
		{
			// isNull passes null in place of the holder's item, for use after the item has been
			// cleared; the holder's price type is kept either way.
			if (!isNull)
				productItemHolder.RefreshProperties(productItemHolder.ProductItem, productItemHolder.CurrentPriceType);
			else
				productItemHolder.RefreshProperties(null, productItemHolder.CurrentPriceType);
		}

		[RelayCommand]
		private void ShowOptions()
		{
			OptionsVisible = !OptionsVisible;
		}

		[RelayCommand]
		private void CloseOptionMove()
		{
			OptionMoveVisible = false;
        }

        [RelayCommand]
        private void SelectPageType()
        {
			// The enum value travels in Tag so the callback can switch type without parsing the
			// display name.
			var choices = PageTypes.Select(it => new ChoiceItem
			{
				Name = it.GetDisplayName(),
				Value = it.GetDisplayName(),
				Tag = it
			});
            ViewModelService.ShowChoiceDialog(
				"Choisir clavier", string.Empty,
				CurrentPageType.GetDisplayName(), choices, 2,
                (dialogResult, value) =>
				{
					if (dialogResult == true)
					{
						if(value?.Tag is EProductPageType page)
						{
							ShowPageType(page);
						}
					}
				});
			OptionsVisible = false;
		}

		[RelayCommand]
		private async Task EditProductPage(ProductPage productPage)
		{
			// The page stays disabled until the dialog callback runs.
			IsEnabled = false;
			await ViewModelService.ShowEditProductPage(productPage.Name, ProductPageService, productPage, async (dialogResult, value) =>
				{
					if (dialogResult == true && value != null)
                    {
						// The holder is re-assigned explicitly because, when productPage is
						// already selected, the next assignment does not fire the change handler.
						if (SelectProductPage != null)
							ProductPageHolder.ProductPage = SelectProductPage;
						SelectProductPage = productPage;
                        RefreshAutoFillActive();
                    }
                    else if (dialogResult == true && value == null)
					{
    					// A confirmed dialog with no value reloads every page, which also resets
    					// the view to the first page type; after a 200 ms delay the first page of
    					// that type is selected.
    					RefreshProductPages();
                        RefreshAutoFillActive();
						await Task.Delay(200);
						SelectProductPage = ProductPagesOfCurrentType.FirstOrDefault();
					}
					IsEnabled = true;
				});
        }

		[RelayCommand]
		private async Task ReorderProductPage()
		{
			IsEnabled = false;
			// The live per-type collection is passed to the dialog; the page is re-enabled
			// whatever the result.
			await ViewModelService.ShowReorderProductPage("Ordonner les pages", ProductPagesOfCurrentType, (dialogResult) =>
				{
					IsEnabled = true;
            });
        }

        [RelayCommand]
        private void ChangeDataTemplate()
        {
			if (Manager != null)
				Manager.LayoutType = Manager.LayoutType == 0 ? 1 : 0;
            OptionsVisible = false;
        }

		[RelayCommand]
		private void RefreshSelectedProductItems(ProductPage productPage)
		{
            // Used as a command and from OnSelectProductPageChanged; the change handler does the
            // actual refresh.
            SelectProductPage = productPage;
        }

		[RelayCommand]
		private async Task GoBackward()
		{
            // Unregistering before navigating stops this instance from handling further key taps.
            WeakReferenceMessenger.Default.Unregister<ProductItemHolderMessage>(this);
            await ViewModelService.GoBackwardAsync();
        }

		[RelayCommand]
		private async Task ShowKeyboardSettings()
		{
			IsEnabled = false;
            
			await ViewModelService.ShowOptionKeyboard("Paramètre d'affichage du clavier", CurrentPageType, (dialogResult) =>
				{
					if (dialogResult == true)
					{
						// The column converter is re-initialised and a new holder is built so the
						// grid picks up the new column settings.
						ProductPageGridColumnSizeConverter.Init(Manager.ProductPageColumns);
						var holder = new ProductPageHolder(ProductPageService, ProductItemService, ProductService, ViewModelService.SalesOrderService, ViewModelService.SalesOrderDetailService, SystemConfigurationStateService, 10, 5);
						ProductPageHolder = holder;

						if (SelectProductPage != null)
						{
							var productPage = SelectProductPage;
							// Clearing to null is ignored by the change handler, and restoring the
							// page then fires it, so the new holder receives the page.
							SelectProductPage = null;
							SelectProductPage = productPage;
						}

						OptionsVisible = false;
					}
					IsEnabled = true;
				});
		}

		private void UpdateCurrentProductPageGroup()
		{
			if (PageTypes.Count == 0) return;
			// The same ObservableCollection is cleared and refilled rather than replaced, so
			// bindings to it keep working.
			var filtered = AllProductPages
				.Where(p => p.PageType == CurrentPageType)
				.OrderBy(p => p.PageIndex)
				.ToList();
			ProductPagesOfCurrentType.Clear();
			foreach (var it in filtered)
				ProductPagesOfCurrentType.Add(it);
        }

		/// <summary>
		/// Shows the pages of the given type and selects the first one.
		/// </summary>
		private void ShowPageType(EProductPageType type)
		{
			CurrentPageType = type;
			// IndexOf gives -1 for a type missing from PageTypes; NextPageType would then move to
			// index (-1+1)%n = 0.
			CurrentTypeIndex = PageTypes.IndexOf(type);
			UpdateCurrentProductPageGroup();
			SelectProductPage = ProductPagesOfCurrentType.FirstOrDefault();
		}

		private void RefreshProductPages()
		{
			AllProductPages = ProductPageService.GetProductPages();
			// Distinct keeps the first occurrence after sorting, e.g. pages (A,2), (B,0), (A,1)
			// sort to B0, A1, A2 and give types [B, A].
			PageTypes = AllProductPages.OrderBy(p => p.PageIndex).Select(p => p.PageType).Distinct().ToList();
			// With no pages, the current type and the per-type collection are left as they were.
			if (PageTypes.Any())
			{
				CurrentTypeIndex = 0;
				CurrentPageType = PageTypes[CurrentTypeIndex];
				UpdateCurrentProductPageGroup();
			}
		}

        [RelayCommand]
        private async Task AddPage()
        {
            await ViewModelService.ShowKeyboard("Entrer le nom de la page", string.Empty, "PAGE", async (dialogResult, value) =>
                {
                    if (dialogResult == true && !string.IsNullOrWhiteSpace(value))
                    {
                        // A page is created only while one is already selected, so nothing is
                        // added when the current type has no pages.
                        if (SelectProductPage != null)
                        {
                            var productPage = new ProductPage()
                            {
                                Name = value,
								ProductPageId = Guid.NewGuid(),
								PageType = CurrentPageType,
								xModifiedDate = DateTime.Now
                            };
                            // The new page is added to both lists before the save, so it shows at
                            // once, and is then selected.
                            ProductPagesOfCurrentType.Add(productPage);
                            AllProductPages.Add(productPage);
                            await SaveProductPage(productPage);
                            SelectProductPage = productPage;
							OptionsVisible = false;
							IsBusy = false;
                        }
                    }
                });
        }

        public void RefreshAutoFillActive()
        {
			// Public so that callers outside this class can re-check the auto-fill lock after
			// changing a page.
			IsAutoFillActive = !string.IsNullOrEmpty(SelectProductPage?.NameAlias1);
        }

        /// <summary>
        /// async void, so callers such as KeyTappedMove continue without waiting; on success the
        /// holder takes the item returned by the API, and on failure a confirmed retry calls this
        /// method again.
        /// </summary>
        private async void SaveProductItem(ProductItemHolder productItemHolder)
        {
            if (productItemHolder.ProductItem != null)
                await CallApiAsync(
                () => ViewModelService.ProductItemService.SaveProductItemFromKeyboardsApiAsync(productItemHolder.ProductItem),
                "SaveProductItem",
                (data) =>
                {
                    productItemHolder.ProductItem = data;
                },
                (errorMessage, error) =>
                {
                    ConfirmRetryAbord(AppRes.ConfirmRetry, errorMessage, error, (result) =>
                    {
                        if (result == true)
                            SaveProductItem(productItemHolder);
                    });
                }, true, AppRes.Processing);
        }

        [RelayCommand]
        private async Task SelectChoiceProductPage()
        {
			// DistinctBy keeps the first page of each type in AllProductPages order, which can
			// differ from the PageIndex-based order of PageTypes.
			var choices = AllProductPages.DistinctBy(p => p.PageType).Select(productPage => new ChoiceItem
            {
                Name = productPage.PageType.GetDisplayName(),
                Value = productPage.PageType.GetDisplayName(),
                Tag = productPage.PageType
            });
			await ViewModelService.ShowChoiceDialog("Choisir un product page", "",
				CurrentPageType.GetDisplayName(), choices, 2, (dialogResult, choice) =>
			{
				// The Tag holds the EProductPageType set above, so the cast matches the choices
				// built here.
				if (dialogResult == true && choice != null && choice.Value != null && choice.Tag != null)
				{
					ShowPageType((EProductPageType)choice.Tag);
                }
			});
        }

        private async Task SaveProductPage(ProductPage productPage)
        {
            // The returned data is ignored; a confirmed retry awaits a new call to this method.
            await CallApiAsync(
                () => ViewModelService.ProductPageService.SaveProductPageApiAsync(productPage),
                "SaveProductPage",
                (data) =>
                {
                },
                (errorMessage, error) =>
                {
                    ConfirmRetryAbord(AppRes.ConfirmRetry, errorMessage, error, async (result) =>
                    {
                        if (result == true)
                            await SaveProductPage(productPage);
                    });
                }, true, AppRes.Processing);
        }

        /// <summary>
        /// Reloads the configuration object through the data store, ignores the result, and repeats
        /// after a confirmed retry prompt, like the save methods.
        /// </summary>
        private async void ReloadConfigObject()
        {
            await CallApiAsync(
                () => ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync(),
                "ReloadConfigObject",
                (data) =>
                {
                },
                (errorMessage, error) =>
                {
                    ConfirmRetryAbord(AppRes.ConfirmRetry, errorMessage, error, (result) =>
                    {
                        if (result == true)
                            ReloadConfigObject();
                    });
                }, true, AppRes.Processing);
        }
    }
}
