/*
 * Hosts a button-like view whose look comes from a UIButtonConfig and an optional
 * UIImageButtonConfig held in bindable properties. Changes inside those configs, including the
 * button config's Text, Border and Image parts, are passed on as property-changed notifications on
 * the view so XAML bindings re-read them. Event subscriptions exist only while the view is loaded:
 * Loaded subscribes, Unloaded detaches, and the property-changed callbacks resubscribe only when
 * IsLoaded is true. The cached fields record exactly which objects were hooked so the same ones
 * can be unhooked later.
 */
using System.Windows.Input;
using SelvoLio.Converters;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views;

public partial class UIVButtonView : ContentView
{
    /// <summary>
    /// Compared by reference against the stored config so the same instance is never subscribed
    /// twice.
    /// </summary>
    private UIButtonConfig _SubscribedConfig;
    /// <summary>
    /// The nested parts are captured when subscribing, so unsubscribing detaches from these objects
    /// even if the config's Text, Border or Image were replaced since.
    /// </summary>
    private UITextConfig _SubscribedText;
    private UIBorderConfig _SubscribedBorder;
    private UIImageConfig _SubscribedImage;
    private UIImageButtonConfig _SubscribedImageButtonConfig;

    #region Configs properties 

    #region ImageButtonConfig

    public UIImageButtonConfig ImageButtonConfig
    {
        get => (UIImageButtonConfig)GetValue(ImageButtonConfigProperty);
        set => SetValue(ImageButtonConfigProperty, value);
    }
    #endregion

    #region ButtonConfig

    /// <summary>
    /// The background is applied at once even before load, but subscribing waits for IsLoaded
    /// because OnViewLoaded subscribes anyway.
    /// </summary>
    private static void OnButtonConfigChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not UIVButtonView self)
            return;

        self.ApplyBackgroundColor();

        if (self.IsLoaded)
            self.SubscribeToConfig();

        self.OnPropertyChanged(nameof(IsButtonImageVisible));
    }

    private void OnButtonConfigPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // One handler serves the config and its three nested parts, so a BackColor change raised
        // by the Border object also lands here. Every other change still re-raises ButtonConfig so
        // bindings re-read nested values.
        if (e.PropertyName is "BackColor" or "OverrideBackColor" or "Border")
            ApplyBackgroundColor();

        OnPropertyChanged(nameof(ButtonConfig));
        OnPropertyChanged(nameof(IsButtonImageVisible));
    }

    public UIButtonConfig ButtonConfig
    {
        // Never returns null: an empty slot gets a new default config stored and returned, and the
        // setter turns null into a new config.
        get => (UIButtonConfig)(GetValue(ButtonConfigProperty) ?? CreateAndAssignDefaultButtonConfig());
        set => SetValue(ButtonConfigProperty, value ?? new UIButtonConfig());
    }
    
    #endregion

    #endregion

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    private static void OnForcedImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIVButtonView view)
            view.OnPropertyChanged(nameof(IsButtonImageVisible));
    }

    public ImageSource ForcedImageSource
    {
        get => (ImageSource)GetValue(ForcedImageSourceProperty);
        set => SetValue(ForcedImageSourceProperty, value);
    }

    /// <summary>
    /// The forced image takes precedence: once ForcedImageSource is set this is false whatever the
    /// config holds. Otherwise it is true only for a non-empty ActualSource.
    /// </summary>
    public bool IsButtonImageVisible =>
        ForcedImageSource == null && !string.IsNullOrEmpty(ButtonConfig?.Image?.ActualSource);

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public LayoutOptions ButtonHorizontalOptions
    {
        get => (LayoutOptions)GetValue(ButtonHorizontalOptionsProperty);
        set => SetValue(ButtonHorizontalOptionsProperty, value);
    }

    public LayoutOptions ButtonVerticalOptions
    {
        get => (LayoutOptions)GetValue(ButtonVerticalOptionsProperty);
        set => SetValue(ButtonVerticalOptionsProperty, value);
    }

    public LineBreakMode LineBreakMode
    {
        get => (LineBreakMode)GetValue(LineBreakModeProperty);
        set => SetValue(LineBreakModeProperty, value);
    }

    public int MaxLines
    {
        get => (int)GetValue(MaxLinesProperty);
        set => SetValue(MaxLinesProperty, value);
    }

    public UIVButtonView()
    {
        // Seeds a default config before the XAML is loaded, so the view starts with a non-null
        // config.
        if (GetValue(ButtonConfigProperty) == null)
            SetValue(ButtonConfigProperty, new UIButtonConfig());

        InitializeComponent();

        // Paired handlers keep config events attached only while the view is in the visual tree,
        // so the configs don't hold the view through their handlers after unload.
        Loaded += OnViewLoaded;
        Unloaded += OnViewUnloaded;
    }

    private UIButtonConfig CreateAndAssignDefaultButtonConfig()
    {
        var config = new UIButtonConfig();
        SetValue(ButtonConfigProperty, config);
        return config;
    }
    #region Loaded & Colors 

    private void OnViewLoaded(object sender, EventArgs e)
    {
        SubscribeToConfig();
        ApplyBackgroundColor();

        // Configs may have changed while the view was unloaded, so bindings are told to re-read
        // them.
        OnPropertyChanged(nameof(ButtonConfig));
        OnPropertyChanged(nameof(ImageButtonConfig));
        OnPropertyChanged(nameof(IsButtonImageVisible));
    }
    private void OnViewUnloaded(object sender, EventArgs e)
    {
        UnsubscribeFromConfig();
    }

    private void ApplyBackgroundColor()
    {
        // Only applies when the root content is a Border. A missing Border part passes null to the
        // converter.
        if (Content is Border bd)
            bd.BackgroundColor = (Color)new StringToColorConverter().Convert(ButtonConfig?.Border?.BackColor, typeof(Color), null, System.Globalization.CultureInfo.InvariantCulture);
    }
 
    private void SubscribeToConfig()
    {
        SubscribeToButtonConfig();
        SubscribeToImageButtonConfig();
    }

    /// <summary>
    /// Reads the stored value directly rather than through the getter, so no default config is
    /// created here.
    /// </summary>
    private void SubscribeToButtonConfig()
    {
        var newConfig = (UIButtonConfig)GetValue(ButtonConfigProperty);

        if (ReferenceEquals(_SubscribedConfig, newConfig))
            return;

        UnsubscribeFromButtonConfig();
        _SubscribedConfig = newConfig;

        if (newConfig == null)
            return;

        newConfig.PropertyChanged += OnButtonConfigPropertyChanged;

        _SubscribedText = newConfig.Text;
        if (_SubscribedText != null)
            _SubscribedText.PropertyChanged += OnButtonConfigPropertyChanged;

        _SubscribedBorder = newConfig.Border;
        if (_SubscribedBorder != null)
            _SubscribedBorder.PropertyChanged += OnButtonConfigPropertyChanged;

        _SubscribedImage = newConfig.Image;
        if (_SubscribedImage != null)
            _SubscribedImage.PropertyChanged += OnButtonConfigPropertyChanged;
    }

    /// <summary>
    /// Same reference check, detach and attach steps as for the button config, but with a single
    /// object and no nested parts.
    /// </summary>
    private void SubscribeToImageButtonConfig()
    {
        var newConfig = (UIImageButtonConfig)GetValue(ImageButtonConfigProperty);

        if (ReferenceEquals(_SubscribedImageButtonConfig, newConfig))
            return;

        UnsubscribeFromImageButtonConfig();
        _SubscribedImageButtonConfig = newConfig;

        if (newConfig != null)
            newConfig.PropertyChanged += OnImageButtonConfigPropertyChanged;
    }

    private void UnsubscribeFromConfig()
    {
        UnsubscribeFromButtonConfig();
        UnsubscribeFromImageButtonConfig();
    }

    /// <summary>
    /// Each part is null-checked separately because any of them may be missing. Clearing the fields
    /// lets the next subscribe treat any config as new.
    /// </summary>
    private void UnsubscribeFromButtonConfig()
    {
        if (_SubscribedConfig != null)
            _SubscribedConfig.PropertyChanged -= OnButtonConfigPropertyChanged;

        if (_SubscribedText != null)
            _SubscribedText.PropertyChanged -= OnButtonConfigPropertyChanged;

        if (_SubscribedBorder != null)
            _SubscribedBorder.PropertyChanged -= OnButtonConfigPropertyChanged;

        if (_SubscribedImage != null)
            _SubscribedImage.PropertyChanged -= OnButtonConfigPropertyChanged;

        _SubscribedConfig = null;
        _SubscribedText = null;
        _SubscribedBorder = null;
        _SubscribedImage = null;
    }

    private void UnsubscribeFromImageButtonConfig()
    {
        if (_SubscribedImageButtonConfig == null)
            return;

        _SubscribedImageButtonConfig.PropertyChanged -= OnImageButtonConfigPropertyChanged;
        _SubscribedImageButtonConfig = null;
    }
    /// <summary>
    /// Unlike the button config callback, no background update is needed here, only resubscription
    /// once loaded.
    /// </summary>
    private static void OnImageButtonConfigChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not UIVButtonView self)
            return;

        if (self.IsLoaded)
            self.SubscribeToImageButtonConfig();
    }

    /// <summary>
    /// Any member change is reported as a change of the whole ImageButtonConfig, so bindings
    /// re-read all of its members.
    /// </summary>
    private void OnImageButtonConfigPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(ImageButtonConfig));
    }
    #endregion


}
