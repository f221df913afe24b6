/*
 * Builds a translucent font-size settings page entirely in code and binds it by path to a
 * FontSizeSettingsDialogModel. InitializeComponent first installs a page-local resource dictionary
 * of colors, fonts and styles from CreateResources. It then assembles a header, an optional
 * message, four size-choice rows, a print preview list and a busy overlay, whose commands and
 * texts all come from the view model. Theme-dependent values go through ThemeBinding, which builds
 * light/dark bindings with a small value-target helper. CloseFromHostAsync lets the host hand a
 * result to the view model and then pop the page.
 */
using System;
using System.Threading.Tasks;
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using iOSPage = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;
using DialogResult = MudBlazor.DialogResult;

namespace SelvoLio.Views;

/// <summary>
/// Boîte de dialogue d'accessibilité : taille du texte.
/// </summary>
public partial class FontSizeSettingsDialog : ContentPage
{
    /// <summary>
    /// Colors are #AARRGGBB or #RRGGBB hex; the two Opacity values are translucent black used as
    /// the page background in light and dark theme, and the rest are copied into the page resources
    /// under matching keys.
    /// </summary>
    private static readonly Color OpacityLight = Color.FromArgb("#88000000");
    private static readonly Color OpacityDark = Color.FromArgb("#99000000");
    private static readonly Color Gray100 = Color.FromArgb("#E1E1E1");
    private static readonly Color Gray200 = Color.FromArgb("#C8C8C8");
    private static readonly Color Gray300 = Color.FromArgb("#ACACAC");
    private static readonly Color Gray400 = Color.FromArgb("#919191");
    private static readonly Color Gray500 = Color.FromArgb("#6E6E6E");
    private static readonly Color Gray600 = Color.FromArgb("#404040");
    private static readonly Color Gray900 = Color.FromArgb("#212121");
    private static readonly Color Gray950 = Color.FromArgb("#141414");
    private static readonly Color Ripple = Color.FromArgb("#40000000");
    private static readonly Color Primary = Color.FromArgb("#404040");

    /// <summary>
    /// Font names, sizes and the glyph are stored as resource values in CreateResources and used
    /// directly by the styles built there.
    /// </summary>
    private const string DefaultFontFamily = "OpenSansRegular";
    private const string TitleFontFamily = "NunitoRegular";
    private const double FontSizeNormal = 14d;
    private const double FontSizeMedium = 18d;
    private const double FontSizeLarge = 22d;
    private const string IconClose = "\uE5CD";

    /// <summary>
    /// Kept so CloseFromHostAsync can reach the view model without going through BindingContext.
    /// </summary>
    private readonly FontSizeSettingsDialogModel _viewModel;

    private Label LabelTitle;

    /// <summary>
    /// The UI is built before BindingContext is set; every binding is by path, so they resolve once
    /// the view model is assigned. The callback is stored on the view model, which owns reporting
    /// the dialog outcome.
    /// </summary>
    public FontSizeSettingsDialog(FontSizeSettingsDialogModel viewModel, Action<bool?> callback)
    {
        InitializeComponent();
        viewModel.Callback = callback;
        BindingContext = viewModel;
        _viewModel = viewModel;
    }

    /// <summary>
    /// Ferme la page dialogue en retirant uniquement cette page du NavigationStack.
    /// </summary>
    public async Task CloseFromHostAsync(DialogResult result)
    {
        // The result goes to the view model before the pop starts, so it is already recorded when
        // the page leaves the navigation stack.
        _viewModel.PrepareClose(result);
        await Navigation.PopAsync(animated: true);
    }

    /// <summary>
    /// Resources must be assigned first because the styles are read back from the same dictionary
    /// by key. The content grid has a 60-high header row, an Auto message row and a Star options
    /// row; the busy overlay spans all three rows and is added last, so it draws above them. A
    /// double tap on the title runs DisplayViewModelNameCommand. The print button finds
    /// PrintCommand on the ancestor view model and passes its own binding context. The item
    /// template comes from application resources and is null if there is no Application.Current or
    /// that entry is not a DataTemplate.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = CreateResources();
        Resources = resources;

        SetBinding(TitleProperty, new Binding("Title"));
        SetBinding(BackgroundColorProperty, ThemeBinding(BackgroundColorProperty, OpacityLight, OpacityDark));
        Shell.SetNavBarIsVisible(this, false);

        // En-tête : titre et bouton de fermeture
        LabelTitle = new Label
        {
            FontAutoScalingEnabled = true,
            LineBreakMode = LineBreakMode.NoWrap,
            Style = (Style)resources["LabelDialogTitleStyle"]
        };
        Grid.SetColumn(LabelTitle, 1);
        LabelTitle.SetBinding(Label.TextProperty, new Binding("Title"));
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
        LabelTitle.GestureRecognizers.Add(titleTap);

        var closeButton = new Button { Style = (Style)resources["HeaderCloseButtonStyle"] };
        Grid.SetColumn(closeButton, 2);
        closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));

        var headerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(48)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(48))
            }
        };
        headerGrid.Children.Add(LabelTitle);
        headerGrid.Children.Add(closeButton);

        // Message
        var messageLabel = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = (Style)resources["LabelMessageStyle"]
        };
        Grid.SetRow(messageLabel, 1);
        messageLabel.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("Message", converter: (IValueConverter)resources["StringNullOrEmptyToBoolConverter"]));
        messageLabel.SetBinding(Label.TextProperty, new Binding("Message"));

        // Choix des tailles
        var labelButtonStyle = (Style)resources["LabelButtonStyle"];
        var optionsStack = new StackLayout();
        Grid.SetRow(optionsStack, 2);
        optionsStack.Children.Add(CreateFontSizeRow(AppRes.Title, "SelectTitleFontSizeCommand", "TitleFontSize", labelButtonStyle));
        optionsStack.Children.Add(CreateFontSizeRow(AppRes.Large, "SelectNormalPlusFontSizeCommand", "NormalPlusFontSize", labelButtonStyle));
        optionsStack.Children.Add(CreateFontSizeRow(AppRes.Normal, "SelectNormalFontSizeCommand", "NormalFontSize", labelButtonStyle));
        optionsStack.Children.Add(CreateFontSizeRow(AppRes.Small, "SelectSmallFontSizeCommand", "SmallFontSize", labelButtonStyle));

        // Aperçu des textes et impression
        var printButton = new Button
        {
            Margin = new Thickness(0, 2, 2, 2),
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 48
        };
        Grid.SetRow(printButton, 0);
        printButton.SetBinding(Button.CommandProperty, new Binding("PrintCommand",
            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FontSizeSettingsDialogModel))));
        printButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
        printButton.SetBinding(Button.ImageSourceProperty, ThemeBinding(Button.ImageSourceProperty,
            ImageSource.FromFile("imprimante_blanc.png"), ImageSource.FromFile("imprimante_blanc.png")));
        printButton.SetBinding(VisualElement.BackgroundColorProperty, ThemeBinding(VisualElement.BackgroundColorProperty, Gray500, Gray600));

        var textItemsView = new CollectionView
        {
            Margin = new Thickness(0),
            ItemTemplate = Application.Current?.Resources["TextItemDataTemplate"] as DataTemplate
        };
        Grid.SetRow(textItemsView, 1);
        textItemsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("TextItemsModel.DisplayedTextItems"));

        var printGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(48)),
                new RowDefinition(GridLength.Star)
            }
        };
        printGrid.Children.Add(printButton);
        printGrid.Children.Add(textItemsView);

        var printBorder = new Border
        {
            Margin = new Thickness(4, 0, 4, 4),
            Padding = new Thickness(4),
            HorizontalOptions = LayoutOptions.Center,
            MaximumWidthRequest = 412,
            MinimumWidthRequest = 352,
            Stroke = Brush.Transparent,
            Content = printGrid
        };
        optionsStack.Children.Add(printBorder);

        // Indicateur d'activité
        var busyLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            TextColor = Colors.Silver
        };
        busyLabel.SetBinding(Label.TextProperty, new Binding("BusyMessage"));

        var busyIndicator = new ActivityIndicator
        {
            HeightRequest = 100,
            WidthRequest = 100,
            Color = Colors.Silver
        };
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
        busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));

        var busyIndicatorGrid = new Grid
        {
            HeightRequest = 100,
            WidthRequest = 100,
            Children = { busyIndicator }
        };

        var busyStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            Children = { busyLabel, busyIndicatorGrid }
        };

        var busyOverlay = new Grid
        {
            BackgroundColor = Colors.Transparent,
            Children = { busyStack }
        };
        Grid.SetRow(busyOverlay, 0);
        Grid.SetRowSpan(busyOverlay, 3);
        busyOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

        var contentGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };
        contentGrid.Children.Add(headerGrid);
        contentGrid.Children.Add(messageLabel);
        contentGrid.Children.Add(optionsStack);
        contentGrid.Children.Add(busyOverlay);

        var formBorder = new Border
        {
            Padding = new Thickness(0, 10),
            HorizontalOptions = LayoutOptions.Fill,
            MaximumWidthRequest = 360,
            MinimumHeightRequest = 420,
            Style = (Style)resources["FormBorderStyle"],
            Content = contentGrid
        };
        formBorder.SetBinding(View.VerticalOptionsProperty, new Binding("VerticalOptions"));

        Content = new ScrollView { Content = formBorder };
    }

    /// <summary>
    /// Builds one horizontal row: a fixed 160-wide caption and a 60x40 button whose command and
    /// text are bound to the given paths. For example, ("Normal", "SelectNormalFontSizeCommand",
    /// "NormalFontSize") shows the view model's NormalFontSize value on the button and runs the
    /// matching select command on tap.
    /// </summary>
    private static StackLayout CreateFontSizeRow(string caption, string commandPath, string fontSizePath, Style buttonStyle)
    {
        var captionLabel = new Label
        {
            Margin = new Thickness(10, 0, 10, 0),
            Text = caption,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 160
        };

        var sizeButton = new Button
        {
            HeightRequest = 40,
            Style = buttonStyle,
            WidthRequest = 60
        };
        sizeButton.SetBinding(Button.CommandProperty, new Binding(commandPath));
        sizeButton.SetBinding(Button.TextProperty, new Binding(fontSizePath));

        return new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Children = { captionLabel, sizeButton }
        };
    }

    /// <summary>
    /// Keyed entries are only used where code looks them up by key; styles added without a key are
    /// implicit and apply to every control of that type inside this page.
    /// </summary>
    private static ResourceDictionary CreateResources()
    {
        var resources = new ResourceDictionary
        {
            { "OpacityLight", OpacityLight },
            { "OpacityDark", OpacityDark },
            { "StringNullOrEmptyToBoolConverter", new StringNullOrEmptyToBoolConverter() },
            { "DefaultFontFamily", DefaultFontFamily },
            { "FontSizeNormal", FontSizeNormal },
            { "Gray300", Gray300 },
            { "Gray600", Gray600 },
            { "Gray900", Gray900 },
            { "White", Colors.White },
            { "Black", Colors.Black },
            { "Gray200", Gray200 },
            { "Gray500", Gray500 },
            { "Gray100", Gray100 },
            { "Gray400", Gray400 },
            { "Gray950", Gray950 },
            { "Ripple", Ripple },
            { "Primary", Primary },
            { "FontSizeLarge", FontSizeLarge },
            { "FontSizeMedium", FontSizeMedium },
            { "TitleFontFamily", TitleFontFamily },
            { "IconClose", IconClose }
        };

        // Gives the form its rounded 8-radius outline. Because the form border sets this style
        // explicitly, it does not take the square implicit Border style below.
        resources.Add("FormBorderStyle", new Style(typeof(Border))
        {
            Setters =
            {
                new Setter { Property = Border.StrokeProperty, Value = ThemeBinding(Border.StrokeProperty, Gray200, Gray200) },
                new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = new CornerRadius(8) } },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Border.StrokeThicknessProperty, Value = 1d },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(VisualElement.BackgroundColorProperty, Colors.White, Gray900) }
            }
        });

        // The OnIdiom cast is evaluated once, when the style is built: phones get 18, while
        // tablets and every other idiom get 22.
        resources.Add("LabelDialogTitleStyle", new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.FontFamilyProperty, Value = TitleFontFamily },
                new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = (double)new OnIdiom<double> { Default = FontSizeLarge, Phone = FontSizeMedium, Tablet = FontSizeLarge }
                },
                new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
            }
        });

        // The icon color is bound on the FontImageSource itself, so the close glyph turns black in
        // light theme and white in dark theme.
        var closeIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = IconClose,
            Size = 36
        };
        closeIcon.SetBinding(FontImageSource.ColorProperty, ThemeBinding(FontImageSource.ColorProperty, Colors.Black, Colors.White));
        // Setters are inherited from the style keyed HeaderButtonStyle. That key is not in this
        // dictionary, so it has to resolve from resources higher up.
        resources.Add("HeaderCloseButtonStyle", new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle",
            Setters =
            {
                new Setter { Property = Button.ImageSourceProperty, Value = closeIcon }
            }
        });

        // Message text is 18 with 10 above and below, centered on both axes.
        resources.Add("LabelMessageStyle", new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.FontFamilyProperty, Value = DefaultFontFamily },
                new Setter { Property = Label.FontSizeProperty, Value = FontSizeMedium },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10) },
                new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
            }
        });

        // Used by the size buttons in CreateFontSizeRow. The border color stays Gray200 in both
        // themes, while text and background follow the theme.
        resources.Add("LabelButtonStyle", new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = Button.BorderWidthProperty, Value = 1d },
                new Setter { Property = Button.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Button.BorderColorProperty, Value = Gray200 },
                new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(Button.TextColorProperty, Gray900, Colors.White) },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(VisualElement.BackgroundColorProperty, Colors.White, Gray900) }
            }
        });

        // Styles implicites
        resources.Add(new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = ThemeBinding(Label.TextColorProperty, Gray900, Colors.White) },
                new Setter { Property = Label.FontFamilyProperty, Value = DefaultFontFamily },
                new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Label.FontSizeProperty, Value = FontSizeNormal },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = new VisualStateGroupList
                    {
                        new VisualStateGroup
                        {
                            // CommonStates, Normal and Disabled are the names VisualStateManager
                            // applies itself; Disabled is entered when IsEnabled is false, and
                            // Normal has no setters, so the base style values return.
                            Name = "CommonStates",
                            States =
                            {
                                new VisualState { Name = "Normal" },
                                new VisualState
                                {
                                    Name = "Disabled",
                                    Setters =
                                    {
                                        new Setter { Property = Label.TextColorProperty, Value = ThemeBinding(Label.TextColorProperty, Gray300, Gray600) }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        });

        // ApplyToDerivedTypes lets this reach ContentPage. The page's own background binding set
        // in InitializeComponent outranks this setter. Padding follows the dynamic resource
        // PageSafeAreaPadding, which is not defined here and stays unset if no ancestor provides
        // it.
        resources.Add(new Style(typeof(Page))
        {
            ApplyToDerivedTypes = true,
            Setters =
            {
                new Setter { Property = iOSPage.UseSafeAreaProperty, Value = false },
                new Setter { Property = Page.PaddingProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding") },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(VisualElement.BackgroundColorProperty, Colors.White, Colors.Black) }
            }
        });

        // Zero spacing keeps grid sizes additive; for example, the header's 48 + Star + 48 columns
        // fill exactly the available width.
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

        // Square outline for borders without an explicit style; the print border sets Stroke to
        // transparent locally, which overrides this stroke.
        resources.Add(new Style(typeof(Border))
        {
            Setters =
            {
                new Setter { Property = Border.StrokeProperty, Value = ThemeBinding(Border.StrokeProperty, Gray200, Gray500) },
                new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Border.StrokeThicknessProperty, Value = 1d }
            }
        });

        // Pressed swaps in the translucent Ripple background in both themes and darkens or
        // lightens the text depending on the theme.
        resources.Add(new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(Button.TextColorProperty, Colors.Black, Colors.White) },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(VisualElement.BackgroundColorProperty, Gray100, Gray600) },
                new Setter { Property = Button.FontFamilyProperty, Value = DefaultFontFamily },
                new Setter { Property = Button.FontSizeProperty, Value = FontSizeNormal },
                new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
                new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = new VisualStateGroupList
                    {
                        new VisualStateGroup
                        {
                            Name = "CommonStates",
                            States =
                            {
                                new VisualState { Name = "Normal" },
                                new VisualState
                                {
                                    Name = "Disabled",
                                    Setters =
                                    {
                                        new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(Button.TextColorProperty, Gray400, Gray200) },
                                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(VisualElement.BackgroundColorProperty, Gray200, Gray600) }
                                    }
                                },
                                new VisualState
                                {
                                    Name = "Pressed",
                                    Setters =
                                    {
                                        new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(Button.TextColorProperty, Gray950, Gray200) },
                                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(VisualElement.BackgroundColorProperty, Ripple, Ripple) }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        });

        // The busy indicator built in InitializeComponent sets Color to silver directly, and that
        // local value takes precedence over this setter.
        resources.Add(new Style(typeof(ActivityIndicator))
        {
            Setters =
            {
                new Setter { Property = ActivityIndicator.ColorProperty, Value = ThemeBinding(ActivityIndicator.ColorProperty, Primary, Colors.White) }
            }
        });

        return resources;
    }

    /// <summary>
    /// Crée une liaison dépendant du thème clair / sombre pour la propriété donnée.
    /// </summary>
    private static BindingBase ThemeBinding(BindableProperty property, object light, object dark)
    {
        // ProvideValue needs an IProvideValueTarget to learn which property the light and dark
        // values are meant for. ThemeValueTarget supplies just that, so the returned binding can
        // be set on any object through SetBinding or used as a setter value.
        var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
        return ((IMarkupExtension<BindingBase>)extension).ProvideValue(new ThemeValueTarget(property));
    }

    /// <summary>
    /// Minimal service provider for ProvideValue. TargetObject is null because the binding is
    /// created before it is attached to any object.
    /// </summary>
    private sealed class ThemeValueTarget : IServiceProvider, IProvideValueTarget
    {
        public ThemeValueTarget(BindableProperty property)
        {
            TargetProperty = property;
        }

        public object TargetObject => null;

        public object TargetProperty { get; }

        public object GetService(Type serviceType)
        {
            // Answers only IProvideValueTarget, with itself; any other service request gets null.
            return serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
