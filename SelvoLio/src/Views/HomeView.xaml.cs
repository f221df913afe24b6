/*
 * Holds the home view and a converter that tells whether a logo URL is present.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using SelvoLio.Services;

namespace SelvoLio.Views;

/// <summary>
/// Converts a logo URL to a bool: true only for a non-empty string. Null, an empty string and
/// non-string values give false.
/// </summary>
public class LogoUrlConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
    {
        var logoUrl = value as string;
        return !string.IsNullOrEmpty(logoUrl);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
    {
        // Only one-way use is supported; returning DoNothing leaves the source unchanged.
        return Binding.DoNothing;
    }
}

public partial class HomeView : ContentView
{
    public HomeView()
    {
        InitializeComponent();
    }
}
