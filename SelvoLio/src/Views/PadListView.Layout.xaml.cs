/*
 * Builds the pad list page in code as a five-row grid: header, filters, machine list, separator
 * and total, with busy and options overlays spanning rows 1 to 4. Each control binds by property
 * name to PadListViewModel members, so the binding context must expose them. Resources are looked
 * up page first, then application.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class PadListView : ContentPage
{

    /// <summary>
    /// The overlays are added last so they draw above the list and total in the rows they share.
    /// </summary>
    private void InitializeComponent()
    {
        Title = "Gestion des pads";
        Shell.SetNavBarIsVisible(this, false);

        Resources.Add("BoolToActiveStringConverter", new BoolToStringConverter
        {
            FalseValue = "INACTIF",
            TrueValue = "ACTIF"
        });

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(new GridLength(80)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(10)),
                new RowDefinition(new GridLength(20))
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
            Style = (Style)StaticResource("HeaderGridStyle")
        };
        Grid.SetRow(headerGrid, 0);

        var backButton = new Button { Style = (Style)StaticResource("HeaderGoBackwardButtonStyle") };
        Grid.SetColumn(backButton, 0);
        backButton.SetBinding(Button.CommandProperty, nameof(PadListViewModel.ValidCommand));
        backButton.SetBinding(VisualElement.IsVisibleProperty, nameof(PadListViewModel.IsEnabled));
        headerGrid.Children.Add(backButton);

        var viewModelNameLabel = new Label { Style = (Style)StaticResource("LabelViewModelNameStyle") };
        Grid.SetColumn(viewModelNameLabel, 1);
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(PadListViewModel.IsViewModelNameVisible));
        viewModelNameLabel.SetBinding(Label.TextProperty, nameof(PadListViewModel.ViewModelName));
        headerGrid.Children.Add(viewModelNameLabel);

        var titleLabel = new Label
        {
            Style = (Style)StaticResource("LabelTitleStyle"),
            Text = "Gestion des pads"
        };
        Grid.SetColumn(titleLabel, 1);
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PadListViewModel.DisplayViewModelNameCommand));
        titleLabel.GestureRecognizers.Add(titleTap);
        headerGrid.Children.Add(titleLabel);

        var optionsButton = new Button { Style = (Style)StaticResource("HeaderOptionsButtonStyle") };
        Grid.SetColumn(optionsButton, 2);
        optionsButton.SetBinding(Button.CommandProperty, nameof(PadListViewModel.ShowOptionsCommand));
        optionsButton.SetBinding(VisualElement.IsVisibleProperty, nameof(PadListViewModel.IsEnabled));
        headerGrid.Children.Add(optionsButton);

        rootGrid.Children.Add(headerGrid);

        // Filters
        var filterGrid = new Grid();
        Grid.SetRow(filterGrid, 1);

        var filterScrollView = new ScrollView { Orientation = ScrollOrientation.Horizontal };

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
            Style = (Style)StaticResource("FormBorderStyle"),
            WidthRequest = 300
        };
        Grid.SetRow(activeBorder, 0);
        var activeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        activeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PadListViewModel.SelectActiveDialogCommand));
        activeBorder.GestureRecognizers.Add(activeTap);
        activeBorder.Behaviors.Add(new PressTouchBehavior());

        var activeGrid = new Grid
        {
            Padding = new Thickness(8, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(35))
            }
        };

        var activeLabel = new Label
        {
            Margin = new Thickness(0, -4, 0, 0),
            VerticalOptions = LayoutOptions.Center
        };
        activeLabel.SetBinding(Label.TextProperty, new Binding(nameof(PadListViewModel.ActiveOnly), stringFormat: "Afficher : {0}"));
        activeGrid.Children.Add(activeLabel);

        var activeButton = new Button
        {
            HeightRequest = 35,
            Style = (Style)StaticResource("InnerSelectButtonStyle"),
            WidthRequest = 35
        };
        Grid.SetColumn(activeButton, 1);
        activeButton.SetBinding(Button.CommandProperty, nameof(PadListViewModel.SelectActiveDialogCommand));
        activeGrid.Children.Add(activeButton);

        activeBorder.Content = activeGrid;
        filterStack.Children.Add(activeBorder);

        var nameEntry = new Entry
        {
            Placeholder = "Nom pad",
            Style = (Style)StaticResource("EntryKeywordFilterStyle")
        };
        nameEntry.SetBinding(Entry.TextProperty, nameof(PadListViewModel.NameFilter));
        filterStack.Children.Add(nameEntry);

        filterScrollView.Content = filterStack;
        filterGrid.Children.Add(filterScrollView);
        rootGrid.Children.Add(filterGrid);

        // Machine list
        var listGrid = new Grid();
        Grid.SetRow(listGrid, 2);

        var machinesView = new CollectionView
        {
            SelectionMode = SelectionMode.None,
            ItemTemplate = new DataTemplate(new MachineCardTemplate(this).LoadDataTemplate)
        };
        machinesView.SetBinding(ItemsView.ItemsSourceProperty, nameof(PadListViewModel.PosMachines));
        listGrid.Children.Add(machinesView);
        rootGrid.Children.Add(listGrid);

        var emptyLabel = new Label
        {
            FontSize = (double)StaticResource("FontSizeLarge"),
            HorizontalOptions = LayoutOptions.Center,
            Text = "Aucun PAD trouvé",
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(emptyLabel, 2);
        emptyLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(PadListViewModel.IsCollectionEmpty));
        rootGrid.Children.Add(emptyLabel);

        var separator = new BoxView
        {
            Style = (Style)StaticResource("BoxViewLineStyle"),
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(separator, 3);
        rootGrid.Children.Add(separator);

        // Total
        var totalStack = new HorizontalStackLayout();
        Grid.SetRow(totalStack, 4);

        var totalTitleLabel = new Label
        {
            Margin = new Thickness(6, 0, 0, 0),
            Text = "Total :",
            FontSize = IdiomFontSize()
        };
        totalStack.Children.Add(totalTitleLabel);

        var totalValueLabel = new Label
        {
            Margin = new Thickness(6, 0, 0, 0),
            FontSize = IdiomFontSize()
        };
        totalValueLabel.SetBinding(Label.TextProperty, nameof(PadListViewModel.TotalMachines));
        totalStack.Children.Add(totalValueLabel);

        rootGrid.Children.Add(totalStack);

        // Busy overlay
        var busyGrid = new Grid { BackgroundColor = Colors.Transparent };
        Grid.SetRow(busyGrid, 1);
        Grid.SetRowSpan(busyGrid, 4);
        busyGrid.SetBinding(VisualElement.IsVisibleProperty, nameof(PadListViewModel.IsBusy));

        var busyStack = new StackLayout { VerticalOptions = LayoutOptions.Center };

        var busyLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            TextColor = Colors.Silver
        };
        busyLabel.SetBinding(Label.TextProperty, nameof(PadListViewModel.BusyMessage));
        busyStack.Children.Add(busyLabel);

        var indicatorGrid = new Grid
        {
            HeightRequest = 100,
            WidthRequest = 100
        };

        var busyIndicator = new ActivityIndicator
        {
            HeightRequest = 100,
            WidthRequest = 100,
            Color = Colors.Silver
        };
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(PadListViewModel.IsBusy), BindingMode.OneWay));
        busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(PadListViewModel.IsBusy), BindingMode.OneWay));
        indicatorGrid.Children.Add(busyIndicator);

        busyStack.Children.Add(indicatorGrid);
        busyGrid.Children.Add(busyStack);
        rootGrid.Children.Add(busyGrid);

        // Options menu
        var optionsOverlay = new Grid();
        Grid.SetRow(optionsOverlay, 1);
        Grid.SetRowSpan(optionsOverlay, 4);
        optionsOverlay.SetAppThemeColor(
            VisualElement.BackgroundColorProperty,
            (Color)StaticResource("OpacityLight"),
            (Color)StaticResource("OpacityDark"));
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, nameof(PadListViewModel.OptionsVisible));
        var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PadListViewModel.ShowOptionsCommand));
        optionsOverlay.GestureRecognizers.Add(overlayTap);

        var menuGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            Style = (Style)StaticResource("MenuGrid"),
            WidthRequest = 360
        };

        var topMenuStack = new StackLayout { Margin = new Thickness(10) };
        Grid.SetRow(topMenuStack, 0);

        var newMachineOption = CreateMenuOption("plus_noir.png", "plus_blanc.png", "Nouvelle machine", nameof(PadListViewModel.AddNewMachineCommand));
        newMachineOption.SetBinding(VisualElement.IsVisibleProperty, nameof(PadListViewModel.IsDevMode));
        topMenuStack.Children.Add(newMachineOption);

        var padConfigOption = CreateMenuOption("parametres_noir.png", "parametres_blanc.png", "Paramètres généraux des pads", nameof(PadListViewModel.GoToPadConfigCommand));
        topMenuStack.Children.Add(padConfigOption);

        menuGrid.Children.Add(topMenuStack);

        var bottomMenuStack = new StackLayout { VerticalOptions = LayoutOptions.End };

        var profilesOption = CreateMenuOption("profiln32.png", "profiln32.png", "Gérer les profils", nameof(PadListViewModel.GoToPosMachineProfilListCommand));
        profilesOption.SetBinding(VisualElement.IsVisibleProperty, nameof(PadListViewModel.IsDevMode));
        bottomMenuStack.Children.Add(profilesOption);

        menuGrid.Children.Add(bottomMenuStack);
        optionsOverlay.Children.Add(menuGrid);
        rootGrid.Children.Add(optionsOverlay);

        Content = rootGrid;
    }

    private ContentView CreateMenuOption(string lightImage, string darkImage, string text, string commandPath)
    {
        var option = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60
        };
        option.Behaviors.Add(new PressTouchBehavior());
        var optionTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        // The path is resolved against the binding context the option inherits from the menu.
        optionTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        option.GestureRecognizers.Add(optionTap);

        var optionGrid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star)
            }
        };

        var image = new Image();
        // The light or dark file is chosen from the current app theme.
        image.SetAppTheme<ImageSource>(Image.SourceProperty, lightImage, darkImage);
        image.Style = (Style)StaticResource("ImageMenuOption");
        optionGrid.Children.Add(image);

        var label = new Label
        {
            Style = (Style)StaticResource("LabelMenuOption"),
            Text = text
        };
        optionGrid.Children.Add(label);

        option.Content = optionGrid;
        return option;
    }

    private double IdiomFontSize()
    {
        // Phones get FontSizeNormal, and every other idiom gets FontSizeMedium.
        return DeviceInfo.Idiom == DeviceIdiom.Phone
            ? (double)StaticResource("FontSizeNormal")
            : (double)StaticResource("FontSizeMedium");
    }

    private object StaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        // Returns null when neither dictionary holds the key.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
