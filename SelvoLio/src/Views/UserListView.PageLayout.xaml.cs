/*
 * Builds the user list page in code rather than XAML. It first registers converters and a label
 * style in the page resources, then builds a five-row grid holding a header, a horizontally
 * scrolling filter bar, a content area and two overlays. Every button, tap and text is bound by
 * path against the page's BindingContext. FindStaticResource resolves style and color keys from
 * the page first, then from the application.
 */
using System.Security.Cryptography;
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using SelvoLio.Views.Settings.Role;
using SelvoLio.Views.Settings.User;
using BarcodeScanning.Native.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UserListView : ContentPage
{
    /// <summary>
    /// GridMain becomes the page Content, and DynamicContentView is bound with "." so it shares the
    /// page's binding context.
    /// </summary>
    Grid GridMain; ContentView DynamicContentView;

    /// <summary>
    /// The busy and options overlays are added last so they draw above the filters and content.
    /// They span five rows from row 1, but rows 3 and 4 have zero height, so in practice they cover
    /// only rows 1 and 2. Row 0, the header, stays uncovered.
    /// </summary>
    private void InitializeComponent()
    {
        Title = "User";
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

        Resources.Add("BoolToSalesStringConverter", new BoolToStringConverter { FalseValue = "NON VENDEUR", TrueValue = "VENDEUR" });
        Resources.Add("BoolToAdminStringConverter", new BoolToStringConverter { FalseValue = UserRes.User, TrueValue = UserRes.Administrator });
        Resources.Add("BoolToActiveStringConverter", new BoolToStringConverter { FalseValue = "INACTIF", TrueValue = "ACTIF" });

        var labelStyle = new Style(typeof(Label));
        labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
        labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
        labelStyle.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = new CommunityToolkit.Maui.AppThemeColor
            {
                Light = (Color)FindStaticResource("Black"),
                Dark = (Color)FindStaticResource("White")
            }.GetBinding()
        });
        labelStyle.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = DeviceInfo.Idiom == DeviceIdiom.Phone
                ? FindStaticResource("FontSizeNormal")
                : FindStaticResource("FontSizeMedium")
        });
        Resources.Add("UserListLabelStyle", labelStyle);

        Resources.Add("UserListViewModelTabletTemplate", new DataTemplate(new UserListTemplate().LoadDataTemplate));
        Resources.Add("UserListViewModelPhoneTemplate", new DataTemplate(new UserListTemplate().LoadDataTemplate));

        GridMain = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(new GridLength(80)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(0)),
                new RowDefinition(new GridLength(0))
            }
        };

        // Header
        var headerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60))
            },
            Style = (Style)FindStaticResource("HeaderGridStyle")
        };
        Grid.SetRow(headerGrid, 0);

        var goBackwardButton = new Button { Style = (Style)FindStaticResource("HeaderGoBackwardButtonStyle") };
        Grid.SetColumn(goBackwardButton, 0);
        goBackwardButton.SetBinding(Button.CommandProperty, new Binding("GoBackwardCommand"));
        goBackwardButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEnabled"));
        headerGrid.Children.Add(goBackwardButton);

        var titleLabel = new Label
        {
            Style = (Style)FindStaticResource("LabelTitleStyle"),
            Text = "Gestion des utilisateurs"
        };
        Grid.SetColumn(titleLabel, 1);
        AddTapCommand(titleLabel, "DisplayViewModelNameCommand", 2);
        headerGrid.Children.Add(titleLabel);

        var optionsButton = new Button { Style = (Style)FindStaticResource("HeaderOptionsButtonStyle") };
        Grid.SetColumn(optionsButton, 2);
        optionsButton.SetBinding(Button.CommandProperty, new Binding("ShowOptionsCommand"));
        optionsButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEnabled"));
        headerGrid.Children.Add(optionsButton);

        GridMain.Children.Add(headerGrid);

        // Filters
        var filterGrid = new Grid();
        Grid.SetRow(filterGrid, 1);

        var filterScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal };
        var filterStack = new StackLayout
        {
            Margin = new Thickness(6, 0, 0, 0),
            Orientation = StackOrientation.Horizontal,
            Spacing = 5
        };

        filterStack.Children.Add(CreateFilterSelector(160, "SelectActiveDialogCommand",
            new Binding("ActiveOnly",
                converter: (IValueConverter)FindStaticResource("BoolToYesNoConverter"),
                stringFormat: "Actif : {0}")));

        filterStack.Children.Add(CreateFilterSelector(200, "SelectRoleFilterCommand",
            new Binding("RoleFilter",
                converter: (IValueConverter)FindStaticResource("RoleToRoleName"),
                stringFormat: "Rôle : {0}")));

        var nameEntry = new Entry { Style = (Style)FindStaticResource("EntryKeywordFilterStyle") };
        nameEntry.SetBinding(Entry.TextProperty, new Binding("NameFilter"));
        filterStack.Children.Add(nameEntry);

        filterScroll.Content = filterStack;
        filterGrid.Children.Add(filterScroll);
        GridMain.Children.Add(filterGrid);

        // Content
        var contentGrid = new Grid();
        Grid.SetRow(contentGrid, 2);
        DynamicContentView = new ContentView();
        DynamicContentView.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
        contentGrid.Children.Add(DynamicContentView);
        GridMain.Children.Add(contentGrid);

        // Busy overlay
        var busyGrid = new Grid { BackgroundColor = Colors.Transparent };
        Grid.SetRow(busyGrid, 1);
        Grid.SetRowSpan(busyGrid, 5);
        busyGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

        var busyStack = new StackLayout { VerticalOptions = LayoutOptions.Center };
        var busyLabel = new Label { HorizontalOptions = LayoutOptions.Center, TextColor = Colors.Silver };
        busyLabel.SetBinding(Label.TextProperty, new Binding("BusyMessage"));
        busyStack.Children.Add(busyLabel);

        var indicatorGrid = new Grid { HeightRequest = 100, WidthRequest = 100 };
        var busyIndicator = new ActivityIndicator { HeightRequest = 100, WidthRequest = 100, Color = Colors.Silver };
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
        busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
        indicatorGrid.Children.Add(busyIndicator);
        busyStack.Children.Add(indicatorGrid);

        busyGrid.Children.Add(busyStack);
        GridMain.Children.Add(busyGrid);

        // Options menu
        var optionsOverlay = new Grid();
        Grid.SetRow(optionsOverlay, 1);
        Grid.SetRowSpan(optionsOverlay, 5);
        optionsOverlay.SetAppThemeColor(VisualElement.BackgroundColorProperty,
            (Color)FindStaticResource("OpacityLight"),
            (Color)FindStaticResource("OpacityDark"));
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("OptionsVisible"));
        AddTapCommand(optionsOverlay, "ShowOptionsCommand");

        var menuGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            Style = (Style)FindStaticResource("MenuGrid"),
            WidthRequest = 360
        };

        var menuOptions = new StackLayout { Margin = new Thickness(10) };
        Grid.SetRow(menuOptions, 0);
        menuOptions.Children.Add(CreateMenuOption("AddUserCommand", "plus_noir.png", "plus_blanc.png", UserRes.AddUser));
        menuOptions.Children.Add(CreateMenuOption("ExportPDFCommand", "export_pdf_noir.png", "export_pdf_blanc.png", UserRes.Export));
        menuGrid.Children.Add(menuOptions);

        var bottomOptions = new StackLayout { VerticalOptions = LayoutOptions.End };
        bottomOptions.Children.Add(CreateMenuOption("GoToRoleListCommand", "profiln32.png", "profiln32.png", "Gérer les profils utilisateurs"));
        menuGrid.Children.Add(bottomOptions);

        optionsOverlay.Children.Add(menuGrid);
        GridMain.Children.Add(optionsOverlay);

        Content = GridMain;
    }

    /// <summary>
    /// Both the border's tap gesture and the inner button bind to the same commandPath, so tapping
    /// either one runs the same command.
    /// </summary>
    private Border CreateFilterSelector(double width, string commandPath, Binding textBinding)
    {
        var border = new Border
        {
            Margin = new Thickness(4),
            HeightRequest = 35,
            Style = (Style)FindStaticResource("FormBorderStyle"),
            WidthRequest = width
        };
        Grid.SetRow(border, 0);
        AddTapCommand(border, commandPath);
        border.Behaviors.Add(new PressTouchBehavior());

        var selectorGrid = new Grid
        {
            Padding = new Thickness(8, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(35))
            }
        };

        var selectorLabel = new Label
        {
            Margin = new Thickness(0, -4, 0, 0),
            VerticalOptions = LayoutOptions.Center
        };
        // The caller's binding supplies the converter and format. For example, "Actif : {0}" is
        // filled with the BoolToYesNoConverter output for ActiveOnly.
        selectorLabel.SetBinding(Label.TextProperty, textBinding);
        selectorGrid.Children.Add(selectorLabel);

        var selectButton = new Button
        {
            HeightRequest = 35,
            Style = (Style)FindStaticResource("InnerSelectButtonStyle"),
            WidthRequest = 35
        };
        Grid.SetColumn(selectButton, 1);
        selectButton.SetBinding(Button.CommandProperty, new Binding(commandPath));
        selectorGrid.Children.Add(selectButton);

        border.Content = selectorGrid;
        return border;
    }

    private ContentView CreateMenuOption(string commandPath, string lightIcon, string darkIcon, string text)
    {
        var option = new ContentView { Padding = new Thickness(0), HeightRequest = 60 };
        option.Behaviors.Add(new PressTouchBehavior());
        AddTapCommand(option, commandPath);

        var optionGrid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star)
            }
        };

        var icon = new Image { Style = (Style)FindStaticResource("ImageMenuOption") };
        // The icon swaps with the app theme. The role-list option passes the same file twice, so
        // its icon stays the same in both themes.
        icon.SetAppTheme<ImageSource>(Image.SourceProperty, lightIcon, darkIcon);
        optionGrid.Children.Add(icon);

        optionGrid.Children.Add(new Label
        {
            Style = (Style)FindStaticResource("LabelMenuOption"),
            Text = text
        });

        option.Content = optionGrid;
        return option;
    }

    /// <summary>
    /// The title passes 2 here, so it reacts to a double tap instead of a single one.
    /// </summary>
    private static void AddTapCommand(View view, string commandPath, int numberOfTaps = 1)
    {
        var tap = new TapGestureRecognizer { NumberOfTapsRequired = numberOfTaps };
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath));
        view.GestureRecognizers.Add(tap);
    }

    /// <summary>
    /// Page keys shadow application keys with the same name, and null is returned when neither
    /// dictionary has the key.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}
