/*
 * A modal page lists products, each wrapped as a ProductModel, and lets the user mark one as
 * chosen. CreateSelectSideDialog builds the page from a SelectSideDishes source, keeps it in the
 * static _instance and pushes it modally. Tapping an item clears earlier selections, flags the
 * tapped product and stores it as DefaultElement. Cancel hides the stored instance and clears the
 * field.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Metadata.Ecma335;
using System.Windows.Input;
using Brimera;
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SelectProductDialog : ContentPage
{

    public static BindableProperty SelectCommandProperty = BindableProperty.Create("SelectCommand", typeof(ICommand), typeof(SelectProductDialog));
    public static BindableProperty DefaultElementProperty = BindableProperty.Create("DefaultElement", typeof(ProductModel), typeof(SelectProductDialog));

    public static void CreateSelectSideDialog(SelectSideDishes adjectifWin, ICommand command, ProductModel product)
    {
        _instance = new SelectProductDialog(adjectifWin.Products, adjectifWin.Title, adjectifWin.Subtitle, command, product);
        // The push task is discarded, so this returns before the page appears. If there is no
        // current application or main page, nothing is shown, but _instance is still set.
        _ = Microsoft.Maui.Controls.Application.Current?.MainPage?.Navigation.PushModalAsync(_instance);
    }
    public ProductModel? DefaultSelected => (ProductModel)GetValue(DefaultElementProperty);
    public ICommand SelectCommand => (ICommand)GetValue(SelectCommandProperty);
    /// <summary>
    /// Holds the page last created by CreateSelectSideDialog. Cancel_Button_Clicked hides this
    /// instance rather than the page that raised the click.
    /// </summary>
    public static SelectProductDialog _instance;

    public SelectProductDialog(List<Product> source, string title, string titleDialog, 
        ICommand selectCommand, ProductModel defaultElement)
    {
        this.InitializeComponent();
        this.Title = title;
        List<ProductModel> elements = new List<ProductModel>();
        foreach (Product item in source)
        {
            ProductModel p = new ProductModel(item);
            elements.Add(p);
        }
        TitleText.Text = titleDialog;
        SetValue(SelectCommandProperty, selectCommand);
        SetValue(DefaultElementProperty, defaultElement);
        // Selection flags live on these new ProductModel wrappers, not on the source Product
        // objects.
        ListProducts.Source = elements;
    }

    private void Cancel_Button_Clicked(object? sender, EventArgs e)
    {
        Button _this = (Button)sender;
        _instance.Hide();
        _instance = null;
    }
    
    private void SelectElement_Clicked(object? sender, TappedEventArgs e)
    {
        e.Handled = true;
        if (sender is SelectableProductView selectable)
        {
            // Continue is enabled for any tapped SelectableProductView, even when SelectCommand is
            // null or the view model is not a SelectableProductViewModel.
            ContinueButton.IsEnabled = true;
            if (SelectCommand != null)
            {
                SelectableProductViewModel selectableProductViewModel = selectable.ViewModel as SelectableProductViewModel;
                if (selectableProductViewModel != null)
                {

                    // Clearing every flag first keeps at most one item selected. For example, with
                    // A selected, tapping B sets A to false and B to true.
                    foreach (var element in ListProducts.Source as List<ProductModel>)
                    {
                        if (element.IsSelected) element.IsSelected = false;
                    }
                    ProductModel element2 = selectableProductViewModel._product;
                    element2.IsSelected = true;
                    SetValue(DefaultElementProperty, element2);
                    // The same list instance is assigned to Source again after its flags change.
                    ListProducts.Source = (ListProducts.Source as List<ProductModel>);

                }
            }
        }
    }
}
