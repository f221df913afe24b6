/*
 * A reusable view that edits one two-way bindable boolean, with bindable label text, column
 * widths, label alignment and the texts shown for true and false. Two commands set the value to
 * true or false, and each does nothing while IsReadOnly is set. IsSwitchEnabled is derived from
 * IsReadOnly, so the IsReadOnly change callback raises its notification by hand.
 */
using System.Windows.Input;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UIBoolEntryView : ContentView
{
    public UIBoolEntryView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Bindable properties use the usual pattern: a static descriptor holds the default value and
    /// binding mode, and an instance property wraps GetValue and SetValue.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create(nameof(LabelText), typeof(string), typeof(UIBoolEntryView), string.Empty, BindingMode.OneWay);

    public static readonly BindableProperty LabelWidthProperty =
        BindableProperty.Create(nameof(LabelWidth), typeof(GridLength), typeof(UIBoolEntryView), new GridLength(1, GridUnitType.Star), BindingMode.OneWay);

    public static readonly BindableProperty LabelTextVerticalOptionsProperty =
        BindableProperty.Create(nameof(LabelTextVerticalOptions), typeof(LayoutOptions), typeof(UIBoolEntryView), LayoutOptions.Center, BindingMode.OneWay);

    public static readonly BindableProperty LabelTextHorizontalOptionsProperty =
        BindableProperty.Create(nameof(LabelTextHorizontalOptions), typeof(LayoutOptions), typeof(UIBoolEntryView), LayoutOptions.Start, BindingMode.OneWay);

    public static readonly BindableProperty ValueWidthProperty =
        BindableProperty.Create(nameof(ValueWidth), typeof(GridLength), typeof(UIBoolEntryView), new GridLength(1, GridUnitType.Star), BindingMode.OneWay);

    /// <summary>
    /// The default mode is TwoWay, so changes made by the commands flow back to a bound source even
    /// when the consumer's binding does not state a mode.
    /// </summary>
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(nameof(Value), typeof(bool), typeof(UIBoolEntryView), false, BindingMode.TwoWay);

    /// <summary>
    /// TrueValue and FalseValue hold only the texts for the two states; they do not change what
    /// Value stores.
    /// </summary>
    public static readonly BindableProperty TrueValueProperty =
        BindableProperty.Create(nameof(TrueValue), typeof(string), typeof(UIBoolEntryView), "OUI", BindingMode.OneWay);

    public static readonly BindableProperty FalseValueProperty =
        BindableProperty.Create(nameof(FalseValue), typeof(string), typeof(UIBoolEntryView), "NON", BindingMode.OneWay);

    /// <summary>
    /// The change callback is what keeps IsSwitchEnabled in step with this property.
    /// </summary>
    public static readonly BindableProperty IsReadOnlyProperty =
        BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(UIBoolEntryView), false, BindingMode.OneWay, propertyChanged: OnIsReadOnlyChanged);

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public GridLength LabelWidth
    {
        get => (GridLength)GetValue(LabelWidthProperty);
        set => SetValue(LabelWidthProperty, value);
    }

    public LayoutOptions LabelTextVerticalOptions
    {
        get => (LayoutOptions)GetValue(LabelTextVerticalOptionsProperty);
        set => SetValue(LabelTextVerticalOptionsProperty, value);
    }

    public LayoutOptions LabelTextHorizontalOptions
    {
        get => (LayoutOptions)GetValue(LabelTextHorizontalOptionsProperty);
        set => SetValue(LabelTextHorizontalOptionsProperty, value);
    }

    public GridLength ValueWidth
    {
        get => (GridLength)GetValue(ValueWidthProperty);
        set => SetValue(ValueWidthProperty, value);
    }

    public bool Value
    {
        get => (bool)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public string TrueValue
    {
        get => (string)GetValue(TrueValueProperty);
        set => SetValue(TrueValueProperty, value);
    }

    public string FalseValue
    {
        get => (string)GetValue(FalseValueProperty);
        set => SetValue(FalseValueProperty, value);
    }

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    /// <summary>
    /// Each read of this property builds a new Command. No canExecute delegate is given, so the
    /// read-only check runs when the command executes, and it takes effect even for a command
    /// obtained before IsReadOnly changed.
    /// </summary>
    public ICommand SetTrueCommand => new Command(() =>
    {
        if (!IsReadOnly)
        {
            Value = true;
        }
    });
    public ICommand SetFalseCommand => new Command(() =>
    {
        if (!IsReadOnly)
        {
            Value = false;
        }
    });

    /// <summary>
    /// This is a plain computed property with no bindable backing, so it raises no change
    /// notification of its own.
    /// </summary>
    public bool IsSwitchEnabled => !IsReadOnly;

    /// <summary>
    /// Raises PropertyChanged for IsSwitchEnabled, so that bindings to it read the new inverse of
    /// IsReadOnly.
    /// </summary>
    private static void OnIsReadOnlyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((UIBoolEntryView)bindable).OnPropertyChanged(nameof(IsSwitchEnabled));
    }
}
