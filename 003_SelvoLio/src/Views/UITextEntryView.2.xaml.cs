using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
namespace SelvoLio.Views;

public partial class UITextEntryView : ContentView
{
    /// <summary>
    /// Every property below defaults to TwoWay except Text.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create(nameof(LabelText), typeof(string), typeof(UITextEntryView), string.Empty, BindingMode.TwoWay);

    /// <summary>
    /// Text defaults to OneWay, unlike the other properties here, so typing inside the control does
    /// not flow back to a bound source through this property; OnTextChanged runs on every change to
    /// it.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(UITextEntryView), string.Empty, BindingMode.OneWay, propertyChanged: static (bindable, oldValue, newValue) => OnTextChanged(bindable, oldValue, newValue));

    public static readonly BindableProperty KeyboardProperty =
        BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(UITextEntryView), Keyboard.Default, BindingMode.TwoWay);

    /// <summary>
    /// int.MaxValue as the default places no practical limit on length until a smaller value is
    /// set.
    /// </summary>
    public static readonly BindableProperty MaxLengthProperty =
        BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(UITextEntryView), int.MaxValue, BindingMode.TwoWay);

    /// <summary>
    /// OnKeyboardCommandChanged runs whenever a different command instance is assigned, including a
    /// change to or from null.
    /// </summary>
    public static readonly BindableProperty KeyboardCommandProperty =
        BindableProperty.Create(nameof(KeyboardCommand), typeof(ICommand), typeof(UITextEntryView), null, BindingMode.TwoWay, propertyChanged: OnKeyboardCommandChanged);

    public static readonly BindableProperty KeyboardCommandParameterProperty =
        BindableProperty.Create(nameof(KeyboardCommandParameter), typeof(object), typeof(UITextEntryView), null, BindingMode.TwoWay);

    /// <summary>
    /// OnResetCommandChanged runs whenever a different command instance is assigned, including a
    /// change to or from null.
    /// </summary>
    public static readonly BindableProperty ResetCommandProperty =
        BindableProperty.Create(nameof(ResetCommand), typeof(ICommand), typeof(UITextEntryView), null, BindingMode.TwoWay, propertyChanged: OnResetCommandChanged);

    public static readonly BindableProperty ResetCommandParameterProperty =
        BindableProperty.Create(nameof(ResetCommandParameter), typeof(object), typeof(UITextEntryView), null, BindingMode.TwoWay);

    /// <summary>
    /// OnIsPasswordChanged runs on each toggle, so masking can change after the control is shown.
    /// </summary>
    public static readonly BindableProperty IsPasswordProperty =
        BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(UITextEntryView), false, BindingMode.TwoWay, propertyChanged: OnIsPasswordChanged);

    public static readonly BindableProperty IsReadOnlyProperty =
        BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(UITextEntryView), false, BindingMode.TwoWay);

    public static readonly BindableProperty LabelFontSizeProperty =
        BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(UITextEntryView), 10.0, BindingMode.TwoWay);

    /// <summary>
    /// A default of -1.0 is a negative size, which sets it apart from any real font size that has
    /// been set.
    /// </summary>
    public static readonly BindableProperty EntryFontSizeProperty =
        BindableProperty.Create(nameof(EntryFontSize), typeof(double), typeof(UITextEntryView), -1.0, BindingMode.TwoWay);

    public static readonly BindableProperty FontAttributesProperty =
        BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(UITextEntryView), FontAttributes.None, BindingMode.TwoWay);

    /// <summary>
    /// FontSize also defaults to -1.0, separate from EntryFontSize and LabelFontSize, which has a
    /// real default of 10.0.
    /// </summary>
    public static readonly BindableProperty FontSizeProperty =
        BindableProperty.Create(nameof(FontSize), typeof(double), typeof(UITextEntryView), -1.0, BindingMode.TwoWay);

    public static readonly BindableProperty HorizontalTextAlignmentProperty =
        BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(UITextEntryView), TextAlignment.Start, BindingMode.TwoWay);

    public static readonly BindableProperty VerticalTextAlignmentProperty =
        BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(UITextEntryView), TextAlignment.Center, BindingMode.TwoWay);

    /// <summary>
    /// A null TextColor is the default, so no colour is set here until one is assigned.
    /// </summary>
    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Microsoft.Maui.Graphics.Color), typeof(UITextEntryView), null, BindingMode.TwoWay);

    public static readonly BindableProperty TextDecorationsProperty =
        BindableProperty.Create(nameof(TextDecorations), typeof(TextDecorations), typeof(UITextEntryView), TextDecorations.None, BindingMode.TwoWay);

    public static readonly BindableProperty ShouldShowFloatingLabelProperty =
        BindableProperty.Create(nameof(ShouldShowFloatingLabel), typeof(bool), typeof(UITextEntryView), false, BindingMode.TwoWay);

    public static readonly BindableProperty ShouldShowResetButtonProperty =
        BindableProperty.Create(nameof(ShouldShowResetButton), typeof(bool), typeof(UITextEntryView), false, BindingMode.TwoWay);

    public static readonly BindableProperty ShouldShowKeyboardButtonProperty =
        BindableProperty.Create(nameof(ShouldShowKeyboardButton), typeof(bool), typeof(UITextEntryView), false, BindingMode.TwoWay);
}
