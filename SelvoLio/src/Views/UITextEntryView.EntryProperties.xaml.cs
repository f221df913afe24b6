/*
 * Declares the bindable properties of a composite text-entry view and the CLR wrappers that read
 * and write them through GetValue and SetValue, so XAML bindings and code share one backing store
 * per property. Text defaults to one-way binding and every other property here to two-way. Text is
 * the only property with a change callback: each change recomputes ShouldShowFloatingLabel from
 * LabelText and the new text.
 */
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
namespace SelvoLio.Views;

public partial class UITextEntryView : ContentView
{

    /// <summary>
    /// The static lambda only forwards to OnTextChanged. MAUI does not raise it for the
    /// string.Empty default, so ShouldShowFloatingLabel is first computed when Text is actually
    /// set.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(UITextEntryView), string.Empty, BindingMode.OneWay, propertyChanged: static (bindable, oldValue, newValue) => OnTextChanged(bindable, oldValue, newValue));

    public static readonly BindableProperty KeyboardProperty =
        BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(UITextEntryView), Keyboard.Default, BindingMode.TwoWay);

    /// <summary>
    /// The default of int.MaxValue means no practical length cap until a binding or setter lowers
    /// it.
    /// </summary>
    public static readonly BindableProperty MaxLengthProperty =
        BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(UITextEntryView), int.MaxValue, BindingMode.TwoWay);

    /// <summary>
    /// The entry binds its IsPassword to this property, so masking can change after the control is shown.
    /// </summary>
    public static readonly BindableProperty IsPasswordProperty =
        BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(UITextEntryView), false, BindingMode.TwoWay);

    public static readonly BindableProperty IsReadOnlyProperty =
        BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(UITextEntryView), false, BindingMode.TwoWay);

    /// <summary>
    /// The label size defaults to 10.0. EntryFontSize and FontSize below default to -1.0 instead,
    /// so code that reads them must allow for that negative value.
    /// </summary>
    public static readonly BindableProperty LabelFontSizeProperty =
        BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(UITextEntryView), 10.0, BindingMode.TwoWay);

    public static readonly BindableProperty EntryFontSizeProperty =
        BindableProperty.Create(nameof(EntryFontSize), typeof(double), typeof(UITextEntryView), -1.0, BindingMode.TwoWay);

    public static readonly BindableProperty FontAttributesProperty =
        BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(UITextEntryView), FontAttributes.None, BindingMode.TwoWay);

    public static readonly BindableProperty FontSizeProperty =
        BindableProperty.Create(nameof(FontSize), typeof(double), typeof(UITextEntryView), -1.0, BindingMode.TwoWay);

    public static readonly BindableProperty HorizontalTextAlignmentProperty =
        BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(UITextEntryView), TextAlignment.Start, BindingMode.TwoWay);

    public static readonly BindableProperty VerticalTextAlignmentProperty =
        BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(UITextEntryView), TextAlignment.Center, BindingMode.TwoWay);

    /// <summary>
    /// The default value is null, so the TextColor getter returns null until a color is assigned or
    /// bound.
    /// </summary>
    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Microsoft.Maui.Graphics.Color), typeof(UITextEntryView), null, BindingMode.TwoWay);

    public static readonly BindableProperty TextDecorationsProperty =
        BindableProperty.Create(nameof(TextDecorations), typeof(TextDecorations), typeof(UITextEntryView), TextDecorations.None, BindingMode.TwoWay);

    public string Text
    {
        // The cast matches the string type registered in TextProperty. Assigning null stores null,
        // and this getter returns it as is.
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// All these wrappers only forward to the bindable property, so setting them in code goes
    /// through the same validation, change notification and binding updates as XAML.
    /// </summary>
    public int MaxLength
    {
        get => (int)GetValue(MaxLengthProperty);
        set => SetValue(MaxLengthProperty, value);
    }

    public bool IsPassword
    {
        get => (bool)GetValue(IsPasswordProperty);
        set => SetValue(IsPasswordProperty, value);
    }

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    public double LabelFontSize
    {
        get => (double)GetValue(LabelFontSizeProperty);
        set => SetValue(LabelFontSizeProperty, value);
    }

    public double EntryFontSize
    {
        get => (double)GetValue(EntryFontSizeProperty);
        set => SetValue(EntryFontSizeProperty, value);
    }

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    public TextAlignment HorizontalTextAlignment
    {
        get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
        set => SetValue(HorizontalTextAlignmentProperty, value);
    }

    public TextAlignment VerticalTextAlignment
    {
        get => (TextAlignment)GetValue(VerticalTextAlignmentProperty);
        set => SetValue(VerticalTextAlignmentProperty, value);
    }

    /// <summary>
    /// The fully qualified type keeps this Color distinct from any other Color type in scope.
    /// </summary>
    public Microsoft.Maui.Graphics.Color TextColor
    {
        get => (Microsoft.Maui.Graphics.Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    /// <summary>
    /// The floating label follows the text as it follows the label text (LabelTextChanged): shown when there is a label
    /// and the entry holds non-whitespace text.
    /// </summary>
    private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // The pattern check ignores callbacks from other bindable types. A non-string newValue
        // becomes null through "as", which counts as empty. For example, with LabelText "Name",
        // the text "  " gives false and "Bob" gives true. With LabelText null or empty, the result
        // is false whatever the text.
        if (bindable is UITextEntryView view)
            view.ShouldShowFloatingLabel = !string.IsNullOrEmpty(view.LabelText) && !string.IsNullOrWhiteSpace(newValue as string);
    }
}
