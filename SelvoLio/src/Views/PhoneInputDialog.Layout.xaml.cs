/*
 * Builds the phone dialog in code, binding its title, read-only value, two stacked keypads and
 * buttons to the view model.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using RenriLia.Kiosk.Services.Dialogs;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class PhoneInputDialog : ContentPage
{
    private Label LabelTitle;

    public PhoneInputDialog()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        static object Resource(string key) => Application.Current.Resources[key];

        Button CreateKeyButton(int row, int column, string text, string commandPath, object commandParameter)
        {
            var button = new Button
            {
                Style = (Style)Resource("NumButtonStyle")
            };
            if (text != null)
                button.Text = text;
            if (commandPath != null)
                button.SetBinding(Button.CommandProperty, commandPath);
            if (commandParameter != null)
                button.CommandParameter = commandParameter;
            Grid.SetRow(button, row);
            Grid.SetColumn(button, column);
            return button;
        }

        Grid CreateKeypadGrid(string visibilityPath)
        {
            var grid = new Grid
            {
                Padding = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star)
                },
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(60)),
                    new RowDefinition(new GridLength(60)),
                    new RowDefinition(new GridLength(60)),
                    new RowDefinition(new GridLength(60))
                }
            };
            grid.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return grid;
        }

        SetBinding(Page.TitleProperty, nameof(PhoneInputDialogModel.Title));
        this.SetAppTheme(VisualElement.BackgroundColorProperty, Resource("OpacityLight"), Resource("OpacityDark"));
        Shell.SetNavBarIsVisible(this, false);

        // Header
        var headerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60))
            },
            Style = (Style)Resource("HeaderGridStyle")
        };

        LabelTitle = new Label
        {
            Style = (Style)Resource("LabelDialogTitleStyle")
        };
        Grid.SetColumn(LabelTitle, 1);
        LabelTitle.SetBinding(Label.TextProperty, nameof(PhoneInputDialogModel.Title));
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PhoneInputDialogModel.DisplayViewModelNameCommand));
        LabelTitle.GestureRecognizers.Add(titleTap);
        headerGrid.Add(LabelTitle);

        var closeButton = new Button
        {
            Style = (Style)Resource("HeaderCloseButtonStyle")
        };
        Grid.SetColumn(closeButton, 2);
        closeButton.SetBinding(Button.CommandProperty, nameof(PhoneInputDialogModel.CancelCommand));
        headerGrid.Add(closeButton);

        // Message
        var messageLabel = new Label
        {
            Style = (Style)Resource("LabelMessageStyle")
        };
        Grid.SetRow(messageLabel, 1);
        messageLabel.SetBinding(VisualElement.IsVisibleProperty,
            new Binding(nameof(PhoneInputDialogModel.Message), converter: (IValueConverter)Resource("StringNullOrEmptyToBoolConverter")));
        messageLabel.SetBinding(Label.TextProperty, nameof(PhoneInputDialogModel.Message));

        // Value
        var valueEntry = new Entry
        {
            Margin = new Thickness(10, 10, 10, 0),
            FontAttributes = FontAttributes.Bold,
            FontSize = (double)Resource("FontSizeHeader"),
            HorizontalOptions = LayoutOptions.Fill,
            HorizontalTextAlignment = TextAlignment.Center,
            IsReadOnly = true
        };
        Grid.SetRow(valueEntry, 2);
        valueEntry.SetBinding(Entry.TextProperty, nameof(PhoneInputDialogModel.Value));
        valueEntry.TextChanged += EntryCustomerPhone_TextChanged;

        // Digit pad
        var digitPanel = CreateKeypadGrid(nameof(PhoneInputDialogModel.IsSymbolPanelVisible));
        for (var digit = 1; digit <= 9; digit++)
        {
            var text = digit.ToString();
            digitPanel.Add(CreateKeyButton((digit - 1) / 3, (digit - 1) % 3, text, nameof(PhoneInputDialogModel.CharCommand), text));
        }
        digitPanel.Add(CreateKeyButton(3, 0, "+ #", nameof(PhoneInputDialogModel.ShowNumericPanelCommand), null));
        digitPanel.Add(CreateKeyButton(3, 1, "0", nameof(PhoneInputDialogModel.CharCommand), "0"));

        var digitBackSpaceButton = CreateKeyButton(3, 2, null, nameof(PhoneInputDialogModel.BackSpaceCharCommand), null);
        var backSpaceIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = (string)Resource("IconBackSpace"),
            Size = 24
        };
        backSpaceIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);
        digitBackSpaceButton.ImageSource = backSpaceIcon;
        digitPanel.Add(digitBackSpaceButton);

        // Symbol pad
        var symbolPanel = CreateKeypadGrid(nameof(PhoneInputDialogModel.IsNumericPanelVisible));
        for (var index = 0; index < 6; index++)
        {
            symbolPanel.Add(CreateKeyButton(index / 3, index % 3, "", null, null));
        }
        symbolPanel.Add(CreateKeyButton(2, 0, "*", nameof(PhoneInputDialogModel.CharCommand), "*"));
        symbolPanel.Add(CreateKeyButton(2, 1, "", null, null));
        symbolPanel.Add(CreateKeyButton(2, 2, "#", nameof(PhoneInputDialogModel.CharCommand), "#"));
        symbolPanel.Add(CreateKeyButton(3, 0, "123", nameof(PhoneInputDialogModel.ShowSymbolPanelCommand), null));
        symbolPanel.Add(CreateKeyButton(3, 1, "+", nameof(PhoneInputDialogModel.CharCommand), "+"));

        var symbolBackSpaceButton = CreateKeyButton(3, 2, null, nameof(PhoneInputDialogModel.BackSpaceCharCommand), null);
        symbolBackSpaceButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "supprimer_noir.png", "supprimer_blanc.png");
        symbolPanel.Add(symbolBackSpaceButton);

        var panelsGrid = new Grid
        {
            Margin = new Thickness(10)
        };
        panelsGrid.Add(digitPanel);
        panelsGrid.Add(symbolPanel);

        var panelsScrollView = new ScrollView
        {
            Content = panelsGrid
        };
        Grid.SetRow(panelsScrollView, 3);

        // Confirm
        var validButton = new Button
        {
            Margin = new Thickness(10, 0, 10, 10),
            Style = (Style)Resource("ValidButtonStyle"),
            Text = AppRes.Valid
        };
        Grid.SetRow(validButton, 4);
        validButton.SetBinding(Button.CommandProperty, nameof(PhoneInputDialogModel.ValidCommand));

        var contentGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(60))
            }
        };
        contentGrid.Add(headerGrid);
        contentGrid.Add(messageLabel);
        contentGrid.Add(valueEntry);
        contentGrid.Add(panelsScrollView);
        contentGrid.Add(validButton);

        var border = new Border
        {
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.Fill,
            MaximumHeightRequest = 520,
            MaximumWidthRequest = 420,
            MinimumHeightRequest = 340,
            Style = (Style)Resource("FormBorderStyle"),
            Content = contentGrid
        };
        border.SetBinding(View.VerticalOptionsProperty, nameof(PhoneInputDialogModel.VerticalOptions));

        Content = new ScrollView
        {
            Content = border
        };
    }
}
