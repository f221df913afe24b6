/*
 * Declares the bindable properties of a content view that pairs a labelled text value with advance
 * and reset commands, plus font sizes and visibility flags for its floating label and two buttons.
 * Each property is a static registration owned by the view type, read and set through the instance
 * properties with matching names. Changes to Text, AdvanceCommand and ResetCommand run the static
 * callbacks OnTextChanged, OnAdvanceCommandChanged and OnResetCommandChanged. The other properties
 * only store their values.
 */
namespace SelvoLio.Views;

using System.Windows.Input;

public partial class UIChoiceEntryView : ContentView
{
	/// <summary>
	/// Defaults to an empty string rather than null. Being one-way, the view reads it from the
	/// binding source but never writes it back.
	/// </summary>
	public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create(
            propertyName: nameof(LabelText),
            returnType: typeof(string),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Two-way by default, so a bound Text needs no explicit Mode for the view's edits to reach the
    /// source. Every change, from either side, runs OnTextChanged.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(
            propertyName: nameof(Text),
            returnType: typeof(string),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTextChanged);

    /// <summary>
    /// Null by default, so an unbound view has no advance command. Swapping it runs
    /// OnAdvanceCommandChanged.
    /// </summary>
    public static readonly BindableProperty AdvanceCommandProperty =
        BindableProperty.Create(
            propertyName: nameof(AdvanceCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnAdvanceCommandChanged);

    /// <summary>
    /// Has no change callback, so updating only this value runs no handler.
    /// </summary>
    public static readonly BindableProperty AdvanceCommandParameterProperty =
        BindableProperty.Create(
            propertyName: nameof(AdvanceCommandParameter),
            returnType: typeof(object),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Null by default. Each change runs OnResetCommandChanged.
    /// </summary>
    public static readonly BindableProperty ResetCommandProperty =
        BindableProperty.Create(
            propertyName: nameof(ResetCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnResetCommandChanged);

    public static readonly BindableProperty ResetCommandParameterProperty =
        BindableProperty.Create(
            propertyName: nameof(ResetCommandParameter),
            returnType: typeof(object),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// The default is written as 10.0, not 10, because BindableProperty.Create throws an
    /// ArgumentException when the default does not match the double return type.
    /// </summary>
    public static readonly BindableProperty FloatingLabelFontSizeProperty =
        BindableProperty.Create(
            propertyName: nameof(FloatingLabelFontSize),
            returnType: typeof(double),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: 10.0,
            defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Also a double literal for the same reason. Its default of -1.0 differs from the floating
    /// label's 10.0.
    /// </summary>
    public static readonly BindableProperty LabelFontSizeProperty =
        BindableProperty.Create(
            propertyName: nameof(LabelFontSize),
            returnType: typeof(double),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: -1.0,
            defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// This flag and the two below all default to false and are one-way with no callbacks.
    /// </summary>
    public static readonly BindableProperty ShouldShowFloatingLabelProperty =
        BindableProperty.Create(
            propertyName: nameof(ShouldShowFloatingLabel),
            returnType: typeof(bool),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty ShouldShowResetButtonProperty =
        BindableProperty.Create(
            propertyName: nameof(ShouldShowResetButton),
            returnType: typeof(bool),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty ShouldShowAdvanceButtonProperty =
        BindableProperty.Create(
            propertyName: nameof(ShouldShowAdvanceButton),
            returnType: typeof(bool),
            declaringType: typeof(UIChoiceEntryView),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);
}
