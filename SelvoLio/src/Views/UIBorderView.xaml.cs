/*
 * A content view that exposes a two-way bindable border configuration object and re-raises any
 * property change inside that object as a change of the whole BorderConfig property. The
 * subscription moves from the old config to the new one on each assignment. It is dropped when the
 * view loses its handler and restored when a handler returns. Four size-limit properties copy each
 * new value into the view's built-in minimum and maximum width and height requests.
 */
using System.ComponentModel;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views;

public partial class UIBorderView : ContentView
{
    /// <summary>
    /// The default config is created once, when the property is registered, so every view that
    /// never sets BorderConfig reads that same shared object. The change callback does not run for
    /// a default value, so edits to the shared object are not forwarded.
    /// </summary>
    public static readonly BindableProperty BorderConfigProperty =
        BindableProperty.Create(
            nameof(BorderConfig),
            typeof(UIBorderConfig),
            typeof(UIBorderView),
            new UIBorderConfig(),
            BindingMode.TwoWay,
            propertyChanged: OnBorderConfigChanged);

    /// <summary>
    /// When a view passes the same object as both old and new, the removal followed by the addition
    /// leaves exactly one handler attached.
    /// </summary>
    private static void OnBorderConfigChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is not UIBorderView view)
            return;

        if (oldValue is UIBorderConfig oldConfig)
        {
            view.UnsubscribeFromConfig(oldConfig);
        }

        if (newValue is UIBorderConfig newConfig)
        {
            newConfig.PropertyChanged += view.OnBorderConfigPropertyChanged;
        }
    }

    /// <summary>
    /// The property name in the event is ignored, so a change to any member of the config, or a
    /// null or empty name, raises the same notification.
    /// </summary>
    private void OnBorderConfigPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Notify binding to BorderConfig change.
        // XAML sub-bindings inside BorderConfig (BackColor, Width, etc.) are subscribed
        // by the XAML source generator directly to the config object via INPC,
        // but top-level bindings (Height->BorderConfig.HeightOrDefault) need this.
        OnPropertyChanged(nameof(BorderConfig));
    }

    private void UnsubscribeFromConfig(UIBorderConfig config)
    {
        // BorderConfig can be set to null through its setter, and OnHandlerChanged passes the
        // current value without checking it.
        if (config == null) return;
        config.PropertyChanged -= OnBorderConfigPropertyChanged;
    }

    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();
        // Release subscription when view is detached from any handler
        if (Handler == null)
        {
            UnsubscribeFromConfig(BorderConfig);
        }
        else if (IsSet(BorderConfigProperty))
        {
            // Restore subscription when view is attached again; remove first so it is never doubled
            OnBorderConfigChanged(this, BorderConfig, BorderConfig);
        }
    }

    public UIBorderConfig BorderConfig
    {
        get => (UIBorderConfig)GetValue(BorderConfigProperty);
        set => SetValue(BorderConfigProperty, value);
    }


    /// <summary>
    /// The change callback fires only when the value changes, so until a value is set the built-in
    /// MaximumHeightRequest keeps its own value.
    /// </summary>
    public static readonly BindableProperty MaxHeightRequestProperty =
       BindableProperty.Create(
           nameof(MaxHeightRequest),
           typeof(double),
           typeof(UIBorderView),
           double.PositiveInfinity,
           BindingMode.TwoWay,
           propertyChanged: OnMaxHeightRequestChanged);

    private static void OnMaxHeightRequestChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        // The type test also ignores a callback raised for an object other than this view type.
        if (bindable is UIBorderView view && newValue is double v)
            view.MaximumHeightRequest = v;
    }

    public double MaxHeightRequest
    {
        get => (double)GetValue(MaxHeightRequestProperty);
        set => SetValue(MaxHeightRequestProperty, value);
    }

    /// <summary>
    /// The default of -1 is stored but never copied, since no change callback runs for a default.
    /// </summary>
    public static readonly BindableProperty MinHeightRequestProperty =
        BindableProperty.Create(
            nameof(MinHeightRequest),
            typeof(double),
            typeof(UIBorderView),
            -1.0,
            BindingMode.TwoWay,
            propertyChanged: OnMinHeightRequestChanged);

    private static void OnMinHeightRequestChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is UIBorderView view && newValue is double v)
            view.MinimumHeightRequest = v;
    }

    public double MinHeightRequest
    {
        get => (double)GetValue(MinHeightRequestProperty);
        set => SetValue(MinHeightRequestProperty, value);
    }

    /// <summary>
    /// This mirrors MaxHeightRequest and writes MaximumWidthRequest.
    /// </summary>
    public static readonly BindableProperty MaxWidthRequestProperty =
        BindableProperty.Create(
            nameof(MaxWidthRequest),
            typeof(double),
            typeof(UIBorderView),
            double.PositiveInfinity,
            BindingMode.TwoWay,
            propertyChanged: OnMaxWidthRequestChanged);

    private static void OnMaxWidthRequestChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is UIBorderView view && newValue is double v)
            view.MaximumWidthRequest = v;
    }

    public double MaxWidthRequest
    {
        get => (double)GetValue(MaxWidthRequestProperty);
        set => SetValue(MaxWidthRequestProperty, value);
    }

    /// <summary>
    /// This mirrors MinHeightRequest and writes MinimumWidthRequest.
    /// </summary>
    public static readonly BindableProperty MinWidthRequestProperty =
        BindableProperty.Create(
            nameof(MinWidthRequest),
            typeof(double),
            typeof(UIBorderView),
            -1.0,
            BindingMode.TwoWay,
            propertyChanged: OnMinWidthRequestChanged);

    private static void OnMinWidthRequestChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        if (bindable is UIBorderView view && newValue is double v)
            view.MinimumWidthRequest = v;
    }

    public double MinWidthRequest
    {
        get => (double)GetValue(MinWidthRequestProperty);
        set => SetValue(MinWidthRequestProperty, value);
    }


    public UIBorderView()
    {
        // This loads the XAML layout, whose bindings read BorderConfig members through the
        // notifications raised above.
        this.InitializeComponent();
    }


}
