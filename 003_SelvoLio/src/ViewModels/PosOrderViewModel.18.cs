#nullable enable

using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Brimera.Blazor.Core.Commands;
using Brimera.Blazor.Core.Messenger;
using Brimera.Blazor.Core.Messenger.Messages;
using Brimera.Blazor.Core.Platform.Contracts.DataServices;
using Brimera.Blazor.Core.Services;
using Brimera.CarreWebComponents.Agent.Messages;
using Brimera.Objects;
using Brimera.Objects.Services;
using SelvoLio.ViewModels;
using SelvoLio.ViewModels.ProductConfiguration;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels
{
    [QueryProperty(nameof(PosContext), nameof(PosContext))]
    public partial class PosOrderViewModel : BasePosPageViewModel
    {

        #region Member Variables

        [ObservableProperty]
        public ObservableCollection<PosProductItemModel> _ProductItemModels = null!;

        /// <summary>
        /// Indicates that column's width are defined with relative percentage
        /// </summary>
        [ObservableProperty]
        public bool _IsCompactMode = false;

        /// <summary>
        /// Searched text in the searchbox of page to filter items on search
        /// </summary>
        [ObservableProperty]
        public string _SearchText = string.Empty;

        [ObservableProperty]
        public SalesLocationItem? _SalesLocationItem = new SalesLocationItem() { Identifier = string.Empty, Title = string.Empty };

        [ObservableProperty]
        public string _L1LeftText = string.Empty;

        [ObservableProperty]
        public string _L1RightText = string.Empty;

        [ObservableProperty]
        public string _L2LeftText = string.Empty;

        [ObservableProperty]
        public string _L2RightText = string.Empty;

        [ObservableProperty]
        public string _DisplayedPriceType = string.Empty;

        [ObservableProperty]
        public string _CurrentDateTimeString = string.Empty;

        [ObservableProperty]
        public ObservableCollection<TaxLine> _TaxLines = null!;

        [ObservableProperty]
        public SalesType? _CurrentSalesType = null;

        [ObservableProperty]
        public PriceTypeMode _CurrentPriceType = null!;

        /// <summary>
        /// Hide/Show Pavillon Num field.
        /// </summary>
        [ObservableProperty]
        public bool _IsPavNumVisible = true;

        [ObservableProperty]
        public EProductPageType _CurrentPageType = EProductPageType.None;

        [ObservableProperty]
        public string _Value = string.Empty;

        partial void OnCurrentProductPageModelChanged(PosProductPageModel value)
        {
            UpdateSelectedProductPageModel(value);
        }

        partial void OnCurrentSubProductPageModelChanged(PosProductPageModel value)
        {
            // Only the matching sub page is marked selected. A value that matches none clears
            // every mark.
            foreach (var pageModel in SubProductPageModels)
            {
                pageModel.IsSelected = pageModel == value;
            }
        }

        /// <summary>
        /// To toggle between the order entry level and the top of customer order.
        /// </summary>
        partial void OnSelectedCartItemChanged(PosSalesOrderItemModel? value)
        {
            // The entry level and its label are derived from the selected line, so both are
            // re-raised after every selection change.
            ApplySelection();
            OnPropertyChanged(nameof(SelectedEntryLevel));
            OnPropertyChanged(nameof(CurrentLevelLabel));
        }

        #endregion

        #region Product Searching

        partial void OnSearchTextChanged(string value)
        {
            // The filtered list is computed from the search text, so each change to the text tells
            // the view to read it again.
            OnPropertyChanged(nameof(FilteredProductItemModels));
        }

        #endregion

        partial void OnCurrentPriceTypeChanged(PriceTypeMode value)
        {
            // A null price type leaves the last displayed name unchanged.
            if (value is not null)
            {
                DisplayedPriceType = value.Name;
            }
        }

        #region Commands

        [RelayCommand]
        public async Task ProductItemModelTouch(PosProductItemModel? productItem)
        {
            // For now, hard coded for case when subPages but may be for other cases
            foreach (PosProductPageModel pageModel in SubProductPageModels)
            {
                pageModel.IsSelected = false;
            }

            // The touch actions must finish before the order line page opens, because that page
            // works on the line they create or change.
            await ProcessProductTouchActionsAsync(productItem, true);
            await NavigateToOrderLineItemPageAsync();
        }

        [RelayCommand]
        public void SelectCartItem(PosSalesOrderItemModel? itemModel)
        {
            SelectedCartItem = itemModel;
            // The generated setter raises PropertyChanged only when the value differs. This
            // explicit raise also notifies the view when the same line is selected again, so it
            // refreshes.
            OnPropertyChanged(nameof(SelectedCartItem));
            Notify();
        }

        [RelayCommand]
        public async Task OpenCashDrawer()
        {
            await OpenCashDrawerAsync();
        }

        [RelayCommand]
        public void ProductPageModelTouch(PosProductPageModel? pageModel)
        {
            if (pageModel is not null)
            {
                CurrentProductPageModel = pageModel;
                // The items for the page are loaded without awaiting, so the touched page becomes
                // current right away and the command returns before the load finishes.
                _ = LoadBackOfficeItemsForPageAsync(pageModel.PageInfo);
            }
        }

        [RelayCommand]
        public void SubProductPageModelTouch(PosProductPageModel? pageModel)
        {
            if (pageModel is not null)
            {
                CurrentSubProductPageModel = pageModel;
            }
        }

        [RelayCommand]
        public async Task ChangePrice(PosSalesOrderDetailModel? itemModel)
        {
            SelectedCartItem = itemModel;
            // The notification is raised again so the selection is visible to bindings before the
            // edit dialog opens, even when the line was already selected.
            OnPropertyChanged(nameof(SelectedCartItem));
            await ChangePriceAsync();
        }

        [RelayCommand]
        public async Task ChangeQty(PosSalesOrderDetailModel? itemModel)
        {
            SelectedCartItem = itemModel;
            OnPropertyChanged(nameof(SelectedCartItem));
            await ChangeQtyAsync();
        }

        [RelayCommand]
        public async Task ChangeSet(PosSalesOrderDetailModel? itemModel)
        {
            SelectedCartItem = itemModel;
            OnPropertyChanged(nameof(SelectedCartItem));
            await ChangeSetAsync();
        }

        [RelayCommand]
        public async Task EditConfiguration(PosSalesOrderDetailModel? itemModel)
        {
            // When the item is a set, open the set window else configurator window
            SelectedCartItem = itemModel;
            OnPropertyChanged(nameof(SelectedCartItem));
            await EditConfigurationAsync();
        }

        [RelayCommand]
        public async Task EditAdjectives(PosSalesOrderDetailModel? itemModel)
        {
            SelectedCartItem = itemModel;
            OnPropertyChanged(nameof(SelectedCartItem));
            await EditAdjectivesAsync();
        }

        [RelayCommand]
        public async Task EditItem(PosSalesOrderDetailModel? itemModel)
        {
            SelectedCartItem = itemModel;
            OnPropertyChanged(nameof(SelectedCartItem));
            await EditItemAsync();
        }

        [RelayCommand]
        public async Task NewSalesOrderOfType(string? salesType)
        {
            // A null or empty sales type is ignored and no order is created.
            if (!string.IsNullOrEmpty(salesType))
            {
                await NewSalesOrderForSalesTypeAsync(salesType);
            }
        }

        public async Task ModifyOrNewSalesOrderOfType(string? salesType)
        {
            // The modify path runs only while a customer order is being modified, a sales type is
            // given and a sales location is set. Otherwise a new order is started, and that call
            // does nothing for a null or empty type.
            if (IsModifyingCustOrder && !string.IsNullOrEmpty(salesType) && SalesLocationItem is not null)
            {
                await ModifyCustomerOrderAsync(salesType);
            }
            else
            {
                await NewSalesOrderOfType(salesType);
            }
        }

        [RelayCommand]
        public async Task SelectInformation()
        {
            // Information selection is ignored while a customer order is being modified.
            if (!IsModifyingCustOrder)
            {
                await SelectInformationAsync();
            }
        }


        [RelayCommand]
        public async Task SelectCustomer()
        {
            await SelectCustomerAsync();
        }

        [RelayCommand]
        public async Task Deposit()
        {
            // The answered active message is removed before the deposit flow starts, so it does
            // not remain shown during the deposit.
            RemoveActiveMessageAnswered();
            await DepositAsync();
        }

        [RelayCommand]
        public async Task OpenCustomerCard()
        {
            await OpenCustomerCardAsync();
        }

        [RelayCommand]
        public async Task ApplyCustomerDiscount()
        {
            await ApplyCustomerDiscountAsync();
        }

        [RelayCommand]
        public async Task TransformToCustomerOrder()
        {
            // Nothing happens unless a cart line is selected and a current sales type exists. The
            // transformation always opens a new order of the customer order type.
            if (SelectedCartItem is not null && CurrentSalesType is not null)
            {
                await NewSalesOrderOfType("CUST-ORD");
                return;
            }
        }

        [RelayCommand]
        public async Task EditExtras(PosSalesOrderDetailModel? itemModel)
        {
            SelectedCartItem = itemModel;
            OnPropertyChanged(nameof(SelectedCartItem));
            await EditExtrasAsync();
        }

        /// <summary>
        /// Free an order line
        /// </summary>
        [RelayCommand]
        public async Task FreeLine()
        {
            await FreeLineAsync();
        }

        [RelayCommand]
        public async Task FreeSalesLocationItems()
        {
            await FreeSalesLocationItemsAsync(SalesLocationItem);
        }

        [RelayCommand]
        public async Task IssueGiftCard()
        {
            await IssueGiftCardAsync();
        }

        [RelayCommand]
        public void TogglePavNumVisibility()
        {
            IsPavNumVisible = !IsPavNumVisible;
            // The product group is redesigned after the flag flips, because the layout depends on
            // whether the pavilion number is shown. The UI refresh comes last so it picks up the
            // new layout.
            DesignCurrentProductGroupForSalesType();
            UpdateUI();
        }

        #endregion
    }
}
