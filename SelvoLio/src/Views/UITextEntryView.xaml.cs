/*
 * Builds a text entry in code, with a floating label above it and optional reset and keyboard icon
 * buttons on its right, all backed by bindable properties. InitializeComponent first fills a
 * resource dictionary with colours, keyed styles and implicit styles. It then sets the grid's
 * BindingContext to this view, so every binding path given by name reads this view's own
 * properties. Property-changed callbacks derive the visibility flags: LabelText sets
 * ShouldShowFloatingLabel, and the keyboard command, its parameter and its flag set
 * ShouldShowKeyboardButton.
 */
namespace SelvoLio.Views;
using System.Windows.Input;

public partial class UITextEntryView : ContentView
{
    #region Bindable Properties
    /// <summary>
    /// Has no change callback and is not bound from outside here; LabelTextChanged computes it, and
    /// the label's IsVisible binding follows it.
    /// </summary>
    public static readonly BindableProperty ShouldShowFloatingLabelProperty =  BindableProperty.Create(nameof(ShouldShowFloatingLabel), typeof(bool), typeof(UITextEntryView));
    /// <summary>
    /// The callback runs only when LabelText changes, so the floating label's visibility is
    /// recomputed against whatever Text holds at that moment.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(UITextEntryView), propertyChanged: LabelTextChanged);
    public static readonly BindableProperty ResetCommandProperty = BindableProperty.Create(nameof(ResetCommand), typeof(System.Windows.Input.ICommand), typeof(UITextEntryView));
    public static readonly BindableProperty ResetCommandParameterProperty = BindableProperty.Create(nameof(ResetCommandParameter), typeof(object), typeof(UITextEntryView));
    /// <summary>
    /// The reset button's IsVisible binds to this flag; like any bool bindable property created
    /// without a default, it starts false, so the button stays hidden until the flag is set.
    /// </summary>
    public static readonly BindableProperty ShouldShowResetButtonProperty = BindableProperty.Create(nameof(ShouldShowResetButton), typeof(bool), typeof(UITextEntryView), propertyChanged: OnShouldShowResetButtonChanged);
    /// <summary>
    /// The command and its parameter are registered with the same callback as the visibility flag
    /// below, so assigning a command can turn the keyboard button on without setting the flag
    /// directly.
    /// </summary>
    public static readonly BindableProperty KeyboardCommandProperty = BindableProperty.Create(nameof(KeyboardCommand), typeof(System.Windows.Input.ICommand), typeof(UITextEntryView), propertyChanged: OnShouldShowKeyboardButtonChanged);
    public static readonly BindableProperty KeyboardCommandParameterProperty = BindableProperty.Create(nameof(KeyboardCommandParameter), typeof(object), typeof(UITextEntryView), propertyChanged: OnShouldShowKeyboardButtonChanged);
    public static readonly BindableProperty ShouldShowKeyboardButtonProperty = BindableProperty.Create(nameof(ShouldShowKeyboardButton), typeof(bool), typeof(UITextEntryView), propertyChanged: OnShouldShowKeyboardButtonChanged);
    #endregion

    /// <summary>
    /// Builds the visual tree in code. Keyed styles are applied explicitly. Unkeyed styles become
    /// implicit defaults for every Label, Grid, ImageButton and Entry in this view.
    /// </summary>
    private void InitializeComponent()
    {
        const string defaultFontFamily = "OpenSansRegular";
        const double fontSizeNormal = 14d;
        const double fontSizeMedium = 18d;

        var gray100 = Color.FromArgb("#E1E1E1");
        var gray200 = Color.FromArgb("#C8C8C8");
        var gray300 = Color.FromArgb("#ACACAC");
        var gray400 = Color.FromArgb("#919191");
        var gray500 = Color.FromArgb("#6E6E6E");
        var gray600 = Color.FromArgb("#404040");
        var gray900 = Color.FromArgb("#212121");
        var ripple = Color.FromArgb("#40000000");

        var resources = new ResourceDictionary
        {
            { "IconClose", "\uE5CD" },
            { "IconKeyboard", "\uE312" },
            { "DefaultFontFamily", defaultFontFamily },
            { "FontSizeNormal", fontSizeNormal },
            { "Gray300", gray300 },
            { "Gray600", gray600 },
            { "Gray900", gray900 },
            { "White", Colors.White },
            { "Gray100", gray100 },
            { "Gray200", gray200 },
            { "Ripple", ripple },
            { "Black", Colors.Black },
            { "Gray400", gray400 },
            { "Gray500", gray500 },
            { "FontSizeMedium", fontSizeMedium }
        };

        resources.Add("EntryFieldStyle", new Style(typeof(Entry))
        {
            Setters =
            {
                new Setter { Property = Entry.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Entry.FontSizeProperty, Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeNormal : fontSizeMedium },
                new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) }
            }
        });

        resources.Add("TransparentImageButton", new Style(typeof(ImageButton))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 },
                new Setter { Property = ImageButton.BorderWidthProperty, Value = 0d },
                new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = CreateCommonStates(
                        new VisualState { Name = "Normal" },
                        CreateState("Disabled", VisualElement.BackgroundColorProperty, ThemeColor(gray200, gray600)),
                        CreateState("Pressed", VisualElement.BackgroundColorProperty, ThemeColor(ripple, ripple)))
                }
            }
        });

        resources.Add(new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = ThemeColor(gray900, Colors.White) },
                new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = CreateCommonStates(
                        new VisualState { Name = "Normal" },
                        CreateState("Disabled", Label.TextColorProperty, ThemeColor(gray300, gray600)))
                }
            }
        });

        resources.Add(new Style(typeof(Grid))
        {
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                new Setter { Property = Grid.RowSpacingProperty, Value = 0d }
            }
        });

        resources.Add(new Style(typeof(ImageButton))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor(gray100, gray600) },
                new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 },
                new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(10) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = CreateCommonStates(
                        new VisualState { Name = "Normal" },
                        CreateState("Disabled", VisualElement.BackgroundColorProperty, ThemeColor(gray200, gray600)),
                        CreateState("Pressed", VisualElement.BackgroundColorProperty, ThemeColor(ripple, ripple)))
                }
            }
        });

        resources.Add(new Style(typeof(Entry))
        {
            Setters =
            {
                new Setter { Property = Entry.TextColorProperty, Value = ThemeColor(Colors.Black, Colors.White) },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                new Setter { Property = Entry.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Entry.FontSizeProperty, Value = fontSizeNormal },
                new Setter { Property = Entry.PlaceholderColorProperty, Value = ThemeColor(gray400, gray500) },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = CreateCommonStates(
                        new VisualState { Name = "Normal" },
                        CreateState("Disabled", Entry.TextColorProperty, ThemeColor(gray300, gray600)))
                }
            }
        });

        MinimumHeightRequest = 60;
        Resources = resources;

        var grid = new Grid { BindingContext = this };

        var entry = new Entry
        {
            Margin = DeviceInfo.Platform == DevicePlatform.Android ? new Thickness(0, 12, 0, 0) : new Thickness(0),
            Style = (Style)resources["EntryFieldStyle"],
            VerticalOptions = LayoutOptions.Fill,
            VerticalTextAlignment = TextAlignment.Center
        };
        entry.SetBinding(Entry.FontAttributesProperty, nameof(FontAttributes));
        entry.SetBinding(Entry.FontSizeProperty, nameof(FontSize));
        entry.SetBinding(VisualElement.HeightRequestProperty, nameof(HeightRequest));
        entry.SetBinding(Entry.HorizontalTextAlignmentProperty, nameof(HorizontalTextAlignment));
        entry.SetBinding(InputView.IsReadOnlyProperty, nameof(IsReadOnly));
        entry.SetBinding(Entry.KeyboardProperty, nameof(Keyboard));
        entry.SetBinding(InputView.MaxLengthProperty, nameof(MaxLength));
        entry.SetBinding(Entry.PlaceholderProperty, nameof(LabelText));
        entry.SetBinding(Entry.TextProperty, nameof(Text), BindingMode.TwoWay);
        entry.SetBinding(Entry.TextColorProperty, nameof(TextColor));
        entry.SetBinding(Entry.IsPasswordProperty, nameof(IsPassword));
        grid.Children.Add(entry);

        var floatingLabel = new Label
        {
            Margin = new Thickness(8, 2, 0, 0),
            HorizontalOptions = LayoutOptions.Start,
            InputTransparent = true,
            VerticalOptions = LayoutOptions.Start
        };
        floatingLabel.SetBinding(Label.FontSizeProperty, nameof(LabelFontSize));
        floatingLabel.SetBinding(Label.FontAttributesProperty, nameof(FontAttributes));
        floatingLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ShouldShowFloatingLabel));
        floatingLabel.SetBinding(Label.TextProperty, nameof(LabelText));
        floatingLabel.SetAppThemeColor(Label.TextColorProperty, Colors.Gray, Colors.LightGray);
        grid.Children.Add(floatingLabel);

        var buttons = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Fill
        };
        var transparentImageButton = (Style)resources["TransparentImageButton"];
        buttons.Children.Add(CreateIconButton(transparentImageButton, (string)resources["IconClose"], nameof(ResetCommand), nameof(ResetCommandParameter), nameof(ShouldShowResetButton)));
        buttons.Children.Add(CreateIconButton(transparentImageButton, (string)resources["IconKeyboard"], nameof(KeyboardCommand), nameof(KeyboardCommandParameter), nameof(ShouldShowKeyboardButton)));
        grid.Children.Add(buttons);

        Content = grid;
    }

    /// <summary>
    /// The binding paths resolve against the button's inherited BindingContext. That context is
    /// this view, set on the grid.
    /// </summary>
    private static ImageButton CreateIconButton(Style style, string glyph, string commandPath, string commandParameterPath, string isVisiblePath)
    {
        // The glyph string comes from the resource dictionary and is drawn with the MaterialIcons
        // font at size 28.
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = glyph,
            Size = 28
        };
        // This icon colour follows later light/dark switches, unlike the ThemeColor values in the
        // styles.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Gray, Colors.LightGray);

        // A fixed width of 40 with a margin of 2 gives each icon button 44 units of horizontal
        // space in the stack.
        var button = new ImageButton
        {
            Margin = new Thickness(2),
            Style = style,
            VerticalOptions = LayoutOptions.Fill,
            WidthRequest = 40,
            Source = icon
        };
        // Command, parameter and visibility are bound by path name, so one helper serves both the
        // reset and the keyboard button.
        button.SetBinding(ImageButton.CommandProperty, commandPath);
        button.SetBinding(ImageButton.CommandParameterProperty, commandParameterPath);
        button.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
        return button;
    }

    /// <summary>
    /// The group must be named "CommonStates" so that the "Normal", "Disabled" and "Pressed" states
    /// the framework switches to are found.
    /// </summary>
    private static VisualStateGroupList CreateCommonStates(params VisualState[] states)
    {
        // All passed states go into this single group in the order given.
        var group = new VisualStateGroup { Name = "CommonStates" };
        foreach (var state in states)
        {
            group.States.Add(state);
        }
        // The list holds just this one group.
        return new VisualStateGroupList { group };
    }

    /// <summary>
    /// Builds one named state with a single setter; the styles use it for their Disabled and
    /// Pressed states.
    /// </summary>
    private static VisualState CreateState(string name, BindableProperty property, object value)
    {
        return new VisualState
        {
            Name = name,
            Setters = { new Setter { Property = property, Value = value } }
        };
    }

    /// <summary>
    /// With no current application the null-conditional yields null, which is not Dark, so the
    /// light colour is returned.
    /// </summary>
    private static Color ThemeColor(Color light, Color dark)
    {
        // Picks a colour once, from the theme current at the time of the call. Styles built with
        // it keep that colour, unlike SetAppThemeColor, which tracks later theme switches.
        return Application.Current?.RequestedTheme == AppTheme.Dark ? dark : light;
    }

    /// <summary>
    /// Ignores objects that are not a UITextEntryView, since the registered callback only receives
    /// a BindableObject.
    /// </summary>
    private static void LabelTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UITextEntryView uiTextEntryView)
        {
            if (newValue is string labelText)
            {
                // The floating label shows only when there is label text and the entry holds
                // non-whitespace text. For example, LabelText "Name" with Text "  " keeps it
                // hidden, and Text "Ann" shows it.
                uiTextEntryView.ShouldShowFloatingLabel =  !string.IsNullOrEmpty(labelText) && !string.IsNullOrWhiteSpace(uiTextEntryView.Text);;
            }
            else
            {
                // Reached when the new label value is not a string (for example null): with no
                // label text there is no floating label to show, whatever Text holds.
                uiTextEntryView.ShouldShowFloatingLabel = false;
            }
        }
    }

    /// <summary>
    /// The result is written back to the same property whose change triggered this callback.
    /// </summary>
    private static void OnShouldShowResetButtonChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UITextEntryView uiTextEntryView)
        {
            // A bool's ToString gives "True" or "False", which TryParse reads back. Any other text
            // gives false.
            uiTextEntryView.ShouldShowResetButton = bool.TryParse(newValue.ToString(), out var shouldShowResetButton) && shouldShowResetButton;
        }
    }

    /// <summary>
    /// Registered for three properties, so newValue may be a bool, an ICommand or any parameter
    /// object.
    /// </summary>
    private static void OnShouldShowKeyboardButtonChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UITextEntryView uiTextEntryView)
        {
            // Three properties share this handler: the keyboard command, its parameter and the
            // visibility flag. The flag's value is applied as it is; a change of the command or its
            // parameter shows the button when there is a command.
            uiTextEntryView.ShouldShowKeyboardButton = newValue is bool isKeyboardButtonVisible ? isKeyboardButtonVisible : uiTextEntryView.KeyboardCommand != null;
        }
    }

    #region Properties
    /// <summary>
    /// Bound to the floating label's IsVisible and written by LabelTextChanged.
    /// </summary>
    public bool ShouldShowFloatingLabel
    {
        get => (bool)GetValue(ShouldShowFloatingLabelProperty);
        set => SetValue(ShouldShowFloatingLabelProperty, value);
    }
    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }
    public ICommand ResetCommand
    {
        get => (ICommand)GetValue(ResetCommandProperty);
        set => SetValue(ResetCommandProperty, value);
    }
    public object ResetCommandParameter
    {
        get => GetValue(ResetCommandParameterProperty);
        set => SetValue(ResetCommandParameterProperty, value);
    }
    /// <summary>
    /// Bound to the reset button's IsVisible.
    /// </summary>
    public bool ShouldShowResetButton
    {
        get => (bool)GetValue(ShouldShowResetButtonProperty);
        set => SetValue(ShouldShowResetButtonProperty, value);
    }

    public ICommand KeyboardCommand
    {
        get => (ICommand)GetValue(KeyboardCommandProperty);
        set => SetValue(KeyboardCommandProperty, value);
    }

    public object KeyboardCommandParameter
    {
        get => GetValue(KeyboardCommandParameterProperty);
        set => SetValue(KeyboardCommandParameterProperty, value);
    }

    /// <summary>
    /// Bound to the keyboard button's IsVisible.
    /// </summary>
    public bool ShouldShowKeyboardButton
    {
        get => (bool)GetValue(ShouldShowKeyboardButtonProperty);
        set => SetValue(ShouldShowKeyboardButtonProperty, value);
    }
    #endregion

}
