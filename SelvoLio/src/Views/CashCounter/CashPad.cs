/*
 * Builds the cash-counting pad in code as a three-row grid. The first row is a ten-key strip that
 * sends digit strings to one command. The second is a label bound to QuantityPrefix. The third is
 * a grid of coin and note buttons that sends decimal values to a second command. Buttons take
 * their style from application resources by key and keep the default look when the resource is
 * absent.
 */
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.CashCounter;

/// <summary>
/// Pavé de comptage de caisse : touches de quantité (1…9, 0), libellé du multiplicateur
/// et grille des pièces et billets.
/// </summary>
internal static class CashPad
{
    private const int DenominationColumns = 3;
    private const int KeypadHeight = 48;
    private const int MultiplierHeight = 36;
    private const int DenominationRowHeight = 56;

    /// <summary>
    /// Fifteen values laid out three per row. The row count comes from integer division, so the
    /// length must stay a multiple of DenominationColumns: 15 / 3 gives 5 rows.
    /// </summary>
    private static readonly decimal[] S_Denominations =
    {
        0.01m, 0.02m, 0.05m, 0.10m, 0.20m, 0.50m,
        1m, 2m, 5m, 10m, 20m, 50m, 100m, 200m, 500m
    };

    public static View Create(ICommand quantityCharSelected, ICommand valueSelected)
    {
        var grid = new Grid { Padding = new Thickness(4, 6, 4, 4) };
        grid.RowDefinitions = new RowDefinitionCollection
        {
            new RowDefinition(new GridLength(KeypadHeight)),
            new RowDefinition(new GridLength(MultiplierHeight)),
            new RowDefinition(GridLength.Auto)
        };
        grid.Add(BuildKeypad(quantityCharSelected));
        grid.Add(BuildMultiplierLabel(), 0, 1);
        grid.Add(BuildDenominations(valueSelected), 0, 2);
        return grid;
    }

    private static View BuildKeypad(ICommand quantityCharSelected)
    {
        var grid = new Grid();
        for (int column = 0; column < 10; column++)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            // Columns 0 to 8 give "1" to "9" and column 9 gives "0"; the digit string is both the
            // button text and the command parameter.
            string digit = ((column + 1) % 10).ToString();
            grid.Add(Key(digit, quantityCharSelected, digit), column, 0);
        }
        return grid;
    }

    private static View BuildMultiplierLabel()
    {
        var label = new Label { HorizontalTextAlignment = TextAlignment.Center };
        label.Style = Resource<Style>("LabelTitleStyle");
        // The binding resolves against the BindingContext inherited from the parent view, which
        // must expose QuantityPrefix.
        label.SetBinding(Label.TextProperty, "QuantityPrefix");
        return label;
    }

    private static View BuildDenominations(ICommand valueSelected)
    {
        var grid = new Grid();
        for (int column = 0; column < DenominationColumns; column++)
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        for (int row = 0; row < S_Denominations.Length / DenominationColumns; row++)
            grid.RowDefinitions.Add(new RowDefinition(new GridLength(DenominationRowHeight)));
        for (int index = 0; index < S_Denominations.Length; index++)
        {
            decimal denomination = S_Denominations[index];
            // The button text is the formatted amount, while the parameter is the raw decimal. For
            // example, index 6 (1m) lands in column 6 % 3 = 0, row 6 / 3 = 2.
            grid.Add(Key(Brimera.ApplicationObjects.SystemConfig.FormatAmount(denomination), valueSelected, denomination),
                index % DenominationColumns, index / DenominationColumns);
        }
        return grid;
    }

    private static Button Key(string text, ICommand command, object parameter)
    {
        var button = new Button { Text = text, Command = command, CommandParameter = parameter };
        button.Style = Resource<Style>("CalcButtonStyle");
        return button;
    }

    private static T Resource<T>(string key) where T : class
    {
        object value = null;
        // Returns null when there is no current application, the key is missing, or the value is
        // not a T.
        if (Application.Current?.Resources.TryGetValue(key, out value) != true) return null;
        return value as T;
    }
}
