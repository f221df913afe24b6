/*
 * Builds the keypad dialog in code and binds each control to the view model by property path. The
 * constructor assembles the visual tree and then sets the model as binding context. Digit buttons
 * share CharCommand and pass their own text as its parameter. Resources are looked up on the page
 * first, then on the application.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class NumberInputDialog : ContentPage
{
    /// <summary>
    /// Builds the whole keypad dialog in code and binds it to the given view model, so every
    /// binding path must exist on that model.
    /// </summary>
    public NumberInputDialog(NumberInputDialogModel viewModel)
    {
        InitializeComponent();
        // Set after the tree is built, so every binding created in InitializeComponent resolves
        // against this model.
        BindingContext = viewModel;
    }

    private void InitializeComponent()
    {
        SetBinding(TitleProperty, new Binding("Title"));
        this.SetAppTheme(BackgroundColorProperty, GetResource("OpacityLight"), GetResource("OpacityDark"));
        Shell.SetNavBarIsVisible(this, false);

        var formBorder = new Border
        {
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.Fill,
            MaximumHeightRequest = 590,
            MaximumWidthRequest = 420,
            MinimumHeightRequest = 340,
            StrokeThickness = 1,
            Style = GetResource("FormBorderStyle") as Style
        };
        formBorder.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Surface", BindingMode.OneTime));
        formBorder.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime, GetResource("StringToBrushConverter") as IValueConverter));
        formBorder.SetBinding(View.VerticalOptionsProperty, new Binding("VerticalOptions"));

        var contentGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(60))
            }
        };
        contentGrid.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Surface", BindingMode.OneTime));

        // Header: title and close button
        var headerGrid = new Grid
        {
            Style = GetResource("HeaderGridStyle") as Style,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60))
            }
        };
        Grid.SetRow(headerGrid, 0);
        headerGrid.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));

        var titleLabel = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = GetResource("LabelDialogTitleStyle") as Style
        };
        Grid.SetColumn(titleLabel, 1);
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
        titleLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
        titleLabel.GestureRecognizers.Add(titleTap);
        headerGrid.Children.Add(titleLabel);

        var closeIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = GetResource("IconClose") as string,
            Size = 36
        };
        closeIcon.SetBinding(FontImageSource.ColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
        var closeButton = new Button
        {
            Margin = new Thickness(5),
            BackgroundColor = Colors.Transparent,
            Style = GetResource("HeaderButtonStyle") as Style,
            ImageSource = closeIcon
        };
        Grid.SetColumn(closeButton, 2);
        closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
        headerGrid.Children.Add(closeButton);
        contentGrid.Children.Add(headerGrid);

        // Optional message
        var messageLabel = new Label { Style = GetResource("LabelMessageStyle") as Style };
        Grid.SetRow(messageLabel, 1);
        messageLabel.SetBinding(IsVisibleProperty, new Binding("Message", converter: GetResource("StringNullOrEmptyToBoolConverter") as IValueConverter));
        messageLabel.SetBinding(Label.TextProperty, new Binding("Message"));
        messageLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
        contentGrid.Children.Add(messageLabel);

        // Entered value with backspace
        var valueBorder = new Border
        {
            Margin = new Thickness(10, 10, 10, 2),
            Padding = new Thickness(0),
            StrokeThickness = 1,
            Style = GetResource("LabelBorderStyle") as Style
        };
        Grid.SetRow(valueBorder, 2);
        valueBorder.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Background", BindingMode.OneTime));
        valueBorder.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime, GetResource("StringToBrushConverter") as IValueConverter));

        var valueGrid = new Grid();
        var valueLabel = new Label
        {
            Margin = new Thickness(0, 0, 0, 0),
            FontAttributes = FontAttributes.Bold,
            FontSize = (double)GetResource("FontSizeTitle"),
            HorizontalOptions = LayoutOptions.Fill,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        valueLabel.SetBinding(Label.TextProperty, new Binding("Value"));
        valueLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnBackground", BindingMode.OneTime));
        valueGrid.Children.Add(valueLabel);

        var backSpaceButton = new Button
        {
            Margin = new Thickness(4),
            BackgroundColor = Colors.Transparent,
            HorizontalOptions = LayoutOptions.End,
            Style = GetResource("BackSpaceButtonStyle") as Style,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 52
        };
        backSpaceButton.SetBinding(Button.CommandProperty, new Binding("BackSpaceCharCommand"));
        valueGrid.Children.Add(backSpaceButton);
        valueBorder.Content = valueGrid;
        contentGrid.Children.Add(valueBorder);

        // Sign toggle
        var signGrid = new Grid
        {
            Margin = new Thickness(10, 10, 10, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            },
            HeightRequest = 60
        };
        Grid.SetRow(signGrid, 3);
        signGrid.SetBinding(IsVisibleProperty, new Binding("WithMinusChar"));

        var signButton = new Button
        {
            Style = GetResource("NumButtonStyle") as Style,
            Text = "+/-"
        };
        Grid.SetRow(signButton, 0);
        Grid.SetColumn(signButton, 0);
        signButton.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Secondary", BindingMode.OneTime));
        signButton.SetBinding(Button.CommandProperty, new Binding("ToggleSignCommand"));
        signButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnSecondary", BindingMode.OneTime));
        signGrid.Children.Add(signButton);
        contentGrid.Children.Add(signGrid);

        // Keypad
        var keypadGrid = new Grid
        {
            Margin = new Thickness(0),
            Padding = new Thickness(10, 10, 10, 10),
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(new GridLength(60)),
                new RowDefinition(new GridLength(60)),
                new RowDefinition(new GridLength(60))
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            }
        };
        Grid.SetRow(keypadGrid, 4);

        for (int digit = 1; digit <= 9; digit++)
        {
            keypadGrid.Children.Add(CreateDigitButton((digit - 1) / 3, (digit - 1) % 3, digit.ToString()));
        }

        var resetButton = new Button
        {
            Style = GetResource("NumButtonStyle") as Style,
            Text = "C"
        };
        Grid.SetRow(resetButton, 3);
        Grid.SetColumn(resetButton, 0);
        resetButton.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Danger", BindingMode.OneTime));
        resetButton.SetBinding(Button.CommandProperty, new Binding("ResetCharCommand"));
        resetButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
        keypadGrid.Children.Add(resetButton);

        keypadGrid.Children.Add(CreateDigitButton(3, 1, "0"));

        var decimalButton = new Button { Style = GetResource("NumButtonStyle") as Style };
        Grid.SetRow(decimalButton, 3);
        Grid.SetColumn(decimalButton, 2);
        decimalButton.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Secondary", BindingMode.OneTime));
        decimalButton.SetBinding(Button.CommandProperty, new Binding("CharCommand"));
        decimalButton.SetBinding(Button.CommandParameterProperty, new Binding("DecimalSeparator"));
        decimalButton.SetBinding(IsVisibleProperty, new Binding("WithDecimalChar"));
        decimalButton.SetBinding(Button.TextProperty, new Binding("DecimalSeparator"));
        decimalButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnSecondary", BindingMode.OneTime));
        keypadGrid.Children.Add(decimalButton);
        contentGrid.Children.Add(keypadGrid);

        // Confirmation
        var validButton = new Button
        {
            Margin = new Thickness(10, 0, 10, 10),
            Style = GetResource("ValidButtonStyle") as Style,
            Text = AppRes.Valid
        };
        Grid.SetRow(validButton, 5);
        validButton.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));
        validButton.SetBinding(Button.CommandProperty, new Binding("ValidCommand"));
        validButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
        contentGrid.Children.Add(validButton);

        formBorder.Content = contentGrid;

        Content = new ScrollView
        {
            Orientation = ScrollOrientation.Vertical,
            Content = formBorder
        };
    }

    /// <summary>
    /// Row and column place the digit in the 3x4 keypad, e.g. digit 5 lands at row 1, column 1; the
    /// digit text doubles as the CharCommand parameter.
    /// </summary>
    private Button CreateDigitButton(int row, int column, string digit)
    {
        var button = new Button
        {
            CommandParameter = digit,
            Style = GetResource("NumButtonStyle") as Style,
            Text = digit
        };
        Grid.SetRow(button, row);
        Grid.SetColumn(button, column);
        button.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Secondary", BindingMode.OneTime));
        button.SetBinding(Button.CommandProperty, new Binding("CharCommand"));
        button.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnSecondary", BindingMode.OneTime));
        return button;
    }

    /// <summary>
    /// Most callers cast the result with as, so a missing key leaves that style or converter null.
    /// FontSizeTitle is unboxed to double instead, so that key must exist.
    /// </summary>
    private object GetResource(string key)
    {
        if (Resources.TryGetValue(key, out var pageValue))
        {
            return pageValue;
        }

        // Falls back to application resources when the page has none; returns null if neither
        // holds the key.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
        {
            return appValue;
        }

        return null;
    }
}
