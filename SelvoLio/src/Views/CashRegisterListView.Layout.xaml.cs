/*
 * Builds the register list page in code, binding its controls to view-model properties by name.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class CashRegisterListView : ContentPage
{
    private void InitializeComponent()
    {
        static object? Resource(string key) =>
            Application.Current!.Resources.TryGetValue(key, out var value) ? value : null;

        static double IdiomFontSize() =>
            (double)Resource(DeviceInfo.Idiom == DeviceIdiom.Phone ? "FontSizeNormal" : "FontSizeMedium")!;

        Title = "Gestion des caisses";
        Shell.SetNavBarIsVisible(this, false);

        Resources.Add("BoolToActiveStringConverter", new BoolToStringConverter
        {
            FalseValue = "INACTIF",
            TrueValue = "ACTIF"
        });

        var root = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(60),
                new RowDefinition(80),
                new RowDefinition(GridLength.Star),
                new RowDefinition(10),
                new RowDefinition(20)
            }
        };

        // Header
        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(60),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(60)
            },
            Style = Resource("HeaderGridStyle") as Style
        };
        Grid.SetRow(header, 0);

        var backButton = new Button { Style = Resource("HeaderGoBackwardButtonStyle") as Style };
        Grid.SetColumn(backButton, 0);
        backButton.SetBinding(Button.CommandProperty, "ValidCommand");
        backButton.SetBinding(VisualElement.IsVisibleProperty, "IsEnabled");
        header.Children.Add(backButton);

        var viewModelNameLabel = new Label { Style = Resource("LabelViewModelNameStyle") as Style };
        Grid.SetColumn(viewModelNameLabel, 1);
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, "IsViewModelNameVisible");
        viewModelNameLabel.SetBinding(Label.TextProperty, "ViewModelName");
        header.Children.Add(viewModelNameLabel);

        var titleLabel = new Label
        {
            Style = Resource("LabelTitleStyle") as Style,
            Text = "Gestion des caisses"
        };
        Grid.SetColumn(titleLabel, 1);
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, "DisplayViewModelNameCommand");
        titleLabel.GestureRecognizers.Add(titleTap);
        header.Children.Add(titleLabel);

        var optionsButton = new Button { Style = Resource("HeaderOptionsButtonStyle") as Style };
        Grid.SetColumn(optionsButton, 2);
        optionsButton.SetBinding(Button.CommandProperty, "ShowOptionsCommand");
        optionsButton.SetBinding(VisualElement.IsVisibleProperty, "IsEnabled");
        header.Children.Add(optionsButton);

        root.Children.Add(header);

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

        var activeBorder = new Border
        {
            Margin = new Thickness(4),
            HeightRequest = 35,
            Style = Resource("FormBorderStyle") as Style,
            WidthRequest = 300
        };
        Grid.SetRow(activeBorder, 0);
        var activeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        activeTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectActiveDialogCommand");
        activeBorder.GestureRecognizers.Add(activeTap);
        activeBorder.Behaviors.Add(new PressTouchBehavior());

        var activeGrid = new Grid
        {
            Padding = new Thickness(8, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(35)
            }
        };

        var activeLabel = new Label
        {
            Margin = new Thickness(0, -4, 0, 0),
            VerticalOptions = LayoutOptions.Center
        };
        activeLabel.SetBinding(Label.TextProperty, new Binding("ActiveOnly", stringFormat: "Afficher : {0}"));
        activeGrid.Children.Add(activeLabel);

        var activeButton = new Button
        {
            HeightRequest = 35,
            Style = Resource("InnerSelectButtonStyle") as Style,
            WidthRequest = 35
        };
        Grid.SetColumn(activeButton, 1);
        activeButton.SetBinding(Button.CommandProperty, "SelectActiveDialogCommand");
        activeGrid.Children.Add(activeButton);

        activeBorder.Content = activeGrid;
        filterStack.Children.Add(activeBorder);

        var nameEntry = new Entry
        {
            Placeholder = "Nom caisse",
            Style = Resource("EntryKeywordFilterStyle") as Style
        };
        nameEntry.SetBinding(Entry.TextProperty, "NameFilter");
        filterStack.Children.Add(nameEntry);

        filterScroll.Content = filterStack;
        filterGrid.Children.Add(filterScroll);
        root.Children.Add(filterGrid);

        // List
        var listGrid = new Grid();
        Grid.SetRow(listGrid, 2);

        var machinesView = new CollectionView
        {
            SelectionMode = SelectionMode.None,
            ItemTemplate = new DataTemplate(CreatePosMachineCard)
        };
        machinesView.SetBinding(ItemsView.ItemsSourceProperty, "PosMachines");
        listGrid.Children.Add(machinesView);
        root.Children.Add(listGrid);

        var emptyLabel = new Label
        {
            FontSize = (double)Resource("FontSizeLarge")!,
            HorizontalOptions = LayoutOptions.Center,
            Text = "Aucune caisse trouvée",
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(emptyLabel, 2);
        emptyLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCollectionEmpty");
        root.Children.Add(emptyLabel);

        var line = new BoxView
        {
            Style = Resource("BoxViewLineStyle") as Style,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(line, 3);
        root.Children.Add(line);

        // Total
        var totalStack = new HorizontalStackLayout();
        Grid.SetRow(totalStack, 4);

        var totalCaption = new Label
        {
            Margin = new Thickness(6, 0, 0, 0),
            Text = "Total :",
            FontSize = IdiomFontSize()
        };
        totalStack.Children.Add(totalCaption);

        var totalValue = new Label
        {
            Margin = new Thickness(6, 0, 0, 0),
            FontSize = IdiomFontSize()
        };
        totalValue.SetBinding(Label.TextProperty, "TotalMachines");
        totalStack.Children.Add(totalValue);

        root.Children.Add(totalStack);

        // Busy indicator
        var busyGrid = new Grid { BackgroundColor = Colors.Transparent };
        Grid.SetRow(busyGrid, 1);
        Grid.SetRowSpan(busyGrid, 4);
        busyGrid.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

        var busyStack = new StackLayout { VerticalOptions = LayoutOptions.Center };

        var busyLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            TextColor = Colors.Silver
        };
        busyLabel.SetBinding(Label.TextProperty, "BusyMessage");
        busyStack.Children.Add(busyLabel);

        var indicatorGrid = new Grid
        {
            HeightRequest = 100,
            WidthRequest = 100
        };

        var indicator = new ActivityIndicator
        {
            HeightRequest = 100,
            WidthRequest = 100,
            Color = Colors.Silver
        };
        indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
        indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
        indicatorGrid.Children.Add(indicator);

        busyStack.Children.Add(indicatorGrid);
        busyGrid.Children.Add(busyStack);
        root.Children.Add(busyGrid);

        // Options menu
        var optionsOverlay = new Grid();
        Grid.SetRow(optionsOverlay, 1);
        Grid.SetRowSpan(optionsOverlay, 4);
        optionsOverlay.SetAppTheme(VisualElement.BackgroundColorProperty,
            Resource("OpacityLight") as Color, Resource("OpacityDark") as Color);
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, "OptionsVisible");
        var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowOptionsCommand");
        optionsOverlay.GestureRecognizers.Add(overlayTap);

        var menuGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            Style = Resource("MenuGrid") as Style,
            WidthRequest = 360
        };

        var topMenuStack = new StackLayout { Margin = new Thickness(10) };
        Grid.SetRow(topMenuStack, 0);

        var newMachineItem = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60
        };
        newMachineItem.SetBinding(VisualElement.IsVisibleProperty, "IsDevMode");
        newMachineItem.Behaviors.Add(new PressTouchBehavior());
        var newMachineTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        newMachineTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddNewMachineCommand");
        newMachineItem.GestureRecognizers.Add(newMachineTap);

        var newMachineGrid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(60),
                new ColumnDefinition(GridLength.Star)
            }
        };

        var newMachineImage = new Image { Style = Resource("ImageMenuOption") as Style };
        newMachineImage.SetAppTheme<ImageSource>(Image.SourceProperty, "plus_noir.png", "plus_blanc.png");
        newMachineGrid.Children.Add(newMachineImage);

        var newMachineLabel = new Label
        {
            Style = Resource("LabelMenuOption") as Style,
            Text = "Nouvelle machine"
        };
        newMachineGrid.Children.Add(newMachineLabel);

        newMachineItem.Content = newMachineGrid;
        topMenuStack.Children.Add(newMachineItem);
        menuGrid.Children.Add(topMenuStack);

        var bottomMenuStack = new StackLayout { VerticalOptions = LayoutOptions.End };

        var profilesItem = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60
        };
        profilesItem.SetBinding(VisualElement.IsVisibleProperty, "IsDevMode");
        profilesItem.Behaviors.Add(new PressTouchBehavior());
        var profilesTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        profilesTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoToPosMachineProfilListCommand");
        profilesItem.GestureRecognizers.Add(profilesTap);

        var profilesGrid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(60),
                new ColumnDefinition(GridLength.Star)
            }
        };

        var profilesImage = new Image { Style = Resource("ImageMenuOption") as Style };
        profilesImage.SetAppTheme<ImageSource>(Image.SourceProperty, "profiln32.png", "profiln32.png");
        profilesGrid.Children.Add(profilesImage);

        var profilesLabel = new Label
        {
            Style = Resource("LabelMenuOption") as Style,
            Text = "Gérer les profils"
        };
        profilesGrid.Children.Add(profilesLabel);

        profilesItem.Content = profilesGrid;
        bottomMenuStack.Children.Add(profilesItem);
        menuGrid.Children.Add(bottomMenuStack);

        optionsOverlay.Children.Add(menuGrid);
        root.Children.Add(optionsOverlay);

        Content = root;
    }
}
