// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: the value
// converters the app's pages use. Holds only what the app calls.
using System.Globalization;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Converters;

/// <summary>true ⇄ false, both ways. A value that is not a bool leaves the target unchanged.</summary>
public class InvertedBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is bool b ? !b : Binding.DoNothing;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is bool b ? !b : Binding.DoNothing;
}

/// <summary>true when the value is a string with at least one character.</summary>
public class IsStringNotNullOrEmptyConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is string s && s.Length > 0;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}

/// <summary>true gives <see cref="TrueObject"/>, false <see cref="FalseObject"/>; back, the true object gives true.</summary>
public class BoolToObjectConverter : IValueConverter
{
    public object TrueObject { get; set; }

    public object FalseObject { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is true ? TrueObject : FalseObject;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        Equals(value, TrueObject);
}

/// <summary>A converter made of functions.</summary>
public class FuncConverter<TFrom, TTo> : IValueConverter
{
    private readonly Func<TFrom, TTo> _Convert;
    private readonly Func<TTo, TFrom> _ConvertBack;

    public FuncConverter(Func<TFrom, TTo> convert = null, Func<TTo, TFrom> convertBack = null)
    {
        _Convert = convert;
        _ConvertBack = convertBack;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        _Convert is null ? Binding.DoNothing : _Convert(value is TFrom from ? from : default);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        _ConvertBack is null ? Binding.DoNothing : _ConvertBack(value is TTo to ? to : default);
}
