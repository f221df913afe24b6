/*
 * Reacts to property changes by keeping the selection flags, dependent bindings and displayed
 * price type in step, and provides a command that either switches the sales type of the current
 * order or starts a new order.
 */
#nullable enable

using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Services;
using SelvoLio.ViewModels;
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

        partial void OnCurrentProductPageModelChanged(PosProductPageModel value)
        {
            // Selection marking for the main product page is delegated to
            // UpdateSelectedProductPageModel.
            UpdateSelectedProductPageModel(value);
        }

        partial void OnCurrentSubProductPageModelChanged(PosProductPageModel value)
        {
            // Sets IsSelected only on entries equal to value and clears every other entry, so a
            // value not in the list leaves none selected.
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
            ApplySelection();
            // These dependent properties are raised after ApplySelection so bound views refresh
            // their level display.
            OnPropertyChanged(nameof(SelectedEntryLevel));
            OnPropertyChanged(nameof(CurrentLevelLabel));
        }

        #endregion

        #region Product Searching

        partial void OnSearchTextChanged(string value)
        {
            // Bindings re-read the filtered list for the new search text.
            OnPropertyChanged(nameof(FilteredProductItemModels));
        }

        #endregion

        partial void OnCurrentPriceTypeChanged(PriceTypeMode value)
        {
            // A null price type keeps the previous DisplayedPriceType.
            if (value is not null)
            {
                DisplayedPriceType = value.Name;
            }
        }

        #region Commands

        public async Task ModifyOrNewSalesOrderOfType(string? salesType)
        {
            // The order is switched in place only when it is a "Commande client" document, the
            // sales type is non-empty and a sales location is set; a null salesType always starts
            // a new order.
            if (SalesOrder?.DocumentType == "Commande client" && !string.IsNullOrEmpty(salesType) && SalesLocationItem is not null)
            {
                await ChangeSalesTypeOnRegisterAsync(ViewModelService.SalesTypeService.GetSalesTypeByCode(salesType));
            }
            else
            {
                // salesType is passed through even when null or empty.
                await NewSalesOrderOfType(salesType);
            }
        }

        #endregion
    }
}
