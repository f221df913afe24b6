/*
 * Lets the user reorder a collection of product pages in a dialog and save the new order. The
 * constructor keeps the caller's ObservableCollection instance, so MoveUp and MoveDown reorder the
 * caller's collection directly. Valid writes each page's position into PageIndex, then
 * SaveAllProductPage sends the pages one at a time through CallApiAsync. On a failed save the user
 * can retry or abort, and the dialog closes with Callback given true after a successful save or
 * false on abort.
 */
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels
{
    public partial class ProductPageReorderDialogModel : BaseBusinessDialogViewModel
    {
        #region Constructor

        /// <summary>
        /// Callback is not a constructor parameter, so the caller must set it after construction to
        /// learn how the dialog ended.
        /// </summary>
        public ProductPageReorderDialogModel(ViewModelService viewModelService, string title, ObservableCollection<ProductPage> productPages) : base(viewModelService)
        {
            // The reference is stored, not copied, so moves made here show up in the caller's
            // collection at once.
            _ProductPages = productPages;
            _Title = title;

            _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        }

        #endregion

        #region bindings

        [ObservableProperty]
        LayoutOptions _VerticalOptions;

        [ObservableProperty]
        string _Title;

        #region OptionsVisible

        [ObservableProperty]
        bool _OptionsVisible;

        [RelayCommand]
        private void ShowOptions()
        {
            // Each call flips the flag, so the same command both shows and hides the options.
            OptionsVisible = !OptionsVisible;
        }
        #endregion
        #region ProductPages

        [ObservableProperty]
        ObservableCollection<ProductPage> _ProductPages;
        #endregion
        #region SelectedProductPage

        [ObservableProperty]
        ProductPage selectedProductPage;
        #endregion
        #region Callback

        /// <summary>
        /// Receives true after a successful save and false when the user aborts after a failed
        /// save.
        /// </summary>
        public Action<bool?> Callback { get; set; }
        #endregion
        #region Valid

        [RelayCommand]
        private async Task Valid()
        {

            IsBusy = true;
            BusyMessage = Resources.Languages.AppRes.Processing;
            // Positions become the stored order: after the user moves the third of three pages to
            // the top, the pages get PageIndex 0, 1 and 2 in their new order.
            for (int i = 0; i < ProductPages.Count; i++)
            {
               ProductPages[i].PageIndex = i;
            }

            if (!await SaveAllProductPage(ProductPages.ToList()))
            {
                // The busy state is cleared only here; on success the dialog closes instead.
                IsBusy = false;
                return;
            }

            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(true);
        }
        #endregion
        #region MoveUp

        [RelayCommand]
        private void MoveUp()
        {
            // With no selection, nothing moves.
            if (SelectedProductPage == null) return;

            int index = ProductPages.IndexOf(SelectedProductPage);
            // Index 0 is already first, and IndexOf gives -1 for a page not in the list, so both
            // cases are skipped.
            if (index > 0)
            {
                ProductPages.Move(index, index - 1);
            }
        }
        #endregion

        #region MoveDown

        [RelayCommand]
        private void MoveDown()
        {
            if (SelectedProductPage == null) return;

            int index = ProductPages.IndexOf(SelectedProductPage);
            // The lower bound is needed because -1 (page not found) would also pass the upper
            // check; with 4 pages, index 3 is last and is not moved.
            if (index >= 0 && index < ProductPages.Count - 1)
            {
                ProductPages.Move(index, index + 1);
            }
        }

        #endregion
        #region SaveAllProductPage

        /// <summary>
        /// Saves the pages in list order and stops at the first failure, returning false; a later
        /// retry re-reads ProductPages and saves every page again from the start.
        /// </summary>
        private async Task<bool> SaveAllProductPage(List<ProductPage> productPages)
        {
            bool failed = false;
            foreach (var productPage in productPages)
            {
                await CallApiAsync(() => ViewModelService.ProductPageService.SaveProductPageApiAsync(productPage),
                                                                            nameof(SaveAllProductPage),
                                                                                  (data) =>
                                                                                  {
                                                                                      // nothing to do
                                                                                  },


                                                                           (string errorMessage, Exception error) =>
                                                                           {
                                                                               // Once set, this stops the loop at the check after
                                                                               // the await, so later pages are not sent.
                                                                               failed = true;
                                                                               ConfirmRetryAbord(AppRes.ConfirmRetry, errorMessage, error, async (result) =>
                                                                               {
                                                                                   // Only true retries and only false closes; any other
                                                                                   // answer leaves the dialog open with nothing more
                                                                                   // done.
                                                                                   if (result == true)
                                                                                   {
                                                                                       // retry
                                                                                       if (await SaveAllProductPage(ProductPages.ToList()))
                                                                                       {
                                                                                           // On a retry the dialog is closed here, because
                                                                                           // Valid has already returned false and will not
                                                                                           // close it.
                                                                                           await ViewModelService.CloseDialogAsync();
                                                                                           Callback?.Invoke(true);
                                                                                       }
                                                                                   }

                                                                                   else if (result == false)
                                                                                   {
                                                                                       // close
                                                                                       await ViewModelService.CloseDialogAsync();
                                                                                       // The abort path reports false, which tells the
                                                                                       // caller the order was not fully saved.
                                                                                       Callback?.Invoke(false);
                                                                                   }
                                                                               });
                                                                           },

                                                                              true,
                                                                              AppRes.Processing);
                if (failed)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #endregion
    }
}
