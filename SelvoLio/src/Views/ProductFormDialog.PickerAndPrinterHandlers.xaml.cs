/*
 * Handles events on the product form. Choosing a category copies that group's name and, when it
 * parses, its VAT rate onto the view model's product. Completing an empty barcode entry fills it
 * with a generated code. Printer buttons pass a place id on to the view model. Every handler works
 * on ViewModel.Product and expects it to be set.
 */
using SelvoLio.Models;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Markup;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Input;
using Brimera.Objects;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using System.Net.Http.Headers;

namespace SelvoLio.Views;

public partial class ProductFormDialog : ContentPage
{
    /// <summary>
    /// Acts only when the selected item is a ProductGroupListItemModel; any other item, including
    /// none, leaves the product unchanged.
    /// </summary>
    private async void ProductCategoriesPicker_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (ProductCategoriesPicker.SelectedItem is SelvoLio.ViewModels.ProductGroupListItemModel group)
        {
            ViewModel.Product!.GroupName = group.Name;
            // A blank, whitespace or non-numeric rate leaves the product's existing Tva unchanged,
            // while the group name is still copied.
            if (!string.IsNullOrWhiteSpace(group.TVA))
            {
                // Commas become dots, so "5,5" and "5.5" both give 5.5 whatever the culture.
                if (Double.TryParse(group.TVA.Replace(',', '.'), System.Globalization.NumberStyles.Any,
                    System.Globalization.CultureInfo.InvariantCulture, out var tva))
                {
                    ViewModel.Product!.Tva = tva;
                }
            }
        }
    }
    private async void BarCodeEntry_Completed(object? sender, EventArgs e)
    {
        // Completing a blank entry fills it with a generated code; a typed or scanned one is kept.
        if (string.IsNullOrWhiteSpace(BarCodeEntry.Text))
        {
            // Null sender and args are fine here because the generator ignores both.
            await GenerateBarCodeBtn_Clicked(null, null);
        }
        return;
    }

    async Task GenerateBarCodeBtn_Clicked(object? sender, EventArgs e)
    {
        // Generate a new unique random barcode
        try
        {
            // The predicate accepts every candidate, so the helper adds no uniqueness check of its
            // own, and each call seeds a new Random.
            ViewModel!.Product!.BarCode = KioskHelper.BarCodeKioskHelper().GenerateUniqueBarcode(new Random(), (x) => { return true; });
        }
        catch (Exception)
        {
            // A failed generation is swallowed and the old barcode stays, so the entry's
            // completion still ends normally.
            return;
        }
    }

    /// <summary>
    /// Each printer handler passes idPlace unchanged to the matching view-model method.
    /// </summary>
    async Task SelectIsPrintOnKitchenPrinter1BtnClicked(object? sender, byte idPlace)
    {
        await ViewModel.SelectIsPrintOnKitchenPrinter1(idPlace);
    }

    async Task SelectIsPrintOnBarPrinter1BtnClicked(object? sender, byte idPlace)
    {
        await ViewModel.SelectIsPrintOnBarPrinter1(idPlace);
    }

    async Task SelectIsPrintOnKitchenPrinter2BtnClicked(object? sender, byte idPlace)
    {
        await ViewModel.SelectIsPrintOnKitchenPrinter2(idPlace);
    }

    async Task SelectIsPrintOnBarPrinter2BtnClicked(object? sender, byte idPlace)
    {
        await ViewModel.SelectIsPrintOnBarPrinter2(idPlace);
    }

    async Task SelectIsPrintOnKitchenPrinter3BtnClicked(object? sender, byte idPlace)
    {
        await ViewModel.SelectIsPrintOnKitchenPrinter3(idPlace);
    }

    async Task SelectIsPrintOnKitchenPrinter4BtnClicked(object? sender, byte idPlace)
    {
        await ViewModel.SelectIsPrintOnKitchenPrinter4(idPlace);
    }

}
