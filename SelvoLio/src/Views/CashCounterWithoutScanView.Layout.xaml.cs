/*
 * Builds the cash counter page's visual tree in code: a header row, a scrolling list of cash lines
 * generated from the view model's CashItems, and a calculator keypad pane beside that list.
 * InitializeComponent assembles the main grid and keeps key pieces in fields. CreateCashItemView
 * is the per-item template, and it wires its buttons through BindItemCommand to commands that live
 * on the view model, not on the item. CreateCalculatorPane and CreateCharButton build the keypad,
 * bound straight to the inherited page BindingContext. Every binding path is a string, so a
 * renamed view model member leaves a binding empty at run time instead of failing to build.
 */
using System.Collections.Generic;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class CashCounterWithoutScanView : ContentPage
{
    /// <summary>
    /// PaneRow and PaneColumn are the same definition objects placed in MainGrid, so changing their
    /// Height or Width later resizes that row or column of the live grid.
    /// </summary>
    VerticalStackLayout CashItemsLayout; ScrollView CashScrollView; Grid GridValues, CalculatorPane, MainGrid; RowDefinition PaneRow; ColumnDefinition PaneColumn;

    /// <summary>
    /// Page-level bindings resolve against the page's BindingContext, which must be a
    /// CashCounterWithoutScanViewModel for the named paths to match.
    /// </summary>
    private void InitializeComponent()
    {
        var backButton = new Button { Text = "<" };
        backButton.SetBinding(Button.CommandProperty, new Binding(nameof(CashCounterWithoutScanViewModel.GoBackwardCommand)));

        var titleLabel = new Label();
        titleLabel.SetBinding(IsVisibleProperty, new Binding(nameof(CashCounterWithoutScanViewModel.IsViewModelNameVisible)));
        titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(CashCounterWithoutScanViewModel.ViewModelName)));

        var titleTap = new TapGestureRecognizer();
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(CashCounterWithoutScanViewModel.DisplayViewModelNameCommand)));

        var optionsButton = new Button { Text = "..." };
        optionsButton.SetBinding(Button.CommandProperty, new Binding(nameof(CashCounterWithoutScanViewModel.ShowOptionsCommand)));

        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        header.GestureRecognizers.Add(titleTap);
        header.Add(backButton, 0, 0);
        header.Add(titleLabel, 1, 0);
        header.Add(optionsButton, 2, 0);

        CashItemsLayout = new VerticalStackLayout();
        BindableLayout.SetItemTemplate(CashItemsLayout, new DataTemplate(() => CreateCashItemView()));
        CashItemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(CashCounterWithoutScanViewModel.CashItems)));

        CashScrollView = new ScrollView { Content = CashItemsLayout };

        GridValues = new Grid();
        GridValues.Add(CashScrollView);

        CalculatorPane = CreateCalculatorPane();

        PaneRow = new RowDefinition(GridLength.Auto);
        PaneColumn = new ColumnDefinition(GridLength.Auto);

        MainGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                PaneRow
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                PaneColumn
            }
        };
        MainGrid.Add(header, 0, 0);
        Grid.SetColumnSpan(header, 2);
        MainGrid.Add(GridValues, 0, 1);
        MainGrid.Add(CalculatorPane, 1, 1);

        Content = MainGrid;
    }

    /// <summary>
    /// The DataTemplate calls this once per item in CashItems, so each line gets its own controls.
    /// Bindings here without a source resolve against that line's item.
    /// </summary>
    private static View CreateCashItemView()
    {
        var selectTap = new TapGestureRecognizer();
        BindItemCommand(selectTap, TapGestureRecognizer.CommandProperty, TapGestureRecognizer.CommandParameterProperty, nameof(CashCounterWithoutScanViewModel.SelectCashItemCommand));

        var removeLineButton = new Button { Text = "x" };
        BindItemCommand(removeLineButton, Button.CommandProperty, Button.CommandParameterProperty, nameof(CashCounterWithoutScanViewModel.RemoveLineCommand));

        var removeOneButton = new Button { Text = "-" };
        BindItemCommand(removeOneButton, Button.CommandProperty, Button.CommandParameterProperty, nameof(CashCounterWithoutScanViewModel.RemoveOneQuantityCommand));

        var addOneButton = new Button { Text = "+" };
        BindItemCommand(addOneButton, Button.CommandProperty, Button.CommandParameterProperty, nameof(CashCounterWithoutScanViewModel.AddOneQuantityCommand));

        // The line reads value, -, quantity, +, total, as the cash line template lays them out.
        var valueLabel = new Label();
        // Value and Total go through AmountConverter, each binding with its own converter
        // instance; Quantity is shown without a converter.
        valueLabel.SetBinding(Label.TextProperty, new Binding(nameof(CashItemModel.Value), converter: new AmountConverter()));
        var quantityLabel = new Label();
        quantityLabel.SetBinding(Label.TextProperty, new Binding(nameof(CashItemModel.Quantity)));
        var totalLabel = new Label();
        totalLabel.SetBinding(Label.TextProperty, new Binding(nameof(CashItemModel.Total), converter: new AmountConverter()));

        // The two Star columns, 0 and 4, split the leftover width equally between value and total,
        // while the buttons and quantity take only their natural width.
        var line = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        // Tapping anywhere on the line selects the item. The buttons handle their own taps.
        line.GestureRecognizers.Add(selectTap);
        line.Add(valueLabel, 0, 0);
        line.Add(removeOneButton, 1, 0);
        line.Add(quantityLabel, 2, 0);
        line.Add(addOneButton, 3, 0);
        line.Add(totalLabel, 4, 0);
        line.Add(removeLineButton, 5, 0);
        return line;
    }

    /// <summary>
    /// All four per-line controls go through this helper, so each gets both a command binding and a
    /// parameter binding.
    /// </summary>
    private static void BindItemCommand(BindableObject target, BindableProperty commandProperty, BindableProperty parameterProperty, string commandPath)
    {
        // Each line's BindingContext is its cash item, so commands are looked up on the nearest
        // ancestor whose BindingContext is the view model. The parameter "." passes the item
        // itself.
        var pageSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CashCounterWithoutScanViewModel));
        target.SetBinding(commandProperty, new Binding(commandPath, source: pageSource));
        target.SetBinding(parameterProperty, new Binding("."));
    }

    /// <summary>
    /// The pane's bindings have no explicit source, so they use the BindingContext it inherits once
    /// placed in MainGrid, which is the page's view model.
    /// </summary>
    private static Grid CreateCalculatorPane()
    {
        var pane = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            }
        };
        // Hidden unless calculator input is active; the pane's Auto row and column then take no
        // space.
        pane.SetBinding(IsVisibleProperty, new Binding(nameof(CashCounterWithoutScanViewModel.IsCalculatorInput)));

        var prefixLabel = new Label();
        prefixLabel.SetBinding(Label.TextProperty, new Binding(nameof(CashCounterWithoutScanViewModel.QuantityPrefix)));
        pane.Add(prefixLabel, 0, 0);
        // The prefix label spans all three columns so it sits above the whole keypad.
        Grid.SetColumnSpan(prefixLabel, 3);

        // The order of this list alone decides where each key lands; reordering it moves the
        // buttons.
        var keys = new List<string> { "7", "8", "9", "4", "5", "6", "1", "2", "3" };
        for (int index = 0; index < keys.Count; index++)
        {
            // Keys fill rows 1 to 3 left to right, with 7-8-9 on top; row 0 holds the prefix
            // label. For example, "1" at index 6 lands in column 0, row 1 + 6/3 = 3.
            pane.Add(CreateCharButton(keys[index]), index % 3, 1 + index / 3);
        }
        // "0" sits alone in the middle of row 4; column 0 of that row stays empty.
        pane.Add(CreateCharButton("0"), 1, 4);

        // Backspace binds its own command and passes no parameter, so it sits right of "0" in row
        // 4 and does not go through CharCommand.
        var backSpaceButton = new Button { Text = "<-" };
        backSpaceButton.SetBinding(Button.CommandProperty, new Binding(nameof(CashCounterWithoutScanViewModel.BackSpaceCharCommand)));
        pane.Add(backSpaceButton, 2, 4);

        return pane;
    }

    /// <summary>
    /// Every digit button binds the same CharCommand, so the parameter is the only thing that tells
    /// the keys apart.
    /// </summary>
    private static Button CreateCharButton(string key)
    {
        // The key text doubles as the command parameter, so CharCommand receives the pressed
        // character.
        var button = new Button { Text = key, CommandParameter = key };
        button.SetBinding(Button.CommandProperty, new Binding(nameof(CashCounterWithoutScanViewModel.CharCommand)));
        return button;
    }
}
