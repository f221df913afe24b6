/*
 * Builds a numeric keypad overlay in code: registers themed colors, fonts and styles as resources,
 * then lays out title, message, value display, digit keys and cancel/confirm buttons, all bound to
 * the binding context.
 */
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class NumericOverlayView : ContentView
{
    private void InitializeComponent()
    {
        double fontSizeTitle = 32d;
        string defaultFontFamily = "OpenSansRegular";
        double fontSizeNormal = 14d;
        string iconBackSpace = "\uE14A";
        double fontSizeLarge = 22d;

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

        var stringToBrushConverter = new StringToBrushConverter();
        var stringToColorConverter = new StringToColorConverter();

        var resources = new ResourceDictionary();
        Resources = resources;
        resources.Add("StringToBrushConverter", stringToBrushConverter);
        resources.Add("StringToColorConverter", stringToColorConverter);
        resources.Add("FontSizeTitle", fontSizeTitle);
        resources.Add("DefaultFontFamily", defaultFontFamily);
        resources.Add("FontSizeNormal", fontSizeNormal);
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
        resources.Add("IconBackSpace", iconBackSpace);
        resources.Add("FontSizeLarge", fontSizeLarge);

        // Backspace button style
        var backSpaceIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = iconBackSpace,
            Size = 24d,
        };
        backSpaceIcon.SetBinding(FontImageSource.ColorProperty, Themed(Colors.Black, Colors.White));

        var backSpaceButtonStyle = new Style(typeof(Button)) { BaseResourceKey = "TransparentButton" };
        AddSetter(backSpaceButtonStyle, View.MarginProperty, new Thickness(4d));
        AddSetter(backSpaceButtonStyle, View.HorizontalOptionsProperty, LayoutOptions.End);
        AddSetter(backSpaceButtonStyle, View.VerticalOptionsProperty, LayoutOptions.Center);
        AddSetter(backSpaceButtonStyle, Button.BorderColorProperty, Colors.Transparent);
        AddSetter(backSpaceButtonStyle, VisualElement.WidthRequestProperty, 52d);
        AddSetter(backSpaceButtonStyle, Button.PaddingProperty, new Thickness(0d));
        AddSetter(backSpaceButtonStyle, Button.ImageSourceProperty, backSpaceIcon);
        resources.Add("BackSpaceButtonStyle", backSpaceButtonStyle);

        // Keypad button style
        var numButtonStyle = new Style(typeof(Button));
        AddSetter(numButtonStyle, Button.FontSizeProperty, fontSizeLarge);
        AddSetter(numButtonStyle, Button.CornerRadiusProperty, 10);
        AddSetter(numButtonStyle, View.MarginProperty, new Thickness(2d));
        resources.Add("NumButtonStyle", numButtonStyle);

        // Implicit label style
        var labelStyle = new Style(typeof(Label));
        AddSetter(labelStyle, Label.TextColorProperty, Themed(gray900, white));
        AddSetter(labelStyle, Label.FontFamilyProperty, defaultFontFamily);
        AddSetter(labelStyle, Label.PaddingProperty, new Thickness(0d));
        AddSetter(labelStyle, View.MarginProperty, new Thickness(0d));
        AddSetter(labelStyle, Label.FontSizeProperty, fontSizeNormal);
        var labelStates = new VisualStateGroup { Name = "CommonStates" };
        labelStates.States.Add(new VisualState { Name = "Normal" });
        var labelDisabled = new VisualState { Name = "Disabled" };
        labelDisabled.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Themed(gray300, gray600) });
        labelStates.States.Add(labelDisabled);
        AddSetter(labelStyle, VisualStateManager.VisualStateGroupsProperty, new VisualStateGroupList { labelStates });
        resources.Add(labelStyle);

        // Implicit grid style
        var gridStyle = new Style(typeof(Grid));
        AddSetter(gridStyle, View.MarginProperty, new Thickness(0d));
        AddSetter(gridStyle, Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(0d));
        AddSetter(gridStyle, Grid.ColumnSpacingProperty, 0d);
        AddSetter(gridStyle, Grid.RowSpacingProperty, 0d);
        resources.Add(gridStyle);

        // Implicit border style
        var borderStyle = new Style(typeof(Border));
        AddSetter(borderStyle, Border.StrokeProperty, Themed(gray200, gray500));
        AddSetter(borderStyle, Border.StrokeShapeProperty, new Rectangle());
        AddSetter(borderStyle, View.MarginProperty, new Thickness(0d));
        AddSetter(borderStyle, Border.StrokeThicknessProperty, 1d);
        resources.Add(borderStyle);

        // Implicit button style
        var buttonStyle = new Style(typeof(Button));
        AddSetter(buttonStyle, Button.TextColorProperty, Themed(black, white));
        AddSetter(buttonStyle, VisualElement.BackgroundColorProperty, Themed(gray100, gray600));
        AddSetter(buttonStyle, Button.FontFamilyProperty, defaultFontFamily);
        AddSetter(buttonStyle, Button.FontSizeProperty, fontSizeNormal);
        AddSetter(buttonStyle, Button.CornerRadiusProperty, 8);
        AddSetter(buttonStyle, Button.PaddingProperty, new Thickness(10d));
        AddSetter(buttonStyle, View.MarginProperty, new Thickness(0d));
        var buttonStates = new VisualStateGroup { Name = "CommonStates" };
        buttonStates.States.Add(new VisualState { Name = "Normal" });
        var buttonDisabled = new VisualState { Name = "Disabled" };
        buttonDisabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Themed(gray400, gray200) });
        buttonDisabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(gray200, gray600) });
        buttonStates.States.Add(buttonDisabled);
        var buttonPressed = new VisualState { Name = "Pressed" };
        buttonPressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Themed(gray950, gray200) });
        buttonPressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(ripple, ripple) });
        buttonStates.States.Add(buttonPressed);
        AddSetter(buttonStyle, VisualStateManager.VisualStateGroupsProperty, new VisualStateGroupList { buttonStates });
        resources.Add(buttonStyle);

        // Outer frame
        var frame = new Border
        {
            StrokeThickness = 1d,
            WidthRequest = new OnIdiom<double> { Default = 420d, Phone = 360d },
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10d) },
        };
        frame.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime, stringToBrushConverter));

        var layout = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(72d)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
            },
        };
        layout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Background", BindingMode.OneTime));

        // Title bar
        var header = new Grid { Padding = new Thickness(20d, 14d) };
        Grid.SetRow(header, 0);
        header.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));
        var titleLabel = new Label
        {
            FontSize = 22d,
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.OneTime));
        titleLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
        header.Children.Add(titleLabel);
        layout.Children.Add(header);

        // Message
        var messageLabel = new Label
        {
            FontSize = 16d,
            HorizontalTextAlignment = TextAlignment.Center,
            LineBreakMode = LineBreakMode.WordWrap,
            MaxLines = 5,
            Margin = new Thickness(20d, 10d, 20d, 0d),
        };
        Grid.SetRow(messageLabel, 1);
        messageLabel.SetBinding(Label.TextProperty, new Binding("Message", BindingMode.OneTime));
        messageLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
        messageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasMessage", BindingMode.OneTime));
        layout.Children.Add(messageLabel);

        // Value display
        var display = new Border
        {
            Margin = new Thickness(20d, 10d, 20d, 2d),
            Padding = new Thickness(0d),
            StrokeThickness = 2d,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10d) },
        };
        Grid.SetRow(display, 2);
        display.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Secondary", BindingMode.OneTime, stringToColorConverter));
        display.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Background", BindingMode.OneTime));

        var displayGrid = new Grid();
        var valueLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = fontSizeTitle,
            HorizontalOptions = LayoutOptions.Fill,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };
        valueLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
        valueLabel.SetBinding(Label.TextProperty, new Binding("DisplayValue"));
        displayGrid.Children.Add(valueLabel);

        var backSpaceButton = new Button
        {
            Margin = new Thickness(2d),
            HorizontalOptions = LayoutOptions.End,
            Style = backSpaceButtonStyle,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 52d,
        };
        backSpaceButton.SetBinding(Button.CommandProperty, new Binding("BackSpaceCharCommand"));
        displayGrid.Children.Add(backSpaceButton);
        display.Content = displayGrid;
        layout.Children.Add(display);

        // Keypad
        var keypad = new Grid
        {
            Margin = new Thickness(0d),
            Padding = new Thickness(20d, 10d),
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
        };
        Grid.SetRow(keypad, 3);
        keypad.RowDefinitions.Add(new RowDefinition(new GridLength(60d)));
        keypad.RowDefinitions.Add(new RowDefinition(new GridLength(60d)));
        keypad.RowDefinitions.Add(new RowDefinition(new GridLength(60d)));
        keypad.RowDefinitions.Add(new RowDefinition(new GridLength(60d)));
        keypad.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        keypad.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        keypad.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        keypad.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));

        keypad.Children.Add(CreateCharButton(0, 0, "1"));
        keypad.Children.Add(CreateCharButton(0, 1, "2"));
        keypad.Children.Add(CreateCharButton(0, 2, "3"));
        keypad.Children.Add(CreateCharButton(1, 0, "4"));
        keypad.Children.Add(CreateCharButton(1, 1, "5"));
        keypad.Children.Add(CreateCharButton(1, 2, "6"));
        keypad.Children.Add(CreateCharButton(2, 0, "7"));
        keypad.Children.Add(CreateCharButton(2, 1, "8"));
        keypad.Children.Add(CreateCharButton(2, 2, "9"));

        var resetButton = new Button { Style = numButtonStyle, Text = "C" };
        Grid.SetRow(resetButton, 3);
        Grid.SetColumn(resetButton, 0);
        resetButton.SetBinding(Button.CommandProperty, new Binding("ResetCharCommand"));
        keypad.Children.Add(resetButton);

        keypad.Children.Add(CreateCharButton(3, 1, "0"));

        var decimalButton = new Button { Style = numButtonStyle };
        Grid.SetRow(decimalButton, 3);
        Grid.SetColumn(decimalButton, 2);
        decimalButton.SetBinding(Button.CommandProperty, new Binding("CharCommand"));
        decimalButton.SetBinding(Button.CommandParameterProperty, new Binding("DecimalSeparator", BindingMode.OneTime));
        decimalButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("WithDecimalChar", BindingMode.OneTime));
        decimalButton.SetBinding(Button.TextProperty, new Binding("DecimalSeparator", BindingMode.OneTime));
        keypad.Children.Add(decimalButton);

        var signButton = new Button { HeightRequest = 60d, Style = numButtonStyle, Text = "+/-" };
        Grid.SetRow(signButton, 4);
        Grid.SetColumnSpan(signButton, 3);
        signButton.SetBinding(Button.CommandProperty, new Binding("ToggleSignCommand"));
        signButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("WithMinusChar", BindingMode.OneTime));
        keypad.Children.Add(signButton);
        layout.Children.Add(keypad);

        // Cancel / confirm
        var footer = new Grid
        {
            Padding = new Thickness(20d, 10d, 20d, 15d),
            ColumnSpacing = 10d,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
            },
        };
        Grid.SetRow(footer, 4);
        footer.Children.Add(CreateActionButton(0, "Annuler", "CancelCommand"));
        footer.Children.Add(CreateActionButton(1, "Valider", "ValidCommand"));
        layout.Children.Add(footer);

        frame.Content = layout;
        Content = frame;

        Button CreateCharButton(int row, int column, string character)
        {
            var button = new Button { CommandParameter = character, Style = numButtonStyle, Text = character };
            Grid.SetRow(button, row);
            Grid.SetColumn(button, column);
            button.SetBinding(Button.CommandProperty, new Binding("CharCommand"));
            return button;
        }

        Button CreateActionButton(int column, string text, string commandPath)
        {
            var button = new Button
            {
                Text = text,
                FontSize = 20d,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 55d,
                CornerRadius = 10,
            };
            Grid.SetColumn(button, column);
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            button.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));
            button.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
            return button;
        }
    }

    /// <summary>
    /// Wraps the light and dark colors in an AppThemeBindingExtension, so setters can follow the
    /// active theme.
    /// </summary>
    private static global::Microsoft.Maui.Controls.BindingBase Themed(Color light, Color dark) =>
        AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });

    private static void AddSetter(Style style, BindableProperty property, object value) =>
        style.Setters.Add(new Setter { Property = property, Value = value });
}
