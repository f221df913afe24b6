/*
 * Restyles a product page's button when a kiosk item is touched, highlighting it if any product on
 * that page is selected.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs;
using RenriLia.Kiosk.Services;
using Microsoft.Maui.Controls;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views
{
    public partial class KioskOrderMainHorizontalView : ContentPage
    {

        private void client_ItemTouch(object sender, VirtualKioskOrderMainEventArgs e)
        {
            if (_client == null) return;

            // True if any product in any child group is selected.
            bool isSelected = e.ProductPage.ProductChildren.Any(x => x.Products.Any(x => x.IsSelected));

            var existingButton = PageLevelsProducts.FirstOrDefault(x => x.Id == e.ProductPage.Id);

            existingButton.Margin = isSelected ? "30" : "20";
            existingButton.ActiveBackColor = isSelected ? _client.KioskExtension.MainKioskColorPalette.ActiveItemBackground : _client.KioskExtension.MainKioskColorPalette.InactiveItemBackground;

            var index = PageLevelsProducts.IndexOf(existingButton);

            // Removing and reinserting the button at the same index keeps its position while the
            // list registers a change there.
            PageLevelsProducts.RemoveAt(index);
            PageLevelsProducts.Insert(index, existingButton);
        }
    }
}
