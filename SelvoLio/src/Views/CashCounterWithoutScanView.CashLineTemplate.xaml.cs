/*
 * Builds each row of the cash-line list in code instead of XAML. Every row shows a denomination
 * value, minus and plus buttons around a quantity, and a line total, plus a swipe action for
 * deleting the line. Each row's own BindingContext is the line item, which supplies the labels and
 * the selection color. The row's commands are resolved on the ancestor
 * CashCounterWithoutScanViewModel, and each command receives the line item as its parameter.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class CashCounterWithoutScanView : ContentPage
{

    /// <summary>
    /// The factory delegate runs once for each row that is realized, so no row shares controls or
    /// bindings with another row.
    /// </summary>
    private DataTemplate CreateCashLineTemplate() => new DataTemplate(CreateCashLineView);

    private SwipeView CreateCashLineView()
    {
        // Walks up the visual tree to the nearest ancestor whose BindingContext is a
        // CashCounterWithoutScanViewModel, so a command binding reaches the page view model
        // instead of the row item.
        Binding ViewModelBinding(string path) => new Binding(path, source: new RelativeBindingSource(
            RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CashCounterWithoutScanViewModel), 1));

        // These lookups run each time a row is created; a missing key or a resource of another
        // type throws at that point.
        var amountConverter = (AmountConverter)Resources["AmountConverter"];
        var titleStyle = (Style)Resources["LabelTitleStyle"];
        var stepButtonStyle = (Style)Resources["CashStepButtonStyle"];

        var deleteItem = new SwipeItem
        {
            BackgroundColor = Colors.Red,
            IconImageSource = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = "\uE872",
                Size = 28d,
                Color = Colors.White
            }
        };
        deleteItem.SetBinding(MenuItem.CommandProperty, ViewModelBinding("RemoveLineCommand"));
        // The "." path passes the row's item itself, so RemoveLineCommand receives the line to
        // drop.
        deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));

        // Example: on a 400-wide phone the fixed columns take 40+32+40=112, and the remaining 288
        // splits 4:6, which gives 115.2 to the value column and 172.8 to the total column.
        var grid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(4d, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(40d, GridUnitType.Absolute) },
                new ColumnDefinition
                {
                    Width = new OnIdiom<GridLength>
                    {
                        Default = new GridLength(44d, GridUnitType.Absolute),
                        Phone = new GridLength(32d, GridUnitType.Absolute)
                    }
                },
                new ColumnDefinition { Width = new GridLength(40d, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(6d, GridUnitType.Star) }
            }
        };
        // The row background follows the item's IsSelected flag through the converter; the tap
        // below hands the item to SelectCashItemCommand.
        grid.SetBinding(VisualElement.BackgroundColorProperty,
            new Binding("IsSelected", converter: (BoolToSelectedBackgroundColorConverter)Resources["BoolToSelectedBackgroundColorConverter"]));

        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, ViewModelBinding("SelectCashItemCommand"));
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        grid.GestureRecognizers.Add(tap);

        var valueLabel = new Label
        {
            Margin = new Thickness(0d, 0d, 10d, 0d),
            HorizontalOptions = LayoutOptions.End,
            Style = titleStyle
        };
        // No column is set, so this label sits in column 0.
        valueLabel.SetBinding(Label.TextProperty, new Binding("Value", converter: amountConverter));
        grid.Children.Add(valueLabel);

        var removeButton = new Button
        {
            Style = stepButtonStyle,
            Text = "\uE15B"
        };
        Grid.SetColumn(removeButton, 1);
        removeButton.SetBinding(Button.CommandProperty, ViewModelBinding("RemoveOneQuantityCommand"));
        // An empty Binding, like ".", passes the row's item as the parameter.
        removeButton.SetBinding(Button.CommandParameterProperty, new Binding());
        grid.Children.Add(removeButton);

        var quantityLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            Style = titleStyle
        };
        Grid.SetColumn(quantityLabel, 2);
        quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity"));
        grid.Children.Add(quantityLabel);

        var addButton = new Button
        {
            Style = stepButtonStyle,
            Text = "\uE145"
        };
        Grid.SetColumn(addButton, 3);
        addButton.SetBinding(Button.CommandProperty, ViewModelBinding("AddOneQuantityCommand"));
        addButton.SetBinding(Button.CommandParameterProperty, new Binding());
        grid.Children.Add(addButton);

        var totalLabel = new Label
        {
            Margin = new Thickness(0d, 0d, 10d, 0d),
            HorizontalOptions = LayoutOptions.End,
            Style = titleStyle
        };
        Grid.SetColumn(totalLabel, 4);
        totalLabel.SetBinding(Label.TextProperty, new Binding("Total", converter: amountConverter));
        grid.Children.Add(totalLabel);

        // RightItems appear when the row is swiped from right to left, which exposes the delete
        // item.
        return new SwipeView
        {
            RightItems = new SwipeItems { deleteItem },
            Content = grid
        };
    }
}
