/*
 * Builds the kiosk list page's whole visual tree in code rather than markup: a five-row grid
 * holding a header, a filter strip, the bound machine list with an empty-state label, a total
 * line, and two overlays for the busy indicator and the options menu. Every dynamic value binds by
 * property name to the page's binding context. Styles and sizes come from GetResource, which
 * checks page resources before application ones.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class KioskListView : ContentPage
    {
        /// <summary>
        /// The busy and options grids span rows 1 to 4 and are added after the list, so they draw
        /// above it and leave the header uncovered.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Gestion des caisses";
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
                Style = (Style)GetResource("HeaderGridStyle")
            };
            Grid.SetRow(headerGrid, 0);

            var backButton = new Button();
            Grid.SetColumn(backButton, 0);
            backButton.SetBinding(Button.CommandProperty, "ValidCommand");
            backButton.SetBinding(VisualElement.IsVisibleProperty, "IsEnabled");
            backButton.Style = (Style)GetResource("HeaderGoBackwardButtonStyle");
            headerGrid.Children.Add(backButton);

            var viewModelNameLabel = new Label();
            Grid.SetColumn(viewModelNameLabel, 1);
            viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, "IsViewModelNameVisible");
            viewModelNameLabel.Style = (Style)GetResource("LabelViewModelNameStyle");
            viewModelNameLabel.SetBinding(Label.TextProperty, "ViewModelName");
            headerGrid.Children.Add(viewModelNameLabel);

            var titleLabel = new Label();
            Grid.SetColumn(titleLabel, 1);
            titleLabel.Style = (Style)GetResource("LabelTitleStyle");
            titleLabel.Text = "Gestion des bornes";
            var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
            titleTap.SetBinding(TapGestureRecognizer.CommandProperty, "DisplayViewModelNameCommand");
            titleLabel.GestureRecognizers.Add(titleTap);
            headerGrid.Children.Add(titleLabel);

            var optionsButton = new Button();
            Grid.SetColumn(optionsButton, 2);
            optionsButton.SetBinding(Button.CommandProperty, "ShowOptionsCommand");
            optionsButton.SetBinding(VisualElement.IsVisibleProperty, "IsEnabled");
            optionsButton.Style = (Style)GetResource("HeaderOptionsButtonStyle");
            headerGrid.Children.Add(optionsButton);

            rootGrid.Children.Add(headerGrid);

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
                HeightRequest = 35
            };
            Grid.SetRow(activeBorder, 0);
            activeBorder.Style = (Style)GetResource("FormBorderStyle");
            activeBorder.WidthRequest = 300;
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
                    new ColumnDefinition(new GridLength(35))
                }
            };

            var activeLabel = new Label { Margin = new Thickness(0, -4, 0, 0) };
            activeLabel.SetBinding(Label.TextProperty, new Binding("ActiveOnly", stringFormat: "Afficher : {0}"));
            activeLabel.VerticalOptions = LayoutOptions.Center;
            activeGrid.Children.Add(activeLabel);

            var activeButton = new Button();
            Grid.SetColumn(activeButton, 1);
            activeButton.SetBinding(Button.CommandProperty, "SelectActiveDialogCommand");
            activeButton.HeightRequest = 35;
            activeButton.Style = (Style)GetResource("InnerSelectButtonStyle");
            activeButton.WidthRequest = 35;
            activeGrid.Children.Add(activeButton);

            activeBorder.Content = activeGrid;
            filterStack.Children.Add(activeBorder);

            var nameEntry = new Entry { Placeholder = "Nom borne" };
            nameEntry.Style = (Style)GetResource("EntryKeywordFilterStyle");
            nameEntry.SetBinding(Entry.TextProperty, "NameFilter");
            filterStack.Children.Add(nameEntry);

            filterScroll.Content = filterStack;
            filterGrid.Children.Add(filterScroll);
            rootGrid.Children.Add(filterGrid);

            // Machine list
            var listGrid = new Grid();
            Grid.SetRow(listGrid, 2);

            var machinesView = new CollectionView();
            machinesView.SetBinding(ItemsView.ItemsSourceProperty, "PosMachines");
            machinesView.SelectionMode = SelectionMode.None;
            machinesView.ItemTemplate = CreateMachineItemTemplate();
            listGrid.Children.Add(machinesView);
            rootGrid.Children.Add(listGrid);

            var emptyLabel = new Label();
            Grid.SetRow(emptyLabel, 2);
            emptyLabel.FontSize = (double)GetResource("FontSizeLarge");
            emptyLabel.HorizontalOptions = LayoutOptions.Center;
            emptyLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCollectionEmpty");
            emptyLabel.Text = "Aucune borne trouvée";
            emptyLabel.VerticalOptions = LayoutOptions.Center;
            rootGrid.Children.Add(emptyLabel);

            var lineBox = new BoxView();
            Grid.SetRow(lineBox, 3);
            lineBox.Style = (Style)GetResource("BoxViewLineStyle");
            lineBox.VerticalOptions = LayoutOptions.Start;
            rootGrid.Children.Add(lineBox);

            // Total
            var totalStack = new HorizontalStackLayout();
            Grid.SetRow(totalStack, 4);

            var totalCaptionLabel = new Label
            {
                Margin = new Thickness(6, 0, 0, 0),
                Text = "Total :"
            };
            totalCaptionLabel.FontSize = GetIdiomFontSize();
            totalStack.Children.Add(totalCaptionLabel);

            var totalValueLabel = new Label { Margin = new Thickness(6, 0, 0, 0) };
            totalValueLabel.SetBinding(Label.TextProperty, "TotalMachines");
            totalValueLabel.FontSize = GetIdiomFontSize();
            totalStack.Children.Add(totalValueLabel);

            rootGrid.Children.Add(totalStack);

            // Busy indicator
            var busyGrid = new Grid();
            Grid.SetRow(busyGrid, 1);
            Grid.SetRowSpan(busyGrid, 4);
            busyGrid.BackgroundColor = Colors.Transparent;
            busyGrid.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            var busyStack = new StackLayout { VerticalOptions = LayoutOptions.Center };

            var busyLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            busyLabel.SetBinding(Label.TextProperty, "BusyMessage");
            busyLabel.TextColor = Colors.Silver;
            busyStack.Children.Add(busyLabel);

            var indicatorGrid = new Grid
            {
                HeightRequest = 100,
                WidthRequest = 100
            };

            var busyIndicator = new ActivityIndicator { HeightRequest = 100 };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
            busyIndicator.WidthRequest = 100;
            busyIndicator.Color = Colors.Silver;
            indicatorGrid.Children.Add(busyIndicator);

            busyStack.Children.Add(indicatorGrid);
            busyGrid.Children.Add(busyStack);
            rootGrid.Children.Add(busyGrid);

            // Options menu
            var optionsOverlay = new Grid();
            Grid.SetRow(optionsOverlay, 1);
            Grid.SetRowSpan(optionsOverlay, 4);
            optionsOverlay.SetAppTheme<object>(VisualElement.BackgroundColorProperty, GetResource("OpacityLight"), GetResource("OpacityDark"));
            optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, "OptionsVisible");
            var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowOptionsCommand");
            optionsOverlay.GestureRecognizers.Add(overlayTap);

            var menuGrid = new Grid { HorizontalOptions = LayoutOptions.End };
            menuGrid.Style = (Style)GetResource("MenuGrid");
            menuGrid.WidthRequest = 360;

            var topMenuStack = new StackLayout { Margin = new Thickness(10) };
            Grid.SetRow(topMenuStack, 0);

            var newMachineOption = new ContentView
            {
                Padding = new Thickness(0),
                HeightRequest = 60
            };
            newMachineOption.SetBinding(VisualElement.IsVisibleProperty, "IsDevMode");
            newMachineOption.Behaviors.Add(new PressTouchBehavior());
            var newMachineTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            newMachineTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddNewMachineCommand");
            newMachineOption.GestureRecognizers.Add(newMachineTap);
            newMachineOption.Content = CreateMenuOptionGrid("plus_noir.png", "plus_blanc.png", "Nouvelle machine");
            topMenuStack.Children.Add(newMachineOption);

            var kioskConfigOption = new ContentView
            {
                Padding = new Thickness(0),
                HeightRequest = 60
            };
            kioskConfigOption.Behaviors.Add(new PressTouchBehavior());
            var kioskConfigTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            kioskConfigTap.SetBinding(TapGestureRecognizer.CommandProperty, "GotoKioskConfigCommand");
            kioskConfigOption.GestureRecognizers.Add(kioskConfigTap);
            kioskConfigOption.Content = CreateMenuOptionGrid("parametres_noir.png", "parametres_blanc.png", "Paramètres généraux des bornes");
            topMenuStack.Children.Add(kioskConfigOption);

            menuGrid.Children.Add(topMenuStack);

            var bottomMenuStack = new StackLayout { VerticalOptions = LayoutOptions.End };

            var profilesOption = new ContentView
            {
                Padding = new Thickness(0),
                HeightRequest = 60
            };
            profilesOption.SetBinding(VisualElement.IsVisibleProperty, "IsDevMode");
            profilesOption.Behaviors.Add(new PressTouchBehavior());
            var profilesTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            profilesTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoToPosMachineProfilListCommand");
            profilesOption.GestureRecognizers.Add(profilesTap);
            profilesOption.Content = CreateMenuOptionGrid("profiln32.png", "profiln32.png", "Gérer les profils");
            bottomMenuStack.Children.Add(profilesOption);

            menuGrid.Children.Add(bottomMenuStack);
            optionsOverlay.Children.Add(menuGrid);
            rootGrid.Children.Add(optionsOverlay);

            Content = rootGrid;
        }

        private Grid CreateMenuOptionGrid(string lightImage, string darkImage, string text)
        {
            var optionGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(60)),
                    new ColumnDefinition(GridLength.Star)
                }
            };

            var optionImage = new Image();
            // The first image is used in the light theme and the second in the dark theme.
            optionImage.SetAppTheme<ImageSource>(Image.SourceProperty, lightImage, darkImage);
            optionImage.Style = (Style)GetResource("ImageMenuOption");
            optionGrid.Children.Add(optionImage);

            var optionLabel = new Label();
            optionLabel.Style = (Style)GetResource("LabelMenuOption");
            optionLabel.Text = text;
            optionGrid.Children.Add(optionLabel);

            return optionGrid;
        }

        /// <summary>
        /// Phones get FontSizeNormal and every other idiom gets FontSizeMedium; if the key is
        /// missing, the double cast fails on the null result.
        /// </summary>
        private double GetIdiomFontSize()
        {
            return DeviceInfo.Idiom == DeviceIdiom.Phone
                ? (double)GetResource("FontSizeNormal")
                : (double)GetResource("FontSizeMedium");
        }

        private object GetResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Reached when neither dictionary has the key, so the callers' style casts yield a
            // null style.
            return null;
        }
    }
}
