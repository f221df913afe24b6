/*
 * Drives a keyboard-layout editor for product pages. It loads every page from ProductPageService,
 * groups them by page type, and lets the user cycle through or pick a type and select a page. Key
 * taps arrive as ProductItemHolderMessage through the messenger. Each tap either opens a key menu
 * or moves or swaps products between the remembered holder and the tapped one, depending on
 * OptionMoveVisible. Assigning SelectProductPage runs OnSelectProductPageChanged, which binds the
 * page into ProductPageHolder and recomputes the auto-fill flag that blocks every key edit. Saves
 * go through CallApiAsync with a retry prompt, and GoBackward removes the message registration.
 */
using Brimera.Infrastructure;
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
using Microsoft.Maui.Controls;
using System.Collections.ObjectModel;


namespace SelvoLio.ViewModels;

public partial class KeyboardSettingsViewModel : BaseBusinessPageViewModel
{
    private readonly ProductPageService _ProductPageService;
    private readonly ProductItemService _ProductItemService;
    private readonly ProductService _ProductService;
    private readonly SystemConfigurationStateService _SystemConfigurationStateService;

    #region properties
    public ProductPageService ProductPageService { get => _ProductPageService; }

    public ProductItemService ProductItemService { get => _ProductItemService; }

    public ProductService ProductService { get => _ProductService; }
    public SystemConfigurationStateService SystemConfigurationStateService { get => _SystemConfigurationStateService; }

    /// <summary>
    /// Grid holder that shows the selected page; ShowKeyboardSettings replaces it with a new
    /// instance after display options change, so other code must read it through the property.
    /// </summary>
    [ObservableProperty] private ProductPageHolder _ProductPageHolder;
    /// <summary>
    /// Starts at 360 and is changed only through the number dialog in ChangeKeyboardWidth.
    /// </summary>
    [ObservableProperty] private int _KeyBoardWidth;
    [ObservableProperty] private int _KeyBoardHeight;
    [ObservableProperty] private ProductPageOptions _Manager;
    [ObservableProperty] private ProductPage _selectProductPage;
    //--liste des types des pages
    private List<EProductPageType> PageTypes = new ();
    //liste des pages récupéré du serveur
    private List<ProductPage> AllProductPages = new ();
    /// <summary>
    /// Holds only the pages of CurrentPageType, sorted by PageIndex; it is cleared and refilled in
    /// place so bound views keep the same collection instance.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<ProductPage> _productPagesOfCurrentType;
    /// <summary>
    /// Must stay in step with CurrentTypeIndex: every path that sets one also sets the other to the
    /// matching entry of PageTypes.
    /// </summary>
    [ObservableProperty]
    private EProductPageType _currentPageType;
    [ObservableProperty]
    private bool _optionsVisible;
    /// <summary>
    /// When true, move mode only fills an empty key and never swaps; when false, taps can chain
    /// moves and swap occupied keys.
    /// </summary>
    [ObservableProperty]
    private bool _oneMoveOnly;
    /// <summary>
    /// Source key for move mode; set from the key menu and updated after each move.
    /// </summary>
    private ProductItemHolder? _selectedProductItemHolder;
    /// <summary>
    /// Switches how a tapped key is handled: false opens the key menu, true treats the tap as the
    /// target of a move.
    /// </summary>
    [ObservableProperty]
    private bool _optionMoveVisible;
    /// <summary>
    /// Position of CurrentPageType in PageTypes; RefreshProductPages resets it to 0.
    /// </summary>
    private int CurrentTypeIndex;
    /// <summary>
    /// True when the selected page has a non-empty NameAlias1; while set, every key tap is rejected
    /// with a warning.
    /// </summary>
    [ObservableProperty]
    private bool _IsAutoFillActive;


    #endregion
    public KeyboardSettingsViewModel(ViewModelService viewModelService
        , ProductPageService productPageService,
        SystemConfigurationStateService systemConfigurationStateService,
        ProductItemService productItemService, ProductService productService) : base(viewModelService)
    {
        _ProductPageService = productPageService;
        _SystemConfigurationStateService = systemConfigurationStateService;
        _ProductItemService = productItemService;
        _ProductService = productService;
        _KeyBoardWidth = 360;
        _KeyBoardHeight = 10;
        _Manager = new ProductPageOptions();
        // The holder is created with the same services it receives again in ShowKeyboardSettings,
        // so both instances are wired alike.
        _ProductPageHolder = new ProductPageHolder(
            productPageService,
            productItemService,
            productService,
            viewModelService.SalesOrderService,
            ViewModelService.SalesOrderDetailService,
            systemConfigurationStateService,
            10,
            5);
        // Created before the handler is registered so that Loaded and the handlers always have a
        // collection to fill.
        ProductPagesOfCurrentType = new ObservableCollection<ProductPage>();
        //Listening ProductItemHolderMessage 
        WeakReferenceMessenger.Default.Register<ProductItemHolderMessage>(this, (r, m) =>
        {
            // The auto-fill check runs before any routing, so neither the menu nor move mode can
            // change a page that is being filled automatically.
            if (IsAutoFillActive)
            {
                ViewModelService.DisplayInformationAsync(
                    "Attention : il est impossible de modifier le clavier si l’auto-remplissage est activé.");
                return;
            }

            if (OptionMoveVisible == false)
            {
                KeyTappedMenu(m);
            }
            else
            {
                KeyTappedMove(m, OneMoveOnly);
            }
        });
    }

    /// <summary>
    /// Written by hand instead of with ObservableProperty; it raises a change only when the
    /// reference differs, so re-selecting the same holder notifies nothing.
    /// </summary>
    public ProductItemHolder? SelectedProductItemHolder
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
    /// Reads the page options from system configuration, reloads all pages, then selects the first
    /// page of the first type, which binds it to the holder through OnSelectProductPageChanged.
    /// </summary>
    public override void Loaded()
    {
        base.Loaded();

        // 6️⃣ ProductPage
        Manager = SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions;

        RefreshProductPages();
        // With no pages at all this yields null, and OnSelectProductPageChanged returns early, so
        // the holder keeps whatever page it had.
        SelectProductPage = ProductPagesOfCurrentType.FirstOrDefault();
    }

    [RelayCommand]
    private void NextPageType()
    {
        if (PageTypes.Count == 0)
        {
            return;
        }

        // Wraps forward: with 3 types at index 2, (2 + 1) % 3 gives 0.
        CurrentTypeIndex = (CurrentTypeIndex + 1) % PageTypes.Count;
        CurrentPageType = PageTypes[CurrentTypeIndex];
        UpdateCurrentProductPageGroup();
        SelectProductPage = ProductPagesOfCurrentType.FirstOrDefault();
    }

    [RelayCommand]
    private void PreviousPageType()
    {
        // The empty check also prevents a modulo by zero below; adding Count before the modulo
        // keeps the index non-negative: index 0 with 3 types gives (0 - 1 + 3) % 3 = 2.
        if (PageTypes.Count == 0)
        {
            return;
        }

        //Calcul de l'index précédent
        CurrentTypeIndex = (CurrentTypeIndex - 1 + PageTypes.Count) % PageTypes.Count;
        CurrentPageType = PageTypes[CurrentTypeIndex];
        UpdateCurrentProductPageGroup();
        SelectProductPage = ProductPagesOfCurrentType.FirstOrDefault();
    }

    

    [RelayCommand]
    private void ChangeKeyboardWidth()
    {
        // The callback applies the value only when the dialog was confirmed and returned a number;
        // it is cast to int before it is stored.
        ViewModelService.ShowNumberInputDialog("Choisir la largeur", string.Empty, this.KeyBoardWidth.ToString(), false, false, false, (dialogResult, value) =>
        {
            if (dialogResult == true && value != null)
            {
                KeyBoardWidth = (int)value;
            }
        });

    }

    private void KeyTappedMenu(ProductItemHolderMessage m)
    {
        var ProductItemHolder = m.Value;
        // A key with no name gets a default title, and IsNameExist tells the menu whether the key
        // already holds something.
        var title = !string.IsNullOrEmpty(ProductItemHolder?.Name) ? ProductItemHolder.Name : "Touche libre";
        var IsNameExist = !string.IsNullOrEmpty(ProductItemHolder?.Name);
        // A tap is ignored unless both a key and a selected page exist, because the menu needs the
        // page as context.
        if (ProductItemHolder != null && SelectProductPage != null)
        {
            ViewModelService.ShowKeyMenuDialog(title, string.Empty, IsNameExist, ProductItemHolder, SelectProductPage, (dialogResult, value, tappedHolder) =>
            {
                if (dialogResult != true)
                {
                    return;
                }

                // The captured holder, not tappedHolder from the callback, becomes the selection,
                // and this is the source that move mode will use.
                SelectedProductItemHolder = ProductItemHolder;
                switch (value)
                {
                    // Normal saves the key, then rebinds the selected page to the holder so the
                    // grid shows it again.
                    case EKeyMenu.Normal:
                        SaveProductItem(ProductItemHolder);
                        if (SelectProductPage != null)
                        {
                            ProductPageHolder.ProductPage = SelectProductPage;
                            RefreshSelectedProductItems(SelectProductPage);
                        }

                        break;
                    case EKeyMenu.Add:
                        SaveProductItem(ProductItemHolder);
                        break;
                    // Both move options only enter move mode; the next tapped key goes to
                    // KeyTappedMove with the holder remembered above as the source.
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
    }

    /// <summary>
    /// A is the source holder and b the tapped target; the OneMoveOnly parameter shadows the
    /// property of the same name.
    /// </summary>
    private void KeyTappedMove(ProductItemHolderMessage message, bool OneMoveOnly)
    {
        var A = SelectedProductItemHolder;
        var b = message.Value;
        // Nothing happens when no source is remembered or the source is tapped again.
        if (A == null) return;
        if (A == b) return;
        // A single move only fills an empty target. The item takes b's Row and Column, and A is
        // cleared and shown as a free key. A stays selected while now empty, so further taps in
        // this mode change nothing until the menu is used again.
        if (OneMoveOnly)
        {
            var A_productItem = A.ProductItem;
            var B_productItem = b.ProductItem;
            if (A_productItem != null && B_productItem == null)
            {
                A_productItem.Row = b.Row;
                A_productItem.Column = b.Column;
                b.ProductItem = A_productItem;
                RefreshProperties(b, isNull: false);
                A.ProductItem = null;
                RefreshProperties(A, isNull: true);
                A.IsFree = true;
                A.IsVisible = true;
                SelectedProductItemHolder = A;
                SaveProductItem(b);
            }
        }
        else
        {
            var A_productItem = A.ProductItem;
            var B_productItem = b.ProductItem;
            // A swap exchanges only ProductId and LinkedProductPageId, so each item keeps its own
            // Row and Column. Example: A holds product X at (0,0) and b holds Y at (1,2);
            // afterwards A's item is Y at (0,0) and b's is X at (1,2), and both are saved.
            if (A_productItem != null && B_productItem != null && A.ProductItem != null && b.ProductItem != null)
            {
                var idA = A_productItem.ProductId;
                var ppA = A_productItem.LinkedProductPageId;
                A.ProductItem.ProductId = B_productItem.ProductId;
                A.ProductItem.LinkedProductPageId = B_productItem.LinkedProductPageId;
                RefreshProperties(A, isNull: false);
                b.ProductItem.ProductId = idA;
                b.ProductItem.LinkedProductPageId = ppA;
                RefreshProperties(b, isNull: false);
                SelectedProductItemHolder = A;
                SaveProductItem(A);
                SaveProductItem(b);
            }
            else if (A_productItem != null && B_productItem == null)
            {
                // Same move into an empty key as the single-move branch, but move mode stays
                // usable because the next tap on an occupied key can make that key the new source.
                A_productItem.Row = b.Row;
                A_productItem.Column = b.Column;
                b.ProductItem = A_productItem;
                RefreshProperties(b, isNull: false);
                A.ProductItem = null;
                RefreshProperties(A, isNull: true);
                A.IsFree = true;
                A.IsVisible = true;
                SelectedProductItemHolder = A;
                SaveProductItem(b);
            }
            else if (A_productItem == null && B_productItem != null)
            {
                // An empty source tapped on an occupied key makes that key the source, which is
                // how chained moves pick their next item.
                SelectedProductItemHolder = b;
            }
        }
    }

    /// <summary>
    /// Rebuilds the holder's displayed state from its item, or as an empty key when isNull is true,
    /// while keeping its current price type.
    /// </summary>
    private void RefreshProperties(ProductItemHolder productItemHolder, bool isNull)
    {
        if (isNull == false)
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
        // Each choice carries its enum value in Tag, and the callback reads the type back from Tag
        // rather than from the display text.
        var choicesOptionsGroup = PageTypes.Select<EProductPageType, ChoiceItem>(it => new ChoiceItem
        {
            Name = it.GetDisplayName(),
            Value = it.GetDisplayName(),
            Tag = it
        });
        this.ViewModelService.ShowChoiceDialog(
         "Choisir clavier", string.Empty,
         initialValue: CurrentPageType.GetDisplayName(),
         choices: choicesOptionsGroup,
         columnCount: 2,
         callback: (DialogResult, value) =>
         {
             if (DialogResult == true)
             {
                 if (value?.Tag is EProductPageType type)
                 {
                     ShowPageType(type);
                 }
             }
         });
        // The options panel closes right away without waiting for the dialog result.
        OptionsVisible = false;
    }

    [RelayCommand]
    private async Task EditProductPage(ProductPage productPage)
    {
        // Input stays disabled while the edit dialog is open and is re-enabled at the end of its
        // callback, whatever the outcome.
        IsEnabled = false;
        await ViewModelService.ShowEditProductPage(productPage.Name, ProductPageService, productPage, async (dialogResult, value) =>
        {
            // A returned page means it was edited, so it becomes the selection. A confirmed null
            // result reloads every page from the service, which resets the view to the first type,
            // and then selects that type's first page.
            if (dialogResult == true && value != null)
            {
                if (SelectProductPage != null)
                {
                    ProductPageHolder.ProductPage = SelectProductPage;
                }

                SelectProductPage = productPage;
                RefreshAutoFillActive();
            }
            else if (dialogResult == true && value == null)
            {
                RefreshProductPages();
                RefreshAutoFillActive();
                await Task.Delay(200);
                SelectProductPage = ProductPagesOfCurrentType?.FirstOrDefault();
            }
            IsEnabled = true;
        });
    }

    [RelayCommand]
    private async Task ReorderProductPage()
    {
        IsEnabled = false;
        // The dialog receives the live collection, so any reordering it makes shows directly in
        // the bound page list.
        await ViewModelService.ShowReorderProductPage("Ordonner les pages", ProductPagesOfCurrentType, (dialogResult) =>
        {
            IsEnabled = true;
        });
    }

    [RelayCommand]
    private void ChangeDataTemplate()
    {
        if (Manager != null)
        {
            // Toggles between the two layouts: 0 becomes 1, and any other value, including 2,
            // becomes 0.
            Manager.LayoutType = Manager.LayoutType == 0 ? 1 : 0;
        }

        OptionsVisible = false;
    }

    [RelayCommand]
    private void RefreshSelectedProductItems(ProductPage productPage)
    {
        SelectProductPage = productPage;
    }

    /// <summary>
    /// The message handler is unregistered before navigating so that key taps stop reaching this
    /// view model once the page is left.
    /// </summary>
    [RelayCommand]
    private async Task GoBackward()
    {
        // close the WeakReferenceMessenger to avoid unexpected behavior for this page
        WeakReferenceMessenger.Default.Unregister<ProductItemHolderMessage>(this);
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    private async Task ShowKeyboardSettings()
    {
        IsEnabled = false;
        await ViewModelService.ShowOptionKeyboard("Paramètre d'affichage du clavier", this.CurrentPageType, async (dialogResult) =>
        {
            if (dialogResult == true)
            {
                // The column-size converter is re-initialised with the current column count before
                // the new holder is built, so the rebuilt grid uses the updated options.
                ProductPageGridColumnSizeConverter.Init(Manager.ProductPageColumns);
                var productPageHolder = new ProductPageHolder(ProductPageService,
                   ProductItemService,
                   ProductService,
                   ViewModelService.SalesOrderService,
                   ViewModelService.SalesOrderDetailService,
                   SystemConfigurationStateService,
                   10,
                   5);
                ProductPageHolder = productPageHolder;
                //Force Update
                if (this.SelectProductPage != null)
                {
                    // Assigning the same instance raises no change, so the selection is cleared
                    // (which the change handler ignores) and then restored, which binds the page
                    // into the new holder.
                    ProductPage holderProductPage = this.SelectProductPage;
                    this.SelectProductPage = null;
                    this.SelectProductPage = holderProductPage;
                }

                OptionsVisible = false;
            }
            IsEnabled = true;
        });
    }

    /// <summary>
    /// Without page types there is no current type to filter by, so the displayed list is left as
    /// it is.
    /// </summary>
    private void UpdateCurrentProductPageGroup()
    {
        if (PageTypes.Count == 0)
        {
            return;
        }

        var Pages = AllProductPages
                .Where(p => p.PageType == CurrentPageType)
                .OrderBy(p => p.PageIndex)
                .ToList();
        ProductPagesOfCurrentType.Clear();
        foreach (var page in Pages)
        {
            ProductPagesOfCurrentType.Add(page);
        }
    }

    /// <summary>
    /// Shows the pages of the given type and selects the first one. The type index is re-synced
    /// so Next and Previous continue from this type.
    /// </summary>
    private void ShowPageType(EProductPageType type)
    {
        CurrentPageType = type;
        // The type index is looked up again so that Next and Previous continue from the chosen
        // type.
        CurrentTypeIndex = PageTypes.IndexOf(type);
        UpdateCurrentProductPageGroup();
        SelectProductPage = ProductPagesOfCurrentType.FirstOrDefault();
    }

    private void RefreshProductPages()
    {
        // 1️⃣ Charger toutes les pages
        AllProductPages = ProductPageService.GetProductPages(null);

        // Types are ordered by the first page in PageIndex order where they appear. Example: pages
        // (B idx 0, A idx 1, B idx 2) give [B, A].
        PageTypes = AllProductPages.OrderBy(p => p.PageIndex).Select(p => p.PageType).Distinct().ToList();

        // 4️⃣ Initialiser le type courant
        CurrentTypeIndex = 0;
        // With no pages, CurrentPageType keeps its previous value while the index is still reset.
        if (PageTypes.Count > 0) CurrentPageType = PageTypes[CurrentTypeIndex];

        UpdateCurrentProductPageGroup();
    }

    [RelayCommand]
    private async Task AddPage()
    {
        // Opens text entry prefilled with a default page name; the final argument is passed
        // through unchanged.
        await ViewModelService.ShowKeyboard("Entrer le nom de la page", string.Empty, "PAGE", async (dialogResult, value) =>
        {
            // A page is created only for a non-blank name and only while some page is selected.
            if (dialogResult == true 
            && string.IsNullOrWhiteSpace(value)==false 
            && this.SelectProductPage != null)
            {
                // The new page gets a fresh id and the current type, and PageIndex is not set. It
                // is added to both lists before the save so it appears at once, and it is selected
                // only after the awaited save.
                var productPage = new ProductPage
                {
                    Name = value,
                    ProductPageId = Guid.NewGuid(),
                    PageType = this.CurrentPageType,
                    xModifiedDate = DateTime.Now,
                };
                ProductPagesOfCurrentType.Add(productPage);
                AllProductPages.Add(productPage);
                await SaveProductPage(productPage);
                SelectProductPage = productPage;
                OptionsVisible = false;
                IsBusy = false;
            }
        }, false);
    }

    [RelayCommand]
    private void ChangeKeyboard()
    {
        // The callback routes on Value, not Tag: "1" opens the pad view, and any other value opens
        // the standard view.
        ChoiceItem[] choices =
        [
          new ChoiceItem() { Value = "1",Name="Clavier PAD",Tag=1 },
          new ChoiceItem() { Value = "2",Name="Clavier BORNE", Tag=2 }
        ];
        this.ViewModelService.ShowChoiceDialog("Choisir un autres clavier", string.Empty, string.Empty, choices,
            columnCount: 2,
            callback: async (dialogResult, choice) =>
         {
             if (dialogResult == true && choice != null && choice.Value != null)
             {
                 if (choice.Value == "1")
                 {
                     await ViewModelService.GotoAsync("KeyboardSettingsPadView", true);
                 }
                 else
                 {
                     await ViewModelService.GotoAsync("KeyboardSettingsView", true);
                 }
             }
         });
    }

    public void RefreshAutoFillActive()
    {
        // Any non-empty NameAlias1 on the selected page counts as auto-fill; no selection clears
        // the flag.
        IsAutoFillActive = !string.IsNullOrEmpty(SelectProductPage?.NameAlias1);
    }

    /// <summary>
    /// Runs on every new selection. A null value is ignored, so the holder keeps showing the last
    /// page.
    /// </summary>
    partial void OnSelectProductPageChanged(ProductPage? value)
    {
        if (value == null) { return; }
        ProductPageHolder.ProductPage = value;
        RefreshSelectedProductItems(value);
        RefreshAutoFillActive();
    }
    #region API
    /// <summary>
    /// Declared async void, so callers do not wait for the save. On success the holder's item is
    /// replaced by the returned data, and a confirmed retry calls the method again. A holder with
    /// no item sends nothing.
    /// </summary>
    private async void SaveProductItem(ProductItemHolder productItemHolder)
    {
        if (productItemHolder.ProductItem != null)
        {
            await this.CallApiAsync(
              apiCall: () => ViewModelService.ProductItemService.SaveProductItemFromKeyboardsApiAsync(productItemHolder.ProductItem),
              callMethodName: nameof(SaveProductItem),
              onSuccess: data => productItemHolder.ProductItem = data,
              onFailure: (errorMessage, error) => ConfirmRetryAbord(
                  AppRes.ConfirmRetry,
                  errorMessage,
                  error,
                  result =>
                  {
                      if (result == true) SaveProductItem(productItemHolder); else if (result == false) { }
                  }),
              isBusy: true,
              busyMessage: AppRes.Processing
          );
        }
    }

    /// <summary>
    /// Awaitable save for a page; the returned data is not used, and a confirmed retry awaits a
    /// fresh attempt.
    /// </summary>
    private async Task SaveProductPage(ProductPage productPage)
    {
        await this.CallApiAsync(
          apiCall: () => ViewModelService.ProductPageService.SaveProductPageApiAsync(productPage),
          callMethodName: nameof(SaveProductPage),
          onSuccess: data => { },
          onFailure: (errorMessage, error) => ConfirmRetryAbord(
              AppRes.ConfirmRetry,
              errorMessage,
              error,
              async result =>
              {
                  if (result == true) await SaveProductPage(productPage); else if (result == false) { }
              }),
          isBusy: true,
          busyMessage: AppRes.Processing
      );

    }

    /// <summary>
    /// Reloads the configuration object through the config store, with the same confirm-and-retry
    /// pattern as the saves.
    /// </summary>
    private async void ReloadConfigObject()
    {
        await this.CallApiAsync(
          apiCall: () => ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync(),
          callMethodName: nameof(ReloadConfigObject),
          onSuccess: data => { },
          onFailure: (errorMessage, error) => ConfirmRetryAbord(
              AppRes.ConfirmRetry,
              errorMessage,
              error,
              result =>
              {
                  if (result == true) ReloadConfigObject(); else if (result == false) { }
              }),
          isBusy: true,
          busyMessage: AppRes.Processing
      );

    }
    #endregion API

    [RelayCommand]
    private async Task SelectChoiceProductPage()
    {
        // Keeps the first page of each type in the order the service returned them, so the choices
        // follow that order rather than the PageIndex order used by Next and Previous.
        var productPages = AllProductPages.DistinctBy(p => p.PageType);
        var productTypes = productPages.Select(productPage => new ChoiceItem { Name = productPage.PageType.GetDisplayName(), Value = productPage.PageType.GetDisplayName(), Tag = productPage.PageType }); ;
        await ViewModelService.ShowChoiceDialog("Choisir un product page", "", CurrentPageType.GetDisplayName(), productTypes, 2, (dialogResult, choice) =>
        {
            if (dialogResult == true && choice != null && choice.Value != null && choice.Tag != null)
            {
                // Tag holds the enum value and is cast back to it; the Tag check in the condition
                // prevents unboxing null.
                ShowPageType((EProductPageType)choice.Tag);
            }
        });
    }
}
