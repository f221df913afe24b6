namespace SelvoLio.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using SelvoLio.Converters;

public partial class CalculatorOverlayView : ContentView
{
    private Border SheetBorder;
    private RoundRectangle SheetShape;

    [System.Diagnostics.CodeAnalysis.MemberNotNull("SheetBorder")]
    [System.Diagnostics.CodeAnalysis.MemberNotNull("SheetShape")]
    private void InitializeComponent()
    {
        var resources = new ResourceDictionary();
        Resources = resources;

        var gray100 = Color.FromRgb(225, 225, 225);
        var gray200 = Color.FromRgb(200, 200, 200);
        var gray300 = Color.FromRgb(172, 172, 172);
        var gray400 = Color.FromRgb(145, 145, 145);
        var gray500 = Color.FromRgb(110, 110, 110);
        var gray600 = Color.FromRgb(64, 64, 64);
        var gray700 = Color.FromRgb(51, 51, 51);
        var gray900 = Color.FromRgb(33, 33, 33);
        var gray950 = Color.FromRgb(20, 20, 20);
        var ripple = Color.FromRgba(0, 0, 0, 64);
        var indigoPrimary = Color.FromRgb(67, 56, 202);
        const string defaultFontFamily = "OpenSansRegular";
        const double fontSizeNormal = 14d;
        const string iconClose = "\uE5CD";

        global::Microsoft.Maui.Controls.BindingBase Themed(object light, object dark) => AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });

        resources.Add("StringToBrushConverter", new StringToBrushConverter());
        resources.Add("DefaultFontFamily", defaultFontFamily);
        resources.Add("FontSizeNormal", fontSizeNormal);
        resources.Add("Gray300", gray300);
        resources.Add("Gray600", gray600);
        resources.Add("Gray900", gray900);
        resources.Add("White", Colors.White);
        resources.Add("Gray200", gray200);
        resources.Add("Gray500", gray500);
        resources.Add("Black", Colors.Black);
        resources.Add("Gray100", gray100);
        resources.Add("Gray400", gray400);
        resources.Add("Gray950", gray950);
        resources.Add("Ripple", ripple);
        resources.Add("IconClose", iconClose);
        resources.Add("Gray700", gray700);
        resources.Add("IndigoPrimary", indigoPrimary);

        // Close button of the header, based on the application's header button style
        var closeIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = iconClose,
            Size = 36d,
        };
        closeIcon.SetBinding(FontImageSource.ColorProperty, Themed(Colors.Black, Colors.White));
        var headerCloseButtonStyle = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        headerCloseButtonStyle.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = closeIcon });
        resources.Add("HeaderCloseButtonStyle", headerCloseButtonStyle);

        // Keypad buttons
        var calculatorButtonStyle = new Style(typeof(Button));
        calculatorButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(gray100, gray700) });
        calculatorButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Themed(gray900, Colors.White) });
        calculatorButtonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 6 });
        calculatorButtonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
        calculatorButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Themed(gray200, gray600) });
        calculatorButtonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = (double)new OnIdiom<double> { Default = 22d, Phone = 20d } });
        calculatorButtonStyle.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold });
        calculatorButtonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
        calculatorButtonStyle.Setters.Add(new Setter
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
                            Name = "Pressed",
                            Setters =
                            {
                                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(gray200, gray600) },
                            },
                        },
                        new VisualState
                        {
                            Name = "Disabled",
                            Setters =
                            {
                                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(gray200, gray600) },
                                new Setter { Property = Button.TextColorProperty, Value = Themed(gray400, gray500) },
                            },
                        },
                    },
                },
            },
        });
        resources.Add("CalculatorOverlayButtonStyle", calculatorButtonStyle);

        // The "=" button
        var calculatorResultStyle = new Style(typeof(Button)) { BasedOn = calculatorButtonStyle };
        calculatorResultStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = indigoPrimary });
        calculatorResultStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Colors.White });
        calculatorResultStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = indigoPrimary });
        resources.Add("CalculatorOverlayButtonResultStyle", calculatorResultStyle);

        // Implicit styles
        var labelStyle = new Style(typeof(Label));
        labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Themed(gray900, Colors.White) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily });
        labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });
        labelStyle.Setters.Add(new Setter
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
                                new Setter { Property = Label.TextColorProperty, Value = Themed(gray300, gray600) },
                            },
                        },
                    },
                },
            },
        });
        resources.Add(labelStyle);

        var gridStyle = new Style(typeof(Grid));
        gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        resources.Add(gridStyle);

        var borderStyle = new Style(typeof(Border));
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = Themed(gray200, gray500) });
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() });
        borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        resources.Add(borderStyle);

        var buttonStyle = new Style(typeof(Button));
        buttonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Themed(Colors.Black, Colors.White) });
        buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(gray100, gray600) });
        buttonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = defaultFontFamily });
        buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = fontSizeNormal });
        buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
        buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        buttonStyle.Setters.Add(new Setter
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
                                new Setter { Property = Button.TextColorProperty, Value = Themed(gray400, gray200) },
                                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(gray200, gray600) },
                            },
                        },
                        new VisualState
                        {
                            Name = "Pressed",
                            Setters =
                            {
                                new Setter { Property = Button.TextColorProperty, Value = Themed(gray950, gray200) },
                                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(ripple, ripple) },
                            },
                        },
                    },
                },
            },
        });
        resources.Add(buttonStyle);

        // Sheet
        SheetShape = new RoundRectangle { CornerRadius = new CornerRadius(12d, 12d, 0d, 0d) };
        SheetBorder = new Border
        {
            StrokeThickness = 0d,
            HorizontalOptions = LayoutOptions.Fill,
            MaximumWidthRequest = 640d,
            StrokeShape = SheetShape,
        };
        SheetBorder.SetBinding(View.VerticalOptionsProperty, new Binding("SheetVerticalOptions", BindingMode.OneTime));
        SheetBorder.SetBinding(View.MarginProperty, new Binding("SheetMargin", BindingMode.OneTime));

        var sheetGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(52d, GridUnitType.Absolute)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)),
        };
        sheetGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Background", BindingMode.OneTime));

        // Header
        var header = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(52d, GridUnitType.Absolute))),
        };
        Grid.SetRow(header, 0);
        header.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));

        var titleLabel = new Label
        {
            FontSize = new OnIdiom<double> { Phone = 18d, Default = 22d },
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };
        Grid.SetColumnSpan(titleLabel, 2);
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.OneTime));
        titleLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
        header.Children.Add(titleLabel);

        var closeButton = new Button { Style = headerCloseButtonStyle };
        Grid.SetColumn(closeButton, 1);
        closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
        header.Children.Add(closeButton);
        sheetGrid.Children.Add(header);

        // Message
        var messageLabel = new Label
        {
            FontSize = 16d,
            HorizontalTextAlignment = TextAlignment.Center,
            LineBreakMode = LineBreakMode.WordWrap,
            MaxLines = 3,
            Margin = new Thickness(12d, 8d, 12d, 0d),
        };
        Grid.SetRow(messageLabel, 1);
        messageLabel.SetBinding(Label.TextProperty, new Binding("Message", BindingMode.OneTime));
        messageLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
        messageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasMessage", BindingMode.OneTime));
        sheetGrid.Children.Add(messageLabel);

        // Display
        var displayBorder = new Border
        {
            Margin = new Thickness(8d, 8d, 8d, 0d),
            Padding = new Thickness(12d, 8d),
            StrokeThickness = 1d,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8d) },
        };
        Grid.SetRow(displayBorder, 2);
        displayBorder.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime, (IValueConverter)resources["StringToBrushConverter"]));
        displayBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Surface", BindingMode.OneTime));

        var displayLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = new OnIdiom<double> { Phone = 28d, Default = 32d },
            HorizontalTextAlignment = TextAlignment.End,
            LineBreakMode = LineBreakMode.HeadTruncation,
            VerticalTextAlignment = TextAlignment.Center,
        };
        displayLabel.SetBinding(Label.TextProperty, new Binding("DisplayValue"));
        displayLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
        displayBorder.Content = displayLabel;
        sheetGrid.Children.Add(displayBorder);

        // Keypad
        double keyHeight = new OnIdiom<double> { Phone = 54d, Default = 64d };
        var keypad = new Grid
        {
            Margin = new Thickness(8d),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(keyHeight)),
                new RowDefinition(new GridLength(keyHeight)),
                new RowDefinition(new GridLength(keyHeight)),
                new RowDefinition(new GridLength(keyHeight)),
                new RowDefinition(new GridLength(keyHeight))),
            RowSpacing = 6d,
            ColumnSpacing = 6d,
        };
        Grid.SetRow(keypad, 3);

        Button CreateKey(int row, int column, string commandPath, object? parameter, string? text, Style style)
        {
            var key = new Button { Style = style, Text = text };
            Grid.SetRow(key, row);
            Grid.SetColumn(key, column);
            key.SetBinding(Button.CommandProperty, new Binding(commandPath));
            if (parameter != null)
            {
                key.CommandParameter = parameter;
            }
            keypad.Children.Add(key);
            return key;
        }

        CreateKey(0, 0, "ClearCommand", null, "C", calculatorButtonStyle);
        CreateKey(0, 1, "CharCommand", "(", "(", calculatorButtonStyle);
        CreateKey(0, 2, "CharCommand", ")", ")", calculatorButtonStyle);
        CreateKey(0, 3, "PercentCommand", null, "%", calculatorButtonStyle);
        CreateKey(0, 4, "BackSpaceCharCommand", null, "⌫", calculatorButtonStyle);

        CreateKey(1, 0, "CharCommand", "1", "1", calculatorButtonStyle);
        CreateKey(1, 1, "CharCommand", "2", "2", calculatorButtonStyle);
        CreateKey(1, 2, "CharCommand", "3", "3", calculatorButtonStyle);
        CreateKey(1, 3, "CharCommand", "/", "/", calculatorButtonStyle);

        CreateKey(2, 0, "CharCommand", "4", "4", calculatorButtonStyle);
        CreateKey(2, 1, "CharCommand", "5", "5", calculatorButtonStyle);
        CreateKey(2, 2, "CharCommand", "6", "6", calculatorButtonStyle);
        CreateKey(2, 3, "CharCommand", "*", "×", calculatorButtonStyle);

        CreateKey(3, 0, "CharCommand", "7", "7", calculatorButtonStyle);
        CreateKey(3, 1, "CharCommand", "8", "8", calculatorButtonStyle);
        CreateKey(3, 2, "CharCommand", "9", "9", calculatorButtonStyle);
        CreateKey(3, 3, "CharCommand", "-", "-", calculatorButtonStyle);

        CreateKey(4, 0, "CharCommand", "00", "00", calculatorButtonStyle);
        CreateKey(4, 1, "CharCommand", "0", "0", calculatorButtonStyle);
        var decimalKey = CreateKey(4, 2, "CharCommand", null, null, calculatorButtonStyle);
        decimalKey.SetBinding(Button.CommandParameterProperty, new Binding("DecimalSeparator", BindingMode.OneTime));
        decimalKey.SetBinding(Button.TextProperty, new Binding("DecimalSeparator", BindingMode.OneTime));
        CreateKey(4, 3, "CharCommand", "+", "+", calculatorButtonStyle);

        var equalsKey = CreateKey(1, 4, "ValidCommand", null, "=", calculatorResultStyle);
        Grid.SetRowSpan(equalsKey, 4);

        sheetGrid.Children.Add(keypad);
        SheetBorder.Content = sheetGrid;
        Content = SheetBorder;
    }
}
