/*
 * Loads the final confirmation dialog and defines a converter that negates booleans.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

/// <summary>
/// Dialogue de confirmation finale avant validation de commande.
/// </summary>
public partial class FinalConfirmDialogView : ContentView
{
    public FinalConfirmDialogView()
    {
        InitializeComponent();
    }
}

/// <summary>
/// Convertisseur booléen invertible.
/// </summary>
[ContentProperty(nameof(Source))]
public class InverseBooleanConverter : IValueConverter
{
    /// <summary>
    /// Set from XAML element content through the ContentProperty attribute. Convert and ConvertBack
    /// do not read it.
    /// </summary>
    public object Source { get; set; } = false;

    /// <summary>
    /// Null or any non-bool value counts as false, so it converts to true.
    /// </summary>
    public object Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
    {
        var boolValue = value as bool? ?? false;
        return !boolValue;
    }

    /// <summary>
    /// Applies the same inversion in reverse, so two-way bindings round-trip.
    /// </summary>
    public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
    {
        var boolValue = value as bool? ?? false;
        return !boolValue;
    }
}
