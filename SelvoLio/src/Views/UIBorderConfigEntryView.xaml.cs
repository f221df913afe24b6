/*
 * Provides a .NET MAUI content view for editing a UIBorderConfig, where the UIBorderCapacity flags
 * in Capacity decide which parts of the editor are offered. The view turns those flags into seven
 * boolean bindable properties (ShouldShowBackColor, ShouldShowBorderColor and the rest).
 * UpdateVisibilityFlags recomputes them in three cases: from the constructor, whenever Capacity
 * changes, and whenever BorderConfig is replaced. AdvanceCommand, its parameter and the four size
 * bounds are only stored here for binding and are not read by this code.
 */
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls.Shapes;
using System.Windows.Input;

namespace SelvoLio.Views;

public partial class UIBorderConfigEntryView : ContentView
{
    // =======================================================
    // 1. Propriétés Bindables (Style Standard)
    // =======================================================

    public static readonly BindableProperty BorderConfigProperty =
        BindableProperty.Create(
            nameof(BorderConfig),
            typeof(UIBorderConfig),
            typeof(UIBorderConfigEntryView),
            defaultValue: new UIBorderConfig(),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnBorderConfigChanged);

    /// <summary>
    /// AdvanceCommand has no default value, so it stays null until something binds or sets it;
    /// nothing in this class invokes it.
    /// </summary>
    public static readonly BindableProperty AdvanceCommandProperty =
        BindableProperty.Create(
            nameof(AdvanceCommand),
            typeof(ICommand),
            typeof(UIBorderConfigEntryView),
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// The parameter is an untyped object with no default, so it is null unless bound.
    /// </summary>
    public static readonly BindableProperty AdvanceCommandParameterProperty =
        BindableProperty.Create(
            nameof(AdvanceCommandParameter),
            typeof(object),
            typeof(UIBorderConfigEntryView),
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// The default combines all seven flags that UpdateVisibilityFlags tests, so an instance left
    /// at its defaults reports every ShouldShow property as true once the constructor has run.
    /// </summary>
    public static readonly BindableProperty CapacityProperty =
        BindableProperty.Create(
            nameof(Capacity),
            typeof(UIBorderCapacity),
            typeof(UIBorderConfigEntryView),
            defaultValue: UIBorderCapacity.Width | UIBorderCapacity.Height | UIBorderCapacity.Margin | UIBorderCapacity.Border | UIBorderCapacity.BorderColor | UIBorderCapacity.Corner | UIBorderCapacity.Background,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnCapacityChanged);

    /// <summary>
    /// The four size bounds default to 60 and 200 for height and 200 and 600 for width; no code in
    /// this class compares or clamps them, so keeping minimum below maximum is left to whoever sets
    /// them.
    /// </summary>
    public static readonly BindableProperty MinimumBorderViewHeightRequestProperty =
        BindableProperty.Create(
            nameof(MinimumBorderViewHeightRequest),
            typeof(double),
            typeof(UIBorderConfigEntryView),
            defaultValue: 60.0,
            defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty MaximumBorderViewHeightRequestProperty =
        BindableProperty.Create(
            nameof(MaximumBorderViewHeightRequest),
            typeof(double),
            typeof(UIBorderConfigEntryView),
            defaultValue: 200.0,
            defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty MinimumBorderViewWidthRequestProperty =
        BindableProperty.Create(
            nameof(MinimumBorderViewWidthRequest),
            typeof(double),
            typeof(UIBorderConfigEntryView),
            defaultValue: 200.0,
            defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty MaximumBorderViewWidthRequestProperty =
        BindableProperty.Create(
            nameof(MaximumBorderViewWidthRequest),
            typeof(double),
            typeof(UIBorderConfigEntryView),
            defaultValue: 600.0,
            defaultBindingMode: BindingMode.TwoWay);


    // =======================================================
    // 3. Propriétés Backing (Backed Properties)
    // =======================================================

    public static readonly BindableProperty ShouldShowBackColorProperty =
        BindableProperty.Create(
            nameof(ShouldShowBackColor),
            typeof(bool),
            typeof(UIBorderConfigEntryView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// These ShouldShow properties default to false, but the constructor overwrites all of them
    /// from Capacity. Setting one directly lasts only until the next Capacity or BorderConfig
    /// change recomputes it.
    /// </summary>
    public bool ShouldShowBackColor
    {
        get => (bool)GetValue(ShouldShowBackColorProperty);
        set => SetValue(ShouldShowBackColorProperty, value);
    }

    public static readonly BindableProperty ShouldShowBorderColorProperty =
        BindableProperty.Create(
            nameof(ShouldShowBorderColor),
            typeof(bool),
            typeof(UIBorderConfigEntryView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

    public bool ShouldShowBorderColor
    {
        get => (bool)GetValue(ShouldShowBorderColorProperty);
        set => SetValue(ShouldShowBorderColorProperty, value);
    }

    public static readonly BindableProperty ShouldShowBorderWidthProperty =
        BindableProperty.Create(
            nameof(ShouldShowBorderWidth),
            typeof(bool),
            typeof(UIBorderConfigEntryView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

    public bool ShouldShowBorderWidth
    {
        get => (bool)GetValue(ShouldShowBorderWidthProperty);
        set => SetValue(ShouldShowBorderWidthProperty, value);
    }

    public static readonly BindableProperty ShouldShowCornerRadiusProperty =
        BindableProperty.Create(
            nameof(ShouldShowCornerRadius),
            typeof(bool),
            typeof(UIBorderConfigEntryView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

    public bool ShouldShowCornerRadius
    {
        get => (bool)GetValue(ShouldShowCornerRadiusProperty);
        set => SetValue(ShouldShowCornerRadiusProperty, value);
    }

    public static readonly BindableProperty ShouldShowHeightProperty =
        BindableProperty.Create(
            nameof(ShouldShowHeight),
            typeof(bool),
            typeof(UIBorderConfigEntryView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

    public bool ShouldShowHeight
    {
        get => (bool)GetValue(ShouldShowHeightProperty);
        set => SetValue(ShouldShowHeightProperty, value);
    }

    public static readonly BindableProperty ShouldShowWidthProperty =
        BindableProperty.Create(
            nameof(ShouldShowWidth),
            typeof(bool),
            typeof(UIBorderConfigEntryView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

    public bool ShouldShowWidth
    {
        get => (bool)GetValue(ShouldShowWidthProperty);
        set => SetValue(ShouldShowWidthProperty, value);
    }

    public static readonly BindableProperty ShouldShowMarginProperty =
        BindableProperty.Create(
            nameof(ShouldShowMargin),
            typeof(bool),
            typeof(UIBorderConfigEntryView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

    public bool ShouldShowMargin
    {
        get => (bool)GetValue(ShouldShowMarginProperty);
        set => SetValue(ShouldShowMarginProperty, value);
    }

    /// <summary>
    /// The default binding mode is TwoWay, so a new config assigned here flows back to a bound
    /// source.
    /// </summary>
    public UIBorderConfig BorderConfig
    {
        get => (UIBorderConfig)GetValue(BorderConfigProperty);
        set => SetValue(BorderConfigProperty, value);
    }

    public ICommand AdvanceCommand
    {
        get => (ICommand)GetValue(AdvanceCommandProperty);
        set => SetValue(AdvanceCommandProperty, value);
    }

    public object AdvanceCommandParameter
    {
        get => GetValue(AdvanceCommandParameterProperty);
        set => SetValue(AdvanceCommandParameterProperty, value);
    }

    /// <summary>
    /// Setting Capacity raises OnCapacityChanged only when the new value differs from the current
    /// one, which is when the flags are recomputed.
    /// </summary>
    public UIBorderCapacity Capacity
    {
        get => (UIBorderCapacity)GetValue(CapacityProperty);
        set => SetValue(CapacityProperty, value);
    }

    public double MinimumBorderViewHeightRequest
    {
        get => (double)GetValue(MinimumBorderViewHeightRequestProperty);
        set => SetValue(MinimumBorderViewHeightRequestProperty, value);
    }

    public double MaximumBorderViewHeightRequest
    {
        get => (double)GetValue(MaximumBorderViewHeightRequestProperty);
        set => SetValue(MaximumBorderViewHeightRequestProperty, value);
    }

    public double MinimumBorderViewWidthRequest
    {
        get => (double)GetValue(MinimumBorderViewWidthRequestProperty);
        set => SetValue(MinimumBorderViewWidthRequestProperty, value);
    }

    public double MaximumBorderViewWidthRequest
    {
        get => (double)GetValue(MaximumBorderViewWidthRequestProperty);
        set => SetValue(MaximumBorderViewWidthRequestProperty, value);
    }

    // =======================================================
    // 2. Logique XAML
    // =======================================================

    public UIBorderConfigEntryView()
    {
        // The XAML tree is built first, and the flags are computed right after it.
        InitializeComponent();
        // This call is required because propertyChanged callbacks are not raised for default
        // values. Without it, the default Capacity would leave every ShouldShow property at false.
        UpdateVisibilityFlags();
    }

    // =======================================================
    // 4. Handlers (Mise à jour dynamique)
    // =======================================================

    private static void OnBorderConfigChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // The pattern check guards against the callback being raised on another BindableObject;
        // the handler then defers to the same recomputation that Capacity changes use.
        if (bindable is UIBorderConfigEntryView view)
        {
            // The recomputation reads only Capacity, so replacing BorderConfig re-applies the
            // current flags rather than deriving anything from the new config.
            view.UpdateVisibilityFlags();
        }
    }

    private static void OnCapacityChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIBorderConfigEntryView view)
        {
            // Capacity changes and BorderConfig changes share one path, so the flag mapping lives
            // only in UpdateVisibilityFlags.
            view.UpdateVisibilityFlags();
        }
    }

    // -------------------------------------------------------

    private void UpdateVisibilityFlags()
    {
        // Capacity is read once into a local, so all seven checks use the same snapshot.
        var cap = Capacity;

        // Background
        this.ShouldShowBackColor = cap.HasFlag(UIBorderCapacity.Background);

        // Border
        this.ShouldShowBorderColor = cap.HasFlag(UIBorderCapacity.BorderColor);
        // Border width and border color are controlled by separate flags. For example, a Capacity
        // of Border alone sets ShouldShowBorderWidth to true and ShouldShowBorderColor to false.
        this.ShouldShowBorderWidth = cap.HasFlag(UIBorderCapacity.Border);

        // Corner
        this.ShouldShowCornerRadius = cap.HasFlag(UIBorderCapacity.Corner);

        // Size
        this.ShouldShowHeight = cap.HasFlag(UIBorderCapacity.Height);
        // HasFlag is true only when every bit of the tested flag is present. For example, a
        // Capacity of Width | Height leaves ShouldShowHeight and ShouldShowWidth true and the
        // other five false.
        this.ShouldShowWidth = cap.HasFlag(UIBorderCapacity.Width);

        // Outlines
        this.ShouldShowMargin = cap.HasFlag(UIBorderCapacity.Margin);
    }
}
