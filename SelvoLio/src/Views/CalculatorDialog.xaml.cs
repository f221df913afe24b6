using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Layouts;
#if WINDOWS
using Microsoft.UI.Windowing;
#endif

namespace SelvoLio.Views;

public partial class CalculatorDialog : ContentPage
{
    #region Fields

    #endregion

    #region Constructors


    #endregion

    #region Properties

    #endregion

    #region Methods
    internal static void ShowDlg(CalculatorDialogCaller caller, Action<CalculatorDialogDataExchange> action)
    {
        // Caller is kept here so either handler can tell which caller-specific registrations to
        // clear.
        CalculatorDialogDataExchange dataExchange = new CalculatorDialogDataExchange() { Caller = caller };

        CalculatorDialog page = new CalculatorDialog();
        page.SetDataExchange(dataExchange);
        page.BackgroundColor = Extensions.GetPopupBackgroundColor();
        Shell.SetNavBarIsVisible(page, false);
        page.SetDialogSize(DialogSize.UsageSize);
        WeakReferenceMessenger.Default.Register<CalculatorDialogCancelMessage>(page, (r, m) =>
        {
            // Unregistering the page first removes both the cancel and valid handlers, so only one
            // of them can ever run for this dialog.
            WeakReferenceMessenger.Default.UnregisterAll(r);
            switch (dataExchange.Caller)
            {
                case CalculatorDialogCaller.ShopManager:
                    // Registrations made under the caller's usage object are cleared too, so they
                    // do not outlive this dialog.
                    WeakReferenceMessenger.Default.UnregisterAll(CalculatorDialog.ShopManagerUsage);
                    break;
                case CalculatorDialogCaller.ItemCharacteristics:
                    WeakReferenceMessenger.Default.UnregisterAll(CalculatorDialog.ItemCharacteristicsUsage);
                    break;
            }
            page.Dismiss();
        });

        WeakReferenceMessenger.Default.Register<CalculatorDialogValidMessage>(page, (r, m) =>
        {
            WeakReferenceMessenger.Default.UnregisterAll(r);
            switch(dataExchange.Caller)
            {
                case CalculatorDialogCaller.ShopManager:
                    WeakReferenceMessenger.Default.UnregisterAll(CalculatorDialog.ShopManagerUsage);
                    break;
                case CalculatorDialogCaller.ItemCharacteristics:
                    WeakReferenceMessenger.Default.UnregisterAll(CalculatorDialog.ItemCharacteristicsUsage);
   
                    break;
            }
            // The action runs before Dismiss, so the caller gets the data exchange while the page
            // is still shown. Cancelling never calls it.
            action(dataExchange);
            page.Dismiss();
        });

        // Not awaited: ShowDlg returns at once, and the result only arrives later through the
        // action.
        page.ShowAsync(Constants.DialogRepository.DefaultSmall, false);
    }

    private void InitializeComponent()
    {
        this.SetBinding(TitleProperty, "Title");
        this.SetAppTheme<object>(BackgroundColorProperty, GetResource("OpacityLight"), GetResource("OpacityDark"));
        Shell.SetNavBarIsVisible(this, false);

        Grid mainGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(60),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(60),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)),
        };

        // Header
        Grid headerGrid = new Grid
        {
            Style = (Style)GetResource("HeaderGridStyle"),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(60),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(60)),
        };
        Grid.SetRow(headerGrid, 0);

        Label titleLabel = new Label
        {
            Style = (Style)GetResource("LabelDialogTitleStyle"),
        };
        Grid.SetColumn(titleLabel, 1);
        titleLabel.SetBinding(Label.TextProperty, "Title");
        TapGestureRecognizer titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, "DisplayViewModelNameCommand");
        titleLabel.GestureRecognizers.Add(titleTap);
        headerGrid.Children.Add(titleLabel);

        Button closeButton = new Button
        {
            Style = (Style)GetResource("HeaderCloseButtonStyle"),
        };
        Grid.SetColumn(closeButton, 2);
        closeButton.SetBinding(Button.CommandProperty, "CancelCommand");
        headerGrid.Children.Add(closeButton);
        mainGrid.Children.Add(headerGrid);

        // Message
        Label messageLabel = new Label
        {
            Style = (Style)GetResource("LabelMessageStyle"),
        };
        Grid.SetRow(messageLabel, 1);
        messageLabel.SetBinding(IsVisibleProperty, new Binding("Message", converter: (IValueConverter)GetResource("StringNullOrEmptyToBoolConverter")));
        messageLabel.SetBinding(Label.TextProperty, "Message");
        mainGrid.Children.Add(messageLabel);

        // Value
        Border valueBorder = new Border
        {
            Margin = new Thickness(10, 10, 10, 0),
            Padding = new Thickness(0),
            Style = (Style)GetResource("LabelBorderStyle"),
        };
        Grid.SetRow(valueBorder, 2);

        Grid valueGrid = new Grid();

        Label valueLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = (double)GetResource("FontSizeTitle"),
            HorizontalOptions = LayoutOptions.Fill,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        valueLabel.SetBinding(Label.TextProperty, "Value");
        valueGrid.Children.Add(valueLabel);

        Button backSpaceButton = new Button
        {
            Margin = new Thickness(0, 2, 2, 2),
            Style = (Style)GetResource("BackSpaceButtonStyle"),
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 52,
        };
        backSpaceButton.SetBinding(Button.CommandProperty, "BackSpaceCharCommand");
        valueGrid.Children.Add(backSpaceButton);

        valueBorder.Content = valueGrid;
        mainGrid.Children.Add(valueBorder);

        // Keypad
        Grid keypadGrid = new Grid
        {
            Margin = new Thickness(10),
            HeightRequest = 320,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(0),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(0)),
        };
        Grid.SetRow(keypadGrid, 3);

        keypadGrid.Children.Add(CreateCalcButton(1, 0, "C", "ClearCommand"));
        keypadGrid.Children.Add(CreateCalcButton(1, 1, "(", "CharCommand", "("));
        keypadGrid.Children.Add(CreateCalcButton(1, 2, ")", "CharCommand", ")"));
        keypadGrid.Children.Add(CreateCalcButton(1, 3, "/", "CharCommand", "/"));

        keypadGrid.Children.Add(CreateCalcButton(2, 0, "7", "CharCommand", "7"));
        keypadGrid.Children.Add(CreateCalcButton(2, 1, "8", "CharCommand", "8"));
        keypadGrid.Children.Add(CreateCalcButton(2, 2, "9", "CharCommand", "9"));
        keypadGrid.Children.Add(CreateCalcButton(2, 3, "x", "CharCommand", "*"));

        keypadGrid.Children.Add(CreateCalcButton(3, 0, "4", "CharCommand", "4"));
        keypadGrid.Children.Add(CreateCalcButton(3, 1, "5", "CharCommand", "5"));
        keypadGrid.Children.Add(CreateCalcButton(3, 2, "6", "CharCommand", "6"));
        keypadGrid.Children.Add(CreateCalcButton(3, 3, "-", "CharCommand", "-"));

        keypadGrid.Children.Add(CreateCalcButton(4, 0, "1", "CharCommand", "1"));
        keypadGrid.Children.Add(CreateCalcButton(4, 1, "2", "CharCommand", "2"));
        keypadGrid.Children.Add(CreateCalcButton(4, 2, "3", "CharCommand", "3"));
        keypadGrid.Children.Add(CreateCalcButton(4, 4, "+", "CharCommand", "+"));

        keypadGrid.Children.Add(CreateCalcButton(5, 1, "0", "CharCommand", "0"));
        keypadGrid.Children.Add(CreateCalcButton(5, 0, "00", "CharCommand", "00"));

        Button decimalButton = CreateCalcButton(5, 2, null, "CharCommand");
        decimalButton.SetBinding(Button.CommandParameterProperty, "DecimalSeparator");
        decimalButton.SetBinding(Button.TextProperty, "DecimalSeparator");
        keypadGrid.Children.Add(decimalButton);

        keypadGrid.Children.Add(CreateCalcButton(5, 3, "=", "CalculateCommand"));
        mainGrid.Children.Add(keypadGrid);

        // Validation
        Button validButton = new Button
        {
            HeightRequest = 60,
            Margin = new Thickness(10, 0, 10, 10),
            Style = (Style)GetResource("ValidButtonStyle"),
            Text = AppRes.Valid,
        };
        Grid.SetRow(validButton, 4);
        validButton.SetBinding(Button.CommandProperty, "ValidCommand");
        mainGrid.Children.Add(validButton);

        Border formBorder = new Border
        {
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.Fill,
            MaximumHeightRequest = 580,
            MaximumWidthRequest = 420,
            MinimumHeightRequest = 360,
            Style = (Style)GetResource("FormBorderStyle"),
            Content = mainGrid,
        };
        formBorder.SetBinding(View.VerticalOptionsProperty, "VerticalOptions");

        Content = new ScrollView { Content = formBorder };
    }

    private static Button CreateCalcButton(int row, int column, string text, string commandPath, string parameter = null)
    {
        Button button = new Button
        {
            Style = (Style)GetResource("CalcButtonStyle"),
        };
        Grid.SetRow(button, row);
        Grid.SetColumn(button, column);
        button.SetBinding(Button.CommandProperty, commandPath);
        // A null parameter leaves CommandParameter unset, so a binding can supply it, as the
        // decimal key does.
        if (parameter != null)
            button.CommandParameter = parameter;
        if (text != null)
            button.Text = text;
        return button;
    }

    private static object GetResource(string key)
    {
        // A missing key yields null. Call sites that cast it to double would then throw.
        return Application.Current.Resources.TryGetValue(key, out object value) ? value : null;
    }


    #endregion
}
