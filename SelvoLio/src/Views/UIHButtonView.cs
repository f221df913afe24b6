/*
 * A horizontal button view with an image and a label, whose look comes from a UIButtonConfig
 * object set through bindable properties alongside command, layout and line-break settings. When
 * ButtonConfig is assigned, the view listens for PropertyChanged on the config and on its Text,
 * Border and Image parts, and turns any such change into a PropertyChanged for ButtonConfig
 * itself. Those listeners are removed when the platform handler is detached and put back when it
 * is attached again, so the config does not keep a detached view reachable through its event
 * delegates.
 */
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using System.ComponentModel;
using System.Reflection.Metadata;

namespace SelvoLio.Views;

/// <summary>
/// Horizontal button view with image on the left and text on the right.
/// </summary>
public partial class UIHButtonView : ContentView
{
    /// <summary>
    /// The default UIButtonConfig is created once with the property, so every view that never sets
    /// ButtonConfig shares that one instance; setting a value only to this default does not raise
    /// propertyChanged, so nothing subscribes to it here.
    /// </summary>
    public static readonly BindableProperty ButtonConfigProperty =
        BindableProperty.Create(
            nameof(ButtonConfig),
            typeof(UIButtonConfig),
            typeof(UIHButtonView),
            new UIButtonConfig(),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnButtonConfigChanged);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(
            nameof(Command),
            typeof(System.Windows.Input.ICommand),
            typeof(UIHButtonView),
            default(System.Windows.Input.ICommand));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(
            nameof(CommandParameter),
            typeof(object),
            typeof(UIHButtonView),
            default(object));

    public static readonly BindableProperty BorderHorizontalOptionsProperty =
        BindableProperty.Create(
            nameof(BorderHorizontalOptions),
            typeof(LayoutOptions),
            typeof(UIHButtonView),
            LayoutOptions.Fill);

    public static readonly BindableProperty BorderVerticalOptionsProperty =
        BindableProperty.Create(
            nameof(BorderVerticalOptions),
            typeof(LayoutOptions),
            typeof(UIHButtonView),
            LayoutOptions.Fill);

    public static readonly BindableProperty LineBreakModeProperty =
        BindableProperty.Create(
            nameof(LineBreakMode),
            typeof(LineBreakMode),
            typeof(UIHButtonView),
            LineBreakMode.WordWrap);

    public static readonly BindableProperty MaxLinesProperty =
        BindableProperty.Create(
            nameof(MaxLines),
            typeof(int),
            typeof(UIHButtonView),
            -1);

    /// <summary>
    /// Runs after the stored value has changed, with the old and new values; either may be null,
    /// and each type check skips a null.
    /// </summary>
    private static void OnButtonConfigChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIHButtonView view)
        {
            if (oldValue is UIButtonConfig oldConfig)
            {
                view.UnsubscribeFromConfig(oldConfig);
            }
            if (newValue is UIButtonConfig newConfig)
            {
                // One handler serves the config and all three of its parts, so any change anywhere
                // in the config is reported the same way.
                newConfig.PropertyChanged += view.OnButtonConfigPropertyChanged;

                if (newConfig.Text != null)
                {
                    newConfig.Text.PropertyChanged += view.OnButtonConfigPropertyChanged;
                }
                if (newConfig.Border != null)
                {
                    newConfig.Border.PropertyChanged += view.OnButtonConfigPropertyChanged;
                }
                if (newConfig.Image != null)
                {
                    newConfig.Image.PropertyChanged += view.OnButtonConfigPropertyChanged;
                }
            }
        }
    }

    /// <summary>
    /// The ButtonConfig reference has not changed, so raising PropertyChanged by its name is what
    /// makes bindings through ButtonConfig re-read its nested values.
    /// </summary>
    private void OnButtonConfigPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(ButtonConfig));
    }

    private void UnsubscribeFromConfig(UIButtonConfig config)
    {
        // Reached with null when ButtonConfig was null before being replaced, or when the view
        // loses its handler while ButtonConfig is null.
        if (config == null)
        {
            return;
        }

        // Removing a handler that was never added has no effect, so this is harmless on a config
        // that was not subscribed.
        config.PropertyChanged -= OnButtonConfigPropertyChanged;
        if (config.Text != null)
        {
            config.Text.PropertyChanged -= OnButtonConfigPropertyChanged;
        }
        if (config.Border != null)
        {
            config.Border.PropertyChanged -= OnButtonConfigPropertyChanged;
        }
        if (config.Image != null)
        {
            config.Image.PropertyChanged -= OnButtonConfigPropertyChanged;
        }
    }

    /// <summary>
    /// Gets/Sets UI button config object.
    /// </summary>
    public UIButtonConfig ButtonConfig
    {
        get => (UIButtonConfig)GetValue(ButtonConfigProperty);
        set => SetValue(ButtonConfigProperty, value);
    }

    public System.Windows.Input.ICommand Command
    {
        get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public LayoutOptions BorderHorizontalOptions
    {
        get => (LayoutOptions)GetValue(BorderHorizontalOptionsProperty);
        set => SetValue(BorderHorizontalOptionsProperty, value);
    }

    public LayoutOptions BorderVerticalOptions
    {
        get => (LayoutOptions)GetValue(BorderVerticalOptionsProperty);
        set => SetValue(BorderVerticalOptionsProperty, value);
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

    /// <summary>
    /// Builds the view's content from its markup before any property callbacks touch it.
    /// </summary>
    public UIHButtonView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs on both attach and detach; Handler tells which case this is.
    /// </summary>
    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();

        if (Handler == null) // Only unsubscribe when handler is destroyed
        {
            // Only the subscriptions are removed; ButtonConfig keeps its value, so a later
            // reattach can restore them.
            UnsubscribeFromConfig(ButtonConfig);
        }
        else if (IsSet(ButtonConfigProperty))
        {
            // Attached again: the config's handlers are put back, removed first so never doubled.
            OnButtonConfigChanged(this, ButtonConfig, ButtonConfig);
        }
    }
}
