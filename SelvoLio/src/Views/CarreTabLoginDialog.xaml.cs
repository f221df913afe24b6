namespace SelvoLio.Views;

using SelvoLio.Controls;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;

using Microsoft.Extensions.DependencyInjection;

using WinRT;

public partial class CarreTabLoginDialog : ContentPage
{
    private Label LabelTitle;
    private UITextEntryView EntryRenriLiaIp;

    public CarreTabLoginDialog()
    {
        InitializeComponent();
        try
        {
#if NET10_0_OR_GREATER
            BackgroundColor = AppConstants.BackgroundColorDialog;
#endif
        }
        catch (Exception)
        {
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        MemoryUtils.CleanMauiBinding(this);
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        await (BindingContext as CarreTabLoginDialogModel).OnLoad();
    }

    private void InitializeComponent()
    {
        SetBinding(TitleProperty, new Binding("Title"));
        this.SetAppThemeColor(BackgroundColorProperty, (Color)GetStaticResource("OpacityLight"), (Color)GetStaticResource("OpacityDark"));
        Shell.SetNavBarIsVisible(this, false);

        // Header: options, title, close
        var headerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60)),
            },
            Style = GetStyle("HeaderGridStyle"),
        };

        var optionsButton = new Button { Style = GetStyle("HeaderOptionsButtonStyle") };
        Grid.SetColumn(optionsButton, 0);
        optionsButton.SetBinding(Button.CommandProperty, new Binding("OptionsCommand"));
        optionsButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocalConnexionAvailable"));
        headerGrid.Children.Add(optionsButton);

        LabelTitle = new Label
        {
            StyleId = "LabelTitle",
            FontAutoScalingEnabled = true,
            LineBreakMode = LineBreakMode.NoWrap,
            Style = GetStyle("LabelDialogTitleStyle"),
        };
        Grid.SetColumn(LabelTitle, 1);
        LabelTitle.SetBinding(Label.TextProperty, new Binding("Title"));
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
        LabelTitle.GestureRecognizers.Add(titleTap);
        headerGrid.Children.Add(LabelTitle);

        var closeButton = new Button { Style = GetStyle("HeaderCloseButtonStyle") };
        Grid.SetColumn(closeButton, 2);
        closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
        headerGrid.Children.Add(closeButton);

        // Message
        var messageLabel = new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = GetStyle("LabelMessageStyle"),
        };
        Grid.SetRow(messageLabel, 1);
        messageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Message", converter: (IValueConverter)GetStaticResource("StringNullOrEmptyToBoolConverter")));
        messageLabel.SetBinding(Label.TextProperty, new Binding("Message"));

        // Local mode
        var localPanel = new VerticalStackLayout { Padding = new Thickness(10), Spacing = 10 };
        Grid.SetRow(localPanel, 2);
        localPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocalMode"));

        EntryRenriLiaIp = new UITextEntryView { StyleId = "EntryRenriLiaIp", HeightRequest = 60 };
        EntryRenriLiaIp.SetBinding(UITextEntryView.KeyboardCommandProperty, new Binding("SelectRenriLiaIpCommand"));
        EntryRenriLiaIp.SetValue(UITextEntryView.LabelTextProperty, "Ip CarréPOS");
        EntryRenriLiaIp.SetBinding(UITextEntryView.TextProperty, new Binding("RenriLiaIp"));
        localPanel.Children.Add(EntryRenriLiaIp);

        var localSecretKeyEntry = new UITextEntryView { HeightRequest = 60 };
        localSecretKeyEntry.SetBinding(UITextEntryView.IsPasswordProperty, new Binding("IsServerSecretKeyClearText", converter: GetInverseBoolConverter()));
        localSecretKeyEntry.SetValue(UITextEntryView.KeyboardProperty, Keyboard.Default);
        localSecretKeyEntry.SetBinding(UITextEntryView.KeyboardCommandProperty, new Binding("SelectServerSecretKeyCommand"));
        localSecretKeyEntry.SetValue(UITextEntryView.LabelTextProperty, "Clé secrète serveur");
        localSecretKeyEntry.SetBinding(UITextEntryView.TextProperty, new Binding("ServerSecretKey"));
        localPanel.Children.Add(localSecretKeyEntry);

        localPanel.Children.Add(new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = GetStyle("LabelFieldStyle"),
            Text = "Clé secrète serveur",
        });
        localPanel.Children.Add(CreateClearTextSwitch("Afficher la clé secrète", "IsServerSecretKeyClearText", new Thickness(4, 0, 0, 10), -1));

        var localValidButton = new Button { Text = AppRes.Valid };
        localValidButton.SetBinding(Button.CommandProperty, new Binding("ValidCommand"));
        localPanel.Children.Add(localValidButton);

        // Web API mode
        var webApiPanel = new VerticalStackLayout { Padding = new Thickness(10), Spacing = 10 };
        Grid.SetRow(webApiPanel, 2);
        webApiPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWebApiMode"));

        webApiPanel.Children.Add(new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = GetStyle("LabelFieldStyle"),
            Text = "Identifiants BO WEB",
        });

        var webApiUserEntry = new Entry { Keyboard = Keyboard.Email, Placeholder = AccountSettingsRes.Id };
        webApiUserEntry.SetBinding(Entry.TextProperty, new Binding("WebApiUser"));
        webApiPanel.Children.Add(webApiUserEntry);

        var webApiPosIdEntry = new Entry { Placeholder = "PosId" };
        webApiPosIdEntry.SetBinding(Entry.TextProperty, new Binding("WebApiPosId"));
        webApiPanel.Children.Add(webApiPosIdEntry);

        var webApiPasswordEntry = new Entry { Placeholder = AccountSettingsRes.Password };
        webApiPasswordEntry.SetBinding(Entry.IsPasswordProperty, new Binding("IsPasswordClearText", converter: GetInverseBoolConverter()));
        webApiPasswordEntry.SetBinding(Entry.TextProperty, new Binding("WebApiPassword"));
        webApiPanel.Children.Add(webApiPasswordEntry);

        webApiPanel.Children.Add(CreateClearTextSwitch("Afficher le mot de passe", "IsPasswordClearText", new Thickness(4, 0, 0, 0), 40));

        webApiPanel.Children.Add(new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            LineBreakMode = LineBreakMode.WordWrap,
            Style = GetStyle("LabelFieldStyle"),
            Text = "Clé secrète serveur",
        });

        var webApiSecretKeyEntry = new Entry { Keyboard = Keyboard.Default, Placeholder = "Clé secrète serveur" };
        webApiSecretKeyEntry.SetBinding(Entry.IsPasswordProperty, new Binding("IsServerSecretKeyClearText", converter: GetInverseBoolConverter()));
        webApiSecretKeyEntry.SetBinding(Entry.TextProperty, new Binding("ServerSecretKey"));
        webApiPanel.Children.Add(webApiSecretKeyEntry);

        webApiPanel.Children.Add(CreateClearTextSwitch("Afficher la clé secrète", "IsServerSecretKeyClearText", new Thickness(4, 0, 0, 10), -1));

        var webApiValidButton = new Button { Style = GetStyle("ValidButtonStyle"), Text = AppRes.Valid };
        webApiValidButton.SetBinding(Button.CommandProperty, new Binding("ValidCommand"));
        webApiPanel.Children.Add(webApiValidButton);

        // Cloud mode
        var cloudPanel = new VerticalStackLayout { Padding = new Thickness(10), Spacing = 10 };
        Grid.SetRow(cloudPanel, 2);
        cloudPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCloudMode"));

        cloudPanel.Children.Add(new Label
        {
            LineBreakMode = LineBreakMode.WordWrap,
            Style = GetStyle("LabelFieldStyle"),
            Text = "Identifiants Cloud",
        });

        var cloudUserEntry = new Entry { Keyboard = Keyboard.Email, Placeholder = AccountSettingsRes.Id };
        cloudUserEntry.SetBinding(Entry.TextProperty, new Binding("CloudUserName"));
        cloudPanel.Children.Add(cloudUserEntry);

        var cloudPasswordEntry = new Entry { Placeholder = AccountSettingsRes.Password };
        cloudPasswordEntry.SetBinding(Entry.IsPasswordProperty, new Binding("IsPasswordClearText", converter: GetInverseBoolConverter()));
        cloudPasswordEntry.SetBinding(Entry.TextProperty, new Binding("CloudPassword"));
        cloudPanel.Children.Add(cloudPasswordEntry);

        cloudPanel.Children.Add(CreateClearTextSwitch("Afficher le mot de passe", "IsPasswordClearText", new Thickness(4, 0, 0, 0), 40));

        cloudPanel.Children.Add(new Label
        {
            Margin = new Thickness(4, 0, 0, 0),
            Style = GetStyle("LabelFieldStyle"),
            Text = AccountSettingsRes.ServerIndex,
            VerticalOptions = LayoutOptions.Center,
        });

        var cloudServerIndexEntry = new Entry { Keyboard = Keyboard.Numeric, Placeholder = AccountSettingsRes.ServerIndex };
        cloudServerIndexEntry.SetBinding(Entry.TextProperty, new Binding("CloudSvrIndex"));
        cloudPanel.Children.Add(cloudServerIndexEntry);

        var cloudValidButton = new Button { Text = AppRes.Valid };
        cloudValidButton.SetBinding(Button.CommandProperty, new Binding("ValidCommand"));
        cloudPanel.Children.Add(cloudValidButton);

        // Options menu
        var connectionModeChoice = new UIChoiceEntryView
        {
            Margin = new Thickness(0, 0, 0, 0),
            HeightRequest = 60,
            WidthRequest = 220,
        };
        connectionModeChoice.SetBinding(UIChoiceEntryView.AdvanceCommandProperty, new Binding("SelectApiConnectionModeCommand"));
        connectionModeChoice.SetValue(UIChoiceEntryView.LabelTextProperty, "Mode de connexion");
        connectionModeChoice.SetBinding(UIChoiceEntryView.TextProperty, new Binding("ApiConnectionMode", BindingMode.OneWay, (IValueConverter)GetStaticResource("EnumToDisplayNameConverter")));

        var connectionModeLayout = new StackLayout { Margin = new Thickness(10) };
        Grid.SetRow(connectionModeLayout, 0);
        connectionModeLayout.Children.Add(connectionModeChoice);

        var menuGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.Start,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(200)),
            },
            Style = GetStyle("MenuGrid"),
            WidthRequest = 240,
        };
        menuGrid.Children.Add(connectionModeLayout);

        var optionsOverlay = new Grid();
        Grid.SetRow(optionsOverlay, 1);
        Grid.SetRowSpan(optionsOverlay, 2);
        optionsOverlay.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)GetStaticResource("OpacityLight"), (Color)GetStaticResource("OpacityDark"));
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("OptionsVisible"));
        var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OptionsCommand"));
        optionsOverlay.GestureRecognizers.Add(overlayTap);
        optionsOverlay.Children.Add(menuGrid);

        var mainGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
            },
        };
        mainGrid.Children.Add(headerGrid);
        mainGrid.Children.Add(messageLabel);
        mainGrid.Children.Add(localPanel);
        mainGrid.Children.Add(webApiPanel);
        mainGrid.Children.Add(cloudPanel);
        mainGrid.Children.Add(optionsOverlay);

        var formBorder = new Border
        {
            Margin = new Thickness(0, 0),
            HorizontalOptions = LayoutOptions.Fill,
            MaximumWidthRequest = 360,
            Style = GetStyle("FormBorderStyle"),
            VerticalOptions = LayoutOptions.Center,
            Content = mainGrid,
        };

        Content = new ScrollView { Content = formBorder };

        var nameScope = Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new Microsoft.Maui.Controls.Internals.NameScope();
        Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("LabelTitle", LabelTitle);
        nameScope.RegisterName("EntryRenriLiaIp", EntryRenriLiaIp);
    }

    private HorizontalStackLayout CreateClearTextSwitch(string text, string path, Thickness margin, double checkBoxWidth)
    {
        var layout = new HorizontalStackLayout
        {
            Margin = margin,
            HorizontalOptions = LayoutOptions.Start,
            Spacing = 10,
            VerticalOptions = LayoutOptions.Center,
        };

        layout.Children.Add(new Label
        {
            Style = GetStyle("LabelFieldStyle"),
            Text = text,
            VerticalOptions = LayoutOptions.Center,
        });

        var checkBox = new CheckBox
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = checkBoxWidth,
        };
        checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(path));
        layout.Children.Add(checkBox);

        return layout;
    }

    private IValueConverter GetInverseBoolConverter()
    {
        return (IValueConverter)GetStaticResource("InverseBoolConverter");
    }

    private Style GetStyle(string key)
    {
        return (Style)GetStaticResource(key);
    }

    private object GetStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        var application = Application.Current;
        if (application != null && application.Resources.TryGetValue(key, out value))
            return value;

        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
