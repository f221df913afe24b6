/*
 * Builds the whole time-entry overlay in code. It first fills Resources with colours, a font size,
 * a converter and implicit styles for Label, Grid, Border and Button. It then lays out a four-row
 * grid: a header with title and close button, an optional message, hour and minute stepper columns
 * split by a colon, and a cancel/confirm footer, all inside a rounded border sized per device
 * idiom. Every binding uses a string path resolved against the inherited BindingContext.
 * CreateTimeColumn and CreateStepButton are reused for both columns, and ThemeSetter gives styles
 * colours that follow the light or dark theme.
 */
using System;
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeInputOverlayView : ContentView
{
    /// <summary>
    /// Palette bindings are OneTime, so a palette change after binding does not reach this view.
    /// </summary>
    private void InitializeComponent()
    {
        var stringToBrushConverter = new StringToBrushConverter();
        var iconClose = "\uE5CD";
        var defaultFontFamily = "OpenSansRegular";
        var fontSizeNormal = 14d;
        var gray300 = Color.FromRgb(172, 172, 172);
        var gray600 = Color.FromRgb(64, 64, 64);
        var gray900 = Color.FromRgb(33, 33, 33);
        var white = Colors.White;
        var gray200 = Color.FromRgb(200, 200, 200);
        var gray500 = Color.FromRgb(110, 110, 110);
        var black = Colors.Black;
        var gray100 = Color.FromRgb(225, 225, 225);
        var gray400 = Color.FromRgb(145, 145, 145);
        var gray950 = Color.FromRgb(20, 20, 20);
        var ripple = Color.FromRgba(0, 0, 0, 64);

        Resources = new ResourceDictionary
        {
            { "StringToBrushConverter", stringToBrushConverter },
            { "IconClose", iconClose },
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
        };

        Resources.Add(new Style(typeof(Label))
        {
            Setters =
            {
                ThemeSetter(Label.TextColorProperty, gray900, white),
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
                                    Setters = { ThemeSetter(Label.TextColorProperty, gray300, gray600) },
                                },
                            },
                        },
                    },
                },
            },
        });

        Resources.Add(new Style(typeof(Grid))
        {
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
            },
        });

        Resources.Add(new Style(typeof(Border))
        {
            Setters =
            {
                ThemeSetter(Border.StrokeProperty, gray200, gray500),
                new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Border.StrokeThicknessProperty, Value = 1d },
            },
        });

        Resources.Add(new Style(typeof(Button))
        {
            Setters =
            {
                ThemeSetter(Button.TextColorProperty, black, white),
                ThemeSetter(VisualElement.BackgroundColorProperty, gray100, gray600),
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
                                        ThemeSetter(Button.TextColorProperty, gray400, gray200),
                                        ThemeSetter(VisualElement.BackgroundColorProperty, gray200, gray600),
                                    },
                                },
                                new VisualState
                                {
                                    Name = "Pressed",
                                    Setters =
                                    {
                                        ThemeSetter(Button.TextColorProperty, gray950, gray200),
                                        ThemeSetter(VisualElement.BackgroundColorProperty, ripple, ripple),
                                    },
                                },
                            },
                        },
                    },
                },
            },
        });

        // Header
        var headerBackground = new Border
        {
            StrokeThickness = 0.5,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(0) },
        };
        Grid.SetColumnSpan(headerBackground, 3);
        headerBackground.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Outline", BindingMode.OneTime, stringToBrushConverter));
        headerBackground.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));

        var titleLabel = new Label
        {
            FontSize = 16d,
            FontAttributes = FontAttributes.Bold,
            TextColor = Colors.White,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };
        Grid.SetColumn(titleLabel, 1);
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.OneTime));

        var closeButton = new Button
        {
            BackgroundColor = Colors.Transparent,
            BorderWidth = 0d,
            WidthRequest = 44d,
            HeightRequest = 44d,
            Padding = new Thickness(0),
            VerticalOptions = LayoutOptions.Center,
            ImageSource = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = iconClose,
                Size = 22d,
                Color = Colors.White,
            },
        };
        Grid.SetColumn(closeButton, 2);
        closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));

        var headerGrid = new Grid
        {
            Padding = new Thickness(0),
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(52d)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
            },
        };
        Grid.SetRow(headerGrid, 0);
        headerGrid.Children.Add(headerBackground);
        headerGrid.Children.Add(titleLabel);
        headerGrid.Children.Add(closeButton);

        // Message
        var messageLabel = new Label
        {
            FontSize = 14d,
            Opacity = 0.6,
            HorizontalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(20d, 8d, 20d, 0d),
        };
        Grid.SetRow(messageLabel, 1);
        messageLabel.SetBinding(Label.TextProperty, new Binding("Message", BindingMode.OneTime));
        messageLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
        messageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasMessage", BindingMode.OneTime));

        // Time selection
        var hourColumn = CreateTimeColumn(stringToBrushConverter, "IncrementHourCommand", "Hours", "SelectedHourIndex", "Heure", "DecrementHourCommand");
        Grid.SetColumn(hourColumn, 0);

        var separatorLabel = new Label
        {
            Text = ":",
            FontSize = 28d,
            FontAttributes = FontAttributes.Bold,
            Opacity = 0.3,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(12d, 0d),
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetColumn(separatorLabel, 1);
        separatorLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));

        var minuteColumn = CreateTimeColumn(stringToBrushConverter, "IncrementMinuteCommand", "Minutes", "SelectedMinuteIndex", "Minute", "DecrementMinuteCommand");
        Grid.SetColumn(minuteColumn, 2);

        var timeGrid = new Grid
        {
            Margin = new Thickness(24d, 16d, 24d, 16d),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
            },
            ColumnSpacing = 0d,
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(timeGrid, 2);
        timeGrid.Children.Add(hourColumn);
        timeGrid.Children.Add(separatorLabel);
        timeGrid.Children.Add(minuteColumn);

        // Footer
        var cancelButton = new Button
        {
            CornerRadius = 10,
            BorderWidth = 0.5,
            FontAttributes = FontAttributes.Bold,
            FontSize = 15d,
            Text = "Annuler",
        };
        Grid.SetColumn(cancelButton, 0);
        cancelButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
        cancelButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));
        cancelButton.SetBinding(Button.BorderColorProperty, new Binding("ColorPalette.Outline", BindingMode.OneTime));
        cancelButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));

        var validButton = new Button
        {
            CornerRadius = 10,
            FontSize = 15d,
            FontAttributes = FontAttributes.Bold,
            Text = "Valider",
        };
        Grid.SetColumn(validButton, 1);
        validButton.SetBinding(Button.CommandProperty, new Binding("ValidCommand"));
        validButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));
        validButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.Background", BindingMode.OneTime));

        var footerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
            },
            ColumnSpacing = 8d,
            Margin = new Thickness(16d, 0d, 16d, 16d),
            HeightRequest = 48d,
        };
        Grid.SetRow(footerGrid, 3);
        footerGrid.Children.Add(cancelButton);
        footerGrid.Children.Add(validButton);

        // Layout
        var contentGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(56d)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto),
            },
        };
        contentGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Background", BindingMode.OneTime));
        contentGrid.Children.Add(headerGrid);
        contentGrid.Children.Add(messageLabel);
        contentGrid.Children.Add(timeGrid);
        contentGrid.Children.Add(footerGrid);

        var rootBorder = new Border
        {
            StrokeThickness = 0.5,
            WidthRequest = new OnIdiom<double> { Default = 420d, Phone = 360d },
            HeightRequest = new OnIdiom<double> { Default = 380d, Phone = 340d },
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(16d) },
            Content = contentGrid,
        };
        rootBorder.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Outline", BindingMode.OneTime, stringToBrushConverter));

        Content = rootBorder;
    }

    /// <summary>
    /// Builds one stepper column: up button, picker with caption, down button, in rows of 44, auto
    /// and 44 with 8 spacing.
    /// </summary>
    private static Grid CreateTimeColumn(StringToBrushConverter converter, string incrementCommand, string itemsPath, string selectedIndexPath, string caption, string decrementCommand)
    {
        // incrementCommand is a binding path, not a command object; for the hour column
        // "IncrementHourCommand" is looked up on the BindingContext.
        var incrementButton = CreateStepButton(incrementCommand, "\u25B2");
        Grid.SetRow(incrementButton, 0);

        var picker = new Picker
        {
            FontSize = 22d,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        // itemsPath names the collection property, such as "Hours" or "Minutes", whose items the
        // picker lists.
        picker.SetBinding(Picker.ItemsSourceProperty, new Binding(itemsPath));
        // Two-way by default for SelectedIndex, so picking a value and the step commands stay in
        // sync through the view model's index.
        picker.SetBinding(Picker.SelectedIndexProperty, new Binding(selectedIndexPath));
        picker.SetBinding(Picker.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));

        // The caption text is passed in as a fixed string ("Heure" or "Minute") and is never
        // bound.
        var captionLabel = new Label
        {
            Text = caption,
            FontSize = 11d,
            Opacity = 0.45,
            HorizontalTextAlignment = TextAlignment.Center,
        };
        captionLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));

        var valueStack = new StackLayout
        {
            Spacing = 2d,
            VerticalOptions = LayoutOptions.Center,
        };
        valueStack.Children.Add(picker);
        valueStack.Children.Add(captionLabel);

        var valueBorder = new Border
        {
            StrokeThickness = 0.5,
            Padding = new Thickness(10d, 12d),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10d) },
            Content = valueStack,
        };
        // Row 1 has Auto height, so this border's height follows the picker and caption plus 12
        // units of padding above and below.
        Grid.SetRow(valueBorder, 1);
        // Stroke goes through the string-to-brush converter, unlike background colours, which are
        // bound directly.
        valueBorder.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Secondary", BindingMode.OneTime, converter));
        valueBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Surface", BindingMode.OneTime));

        var decrementButton = CreateStepButton(decrementCommand, "\u25BC");
        Grid.SetRow(decrementButton, 2);

        // The two fixed rows and two gaps give a column height of 44 + 8 + value border + 8 + 44,
        // that is 104 plus the value border.
        var column = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(44d)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(44d)),
            },
            RowSpacing = 8d,
        };
        // Adding children in this order does not place them; the Grid.SetRow calls made earlier
        // decide each row.
        column.Children.Add(incrementButton);
        column.Children.Add(valueBorder);
        column.Children.Add(decrementButton);
        return column;
    }

    /// <summary>
    /// Step buttons are transparent and borderless; only the text colour comes from the palette.
    /// </summary>
    private static Button CreateStepButton(string commandPath, string text)
    {
        // A height of 44 matches the fixed 44-unit rows of the column, so each step button fills
        // its row.
        var button = new Button
        {
            HeightRequest = 44d,
            CornerRadius = 10,
            Padding = new Thickness(0),
            BackgroundColor = Colors.Transparent,
            BorderWidth = 0d,
            FontSize = 18d,
            Text = text,
        };
        button.SetBinding(Button.CommandProperty, new Binding(commandPath));
        button.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
        return button;
    }

    /// <summary>
    /// Builds a setter whose value follows the app's light or dark theme, so styles re-colour when
    /// the theme changes without rebuilding the view.
    /// </summary>
    private static Setter ThemeSetter(BindableProperty property, object light, object dark)
    {
        var setter = new Setter { Property = property };
        // AppThemeBindingExtension needs a service provider that answers IProvideValueTarget;
        // passing the setter and its Value property lets it produce a binding suited to a style
        // setter.
        setter.Value = new AppThemeBindingExtension { Light = light, Dark = dark }
            .ProvideValue(new SetterValueTarget(setter));
        // Value now holds whatever ProvideValue returned, which the style applies per theme.
        return setter;
    }

    /// <summary>
    /// Minimal provider for ProvideValue: it answers only IProvideValueTarget and returns null for
    /// every other service.
    /// </summary>
    private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
    {
        public SetterValueTarget(Setter setter) => TargetObject = setter;

        public object TargetObject { get; }

        /// <summary>
        /// Returning the PropertyInfo of Setter.Value tells the extension it is producing a
        /// setter's value rather than setting a bindable property on an element.
        /// </summary>
        public object TargetProperty => typeof(Setter).GetProperty(nameof(Setter.Value));

        /// <summary>
        /// Any service type other than IProvideValueTarget gets null, so this provider only works
        /// with extensions that ask for that one service.
        /// </summary>
        public object GetService(Type serviceType) =>
            serviceType == typeof(IProvideValueTarget) ? this : null;
    }
}
