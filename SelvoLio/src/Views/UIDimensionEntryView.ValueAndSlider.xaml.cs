/*
 * A numeric dimension editor in which a null Value means "Auto". A label, a slider and increment,
 * decrement and Auto buttons all feed the same Value property. Every change to Value or Unit
 * recomputes the display text, its color and HasValue, then repositions the slider. A change to
 * Minimum or Maximum only repositions the slider. The _syncingSlider flag lets the code move the
 * slider without the slider's change event writing a number back into Value.
 */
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
    /// Two-way and nullable, where null is the "Auto" state. Setting it from a binding, the slider
    /// or a button all run OnValueChanged.
    /// </summary>
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(
            nameof(Value),
            typeof(double?),
            typeof(UIDimensionEntryView),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnValueChanged);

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

    public static readonly BindableProperty DefaultValueProperty =
        BindableProperty.Create(
            nameof(DefaultValue),
            typeof(double),
            typeof(UIDimensionEntryView),
            0d,
            BindingMode.OneWay);

    /// <summary>
    /// Shares OnValueChanged with Value, so changing the unit refreshes ValueText even while Value
    /// stays the same.
    /// </summary>
    public static readonly BindableProperty UnitProperty =
        BindableProperty.Create(
            nameof(Unit),
            typeof(string),
            typeof(UIDimensionEntryView),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: OnValueChanged);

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

    public static readonly BindableProperty HasValueProperty =
        BindableProperty.Create(
            nameof(HasValue),
            typeof(bool),
            typeof(UIDimensionEntryView),
            false,
            BindingMode.OneWay);

    public static readonly BindableProperty HasHintProperty =
        BindableProperty.Create(
            nameof(HasHint),
            typeof(bool),
            typeof(UIDimensionEntryView),
            false,
            BindingMode.OneWay);
    /// <summary>
    /// True only inside SyncSlider, while the code itself sets the slider's range and value.
    /// </summary>
    private bool _syncingSlider;

    public UIDimensionEntryView()
    {
        InitializeComponent();
        // Property-changed callbacks do not fire for default values, so this call pushes the
        // default 0 to 100 range and DefaultValue onto the slider once.
        OnRangeChanged(this, null, null);
    }

    public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
    public string HintText { get => (string)GetValue(HintTextProperty); set => SetValue(HintTextProperty, value); }
    public double? Value { get => (double?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
    public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
    public double Step { get => (double)GetValue(StepProperty); set => SetValue(StepProperty, value); }
    public double DefaultValue { get => (double)GetValue(DefaultValueProperty); set => SetValue(DefaultValueProperty, value); }
    public string Unit { get => (string)GetValue(UnitProperty); set => SetValue(UnitProperty, value); }
    public string ValueText { get => (string)GetValue(ValueTextProperty); set => SetValue(ValueTextProperty, value); }
    public Color ValueTextColor { get => (Color)GetValue(ValueTextColorProperty); set => SetValue(ValueTextColorProperty, value); }
    public bool HasValue { get => (bool)GetValue(HasValueProperty); set => SetValue(HasValueProperty, value); }
    public bool HasHint { get => (bool)GetValue(HasHintProperty); set => SetValue(HasHintProperty, value); }

    /// <summary>
    /// HasHint is derived from HintText, so callers should set HintText rather than HasHint.
    /// </summary>
    private static void OnHintTextChanged(BindableObject bindable, object oldValue, object newValue)
        => ((UIDimensionEntryView)bindable).HasHint = !string.IsNullOrEmpty(newValue as string);

    private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var view = (UIDimensionEntryView)bindable;
        view.HasValue = view.Value.HasValue;
        // Formats to at most two decimals and trims the trailing space when Unit is empty. For
        // example, 2.5 with unit "px" shows "2.5 px", and 2.5 with no unit shows "2.5".
        view.ValueText = view.Value.HasValue ? $"{view.Value:0.##} {view.Unit}".TrimEnd() : "Auto";
        // Sets null rather than gray when a value exists. Gray is used only for the "Auto" text.
        view.ValueTextColor = view.Value.HasValue ? null : Colors.Gray;
        view.SyncSlider();
    }

    private static void OnRangeChanged(BindableObject bindable, object oldValue, object newValue)
        => ((UIDimensionEntryView)bindable).SyncSlider();

    /// <summary>
    /// Puts the slider on the range and on the value (or DefaultValue while "Auto") without the
    /// slider's own ValueChanged writing back into Value.
    /// </summary>
    private void SyncSlider()
    {
        _syncingSlider = true;
        // Picks the assignment order so the slider's Minimum never rises above its current Maximum
        // midway. For example, moving from 0 to 100 to a range of 200 to 300 sets Maximum to 300
        // first, then Minimum to 200.
        if (Minimum >= PART_Slider.Maximum)
        {
            PART_Slider.Maximum = Maximum;
            PART_Slider.Minimum = Minimum;
        }
        else
        {
            PART_Slider.Minimum = Minimum;
            PART_Slider.Maximum = Maximum;
        }
        // While in "Auto" the slider rests at DefaultValue, but Value stays null because the guard
        // flag is still set.
        PART_Slider.Value = Value ?? DefaultValue;
        _syncingSlider = false;
    }

    private void OnSliderValueChanged(object sender, ValueChangedEventArgs e)
    {
        // Snaps to a multiple of Step counted from zero, not from Minimum, using Math.Round's
        // default rounding. With Step 5, a slider value of 12.3 becomes 10. Assigning Value
        // re-enters SyncSlider, which moves the slider onto the snapped number.
        if (!_syncingSlider)
            Value = Step > 0 ? Math.Round(e.NewValue / Step) * Step : e.NewValue;
    }

    /// <summary>
    /// From "Auto" the step starts at DefaultValue, and the result is clamped to Minimum but not
    /// snapped to Step. With DefaultValue 0, Step 1 and Minimum 0, one click leaves "Auto" with a
    /// Value of 0.
    /// </summary>
    private void OnDecrementClicked(object sender, EventArgs e) => Value = Math.Max(Minimum, (Value ?? DefaultValue) - Step);

    /// <summary>
    /// Mirrors decrement: starts from DefaultValue when Value is null and is clamped to Maximum.
    /// </summary>
    private void OnIncrementClicked(object sender, EventArgs e) => Value = Math.Min(Maximum, (Value ?? DefaultValue) + Step);

    /// <summary>
    /// Returns to "Auto": the text becomes gray "Auto" and the slider goes back to DefaultValue.
    /// </summary>
    private void OnAutoClicked(object sender, EventArgs e) => Value = null;
}
