/*
 * A content view exposing an image configuration and an image source as bindable properties, which
 * keeps bindings rooted at ImageConfig current by re-raising the configuration object's own
 * PropertyChanged as a change of ImageConfig. It listens to the configuration only while loaded:
 * Loaded subscribes, Unloaded detaches, and a config assigned while loaded swaps the subscription.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.Converters;

namespace SelvoLio.Views;

public partial class UIImageView : ContentView
{
    private static readonly BlobCodeToImageSourceConverter S_BlobConverter = new();

    /// <summary>
    /// defaultValueCreator gives each view its own UIImageConfig rather than one shared default, so
    /// ImageConfig starts non-null.
    /// </summary>
    public static readonly BindableProperty ImageConfigProperty =
        BindableProperty.Create(
            nameof(ImageConfig),
            typeof(UIImageConfig),
            typeof(UIImageView),
            default(UIImageConfig),
            BindingMode.OneWay,
            propertyChanged: OnImageConfigChanged,
            defaultValueCreator: _ => new UIImageConfig());

    public static readonly BindableProperty ImageSourceProperty =
        BindableProperty.Create(
            nameof(ImageSource),
            typeof(ImageSource),
            typeof(UIImageView),
            default(ImageSource));

    public UIImageConfig? ImageConfig
    {
        get => (UIImageConfig?)GetValue(ImageConfigProperty);
        set => SetValue(ImageConfigProperty, value);
    }

    /// <summary>
    /// Data-bindable image source. The caller resolves the raw value (BLOB code,
    /// Base64 string, URI, …) and sets this property via OneWay binding.
    /// </summary>
    public ImageSource? ImageSource
    {
        get => (ImageSource?)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public UIImageView()
    {
        InitializeComponent();
        Loaded += OnViewLoaded;
        Unloaded += OnViewUnloaded;
    }

    private static void OnImageConfigChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        // Before Loaded the new value is only stored; OnViewLoaded subscribes to it later.
        if (bindable is UIImageView self && self.IsLoaded)
            self.SubscribeToConfig();
    }

    /// <summary>
    /// The config whose PropertyChanged currently holds this view's handler, or null when none
    /// does.
    /// </summary>
    private UIImageConfig? _SubscribedConfig;

    private void OnImageConfigPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Re-raise so the binding system re-evaluates bindings rooted at ImageConfig
        OnPropertyChanged(nameof(ImageConfig));
    }

    private void OnViewLoaded(object? sender, EventArgs e)
    {
        SubscribeToConfig();
        OnPropertyChanged(nameof(ImageConfig)); // refresh bindings after BindingContext is set
    }

    private void OnViewUnloaded(object? sender, EventArgs e)
    {
        UnsubscribeFromConfig();
    }

    private void SubscribeToConfig()
    {
        UIImageConfig? newConfig = (UIImageConfig?)GetValue(ImageConfigProperty);
        // Returning when the same instance is already subscribed keeps the handler from being
        // attached twice, which would forward each change twice.
        if (newConfig == _SubscribedConfig)
            return;

        // Detaching from the old config first stops it forwarding changes and releases its
        // reference to this view.
        UnsubscribeFromConfig();
        _SubscribedConfig = newConfig;

        if (_SubscribedConfig is not null)
            _SubscribedConfig.PropertyChanged += OnImageConfigPropertyChanged;
    }

    private void UnsubscribeFromConfig()
    {
        if (_SubscribedConfig is null)
            return;

        _SubscribedConfig.PropertyChanged -= OnImageConfigPropertyChanged;
        _SubscribedConfig = null;
    }
}
