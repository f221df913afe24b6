/*
 * Lets an administrator edit the key layout of one product page. The page arrives as a navigation
 * query parameter and is mirrored into a ProductPageHolder. Key taps reach the view model as
 * messenger messages. A tap either opens a key menu or, once a move option has been chosen from
 * that menu, moves or swaps items between the selected key and the tapped one. Each changed item
 * is saved through the API, with a retry prompt on failure.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using SelvoLio.Views.Dialogs;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

[QueryProperty(nameof(ProductPage), nameof(ProductPage))]
public partial class ProductModifierPageAdminViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// Services injected in the constructor and exposed read-only so the view and the
    /// ProductPageHolder use the same instances.
    /// </summary>
    public ProductPageService ProductPageService => _ProductPageService;
    private readonly ProductPageService _ProductPageService;

    public ProductItemService ProductItemService => _ProductItemService;
    private readonly ProductItemService _ProductItemService;

    public ProductService ProductService => _ProductService;
    private readonly ProductService _ProductService;

    public SystemConfigurationStateService SystemConfigurationStateService => _SystemConfigurationStateService;
    private readonly SystemConfigurationStateService _SystemConfigurationStateService;

    /// <summary>
    /// Filled from the navigation query parameter of the same name, per the QueryProperty attribute
    /// on the class; OnProductPageChanged forwards each non-null value to ProductPageHolder.
    /// </summary>
    [ObservableProperty]
    private ProductPage _ProductPage = new();

    [ObservableProperty]
    ProductPageHolder _ProductPageHolder;

    /// <summary>
    /// Replaced in Loaded with the product page options read from the system configuration state;
    /// the instance created in the constructor is only a placeholder until then.
    /// </summary>
    [ObservableProperty]
    private ProductPageOptions _Manager;

    [ObservableProperty]
    private ObservableCollection<ProductPage> _ProductPagesOfCurrentType;

    [ObservableProperty]
    private bool _IsAutoFillActive;
    /// <summary>
    /// Set by the key menu: true allows only moves onto empty keys, false also allows swaps and
    /// picking a new source key.
    /// </summary>
    [ObservableProperty]
    private bool _OneMoveOnly = false;

    ProductItemHolder _selectedProductItemHolder;

    /// <summary>
    /// The source key for moves, set when a key menu choice is confirmed and updated by
    /// KeyTappedMove after each move so further taps continue from it.
    /// </summary>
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
    /// While true, tapped keys go to KeyTappedMove instead of the key menu; CloseOptionMove turns
    /// it off.
    /// </summary>
    [ObservableProperty]
    private bool _OptionMoveVisible = false;

    public ProductModifierPageAdminViewModel(ViewModelService viewModelService, ProductPageService productPageService, SystemConfigurationStateService systemConfigurationStateService, ProductItemService productItemService, ProductService productService) : base(viewModelService)
    {
        _ProductPageService = productPageService;
        _SystemConfigurationStateService = systemConfigurationStateService;
        _ProductItemService = productItemService;
        _ProductService = productService;
        _Manager = new();
        // The holder is built from the same services as this view model, plus the sales order
        // services taken from ViewModelService.
        _ProductPageHolder = new(_ProductPageService, _ProductItemService, _ProductService, viewModelService.SalesOrderService, ViewModelService.SalesOrderDetailService, _SystemConfigurationStateService);
        ProductPagesOfCurrentType = new()!;

        // Every ProductItemHolderMessage is handled only while IsAutoFillActive is true; it opens
        // the menu, or performs a move when the move option is visible. Otherwise the user sees an
        // information message.
        WeakReferenceMessenger.Default.Register<ProductItemHolderMessage>(this, (r, m) =>
        {
            if (IsAutoFillActive)
            {
                if (!OptionMoveVisible)
                    KeyTappedMenu(m);
                else
                    KeyTappedMove(m, OneMoveOnly);
            }
            else
                ViewModelService.DisplayInformationAsync("Attention : il est impossible de modifier le clavier si l’auto-remplissage est activé.");
        });
    }

    /// <inheritdoc/>
    public override void Loaded()
    {
        base.Loaded();
        // The options are read on each Loaded, so a change in the system configuration appears the
        // next time the page loads.
        ProductPageConfigurationStateManager productPageConfigurationStateManager = SystemConfigurationStateService.GetProductPageSystemConfiguration();
        Manager = productPageConfigurationStateManager.ProductPageOptions;
    }

    public void RefreshAutoFillActive()
    {
        // True when the page has no NameAlias1, or when there is no page at all, because the
        // null-conditional yields null.
        IsAutoFillActive = string.IsNullOrEmpty(ProductPage?.NameAlias1);
    }

    /// <summary>
    /// Methode a executer lorsqu'une touche est appuyer
    /// </summary>
    private void KeyTappedMenu(ProductItemHolderMessage m)
    {
        ProductItemHolder productItemHolder = m.Value;
        // A key with no holder or an empty name is shown in the menu with a fallback label, and
        // exist tells the dialog whether the key already holds something.
        string name = !string.IsNullOrEmpty(productItemHolder?.Name) ? productItemHolder.Name : "Touche libre";
        var exist = productItemHolder != null && !string.IsNullOrEmpty(productItemHolder.Name);

        if (productItemHolder != null && ProductPage != null)
        {
            ViewModelService.ShowKeyMenuDialog(name, string.Empty, exist, productItemHolder, ProductPage, (dialogResult, value, ProductItemHolder) =>
            {
                if (dialogResult == true)
                {
                    {
                        // Recording the tapped key here is what gives KeyTappedMove its source key
                        // when a move option is chosen.
                        SelectedProductItemHolder = productItemHolder;
                        switch (value)
                        {

                            case EKeyMenu.Normal:

                                // The item is saved before the page is pushed back into the holder
                                // and reassigned to ProductPage.
                                SaveProductItem(productItemHolder);

                                //On recrée l'objet pour le rafraichier dans l'UI 
                                if (ProductPage != null)
                                {
                                    ProductPageHolder.ProductPage = ProductPage;
                                    RefreshSelectedProductItems(ProductPage);
                                }

                                break;

                            case EKeyMenu.Add:
                                SaveProductItem(productItemHolder);
                                break;

                            // These cases change no data; they only switch the tap handler into
                            // move mode, with or without swaps.
                            case EKeyMenu.OneMoveOnly:
                                OneMoveOnly = true;
                                OptionMoveVisible = true;
                                break;

                            case EKeyMenu.ManyMove:
                                OneMoveOnly = false;
                                OptionMoveVisible = true;
                                break;

                            default:
                                ProductPageHolder.ProductPage = ProductPage;
                                break;
                        }
                    }
                }
            });
        }
    }

    private void KeyTappedMove(ProductItemHolderMessage message, bool OneMoveOnly)
    {
        // previous is the key chosen earlier and current is the key just tapped. Nothing happens
        // with no source key or when the same key is tapped twice.
        var previous = SelectedProductItemHolder;
        var current = message.Value;

        if (previous == null)
            return;

        if (previous == current)
            return;

        if (OneMoveOnly)
        {
            ProductItem? previousProductItem = previous.ProductItem;
            var currentProductItem = current.ProductItem;

            // In single-move mode only a move onto an empty key is done; taps on occupied keys are
            // ignored.
            if (previousProductItem is not null && currentProductItem is null)
            {
                // DEPLACER ITEM VERS CHAMP VIDE
                previousProductItem.Row = current.Row;
                previousProductItem.Column = current.Column;
                current.ProductItem = previousProductItem;
                RefreshProperties(current, false);   

                previous.ProductItem = null;
                RefreshProperties(previous, true);   
                previous.IsFree = true;
                previous.IsVisible = true;

                // The source key, now empty, stays selected, so in this mode later taps find no
                // item and do nothing until the menu is used again.
                SelectedProductItemHolder = previous;

                // The moved item now belongs to the current holder, so that holder is saved.
                SaveProductItem(current);
            }
        }
        else
        {
            ProductItem? previousProductItem = previous.ProductItem;
            var currentProductItem = current.ProductItem;

            // Only ProductId and LinkedProductPageId are exchanged, so each item record keeps its
            // own Row and Column. For example, A at (0,0) and B at (1,2) become records at (0,0)
            // pointing to B and at (1,2) pointing to A. Both records are then saved.
            if (previousProductItem is not null && currentProductItem is not null && previous.ProductItem != null && current.ProductItem != null)
            {
                // ÉCHANGE
                var previousProductId = previousProductItem.ProductId;
                var previousLinkedProductPageId = previousProductItem.LinkedProductPageId;

                previous.ProductItem.ProductId = currentProductItem.ProductId;
                previous.ProductItem.LinkedProductPageId = currentProductItem.LinkedProductPageId;
                RefreshProperties(previous, false);

                current.ProductItem.ProductId = previousProductId;
                current.ProductItem.LinkedProductPageId = previousLinkedProductPageId;
                RefreshProperties(current, false);  


                SelectedProductItemHolder = previous;
                SaveProductItem(previous);
                SaveProductItem(current);
            }
            else if (previousProductItem is not null && currentProductItem is null)
            {
                // DEPLACER ITEM VERS CHAMP VIDE

                previousProductItem.Row = current.Row;
                previousProductItem.Column = current.Column;
                current.ProductItem = previousProductItem;
                RefreshProperties(current, false);

                previous.ProductItem = null;
                RefreshProperties(previous, true);

                previous.IsFree = true;
                previous.IsVisible = true;

                SelectedProductItemHolder = previous;

                // The moved item now belongs to the current holder, so that holder is saved.
                SaveProductItem(current);
            }
            else if (previousProductItem is null && currentProductItem is not null)
            {
                // DEPLACER ITEM VERS CHAMP NON VIDE
                SelectedProductItemHolder = current;
            }
        }
    }
    /// <summary>
    /// isNull chooses whether the holder redraws from its current item or from no item; 0 is passed
    /// through unchanged to the holder's own RefreshProperties.
    /// </summary>
    private void RefreshProperties(ProductItemHolder productItemHolder, bool isNull)
    {
        if (!isNull)
        {
            productItemHolder.RefreshProperties(productItemHolder.ProductItem, 0);
        }
        else
        {
            productItemHolder.RefreshProperties(null, 0);
        }
    }
    [RelayCommand]
    private async Task EditProductPage()
    {
        // Input stays disabled until the dialog callback runs. The callback runs for any dialog
        // result, re-pushes the page to the holder and recomputes auto-fill, since the edit may
        // change NameAlias1.
        IsEnabled = false;
        await ViewModelService.ShowEditProductPage(ProductPage.Name, ProductPageService, ProductPage, (dialogResult, value) =>
        {
            ProductPageHolder.ProductPage = ProductPage;
            RefreshAutoFillActive();
            IsEnabled = true;
        });
    }

    [RelayCommand]
    private void RefreshSelectedProductItems(ProductPage productPage) => ProductPage = productPage;

    [RelayCommand]
    private async Task GoBackward()
    {
        // Unregistering before navigating stops this instance from handling key taps from another
        // page.
        WeakReferenceMessenger.Default.Unregister<ProductItemHolderMessage>(this);
        await ViewModelService.GoBackwardAsync();
    }


    [RelayCommand]
    private void CloseOptionMove()
    {
        OptionMoveVisible = false;
    }

    partial void OnProductPageChanged(ProductPage value)
    {
        if (value is not null)
        {
            ProductPageHolder.ProductPage = value;
        }
    }

    /// <summary>
    /// async void, so callers do not wait for the save. An item-less holder is skipped. On success
    /// the holder takes the item returned by the API. On failure the user is asked to retry, and a
    /// yes starts a new call with the same holder.
    /// </summary>
    private async void SaveProductItem(ProductItemHolder productItemHolder)
    {
        if (productItemHolder.ProductItem != null)
        {
            await CallApiAsync(() => ViewModelService.ProductItemService.SaveProductItemFromSetsApiAsync(productItemHolder.ProductItem),
            nameof(SaveProductItem),
         data =>
         {
             productItemHolder.ProductItem = data;
         },
        (errorMessage, error) =>
        {
            ConfirmRetryAbord(AppRes.ConfirmRetry, errorMessage, error,
                         (result) =>
                         {
                             if (result == true)
                             {
                                 SaveProductItem(productItemHolder);
                             }
                         });
        }, true, busyMessage: AppRes.Processing);
        }
    }

    /// <summary>
    /// Same flow as SaveProductItem but for deletion; a successful result changes no local state.
    /// </summary>
    private async void DeleteProductItem(ProductItemHolder productItemHolder)
    {
        if (productItemHolder.ProductItem != null)
        {
            await CallApiAsync(() => ViewModelService.ProductItemService.DeleteProductItemFromSetsApiAsync(productItemHolder.ProductItem),
            nameof(DeleteProductItem),
         data =>
         {
         },
        (errorMessage, error) =>
        {
            ConfirmRetryAbord(AppRes.ConfirmRetry, errorMessage, error,
                         (result) =>
                         {
                             if (result == true)
                             {
                                 DeleteProductItem(productItemHolder);
                             }
                         });
        }, true, busyMessage: AppRes.Processing);
        }
    }
}
