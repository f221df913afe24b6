/*
 * Exposes the settings of a XAML-backed content view as bindable properties, so callers can set or
 * bind the field text, label text, keyboard, length limit, font and alignment values and two
 * commands. Most properties only store a value, but Text, ResetCommand and KeyboardCommand each
 * register a change callback. Each of those callbacks calls UpdateVisibilityFlags, which
 * recomputes three derived flags. The flags can be read and bound by outside code but are set only
 * inside the class, so they always follow from the current text and commands. The constructor also
 * runs that update after the markup loads.
 */
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UIEditorEntryView : ContentView
{
    /// <summary>
    /// Plain pass-through value with no change callback, so changing the label text leaves the
    /// derived flags as they are.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
        nameof(LabelText), typeof(string), typeof(UIEditorEntryView), string.Empty, BindingMode.OneWay);

    /// <summary>
    /// The only property with two-way binding by default, so text edited in the view flows back to
    /// the bound source. Its callback keeps the label and reset flags in step with whether any text
    /// is present.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        nameof(Text), typeof(string), typeof(UIEditorEntryView), string.Empty, BindingMode.TwoWay,
        propertyChanged: OnTextChanged);

    public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(
        nameof(Keyboard), typeof(Keyboard), typeof(UIEditorEntryView), Keyboard.Default, BindingMode.OneWay);

    /// <summary>
    /// The default of int.MaxValue puts no practical cap on length until a caller sets a smaller
    /// value.
    /// </summary>
    public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
        nameof(MaxLength), typeof(int), typeof(UIEditorEntryView), int.MaxValue, BindingMode.OneWay);

    /// <summary>
    /// A callback is registered because the keyboard flag depends only on whether this command is
    /// null. Assigning or clearing the command therefore shows or hides that button at once.
    /// </summary>
    public static readonly BindableProperty KeyboardCommandProperty = BindableProperty.Create(
        nameof(KeyboardCommand), typeof(ICommand), typeof(UIEditorEntryView), default, BindingMode.OneWay,
        propertyChanged: OnKeyboardCommandChanged);

    public static readonly BindableProperty KeyboardCommandParameterProperty = BindableProperty.Create(
        nameof(KeyboardCommandParameter), typeof(object), typeof(UIEditorEntryView), default, BindingMode.OneWay);

    /// <summary>
    /// A callback is registered because the reset flag needs both a non-null command and non-empty
    /// text. Changing only the command must trigger a recheck as well.
    /// </summary>
    public static readonly BindableProperty ResetCommandProperty = BindableProperty.Create(
        nameof(ResetCommand), typeof(ICommand), typeof(UIEditorEntryView), default, BindingMode.OneWay,
        propertyChanged: OnResetCommandChanged);

    public static readonly BindableProperty ResetCommandParameterProperty = BindableProperty.Create(
        nameof(ResetCommandParameter), typeof(object), typeof(UIEditorEntryView), default, BindingMode.OneWay);

    public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(
        nameof(IsReadOnly), typeof(bool), typeof(UIEditorEntryView), default(bool), BindingMode.OneWay);

    public static readonly BindableProperty LabelFontSizeProperty = BindableProperty.Create(
        nameof(LabelFontSize), typeof(double), typeof(UIEditorEntryView), 10d, BindingMode.OneWay);

    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(
        nameof(FontAttributes), typeof(FontAttributes), typeof(UIEditorEntryView), FontAttributes.None, BindingMode.OneWay);

    /// <summary>
    /// The default of -1 is a plain stored value that this class never reads or checks.
    /// </summary>
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
        nameof(FontSize), typeof(double), typeof(UIEditorEntryView), -1d, BindingMode.OneWay);

    public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(
        nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(UIEditorEntryView), TextAlignment.Start, BindingMode.OneWay);

    public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(
        nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(UIEditorEntryView), TextAlignment.Start, BindingMode.OneWay);

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        nameof(TextColor), typeof(Color), typeof(UIEditorEntryView), default(Color), BindingMode.OneWay);

    public static readonly BindableProperty AutoSizeProperty = BindableProperty.Create(
        nameof(AutoSize), typeof(EditorAutoSizeOption), typeof(UIEditorEntryView), EditorAutoSizeOption.Disabled, BindingMode.OneWay);

    /// <summary>
    /// Derived state: the three ShouldShow properties are recomputed from Text and the commands, so
    /// any value stored here is overwritten on the next relevant change.
    /// </summary>
    public static readonly BindableProperty ShouldShowFloatingLabelProperty = BindableProperty.Create(
        nameof(ShouldShowFloatingLabel), typeof(bool), typeof(UIEditorEntryView), default(bool), BindingMode.OneWay);

    public static readonly BindableProperty ShouldShowResetButtonProperty = BindableProperty.Create(
        nameof(ShouldShowResetButton), typeof(bool), typeof(UIEditorEntryView), default(bool), BindingMode.OneWay);

    public static readonly BindableProperty ShouldShowKeyboardButtonProperty = BindableProperty.Create(
        nameof(ShouldShowKeyboardButton), typeof(bool), typeof(UIEditorEntryView), default(bool), BindingMode.OneWay);

    /// <summary>
    /// Text displayed above the field.
    /// </summary>
    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    /// <summary>
    /// Text typed in the field.
    /// </summary>
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// Type of keyboard shown for the field.
    /// </summary>
    public Keyboard Keyboard
    {
        get => (Keyboard)GetValue(KeyboardProperty);
        set => SetValue(KeyboardProperty, value);
    }

    /// <summary>
    /// Maximum text length allowed by the field.
    /// </summary>
    public int MaxLength
    {
        get => (int)GetValue(MaxLengthProperty);
        set => SetValue(MaxLengthProperty, value);
    }

    /// <summary>
    /// Command executed by the keyboard button.
    /// </summary>
    public ICommand KeyboardCommand
    {
        get => (ICommand)GetValue(KeyboardCommandProperty);
        set => SetValue(KeyboardCommandProperty, value);
    }

    /// <summary>
    /// Parameter passed to the keyboard command.
    /// </summary>
    public object? KeyboardCommandParameter
    {
        get => GetValue(KeyboardCommandParameterProperty);
        set => SetValue(KeyboardCommandParameterProperty, value);
    }

    /// <summary>
    /// Command executed by the reset button.
    /// </summary>
    public ICommand ResetCommand
    {
        get => (ICommand)GetValue(ResetCommandProperty);
        set => SetValue(ResetCommandProperty, value);
    }

    /// <summary>
    /// Parameter passed to the reset command.
    /// </summary>
    public object? ResetCommandParameter
    {
        get => GetValue(ResetCommandParameterProperty);
        set => SetValue(ResetCommandParameterProperty, value);
    }

    /// <summary>
    /// Whether the field can be modified.
    /// </summary>
    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    /// <summary>
    /// Font size of the floating label.
    /// </summary>
    public double LabelFontSize
    {
        get => (double)GetValue(LabelFontSizeProperty);
        set => SetValue(LabelFontSizeProperty, value);
    }

    /// <summary>
    /// Font attributes applied to the input text.
    /// </summary>
    public FontAttributes FontAttributes
    {
        get => (FontAttributes)GetValue(FontAttributesProperty);
        set => SetValue(FontAttributesProperty, value);
    }

    /// <summary>
    /// Font size of the input text.
    /// </summary>
    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    /// <summary>
    /// Horizontal alignment of the input text.
    /// </summary>
    public TextAlignment HorizontalTextAlignment
    {
        get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
        set => SetValue(HorizontalTextAlignmentProperty, value);
    }

    /// <summary>
    /// Vertical alignment of the input text.
    /// </summary>
    public TextAlignment VerticalTextAlignment
    {
        get => (TextAlignment)GetValue(VerticalTextAlignmentProperty);
        set => SetValue(VerticalTextAlignmentProperty, value);
    }

    /// <summary>
    /// Color of the input text.
    /// </summary>
    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    /// <summary>
    /// Controls editor auto-sizing behavior.
    /// </summary>
    public EditorAutoSizeOption AutoSize
    {
        get => (EditorAutoSizeOption)GetValue(AutoSizeProperty);
        set => SetValue(AutoSizeProperty, value);
    }

    /// <summary>
    /// Indicates whether the floating label should be shown.
    /// </summary>
    public bool ShouldShowFloatingLabel
    {
        get => (bool)GetValue(ShouldShowFloatingLabelProperty);
        // The setter is private so that only UpdateVisibilityFlags decides the value from outside
        // the class's point of view.
        private set => SetValue(ShouldShowFloatingLabelProperty, value);
    }

    /// <summary>
    /// Indicates whether the reset button should be shown.
    /// </summary>
    public bool ShouldShowResetButton
    {
        get => (bool)GetValue(ShouldShowResetButtonProperty);
        private set => SetValue(ShouldShowResetButtonProperty, value);
    }

    /// <summary>
    /// Indicates whether the keyboard button should be shown.
    /// </summary>
    public bool ShouldShowKeyboardButton
    {
        get => (bool)GetValue(ShouldShowKeyboardButtonProperty);
        private set => SetValue(ShouldShowKeyboardButtonProperty, value);
    }

    /// <summary>
    /// The constructor loads the markup first, then computes the flags once. The flags then match
    /// the state after loading, even when no callback fired because every value still equals its
    /// default.
    /// </summary>
    public UIEditorEntryView()
    {
        InitializeComponent();
        UpdateVisibilityFlags();
    }

    /// <summary>
    /// The callback is static because BindableProperty.Create takes a static delegate. The type
    /// check recovers the instance whose property changed before updating that instance's flags.
    /// </summary>
    private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIEditorEntryView control)
        {
            control.UpdateVisibilityFlags();
        }
    }

    /// <summary>
    /// Same pattern as OnTextChanged: any new or cleared reset command leads to a full recompute of
    /// all three flags.
    /// </summary>
    private static void OnResetCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIEditorEntryView control)
        {
            control.UpdateVisibilityFlags();
        }
    }

    /// <summary>
    /// Same pattern again for the keyboard command; recomputing all flags is cheap and keeps them
    /// consistent.
    /// </summary>
    private static void OnKeyboardCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIEditorEntryView control)
        {
            control.UpdateVisibilityFlags();
        }
    }

    /// <summary>
    /// Recomputes all three flags from current values rather than from the single property that
    /// changed, so the order of property changes cannot leave a stale flag.
    /// </summary>
    private void UpdateVisibilityFlags()
    {
        // Null and empty text both count as no text, so a null bound value hides the label and
        // reset button just like "".
        bool hasText = !string.IsNullOrEmpty(Text);
        ShouldShowFloatingLabel = hasText;
        // Example: with Text "abc" and a reset command set, this is true. Clearing Text to ""
        // makes it false even though the command remains, and with Text "abc" but no command it is
        // also false.
        ShouldShowResetButton = ResetCommand is not null && hasText;
        // Unlike the other two flags this ignores the text, so with a keyboard command set the
        // button stays true while the field is empty.
        ShouldShowKeyboardButton = KeyboardCommand is not null;
    }
}
