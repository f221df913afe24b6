/*
 * Defines a MAUI content view that pairs a label with a boolean value and exposes its text, layout
 * options, widths and state as bindable properties, so a page can set or bind them. Value binds
 * two-way by default, so changes reach the bound source, while every other property is one-way.
 * IsSwitchEnabled is computed from IsReadOnly, so the IsReadOnly change callback raises a change
 * notification for it.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class UISwitchEntryView : ContentView
{
	public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create
		(
			nameof(LabelText),
			typeof(string),
			typeof(UISwitchEntryView),
			string.Empty,
			BindingMode.OneWay
		);

	/// <summary>
	/// Defaults to 1*, the same as ValueWidth, so if both are left unset the two star lengths split
	/// the available space equally.
	/// </summary>
	public static readonly BindableProperty LabelWidthProperty =
        BindableProperty.Create
		(
			nameof(LabelWidth),
			typeof(GridLength),
			typeof(UISwitchEntryView),
			new GridLength(1, GridUnitType.Star),
			BindingMode.OneWay
		);

	public static readonly BindableProperty LabelTextVerticalOptionsProperty =
        BindableProperty.Create
		(
			nameof(LabelTextVerticalOptions),
			typeof(LayoutOptions),
			typeof(UISwitchEntryView),
			LayoutOptions.Center,
			BindingMode.OneWay
		);

	public static readonly BindableProperty LabelTextHorizontalOptionsProperty =
        BindableProperty.Create
		(
			nameof(LabelTextHorizontalOptions),
			typeof(LayoutOptions),
			typeof(UISwitchEntryView),
			LayoutOptions.Start,
			BindingMode.OneWay
		);

	public static readonly BindableProperty ValueWidthProperty =
        BindableProperty.Create
		(
		 	nameof(ValueWidth),
		 	typeof(GridLength),
		 	typeof(UISwitchEntryView),
		 	new GridLength(1, GridUnitType.Star),
		 	BindingMode.OneWay
		);

	/// <summary>
	/// Two-way by default, so a binding with no explicit mode still writes a toggled value back to
	/// its source; it starts as false.
	/// </summary>
	public static readonly BindableProperty ValueProperty =
		BindableProperty.Create
		(
			propertyName: nameof(Value),
			returnType: typeof(bool),
			declaringType: typeof(UISwitchEntryView),
			defaultValue: default(bool),
			defaultBindingMode: BindingMode.TwoWay
		);

    public static readonly BindableProperty IsReadOnlyProperty =
        BindableProperty.Create(
            propertyName: nameof(IsReadOnly),
            returnType: typeof(bool),
            declaringType: typeof(UISwitchEntryView),
            defaultValue: false,
			propertyChanged: OnIsReadOnlyChanged,
			defaultBindingMode: BindingMode.OneWay
		);

    /// <summary>
    /// Runs after IsReadOnly changes. IsSwitchEnabled is derived rather than stored, so without
    /// this notification its bindings would keep the old value.
    /// </summary>
    private static void OnIsReadOnlyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((UISwitchEntryView)bindable).OnPropertyChanged(nameof(IsSwitchEnabled));
    }

    public UISwitchEntryView()
	{
		// Builds the children declared in XAML, so it must run before any of them are used.
		InitializeComponent();
	}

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

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    /// <summary>
    /// Computed on each read, so IsReadOnly true gives false. It has no setter and relies on
    /// OnIsReadOnlyChanged for change notification.
    /// </summary>
    public bool IsSwitchEnabled => !IsReadOnly;
}
