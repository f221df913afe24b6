// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: the generic
// bool ⇄ value converter bases that the app's converters (BoolToStringConverter, IntToBoolConverter...)
// derive from. Holds only what the app calls.
using System.Globalization;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Converters;

/// <summary>true gives <see cref="TrueValue"/>, false <see cref="FalseValue"/>; back, the true value gives true.</summary>
public class BoolToValueConverter<T> : IValueConverter
{
    public T TrueValue { get; set; }

    public T FalseValue { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is true ? TrueValue : FalseValue;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        Equals(value, TrueValue);
}

/// <summary>true when the value equals <see cref="TrueValue"/>; back, true gives <see cref="TrueValue"/>.</summary>
public class ValueToBoolConverter<T> : IValueConverter
{
    public T TrueValue { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        Equals(value, TrueValue);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is true ? TrueValue : Binding.DoNothing;
}
