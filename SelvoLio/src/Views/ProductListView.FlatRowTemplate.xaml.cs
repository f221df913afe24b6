/*
 * Builds the item template for the product list, which renders each item as one horizontal row of
 * controls bound to paths under the item's Product. A leading checkbox binds the item's selection
 * flag, and tapping anywhere on the row runs the list view model's edit command with the item as
 * its parameter. AddLabel and AddCheckBox each append one bound control, so the order of the calls
 * fixes the column order.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;
using Label = Microsoft.Maui.Controls.Label;

namespace SelvoLio.Views;

public partial class ProductListView : ContentPage
{

    private static DataTemplate CreateProductRowTemplate()
    {
        // The factory runs for each realized row, so every row gets its own controls, and relative
        // paths resolve against that row's item.
        return new DataTemplate(() =>
        {
            var row = new HorizontalStackLayout { Spacing = 8 };

            var selectedBox = new CheckBox();
            selectedBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(ProductModel.IsSelected)));
            row.Children.Add(selectedBox);

            var editTap = new TapGestureRecognizer();
            // The row's binding context is the item, not the view model, so the command is found
            // on the nearest ancestor whose BindingContext is a ProductListViewModel.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding(nameof(ProductListViewModel.EditProductCommand),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProductListViewModel))));
            // The path "." passes the whole item, not just its Product, to the command.
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            row.GestureRecognizers.Add(editTap);

            AddLabel(row, "Product.Name");
            AddLabel(row, "Product.ProductCategoryName");
            AddLabel(row, "Product.ProductSubCategoryName");
            AddLabel(row, "Product.AccountingAccountGroupCode");
            AddLabel(row, "Product.AccountingAccountGroupCode");
            AddCheckBox(row, "Product.OffSales");
            AddCheckBox(row, "Product.IsActive");
            AddLabel(row, "Product.BackColor");
            AddLabel(row, "Product.ForeColor");
            AddLabel(row, "Product.AffectedLevel");
            AddLabel(row, "Product.AffectedLevel");
            AddLabel(row, "Product.PrintLocations");
            AddCheckBox(row, "Product.IsSendStatusToReady");
            AddCheckBox(row, "Product.PrintProductVoucher");
            AddLabel(row, "Product.Duration");
            AddCheckBox(row, "Product.IsSideDishRequired");
            AddCheckBox(row, "Product.IsSetRequired");
            AddCheckBox(row, "Product.IsCompositionRequired");
            AddCheckBox(row, "Product.IsModifierRequired");
            AddCheckBox(row, "Product.IsReadBalanceRequired");
            AddCheckBox(row, "Product.IsAttachedProduct");
            AddCheckBox(row, "Product.IsConfigurationRequired");
            AddLabel(row, "Product.InternalCode");
            AddLabel(row, "Product.BarCode");

            return row;
        });
    }

    /// <summary>
    /// Each label is appended after the existing children, which places it in the next column.
    /// </summary>
    private static void AddLabel(Layout row, string path)
    {
        var label = new Label();
        label.SetBinding(Label.TextProperty, new Binding(path));
        row.Children.Add(label);
    }

    private static void AddCheckBox(Layout row, string path)
    {
        var checkBox = new CheckBox();
        checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(path));
        row.Children.Add(checkBox);
    }
}
