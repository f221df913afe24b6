/*
 * Builds the last keys of the keyboard overlay's second row in code and binds each one by property
 * path to the view model reached through the inherited binding context. Five character keys send
 * their shown value to one shared character command. Three mode keys show or hide by case and
 * symbol flags. A converter picks the first list entry found in a filter string.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using System.Globalization;

namespace SelvoLio.Views;
public partial class KeyboardOverlayView : ContentView
{
    private void AddRowTwoTrailingKeys(Layout row)
    {
        // Keys are added in order, so columns six to ten appear left to right before the mode
        // keys.
        row.Add(CreateCharKey(nameof(KeyboardOverlayViewModel.R2C6)));
        row.Add(CreateCharKey(nameof(KeyboardOverlayViewModel.R2C7)));
        row.Add(CreateCharKey(nameof(KeyboardOverlayViewModel.R2C8)));
        row.Add(CreateCharKey(nameof(KeyboardOverlayViewModel.R2C9)));
        row.Add(CreateCharKey(nameof(KeyboardOverlayViewModel.R2C10)));

        var upperCaseKey = new Button();
        upperCaseKey.SetBinding(Button.CommandProperty, nameof(KeyboardOverlayViewModel.ShowUpercaseCommand));
        // The inverted converter shows this key only while the lowercase key is hidden, so one
        // case toggle is visible at a time.
        upperCaseKey.SetBinding(IsVisibleProperty, new Binding(nameof(KeyboardOverlayViewModel.IsUperCase), converter: new InvertedBoolConverter()));
        row.Add(upperCaseKey);

        var lowerCaseKey = new Button();
        lowerCaseKey.SetBinding(Button.CommandProperty, nameof(KeyboardOverlayViewModel.ShowLowercaseCommand));
        lowerCaseKey.SetBinding(IsVisibleProperty, nameof(KeyboardOverlayViewModel.IsUperCase));
        row.Add(lowerCaseKey);

        var symbolKey = new Button();
        symbolKey.SetBinding(Button.CommandProperty, nameof(KeyboardOverlayViewModel.HideSymbolCommand));
        symbolKey.SetBinding(IsVisibleProperty, nameof(KeyboardOverlayViewModel.IsSymbol));
        row.Add(symbolKey);
    }

    private static Button CreateCharKey(string keyName)
    {
        var key = new Button();
        // Text and command parameter use the same path, so a tap sends the exact character shown.
        key.SetBinding(Button.TextProperty, $"{keyName}.Value");
        key.SetBinding(Button.CommandParameterProperty, $"{keyName}.Value");
        key.SetBinding(Button.CommandProperty, nameof(KeyboardOverlayViewModel.CharCommand));
        return key;
    }
}

public class ValueForKeyReturnConverter : IValueConverter
{

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        string filterValues = parameter as string;

        if (value == null)
            return null;

        if (value is IList<string> && !string.IsNullOrEmpty(filterValues))
        {
            // Contains on a string tests for a substring: for value ["a","bc"] and parameter
            // "xbc", "bc" is returned.
            var lstString = (value as IList<string>).Where(x => filterValues.Contains(x));
            return lstString.Count() > 0 ? lstString.First() : null;
        }

        // Values that are not lists, or an empty filter, pass through unchanged.
        return value;
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => null;
}
