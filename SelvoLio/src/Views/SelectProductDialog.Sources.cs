/*
 * Builds, in code, the visual for one row of the product selection list. Each row is a grid with a
 * checkbox column and a product column, plus a thin separator line underneath. Tapping the row
 * runs the dialog view model's select command with the row's item. The checkbox also reports
 * changes to the dialog's own handler.
 */
using SelvoLio.Behaviors;
using SelvoLio.Controls;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class SelectProductDialog
{
    private sealed partial class ProductItemTemplate(SelectProductDialog root)
    {
        /// <summary>
        /// Each call builds a new tree whose bindings resolve against the row's ProductModel
        /// binding context.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // The Auto column sizes to the 40-wide checkbox holder, and the Star column takes the
            // rest. The second row is 1 unit high and holds only the separator.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star),
                },
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(new GridLength(1)),
                },
            };
            grid.Behaviors.Add(new PressTouchBehavior());

            var tapGestureRecognizer = new TapGestureRecognizer();
            // The row's context is a ProductModel, so the command is found by walking up to the
            // nearest ancestor whose binding context is a SelectProductDialogModel.
            tapGestureRecognizer.SetBinding(
                TapGestureRecognizer.CommandProperty,
                new Binding(
                    nameof(SelectProductDialogModel.SelectProductCommand),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SelectProductDialogModel))));
            // The "." path passes the whole ProductModel as the command parameter.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            tapGestureRecognizer.NumberOfTapsRequired = 1;
            grid.GestureRecognizers.Add(tapGestureRecognizer);

            var checkBoxGrid = new Grid
            {
                IsVisible = true,
                WidthRequest = 40,
            };
            Grid.SetColumn(checkBoxGrid, 0);

            var checkBox = new CheckBox
            {
                HorizontalOptions = LayoutOptions.Center,
            };
            // The handler is attached before the binding, so a binding-driven change to IsChecked
            // also reaches it, not just user taps.
            checkBox.CheckedChanged += root.CheckBox_CheckedChanged;
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(ProductModel.IsSelected), BindingMode.TwoWay));
            checkBoxGrid.Children.Add(checkBox);
            grid.Children.Add(checkBoxGrid);

            var productGrid = new Grid
            {
                Margin = new Thickness(10, 0),
            };
            Grid.SetColumn(productGrid, 1);

            var productLineView = new ProductLineView();
            // The line view is bound to the nested Product, not to the ProductModel wrapper.
            productLineView.SetBinding(BindableObject.BindingContextProperty, new Binding(nameof(ProductModel.Product)));
            productGrid.Children.Add(productLineView);
            grid.Children.Add(productGrid);

            var boxView = new BoxView();
            Grid.SetRow(boxView, 1);
            Grid.SetColumnSpan(boxView, 2);
            // A style defined on the dialog takes precedence; otherwise the application-level
            // resource with the same key is used.
            object lineStyle = root.Resources.TryGetValue("BoxViewLineStyle", out var pageStyle)
                ? pageStyle
                : Application.Current.Resources["BoxViewLineStyle"];
            boxView.SetValue(VisualElement.StyleProperty, lineStyle);
            grid.Children.Add(boxView);

            return grid;
        }
    }
}
