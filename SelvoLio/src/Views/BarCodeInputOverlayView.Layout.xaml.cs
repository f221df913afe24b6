/*
 * Builds the overlay in code: a numeric keypad dialog with a header, a value display with a
 * backspace key, a four-by-three keypad and cancel/confirm buttons. Controls bind by path to the
 * BindingContext for commands, Title, Value and ColorPalette colors. Helper methods build the
 * keys, the action buttons, the one-time bindings and the light/dark theme bindings used inside
 * the styles.
 */
using System;
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class BarCodeInputOverlayView : ContentView
{
    private void InitializeComponent()
    {
        const string iconClose = "\uE5CD";
        const double fontSizeTitle = 32;
        const string defaultFontFamily = "OpenSansRegular";
        const double fontSizeNormal = 14;
        const double fontSizeLarge = 22;
        const double fontSizeMedium = 18;
        const string titleFontFamily = "NunitoRegular";
        const string iconBackSpace = "\uE14A";

        var gray300 = Color.FromRgb(0xAC, 0xAC, 0xAC);
        var gray600 = Color.FromRgb(0x40, 0x40, 0x40);
        var gray900 = Color.FromRgb(0x21, 0x21, 0x21);
        var white = Colors.White;
        var gray200 = Color.FromRgb(0xC8, 0xC8, 0xC8);
        var gray500 = Color.FromRgb(0x6E, 0x6E, 0x6E);
        var black = Colors.Black;
        var gray100 = Color.FromRgb(0xE1, 0xE1, 0xE1);
        var gray400 = Color.FromRgb(0x91, 0x91, 0x91);
        var gray950 = Color.FromRgb(0x14, 0x14, 0x14);
        var ripple = Color.FromRgba(0, 0, 0, 0x40);

        var stringToBrushConverter = new StringToBrushConverter();

        var labelDialogTitleStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.FontFamilyProperty, Value = titleFontFamily },
                new Setter { Property = Label.FontSizeProperty, Value = (double)new OnIdiom<double> { Default = fontSizeLarge, Phone = fontSizeMedium, Tablet = fontSizeLarge } },
                new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
            }
        };

        var headerButtonStyle = new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = Button.BorderWidthProperty, Value = 0d },
                new Setter { Property = View.MarginProperty, Value = new Thickness(2) },
                new Setter { Property = Button.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
                new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
                new Setter { Property = Button.BorderColorProperty, Value = gray200 },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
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
                                        new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(Button.TextColorProperty, gray950, gray200) },
                                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                                    }
                                },
                                new VisualState
                                {
                                    Name = "Pressed",
                                    Setters =
                                    {
                                        new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(Button.TextColorProperty, gray950, gray200) },
                                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(VisualElement.BackgroundColorProperty, ripple, ripple) },
                                    }
                                },
                            }
                        }
                    }
                },
            }
        };

        var backSpaceIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = iconBackSpace,
            Size = 24,
        };
        backSpaceIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        var backSpaceButtonStyle = new Style(typeof(Button))
        {
            BaseResourceKey = "TransparentButton",
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness(4) },
                new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End },
                new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                new Setter { Property = Button.BorderColorProperty, Value = Colors.Transparent },
                new Setter { Property = VisualElement.WidthRequestProperty, Value = 52d },
                new Setter { Property = Button.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = Button.ImageSourceProperty, Value = backSpaceIcon },
            }
        };

        var numButtonStyle = new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = Button.FontSizeProperty, Value = fontSizeLarge },
                new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
                new Setter { Property = View.MarginProperty, Value = new Thickness(2) },
            }
        };

        var labelStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = ThemeBinding(Label.TextColorProperty, gray900, white) },
                new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal },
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
                                        new Setter { Property = Label.TextColorProperty, Value = ThemeBinding(Label.TextColorProperty, gray300, gray600) },
                                    }
                                },
                            }
                        }
                    }
                },
            }
        };

        var gridStyle = new Style(typeof(Grid))
        {
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
            }
        };

        var borderStyle = new Style(typeof(Border))
        {
            Setters =
            {
                new Setter { Property = Border.StrokeProperty, Value = ThemeBinding(Border.StrokeProperty, gray200, gray500) },
                new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Border.StrokeThicknessProperty, Value = 1d },
            }
        };

        var buttonStyle = new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(Button.TextColorProperty, black, white) },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(VisualElement.BackgroundColorProperty, gray100, gray600) },
                new Setter { Property = Button.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Button.FontSizeProperty, Value = fontSizeNormal },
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
                                        new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(Button.TextColorProperty, gray400, gray200) },
                                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(VisualElement.BackgroundColorProperty, gray200, gray600) },
                                    }
                                },
                                new VisualState
                                {
                                    Name = "Pressed",
                                    Setters =
                                    {
                                        new Setter { Property = Button.TextColorProperty, Value = ThemeBinding(Button.TextColorProperty, gray950, gray200) },
                                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeBinding(VisualElement.BackgroundColorProperty, ripple, ripple) },
                                    }
                                },
                            }
                        }
                    }
                },
            }
        };

        var resources = new ResourceDictionary
        {
            { "StringToBrushConverter", stringToBrushConverter },
            { "IconClose", iconClose },
            { "FontSizeTitle", fontSizeTitle },
            { "DefaultFontFamily", defaultFontFamily },
            { "FontSizeNormal", fontSizeNormal },
            { "Gray300", gray300 },
            { "Gray600", gray600 },
            { "Gray900", gray900 },
            { "White", white },
            { "Gray200", gray200 },
            { "Gray500", gray500 },
            { "Black", black },
            { "Gray100", gray100 },
            { "Gray400", gray400 },
            { "Gray950", gray950 },
            { "Ripple", ripple },
            { "FontSizeLarge", fontSizeLarge },
            { "FontSizeMedium", fontSizeMedium },
            { "TitleFontFamily", titleFontFamily },
            { "IconBackSpace", iconBackSpace },
            { "LabelDialogTitleStyle", labelDialogTitleStyle },
            { "HeaderButtonStyle", headerButtonStyle },
            { "BackSpaceButtonStyle", backSpaceButtonStyle },
            { "NumButtonStyle", numButtonStyle },
        };
        resources.Add(labelStyle);
        resources.Add(gridStyle);
        resources.Add(borderStyle);
        resources.Add(buttonStyle);
        Resources = resources;

        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60)),
            },
        };
        header.SetBinding(BackgroundColorProperty, OneTime("ColorPalette.Primary"));

        var titleLabel = new Label
        {
            Margin = new Thickness(16, 0),
            Style = labelDialogTitleStyle,
            VerticalOptions = LayoutOptions.Center,
        };
        titleLabel.SetBinding(Label.TextProperty, OneTime("Title"));
        titleLabel.SetBinding(Label.TextColorProperty, OneTime("ColorPalette.OnPrimary"));
        header.Add(titleLabel);

        var closeIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = iconClose,
            Size = 30,
        };
        closeIcon.SetBinding(FontImageSource.ColorProperty, OneTime("ColorPalette.OnPrimary"));

        var closeButton = new Button
        {
            BackgroundColor = Colors.Transparent,
            Style = headerButtonStyle,
            ImageSource = closeIcon,
        };
        closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
        Grid.SetColumn(closeButton, 1);
        header.Add(closeButton);

        var valueLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = fontSizeTitle,
            HorizontalOptions = LayoutOptions.Fill,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };
        valueLabel.SetBinding(Label.TextColorProperty, OneTime("ColorPalette.OnSurface"));
        valueLabel.SetBinding(Label.TextProperty, new Binding("Value"));

        var backSpaceButton = new Button
        {
            Margin = new Thickness(2),
            HorizontalOptions = LayoutOptions.End,
            Style = backSpaceButtonStyle,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 52,
        };
        backSpaceButton.SetBinding(Button.CommandProperty, new Binding("BackSpaceCommand"));

        var valueGrid = new Grid();
        valueGrid.Add(valueLabel);
        valueGrid.Add(backSpaceButton);

        var valueBorder = new Border
        {
            Margin = new Thickness(16, 10, 16, 4),
            Padding = new Thickness(0),
            StrokeThickness = 2,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) },
            Content = valueGrid,
        };
        Grid.SetRow(valueBorder, 1);
        valueBorder.SetBinding(Border.StrokeProperty, OneTime("ColorPalette.Secondary", stringToBrushConverter));
        valueBorder.SetBinding(BackgroundColorProperty, OneTime("ColorPalette.Background"));

        var keypad = new Grid
        {
            Margin = new Thickness(0),
            Padding = new Thickness(16, 8),
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(new GridLength(60)),
                new RowDefinition(new GridLength(60)),
                new RowDefinition(new GridLength(60)),
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
            },
            RowSpacing = 4,
            ColumnSpacing = 4,
        };
        Grid.SetRow(keypad, 2);
        AddKey(keypad, 0, 0, "1", "CharCommand", "1", numButtonStyle);
        AddKey(keypad, 0, 1, "2", "CharCommand", "2", numButtonStyle);
        AddKey(keypad, 0, 2, "3", "CharCommand", "3", numButtonStyle);
        AddKey(keypad, 1, 0, "4", "CharCommand", "4", numButtonStyle);
        AddKey(keypad, 1, 1, "5", "CharCommand", "5", numButtonStyle);
        AddKey(keypad, 1, 2, "6", "CharCommand", "6", numButtonStyle);
        AddKey(keypad, 2, 0, "7", "CharCommand", "7", numButtonStyle);
        AddKey(keypad, 2, 1, "8", "CharCommand", "8", numButtonStyle);
        AddKey(keypad, 2, 2, "9", "CharCommand", "9", numButtonStyle);
        AddKey(keypad, 3, 0, "C", "ClearCommand", null, numButtonStyle);
        AddKey(keypad, 3, 1, "0", "CharCommand", "0", numButtonStyle);
        AddKey(keypad, 3, 2, ".", "CharCommand", ".", numButtonStyle);

        var actions = new Grid
        {
            Padding = new Thickness(16, 8, 16, 16),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
            },
            ColumnSpacing = 10,
        };
        Grid.SetRow(actions, 3);

        var cancelButton = CreateActionButton("ANNULER", "CancelCommand");
        actions.Add(cancelButton);

        var okButton = CreateActionButton("VALIDER", "OkCommand");
        Grid.SetColumn(okButton, 1);
        actions.Add(okButton);

        var layout = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(new GridLength(72)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto),
            },
        };
        layout.SetBinding(BackgroundColorProperty, OneTime("ColorPalette.Background"));
        layout.Add(header);
        layout.Add(valueBorder);
        layout.Add(keypad);
        layout.Add(actions);

        var frame = new Border
        {
            StrokeThickness = 1,
            WidthRequest = new OnIdiom<double> { Default = 420, Phone = 360 },
            HeightRequest = 480,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) },
            Content = layout,
        };
        frame.SetBinding(Border.StrokeProperty, OneTime("ColorPalette.Primary", stringToBrushConverter));

        Content = frame;
    }

    private static void AddKey(Grid keypad, int row, int column, string text, string commandPath, string? commandParameter, Style style)
    {
        var key = new Button
        {
            Style = style,
            Text = text,
        };
        key.SetBinding(Button.CommandProperty, new Binding(commandPath));
        // The clear key passes null, so its CommandParameter stays unset and only the digit and
        // "." keys send a character.
        if (commandParameter != null)
            key.CommandParameter = commandParameter;
        Grid.SetRow(key, row);
        Grid.SetColumn(key, column);
        keypad.Add(key);
    }

    private static Button CreateActionButton(string text, string commandPath)
    {
        var button = new Button
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 20,
            HeightRequest = 55,
            CornerRadius = 10,
            Text = text,
        };
        button.SetBinding(Button.CommandProperty, new Binding(commandPath));
        button.SetBinding(BackgroundColorProperty, OneTime("ColorPalette.Primary"));
        button.SetBinding(Button.TextColorProperty, OneTime("ColorPalette.OnPrimary"));
        return button;
    }

    /// <summary>
    /// OneTime bindings suit palette colors and titles that are not expected to change while the
    /// overlay is shown.
    /// </summary>
    private static Binding OneTime(string path, IValueConverter? converter = null)
        => new Binding(path, BindingMode.OneTime, converter);

    private static BindingBase ThemeBinding(BindableProperty property, object light, object dark)
    {
        var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
        // The extension is resolved through an IServiceProvider, so ThemeTarget hands it the
        // target property that the returned binding will set.
        return ((IMarkupExtension<BindingBase>)extension).ProvideValue(new ThemeTarget(property));
    }

    private sealed class ThemeTarget : IServiceProvider, IProvideValueTarget
    {
        public ThemeTarget(BindableProperty property) => TargetProperty = property;

        /// <summary>
        /// No element exists when styles are built, so only the property is given.
        /// </summary>
        public object TargetObject => null!;

        public object TargetProperty { get; }

        public object? GetService(Type serviceType)
            => serviceType == typeof(IProvideValueTarget) ? this : null;
    }
}
