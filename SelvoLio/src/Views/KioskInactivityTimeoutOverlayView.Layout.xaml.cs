/*
 * Builds a dimmed overlay that centers a countdown dialog, binding texts, sizes, colors and the
 * continue command to the binding context.
 */
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class KioskInactivityTimeoutOverlayView : ContentView
{
    void InitializeComponent()
    {
        var fontFamily = "OpenSansRegular";
        var fontSize = 14d;

        var opacityLight = new Color(0f, 0f, 0f, 0.53333336f);
        var opacityDark = new Color(0f, 0f, 0f, 0.6f);
        var cornerRadiusConverter = new StringToCornerRadiusConverter();
        var progressToWidthConverter = new ProgressToWidthConverter();
        var thicknessConverter = new StringToThicknessConverter();
        var gray300 = new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f);
        var gray600 = new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
        var gray900 = new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f);
        var white = Colors.White;
        var gray200 = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
        var gray500 = new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f);
        var black = Colors.Black;
        var gray100 = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f);
        var gray400 = new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f);
        var gray950 = new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f);
        var ripple = new Color(0f, 0f, 0f, 0.2509804f);
        var urgentColor = new Color(0.8627451f, 0.20784314f, 0.27058825f, 1f);

        var resources = new ResourceDictionary();
        resources.Add("OpacityLight", opacityLight);
        resources.Add("OpacityDark", opacityDark);
        resources.Add("StringToCornerRadiusConverter", cornerRadiusConverter);
        resources.Add("ProgressToWidthConverter", progressToWidthConverter);
        resources.Add("StringToThicknessConverter", thicknessConverter);
        resources.Add("DefaultFontFamily", fontFamily);
        resources.Add("FontSizeNormal", fontSize);
        resources.Add("Gray300", gray300);
        resources.Add("Gray600", gray600);
        resources.Add("Gray900", gray900);
        resources.Add("White", white);
        resources.Add("Gray200", gray200);
        resources.Add("Gray500", gray500);
        resources.Add("Black", black);
        resources.Add("Gray100", gray100);
        resources.Add("Gray400", gray400);
        resources.Add("Gray950", gray950);
        resources.Add("Ripple", ripple);

        // Implicit Label style
        var labelStyle = new Style(typeof(Label));
        labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray900, Dark = white }) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = fontFamily });
        labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
        var labelStates = new VisualStateGroup { Name = "CommonStates" };
        labelStates.States.Add(new VisualState { Name = "Normal" });
        var labelDisabled = new VisualState { Name = "Disabled" };
        labelDisabled.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray300, Dark = gray600 }) });
        labelStates.States.Add(labelDisabled);
        labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList { labelStates } });
        resources.Add(labelStyle);

        // Implicit Grid style
        var gridStyle = new Style(typeof(Grid));
        gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        resources.Add(gridStyle);

        // Implicit Border style
        var borderStyle = new Style(typeof(Border));
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray200, Dark = gray500 }) });
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
        borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        resources.Add(borderStyle);

        // Implicit Button style
        var buttonStyle = new Style(typeof(Button));
        buttonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = black, Dark = white }) });
        buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray100, Dark = gray600 }) });
        buttonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = fontFamily });
        buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = fontSize });
        buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
        buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        var buttonStates = new VisualStateGroup { Name = "CommonStates" };
        buttonStates.States.Add(new VisualState { Name = "Normal" });
        var buttonDisabled = new VisualState { Name = "Disabled" };
        buttonDisabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray400, Dark = gray200 }) });
        buttonDisabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray200, Dark = gray600 }) });
        buttonStates.States.Add(buttonDisabled);
        var buttonPressed = new VisualState { Name = "Pressed" };
        buttonPressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray950, Dark = gray200 }) });
        buttonPressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = ripple, Dark = ripple }) });
        buttonStates.States.Add(buttonPressed);
        buttonStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList { buttonStates } });
        resources.Add(buttonStyle);

        Resources = resources;

        // Dimmed full-screen layer
        var overlayGrid = new Grid();
        overlayGrid.SetBinding(VisualElement.BackgroundColorProperty, AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = opacityLight, Dark = opacityDark, Default = opacityLight }));
        var topRow = new RowDefinition();
        topRow.SetBinding(RowDefinition.HeightProperty, new Binding("OverlayLayout.TopRow"));
        overlayGrid.RowDefinitions.Add(topRow);
        overlayGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        var bottomRow = new RowDefinition();
        bottomRow.SetBinding(RowDefinition.HeightProperty, new Binding("OverlayLayout.BottomRow"));
        overlayGrid.RowDefinitions.Add(bottomRow);
        var leftColumn = new ColumnDefinition();
        leftColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("OverlayLayout.LeftColumn"));
        overlayGrid.ColumnDefinitions.Add(leftColumn);
        var contentColumn = new ColumnDefinition();
        contentColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("OverlayLayout.ContentColumn"));
        overlayGrid.ColumnDefinitions.Add(contentColumn);
        var rightColumn = new ColumnDefinition();
        rightColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("OverlayLayout.RightColumn"));
        overlayGrid.ColumnDefinitions.Add(rightColumn);
        overlayGrid.GestureRecognizers.Add(new TapGestureRecognizer());

        // Dialog
        var dialogShape = new RoundRectangle();
        dialogShape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding("DialogCornerRadius", converter: cornerRadiusConverter));
        var dialogBorder = new Border
        {
            StrokeThickness = 0d,
            Padding = new Thickness(0d),
            StrokeShape = dialogShape
        };
        Grid.SetRow(dialogBorder, 1);
        Grid.SetColumn(dialogBorder, 1);
        dialogBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("DialogBackColor"));

        var dialogGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto)),
            RowSpacing = 0d,
            Padding = new Thickness(40d, 35d, 40d, 25d)
        };

        // Header with title and countdown circle
        var headerBorder = new Border
        {
            StrokeThickness = 0d,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(24d, 24d, 0d, 0d) }
        };
        Grid.SetRow(headerBorder, 0);
        headerBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("DialogHeaderColor"));

        var headerStack = new VerticalStackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 16d
        };

        var titleLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
        titleLabel.SetBinding(Label.TextProperty, new Binding("TitleText"));
        titleLabel.SetBinding(Label.FontSizeProperty, new Binding("TitleFontSize"));
        titleLabel.SetBinding(Label.FontAttributesProperty, new Binding("TitleFontAttributes"));
        titleLabel.SetBinding(Label.TextColorProperty, new Binding("TitleForeColor"));
        titleLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("TitleBackColor"));
        titleLabel.SetBinding(VisualElement.HeightRequestProperty, new Binding("TitleHeight"));
        titleLabel.SetBinding(VisualElement.WidthRequestProperty, new Binding("TitleWidth"));
        headerStack.Children.Add(titleLabel);

        var circleShape = new RoundRectangle();
        circleShape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding("CountdownCircleCornerRadius"));
        var countdownCircle = new Border
        {
            StrokeThickness = 1d,
            Stroke = new SolidColorBrush(Color.FromArgb("#0A000000")),
            BackgroundColor = Colors.White,
            HorizontalOptions = LayoutOptions.Center,
            StrokeShape = circleShape
        };
        countdownCircle.SetBinding(VisualElement.WidthRequestProperty, new Binding("CountdownCircleSize"));
        countdownCircle.SetBinding(VisualElement.HeightRequestProperty, new Binding("CountdownCircleSize"));

        var circleStack = new VerticalStackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 2d
        };

        var countdownLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center,
            TextColor = new Color(0.13333334f, 0.13333334f, 0.13333334f, 1f)
        };
        countdownLabel.SetBinding(Label.TextProperty, new Binding("CountdownText"));
        countdownLabel.SetBinding(Label.FontSizeProperty, new Binding("CountdownCircleFontSize"));
        var countdownUrgentTrigger = new DataTrigger(typeof(Label)) { Binding = new Binding("IsUrgent"), Value = "True" };
        countdownUrgentTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = urgentColor });
        countdownLabel.Triggers.Add(countdownUrgentTrigger);
        circleStack.Children.Add(countdownLabel);

        var secondsLabel = new Label
        {
            Text = "sec",
            FontSize = 14d,
            HorizontalOptions = LayoutOptions.Center,
            TextColor = new Color(0.6f, 0.6f, 0.6f, 1f),
            CharacterSpacing = 1d
        };
        circleStack.Children.Add(secondsLabel);

        countdownCircle.Content = circleStack;
        headerStack.Children.Add(countdownCircle);
        headerBorder.Content = headerStack;
        dialogGrid.Children.Add(headerBorder);

        // Message and progress bar
        var messageStack = new VerticalStackLayout
        {
            Padding = new Thickness(32d, 20d, 32d, 8d),
            Spacing = 8d
        };
        Grid.SetRow(messageStack, 1);

        var messageLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            LineBreakMode = LineBreakMode.WordWrap,
            Margin = new Thickness(0d, 4d, 0d, 0d)
        };
        messageLabel.SetBinding(Label.TextProperty, new Binding("WarningMessage"));
        messageLabel.SetBinding(Label.FontSizeProperty, new Binding("MessageFontSize"));
        messageLabel.SetBinding(Label.FontAttributesProperty, new Binding("MessageFontAttributes"));
        messageLabel.SetBinding(Label.TextColorProperty, new Binding("MessageForeColor"));
        messageLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("MessageBackColor"));
        messageLabel.SetBinding(VisualElement.HeightRequestProperty, new Binding("MessageHeight"));
        messageLabel.SetBinding(VisualElement.WidthRequestProperty, new Binding("MessageWidth"));
        messageStack.Children.Add(messageLabel);

        var progressTrack = new Border
        {
            Margin = new Thickness(32d, 16d, 32d, 24d),
            HeightRequest = 6d,
            BackgroundColor = new Color(0.9137255f, 0.9254902f, 0.9372549f, 1f),
            StrokeThickness = 0d,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(3d) }
        };

        var progressFill = new Border
        {
            HorizontalOptions = LayoutOptions.Start,
            HeightRequest = 6d,
            BackgroundColor = new Color(0.15686275f, 0.654902f, 0.27058825f, 1f),
            StrokeThickness = 0d,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(3d) }
        };
        progressFill.SetBinding(VisualElement.WidthRequestProperty, new Binding("Progress", converter: progressToWidthConverter));
        var progressUrgentTrigger = new DataTrigger(typeof(Border)) { Binding = new Binding("IsUrgent"), Value = "True" };
        progressUrgentTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = urgentColor });
        progressFill.Triggers.Add(progressUrgentTrigger);

        progressTrack.Content = progressFill;
        messageStack.Children.Add(progressTrack);
        dialogGrid.Children.Add(messageStack);

        // Continue button
        var continueButton = new Button
        {
            VerticalOptions = LayoutOptions.End,
            HorizontalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(continueButton, 2);
        continueButton.SetBinding(Button.TextProperty, new Binding("OkButtonText"));
        continueButton.SetBinding(Button.CommandProperty, new Binding("ContinueWorkingCommand"));
        continueButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("OkButtonBackColor"));
        continueButton.SetBinding(Button.TextColorProperty, new Binding("OkButtonForeColor"));
        continueButton.SetBinding(Button.FontSizeProperty, new Binding("OkButtonFontSize"));
        continueButton.SetBinding(Button.FontAttributesProperty, new Binding("OkButtonFontAttributes"));
        continueButton.SetBinding(Button.CornerRadiusProperty, new Binding("OkButtonCornerRadius"));
        continueButton.SetBinding(VisualElement.HeightRequestProperty, new Binding("OkButtonHeight"));
        continueButton.SetBinding(VisualElement.WidthRequestProperty, new Binding("OkButtonWidth"));
        continueButton.SetBinding(View.MarginProperty, new Binding("OkButtonMargin", converter: thicknessConverter));
        dialogGrid.Children.Add(continueButton);

        dialogBorder.Content = dialogGrid;
        overlayGrid.Children.Add(dialogBorder);
        Content = overlayGrid;
    }
}
