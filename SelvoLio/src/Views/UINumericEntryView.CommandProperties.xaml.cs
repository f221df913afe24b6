/*
 * Declares the numeric entry view's bindable properties: a caption, keyboard and reset commands
 * each with a parameter, a masking flag, label and entry font sizes, and three visibility flags.
 * Two of those flags are derived: assigning KeyboardCommand or ResetCommand runs a static change
 * handler that sets the matching ShouldShow flag from whether the new command is non-null. The CLR
 * properties below only wrap GetValue and SetValue, so setting one runs the same change handler
 * that a binding would.
 */
using System.Windows.Input;

namespace SelvoLio.Views;

public partial class UINumericEntryView : ContentView
{
    /// <summary>
    /// Most properties bind TwoWay by default, so a host binding without an explicit mode writes
    /// view-side changes back to its source.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
        nameof(LabelText), typeof(string), typeof(UINumericEntryView), string.Empty, BindingMode.TwoWay);

    /// <summary>
    /// Swapping the command runs OnKeyboardCommandChanged, so the keypad button follows whichever
    /// command is current rather than the first one bound.
    /// </summary>
    public static readonly BindableProperty KeyboardCommandProperty = BindableProperty.Create(
        nameof(KeyboardCommand), typeof(ICommand), typeof(UINumericEntryView), null, BindingMode.TwoWay,
        propertyChanged: OnKeyboardCommandChanged);

    /// <summary>
    /// No change handler here, so changing only the parameter leaves ShouldShowKeyboardButton as it
    /// is; that flag depends on the command alone.
    /// </summary>
    public static readonly BindableProperty KeyboardCommandParameterProperty = BindableProperty.Create(
        nameof(KeyboardCommandParameter), typeof(object), typeof(UINumericEntryView), null, BindingMode.TwoWay);

    /// <summary>
    /// Swapping the command runs OnResetCommandChanged, so the clear button follows whichever
    /// command is current.
    /// </summary>
    public static readonly BindableProperty ResetCommandProperty = BindableProperty.Create(
        nameof(ResetCommand), typeof(ICommand), typeof(UINumericEntryView), null, BindingMode.TwoWay,
        propertyChanged: OnResetCommandChanged);

    /// <summary>
    /// Like the keyboard parameter, changing it does not touch ShouldShowResetButton.
    /// </summary>
    public static readonly BindableProperty ResetCommandParameterProperty = BindableProperty.Create(
        nameof(ResetCommandParameter), typeof(object), typeof(UINumericEntryView), null, BindingMode.TwoWay);

    /// <summary>
    /// Toggling masking runs OnIsPasswordChanged, so the view can react after the first render as
    /// well as at creation.
    /// </summary>
    public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(
        nameof(IsPassword), typeof(bool), typeof(UINumericEntryView), false, BindingMode.TwoWay,
        propertyChanged: OnIsPasswordChanged);

    public static readonly BindableProperty LabelFontSizeProperty = BindableProperty.Create(
        nameof(LabelFontSize), typeof(double), typeof(UINumericEntryView), 12.0, BindingMode.TwoWay);

    /// <summary>
    /// The default is -1.0, unlike the label's fixed 12.0.
    /// </summary>
    public static readonly BindableProperty EntryFontSizeProperty = BindableProperty.Create(
        nameof(EntryFontSize), typeof(double), typeof(UINumericEntryView), -1.0, BindingMode.TwoWay);

    /// <summary>
    /// A plain flag with no handler, unlike the two flags below, which the command handlers derive.
    /// </summary>
    public static readonly BindableProperty ShouldShowFloatingLabelProperty = BindableProperty.Create(
        nameof(ShouldShowFloatingLabel), typeof(bool), typeof(UINumericEntryView), false, BindingMode.TwoWay);

    /// <summary>
    /// Derived by OnResetCommandChanged but still publicly settable: a value set directly lasts
    /// only until ResetCommand next changes, when it is recomputed from whether the new command is
    /// null.
    /// </summary>
    public static readonly BindableProperty ShouldShowResetButtonProperty = BindableProperty.Create(
        nameof(ShouldShowResetButton), typeof(bool), typeof(UINumericEntryView), false, BindingMode.TwoWay);

    /// <summary>
    /// Follows the same pattern as the reset flag, driven by KeyboardCommand through
    /// OnKeyboardCommandChanged.
    /// </summary>
    public static readonly BindableProperty ShouldShowKeyboardButtonProperty = BindableProperty.Create(
        nameof(ShouldShowKeyboardButton), typeof(bool), typeof(UINumericEntryView), false, BindingMode.TwoWay);
    public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
    public ICommand KeyboardCommand { get => (ICommand)GetValue(KeyboardCommandProperty); set => SetValue(KeyboardCommandProperty, value); }
    public object KeyboardCommandParameter { get => GetValue(KeyboardCommandParameterProperty); set => SetValue(KeyboardCommandParameterProperty, value); }
    public ICommand ResetCommand { get => (ICommand)GetValue(ResetCommandProperty); set => SetValue(ResetCommandProperty, value); }
    public object ResetCommandParameter { get => GetValue(ResetCommandParameterProperty); set => SetValue(ResetCommandParameterProperty, value); }
    public double LabelFontSize { get => (double)GetValue(LabelFontSizeProperty); set => SetValue(LabelFontSizeProperty, value); }
    public double EntryFontSize { get => (double)GetValue(EntryFontSizeProperty); set => SetValue(EntryFontSizeProperty, value); }
    public bool ShouldShowFloatingLabel { get => (bool)GetValue(ShouldShowFloatingLabelProperty); set => SetValue(ShouldShowFloatingLabelProperty, value); }
    public bool ShouldShowResetButton { get => (bool)GetValue(ShouldShowResetButtonProperty); set => SetValue(ShouldShowResetButtonProperty, value); }
    public bool ShouldShowKeyboardButton { get => (bool)GetValue(ShouldShowKeyboardButtonProperty); set => SetValue(ShouldShowKeyboardButtonProperty, value); }

    /// <summary>
    /// Shows the keypad button exactly while a command is bound: assigning a command gives true,
    /// and setting it back to null gives false. The handler runs only when the value actually
    /// changes, so with the default null command the flag keeps its false default.
    /// </summary>
    private static void OnKeyboardCommandChanged(BindableObject bindable, object oldValue, object newValue)
        => ((UINumericEntryView)bindable).ShouldShowKeyboardButton = newValue != null;

    /// <summary>
    /// Mirrors the keyboard handler for the clear button. Assigning the same command instance again
    /// does not rerun it.
    /// </summary>
    private static void OnResetCommandChanged(BindableObject bindable, object oldValue, object newValue)
        => ((UINumericEntryView)bindable).ShouldShowResetButton = newValue != null;
}
