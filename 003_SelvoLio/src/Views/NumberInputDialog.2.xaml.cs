using Brimera.Objects.Services.Navigation;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs.Commons.Keyboards;
using CommunityToolkit.Maui;

namespace SelvoLio.Views;

public partial class NumberInputDialog : ContentPage
{
    /// <summary>
    /// Order matters: index i lands at column i % 3, row i / 3, so "1" is top-left and "9" ends row
    /// 2; row 3 holds sign and zero.
    /// </summary>
    private static readonly string[] DigitKeys = { "1", "2", "3", "4", "5", "6", "7", "8", "9" };

    public NumberInputDialog()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        this.SetBinding(TitleProperty, nameof(NumberInputDialogModel.Title));
        this.SetBinding(BackgroundColorProperty, "ColorPalette.Surface");
        this.SetBinding(Shell.BackgroundColorProperty, "ColorPalette.Primary");

        var dialogBorder = new Border
        {
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = 420,
            Padding = 0
        };
        dialogBorder.SetBinding(VisualElement.VerticalOptionsProperty, nameof(NumberInputDialogModel.VerticalOptions));
        dialogBorder.SetBinding(VisualElement.BackgroundColorProperty, "ColorPalette.Surface");

        var header = new Grid
        {
            Padding = new Thickness(12, 8),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        header.SetBinding(VisualElement.BackgroundColorProperty, "ColorPalette.Primary");

        var titleLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 20,
            VerticalOptions = LayoutOptions.Center
        };
        titleLabel.SetBinding(Label.TextProperty, nameof(NumberInputDialogModel.Title));
        titleLabel.SetBinding(Label.TextColorProperty, "ColorPalette.OnPrimary");
        var titleTap = new TapGestureRecognizer();
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(NumberInputDialogModel.DisplayViewModelNameCommand));
        titleLabel.GestureRecognizers.Add(titleTap);
        header.Add(titleLabel, 0, 0);

        var cancelButton = new Button
        {
            Text = "X",
            BackgroundColor = Colors.Transparent,
            VerticalOptions = LayoutOptions.Center
        };
        cancelButton.SetBinding(Button.CommandProperty, nameof(NumberInputDialogModel.CancelCommand));
        cancelButton.SetBinding(Button.TextColorProperty, "ColorPalette.OnPrimary");
        header.Add(cancelButton, 1, 0);

        var messageLabel = new Label
        {
            FontSize = 16,
            Margin = new Thickness(12, 8)
        };
        messageLabel.SetBinding(Label.TextProperty, nameof(NumberInputDialogModel.Message));
        messageLabel.SetBinding(Label.TextColorProperty, "ColorPalette.OnSurface");

        var valueBorder = new Border
        {
            Margin = new Thickness(12, 0),
            Padding = new Thickness(8, 4),
            StrokeThickness = 2
        };
        valueBorder.SetBinding(VisualElement.BackgroundColorProperty, "ColorPalette.Background");
        valueBorder.SetBinding(Border.StrokeProperty, "ColorPalette.Primary");

        var valueRow = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };

        var valueEntry = new Entry
        {
            FontSize = 24,
            Keyboard = Keyboard.Numeric,
            HorizontalTextAlignment = TextAlignment.End
        };
        valueEntry.SetBinding(Entry.PlaceholderProperty, nameof(NumberInputDialogModel.Message));
        valueEntry.SetBinding(Entry.TextProperty, nameof(NumberInputDialogModel.Value));
        valueEntry.SetBinding(Entry.TextColorProperty, "ColorPalette.OnBackground");
        valueRow.Add(valueEntry, 0, 0);

        var backSpaceButton = new Button
        {
            Text = "⌫",
            BackgroundColor = Colors.Transparent
        };
        backSpaceButton.SetBinding(Button.CommandProperty, nameof(NumberInputDialogModel.BackSpaceCharCommand));
        valueRow.Add(backSpaceButton, 1, 0);

        valueBorder.Content = valueRow;

        var keypad = new Grid
        {
            Margin = new Thickness(12),
            RowSpacing = 8,
            ColumnSpacing = 8,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };

        for (var index = 0; index < DigitKeys.Length; index++)
        {
            keypad.Add(CreateCharButton(DigitKeys[index]), index % 3, index / 3);
        }

        var toggleSignButton = new Button
        {
            Text = "+/-",
            FontSize = 22
        };
        toggleSignButton.SetBinding(VisualElement.IsVisibleProperty, nameof(NumberInputDialogModel.WithMinusChar));
        toggleSignButton.SetBinding(VisualElement.BackgroundColorProperty, "ColorPalette.Secondary");
        toggleSignButton.SetBinding(Button.CommandProperty, nameof(NumberInputDialogModel.ToggleSignCommand));
        toggleSignButton.SetBinding(Button.TextColorProperty, "ColorPalette.OnSecondary");
        keypad.Add(toggleSignButton, 0, 3);

        keypad.Add(CreateCharButton("0"), 1, 3);

        dialogBorder.Content = new VerticalStackLayout
        {
            Children =
            {
                header,
                messageLabel,
                valueBorder,
                keypad
            }
        };

        Content = dialogBorder;
    }

    private static Button CreateCharButton(string character)
    {
        var button = new Button
        {
            Text = character,
            FontSize = 22,
            CommandParameter = character
        };
        button.SetBinding(VisualElement.BackgroundColorProperty, "ColorPalette.Secondary");
        // Binds against the page's BindingContext, so every digit shares one CharCommand and
        // passes its own character as parameter.
        button.SetBinding(Button.CommandProperty, nameof(NumberInputDialogModel.CharCommand));
        button.SetBinding(Button.TextColorProperty, "ColorPalette.OnSecondary");
        return button;
    }
}
