/*
 * Builds the camera capture page in code. It first registers theme colors, icon glyphs and default
 * control styles as page resources. It then lays out a rounded surface holding a top bar, a live
 * camera view, a hidden still image, a thumbnail strip and a shutter bar. Visibility, enabled
 * state and text follow bindings to the binding context, while clicks and camera loading go to the
 * page's handlers. ThemeSetter turns light and dark value pairs into theme-aware setter values.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using System;

namespace SelvoLio.Views {
    public partial class CameraInputDialog : ContentPage {

    ContentPage CameraDialog;
    Button ButtonSwitch;
    global::Camera.MAUI.CameraView cameraView;
    Image myImage;
    Button ButtonRetry;
    Grid ShutterGroup;
    Button ButtonSnapShot;
    Button ButtonValid;

    private void InitializeComponent() {
        var opacityDark = new Color(0f, 0f, 0f, 0.6f);
        const string iconCameraSwitch = "\uEFEB";
        const double fontSizeMedium = 18d;
        const string iconClose = "\uE5CD";
        const string iconUndo = "\uE166";
        var green600 = new Color(0.2627451f, 0.627451f, 0.2784314f, 1f);
        const string iconCheck = "\uE5CA";
        const string defaultFontFamily = "OpenSansRegular";
        const double fontSizeNormal = 14d;
        var gray300 = new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f);
        var gray600 = new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
        var gray900 = new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f);
        var white = Colors.White;
        var black = Colors.Black;
        var gray200 = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
        var gray500 = new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f);
        var gray100 = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f);
        var gray400 = new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f);
        var gray950 = new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f);
        var ripple = new Color(0f, 0f, 0f, 0.2509804f);
        var cameraSurfaceColor = new Color(0.043137256f, 0.043137256f, 0.043137256f, 1f);
        var chromeBrush = new Color(0.08627451f, 0.08627451f, 0.08627451f, 1f);
        var darkBrush = new Color(0f, 0f, 0f, 0.7019608f);

        CameraDialog = this;
        Title = global::SelvoLio.Resources.Languages.AppRes.Camera;
        BackgroundColor = opacityDark;
        Shell.SetNavBarIsVisible(this, false);

        Resources["OpacityDark"] = opacityDark;
        Resources["IconCameraSwitch"] = iconCameraSwitch;
        Resources["FontSizeMedium"] = fontSizeMedium;
        Resources["IconClose"] = iconClose;
        Resources["IconUndo"] = iconUndo;
        Resources["Green600"] = green600;
        Resources["IconCheck"] = iconCheck;
        Resources["DefaultFontFamily"] = defaultFontFamily;
        Resources["FontSizeNormal"] = fontSizeNormal;
        Resources["Gray300"] = gray300;
        Resources["Gray600"] = gray600;
        Resources["Gray900"] = gray900;
        Resources["White"] = white;
        Resources["Black"] = black;
        Resources["Gray200"] = gray200;
        Resources["Gray500"] = gray500;
        Resources["Gray100"] = gray100;
        Resources["Gray400"] = gray400;
        Resources["Gray950"] = gray950;
        Resources["Ripple"] = ripple;

        var labelStyle = new Style(typeof(Label));
        labelStyle.Setters.Add(ThemeSetter(Label.TextColorProperty, gray900, white));
        labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily });
        labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });
        var labelDisabled = new VisualState { Name = "Disabled" };
        labelDisabled.Setters.Add(ThemeSetter(Label.TextColorProperty, gray300, gray600));
        var labelStates = new VisualStateGroup { Name = "CommonStates" };
        labelStates.States.Add(new VisualState { Name = "Normal" });
        labelStates.States.Add(labelDisabled);
        labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList { labelStates } });
        Resources.Add(labelStyle);

        var pageStyle = new Style(typeof(Page)) { ApplyToDerivedTypes = true };
        pageStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false });
        pageStyle.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding") });
        pageStyle.Setters.Add(ThemeSetter(VisualElement.BackgroundColorProperty, white, black));
        Resources.Add(pageStyle);

        var gridStyle = new Style(typeof(Grid));
        gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        Resources.Add(gridStyle);

        var borderStyle = new Style(typeof(Border));
        borderStyle.Setters.Add(ThemeSetter(Border.StrokeProperty, gray200, gray500));
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() });
        borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        Resources.Add(borderStyle);

        var buttonStyle = new Style(typeof(Button));
        buttonStyle.Setters.Add(ThemeSetter(Button.TextColorProperty, black, white));
        buttonStyle.Setters.Add(ThemeSetter(VisualElement.BackgroundColorProperty, gray100, gray600));
        buttonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = defaultFontFamily });
        buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = fontSizeNormal });
        buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
        buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        var buttonDisabled = new VisualState { Name = "Disabled" };
        buttonDisabled.Setters.Add(ThemeSetter(Button.TextColorProperty, gray400, gray200));
        buttonDisabled.Setters.Add(ThemeSetter(VisualElement.BackgroundColorProperty, gray200, gray600));
        var buttonPressed = new VisualState { Name = "Pressed" };
        buttonPressed.Setters.Add(ThemeSetter(Button.TextColorProperty, gray950, gray200));
        buttonPressed.Setters.Add(ThemeSetter(VisualElement.BackgroundColorProperty, ripple, ripple));
        var buttonStates = new VisualStateGroup { Name = "CommonStates" };
        buttonStates.States.Add(new VisualState { Name = "Normal" });
        buttonStates.States.Add(buttonDisabled);
        buttonStates.States.Add(buttonPressed);
        buttonStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList { buttonStates } });
        Resources.Add(buttonStyle);

        Resources["CameraSurface"] = cameraSurfaceColor;
        Resources["CameraChrome"] = chromeBrush;
        Resources["CameraScrim"] = darkBrush;

        var cameraSurface = new Border {
            Margin = new Thickness(12d),
            Padding = new Thickness(0d),
            BackgroundColor = cameraSurfaceColor,
            HorizontalOptions = LayoutOptions.Fill,
            MaximumHeightRequest = 980d,
            MaximumWidthRequest = 900d,
            StrokeThickness = 0d,
            VerticalOptions = LayoutOptions.Fill,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(16d) }
        };

        var topChrome = new Grid {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(64d, GridUnitType.Absolute)),
                new RowDefinition(GridLength.Star))
        };

        var topBar = new Grid {
            BackgroundColor = chromeBrush,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(64d, GridUnitType.Absolute)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(64d, GridUnitType.Absolute)))
        };
        Grid.SetRow(topBar, 0);

        var buttonSwitch = new Button {
            BackgroundColor = Colors.Transparent,
            BorderWidth = 0d,
            HeightRequest = 48d,
            WidthRequest = 48d,
            ImageSource = new FontImageSource { FontFamily = "MaterialIcons", Glyph = iconCameraSwitch, Size = 26d, Color = Colors.White }
        };
        buttonSwitch.Clicked += ButtonSwitch_Clicked;
        buttonSwitch.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanSwitchCam"));
        ButtonSwitch = buttonSwitch;
        topBar.Children.Add(buttonSwitch);

        var titleLabel = new Label {
            FontSize = fontSizeMedium,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Colors.White,
            VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetColumn(titleLabel, 1);
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
        var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
        titleLabel.GestureRecognizers.Add(tapGestureRecognizer);
        topBar.Children.Add(titleLabel);

        var buttonBack = new Button {
            BackgroundColor = Colors.Transparent,
            BorderWidth = 0d,
            HeightRequest = 48d,
            WidthRequest = 48d,
            ImageSource = new FontImageSource { FontFamily = "MaterialIcons", Glyph = iconClose, Size = 26d, Color = Colors.White }
        };
        Grid.SetColumn(buttonBack, 2);
        buttonBack.Clicked += Button_Clicked;
        topBar.Children.Add(buttonBack);
        topChrome.Children.Add(topBar);

        var captureRoot = new Grid { BackgroundColor = Colors.Black };
        Grid.SetRow(captureRoot, 1);

        var cameraViewControl = new global::Camera.MAUI.CameraView();
        cameraViewControl.CamerasLoaded += Camera_CamerasLoaded;
        cameraView = cameraViewControl;
        captureRoot.Children.Add(cameraViewControl);

        var frozenImage = new Image { Aspect = Aspect.AspectFit, IsVisible = false };
        myImage = frozenImage;
        captureRoot.Children.Add(frozenImage);

        var bottomStack = new VerticalStackLayout { VerticalOptions = LayoutOptions.End };

        var scrollFrame = new Grid {
            Padding = new Thickness(10d, 8d),
            BackgroundColor = darkBrush
        };
        scrollFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasCapturedPhotos"));

        var capturedScroll = new CollectionView {
            HeightRequest = 88d,
            ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 10d }
        };
        capturedScroll.SetBinding(ItemsView.ItemsSourceProperty, new Binding("CapturedPhotos"));
        capturedScroll.ItemTemplate = new DataTemplate(() => {
            var thumbImage = new Image { Aspect = Aspect.AspectFill };
            thumbImage.SetBinding(Image.SourceProperty, new Binding("Image", BindingMode.OneTime));
            var thumbBorder = new Border {
                Padding = new Thickness(0d),
                BackgroundColor = new Color(0.13333334f, 0.13333334f, 0.13333334f, 1f),
                Stroke = new SolidColorBrush(Colors.White),
                StrokeThickness = 2d,
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10d) },
                Content = thumbImage
            };
            var removeButton = new Button {
                Margin = new Thickness(0d, 2d, 2d, 0d),
                Padding = new Thickness(0d),
                BackgroundColor = darkBrush,
                BorderWidth = 0d,
                CornerRadius = 15,
                HeightRequest = 30d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 30d,
                ImageSource = new FontImageSource { FontFamily = "MaterialIcons", Glyph = iconClose, Size = 18d, Color = Colors.White }
            };
            removeButton.SetBinding(Button.CommandProperty, new Binding("RemoveCommand", BindingMode.OneTime));
            removeButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            var thumb = new Grid { HeightRequest = 84d, WidthRequest = 84d };
            thumb.Children.Add(thumbBorder);
            thumb.Children.Add(removeButton);
            return thumb;
        });
        scrollFrame.Children.Add(capturedScroll);
        bottomStack.Children.Add(scrollFrame);

        var bottomBar = new Grid {
            BackgroundColor = darkBrush,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)),
            HeightRequest = 128d
        };

        var buttonRetry = new Button {
            BackgroundColor = Colors.Transparent,
            BorderWidth = 0d,
            HeightRequest = 56d,
            IsVisible = false,
            WidthRequest = 72d,
            ImageSource = new FontImageSource { FontFamily = "MaterialIcons", Glyph = iconUndo, Size = 30d, Color = Colors.White }
        };
        Grid.SetColumn(buttonRetry, 0);
        buttonRetry.Clicked += ButtonRetry_Clicked;
        ButtonRetry = buttonRetry;
        bottomBar.Children.Add(buttonRetry);

        var counterLabel = new Label {
            FontAttributes = FontAttributes.Bold,
            FontSize = fontSizeMedium,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Colors.White,
            VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetColumn(counterLabel, 0);
        counterLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasCapturedPhotos"));
        counterLabel.SetBinding(Label.TextProperty, new Binding("CaptureCountText", stringFormat: "En attente : {0}"));
        bottomBar.Children.Add(counterLabel);

        var shutterGroup = new Grid { HeightRequest = 84d, WidthRequest = 84d };
        Grid.SetColumn(shutterGroup, 1);
        ShutterGroup = shutterGroup;

        var shutterRing = new Border {
            BackgroundColor = Colors.Transparent,
            InputTransparent = true,
            Stroke = new SolidColorBrush(Colors.White),
            StrokeThickness = 4d,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(42d) }
        };
        shutterGroup.Children.Add(shutterRing);

        var shutterCenter = new Border {
            BackgroundColor = Colors.White,
            HeightRequest = 62d,
            HorizontalOptions = LayoutOptions.Center,
            InputTransparent = true,
            StrokeThickness = 0d,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 62d,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(31d) }
        };
        shutterGroup.Children.Add(shutterCenter);

        var buttonSnapShot = new Button {
            BackgroundColor = Colors.Transparent,
            BorderWidth = 0d,
            CornerRadius = 42,
            HeightRequest = 84d,
            WidthRequest = 84d
        };
        buttonSnapShot.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanCapture"));
        buttonSnapShot.Clicked += ButtonSnapShot_Clicked;
        ButtonSnapShot = buttonSnapShot;
        shutterGroup.Children.Add(buttonSnapShot);
        bottomBar.Children.Add(shutterGroup);

        var buttonValid = new Button {
            Padding = new Thickness(0d),
            BackgroundColor = green600,
            BorderWidth = 0d,
            CornerRadius = 32,
            HeightRequest = 64d,
            IsVisible = false,
            WidthRequest = 64d,
            ImageSource = new FontImageSource { FontFamily = "MaterialIcons", Glyph = iconCheck, Size = 34d, Color = Colors.White }
        };
        Grid.SetColumn(buttonValid, 2);
        buttonValid.Clicked += ButtonValid_Clicked;
        ButtonValid = buttonValid;
        bottomBar.Children.Add(buttonValid);

        bottomStack.Children.Add(bottomBar);
        captureRoot.Children.Add(bottomStack);
        topChrome.Children.Add(captureRoot);
        cameraSurface.Content = topChrome;

        var cameraRoot = new Grid();
        cameraRoot.Children.Add(cameraSurface);
        Content = cameraRoot;
    }

    /// <summary>
    /// Builds a setter whose value switches between light and dark app themes, so styles and visual
    /// states follow the system theme without separate light and dark resource dictionaries.
    /// </summary>
    static Setter ThemeSetter(BindableProperty property, object light, object dark) {
        var setter = new Setter { Property = property };
        var themeBinding = new AppThemeBindingExtension { Light = light, Dark = dark };
        // The extension looks up its target through the service provider, so the setter itself is
        // passed in as that target.
        setter.Value = ((IMarkupExtension<BindingBase>)themeBinding).ProvideValue(new SetterTarget(setter));
        return setter;
    }

    /// <summary>
    /// Minimal service provider handing the extension its target setter; every other requested
    /// service returns null.
    /// </summary>
    sealed class SetterTarget : IServiceProvider, IProvideValueTarget {
        public SetterTarget(Setter setter) => TargetObject = setter;

        public object TargetObject { get; }

        public object TargetProperty => null;

        public object GetService(Type serviceType) => serviceType == typeof(IProvideValueTarget) ? this : null;
    }
}
}
