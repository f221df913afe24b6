using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UIDimensionEntryView : ContentView
{
    public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create(
            nameof(LabelText),
            typeof(string),
            typeof(UIDimensionEntryView),
            string.Empty,
            BindingMode.OneWay);

    public static readonly BindableProperty HintTextProperty =
        BindableProperty.Create(
            nameof(HintText),
            typeof(string),
            typeof(UIDimensionEntryView),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: OnHintTextChanged);

    /// <summary>
    /// Null means no value is set; the "Auto" and grey defaults of ValueText and ValueTextColor
    /// match that empty state. TwoWay lets an edit here flow back to the bound view model.
    /// </summary>
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(
            nameof(Value),
            typeof(double?),
            typeof(UIDimensionEntryView),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnValueChanged);

    /// <summary>
    /// Minimum and Maximum share one handler so that either bound can react when the range moves;
    /// the default range is 0 to 100.
    /// </summary>
    public static readonly BindableProperty MinimumProperty =
        BindableProperty.Create(
            nameof(Minimum),
            typeof(double),
            typeof(UIDimensionEntryView),
            0d,
            BindingMode.OneWay,
            propertyChanged: OnRangeChanged);

    public static readonly BindableProperty MaximumProperty =
        BindableProperty.Create(
            nameof(Maximum),
            typeof(double),
            typeof(UIDimensionEntryView),
            100d,
            BindingMode.OneWay,
            propertyChanged: OnRangeChanged);

    public static readonly BindableProperty StepProperty =
        BindableProperty.Create(
            nameof(Step),
            typeof(double),
            typeof(UIDimensionEntryView),
            1d,
            BindingMode.OneWay);

    /// <summary>
    /// Kept separate from Value, which stays null until a value is set.
    /// </summary>
    public static readonly BindableProperty DefaultValueProperty =
        BindableProperty.Create(
            nameof(DefaultValue),
            typeof(double),
            typeof(UIDimensionEntryView),
            0d,
            BindingMode.OneWay);

    /// <summary>
    /// Changing the unit reruns the value handler as well, since the unit is part of the shown
    /// value text.
    /// </summary>
    public static readonly BindableProperty UnitProperty =
        BindableProperty.Create(
            nameof(Unit),
            typeof(string),
            typeof(UIDimensionEntryView),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: OnValueChanged);

    /// <summary>
    /// Read-only by convention: the value and unit handlers derive this, so a binding that sets it
    /// can be overwritten on the next change.
    /// </summary>
    public static readonly BindableProperty ValueTextProperty =
        BindableProperty.Create(
            nameof(ValueText),
            typeof(string),
            typeof(UIDimensionEntryView),
            "Auto",
            BindingMode.OneWay);

    public static readonly BindableProperty ValueTextColorProperty =
        BindableProperty.Create(
            nameof(ValueTextColor),
            typeof(Color),
            typeof(UIDimensionEntryView),
            Colors.Gray,
            BindingMode.OneWay);

    /// <summary>
    /// Derived state like ValueText, false while Value is null.
    /// </summary>
    public static readonly BindableProperty HasValueProperty =
        BindableProperty.Create(
            nameof(HasValue),
            typeof(bool),
            typeof(UIDimensionEntryView),
            false,
            BindingMode.OneWay);

    /// <summary>
    /// Derived from HintText by its change handler, so the XAML can hide the hint row when there is
    /// no hint.
    /// </summary>
    public static readonly BindableProperty HasHintProperty =
        BindableProperty.Create(
            nameof(HasHint),
            typeof(bool),
            typeof(UIDimensionEntryView),
            false,
            BindingMode.OneWay);
}
