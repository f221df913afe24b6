/*
 * Builds the page in code: header, keyword filter, a list whose row template depends on device
 * idiom, a total footer, and options and busy overlays, all bound by name.
 */
using System.Collections.Generic;
using SelvoLio.Behaviors;
using SelvoLio.Resources.Languages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class BlobDataListMinView : ContentPage
{
    private void InitializeComponent()
    {
        Title = CarreAppRes.KeyboardImages;
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

        var phoneTemplate = new DataTemplate();
        phoneTemplate.LoadTemplate = LoadDataTemplate;
        Resources.Add("BlobDataListPhoneTemplate", phoneTemplate);

        var tabletTemplate = new DataTemplate();
        var tabletTemplateLoader = new BlobDataLineTemplate(this);
        tabletTemplate.LoadTemplate = tabletTemplateLoader.LoadDataTemplate;
        Resources.Add("BlobDataListTabletTemplate", tabletTemplate);

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(1)),
                new RowDefinition(new GridLength(20)),
            },
        };

        // Header
        var headerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60)),
            },
            Style = (Style)FindStaticResource("HeaderGridStyle"),
        };
        Grid.SetRow(headerGrid, 0);

        var backButton = new Button { Style = (Style)FindStaticResource("HeaderGoBackwardButtonStyle") };
        Grid.SetColumn(backButton, 0);
        backButton.SetBinding(Button.CommandProperty, "GoBackwardCommand");
        headerGrid.Children.Add(backButton);

        var viewModelNameLabel = new Label { Style = (Style)FindStaticResource("LabelViewModelNameStyle") };
        Grid.SetColumn(viewModelNameLabel, 1);
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, "IsViewModelNameVisible");
        viewModelNameLabel.SetBinding(Label.TextProperty, "ViewModelName");
        headerGrid.Children.Add(viewModelNameLabel);

        var titleLabel = new Label
        {
            Style = (Style)FindStaticResource("LabelTitleStyle"),
            Text = CarreAppRes.KeyboardImages,
        };
        Grid.SetColumn(titleLabel, 1);
        var titleTapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "DisplayViewModelNameCommand");
        titleLabel.GestureRecognizers.Add(titleTapGesture);
        headerGrid.Children.Add(titleLabel);

        var optionsButton = new Button { Style = (Style)FindStaticResource("HeaderOptionsButtonStyle") };
        Grid.SetColumn(optionsButton, 2);
        optionsButton.SetBinding(Button.CommandProperty, "OptionsCommand");
        headerGrid.Children.Add(optionsButton);

        rootGrid.Children.Add(headerGrid);

        // Filter and list
        var tableGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(50)),
                new RowDefinition(new GridLength(4)),
                new RowDefinition(GridLength.Star),
            },
        };
        Grid.SetRow(tableGrid, 1);

        var keywordFilterEntry = new Entry { Style = (Style)FindStaticResource("EntryKeywordFilterStyle") };
        Grid.SetRow(keywordFilterEntry, 0);
        keywordFilterEntry.SetBinding(Entry.TextProperty, "KeywordFilter");
        tableGrid.Children.Add(keywordFilterEntry);

        var filterLine = new BoxView { Style = (Style)FindStaticResource("BoxViewLineStyle") };
        Grid.SetRow(filterLine, 1);
        Grid.SetColumnSpan(filterLine, 2);
        tableGrid.Children.Add(filterLine);

        var isPhone = DeviceInfo.Idiom == DeviceIdiom.Phone;

        var listGrid = new Grid { Margin = new Thickness(10) };
        Grid.SetRow(listGrid, 2);
        listGrid.RowDefinitions.Add(new RowDefinition(new GridLength(isPhone ? 0 : 20)));
        listGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));

        var columnHeadersGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(50)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(100)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(50)),
            },
            ColumnSpacing = 10,
            IsVisible = !isPhone,
        };
        Grid.SetRow(columnHeadersGrid, 0);

        Label CreateColumnHeader(int column, LayoutOptions horizontalOptions, string text)
        {
            var header = new Label
            {
                FontSize = (double)FindStaticResource("FontSizeMedium"),
                HorizontalOptions = horizontalOptions,
                Text = text,
            };
            Grid.SetColumn(header, column);
            return header;
        }

        columnHeadersGrid.Children.Add(CreateColumnHeader(1, LayoutOptions.Start, "Code"));
        columnHeadersGrid.Children.Add(CreateColumnHeader(2, LayoutOptions.Start, "Nom"));
        columnHeadersGrid.Children.Add(CreateColumnHeader(3, LayoutOptions.Center, "Miniature"));
        columnHeadersGrid.Children.Add(CreateColumnHeader(4, LayoutOptions.Start, "Description"));
        listGrid.Children.Add(columnHeadersGrid);

        var itemTemplateSelector = new BlobDataListTemplateSelector
        {
            BlobDataListPhoneTemplate = phoneTemplate,
            BlobDataListTabletTemplate = tabletTemplate,
        };

        var blobDataCollectionView = new CollectionView
        {
            EmptyView = SelvoLio.Views.ImageLibrary.ImageLibraryRes.NoBlobData,
            VerticalScrollBarVisibility = ScrollBarVisibility.Default,
            ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical),
            ItemTemplate = itemTemplateSelector,
        };
        Grid.SetRow(blobDataCollectionView, 1);
        blobDataCollectionView.SetBinding(ItemsView.ItemsSourceProperty, "FilteredItems");
        listGrid.Children.Add(blobDataCollectionView);

        tableGrid.Children.Add(listGrid);
        rootGrid.Children.Add(tableGrid);

        // Footer
        var footerLine = new BoxView { Style = (Style)FindStaticResource("BoxViewLineStyle") };
        Grid.SetRow(footerLine, 2);
        Grid.SetColumnSpan(footerLine, 5);
        rootGrid.Children.Add(footerLine);

        var totalStackLayout = new HorizontalStackLayout
        {
            Padding = new Thickness(4, 0, 0, 0),
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(totalStackLayout, 3);
        var totalLabel = new Label();
        totalLabel.SetBinding(Label.TextProperty, "TotalImage", stringFormat: "Total : {0}");
        totalStackLayout.Children.Add(totalLabel);
        rootGrid.Children.Add(totalStackLayout);

        // Options menu
        var optionsOverlay = new Grid();
        Grid.SetRow(optionsOverlay, 1);
        Grid.SetRowSpan(optionsOverlay, 4);
        optionsOverlay.SetAppTheme(VisualElement.BackgroundColorProperty, FindStaticResource("OpacityLight"), FindStaticResource("OpacityDark"));
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, "OptionsVisible");
        var optionsOverlayTapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        optionsOverlayTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "OptionsCommand");
        optionsOverlay.GestureRecognizers.Add(optionsOverlayTapGesture);

        var menuGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(200)),
            },
            Style = (Style)FindStaticResource("MenuGrid"),
            WidthRequest = 240,
        };

        var menuStackLayout = new StackLayout { Margin = new Thickness(10) };
        Grid.SetRow(menuStackLayout, 0);

        // Re-download images
        var forceDownloadImageButton = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60,
        };
        forceDownloadImageButton.Behaviors.Add(new PressTouchBehavior());
        var forceDownloadTapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        forceDownloadTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "ForceDownloadImageCommand");
        forceDownloadImageButton.GestureRecognizers.Add(forceDownloadTapGesture);

        var refreshActionGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(48)),
                new ColumnDefinition(GridLength.Star),
            },
            HorizontalOptions = LayoutOptions.Start,
        };
        var refreshActionImage = new Image();
        refreshActionImage.SetAppTheme<ImageSource>(Image.SourceProperty, "refresh_noir.png", "refresh_blanc.png");
        refreshActionImage.Style = (Style)FindStaticResource("ImageMenuOption");
        refreshActionGrid.Children.Add(refreshActionImage);
        var refreshActionLabel = new Label
        {
            Style = (Style)FindStaticResource("LabelMenuOption"),
            Text = "Re télecharger les images",
        };
        refreshActionGrid.Children.Add(refreshActionLabel);
        forceDownloadImageButton.Content = refreshActionGrid;
        menuStackLayout.Children.Add(forceDownloadImageButton);

        // Edition mode
        var editionModeButton = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60,
        };
        var editionModeGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(48)),
                new ColumnDefinition(GridLength.Star),
            },
        };
        var editionModeCheckBoxGrid = new Grid();
        Grid.SetRow(editionModeCheckBoxGrid, 0);
        var editionModeCheckBox = new CheckBox();
        editionModeCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsEditionMode");
        editionModeCheckBox.Style = (Style)FindStaticResource("CheckboxMenuOption");
        editionModeCheckBoxGrid.Children.Add(editionModeCheckBox);
        editionModeGrid.Children.Add(editionModeCheckBoxGrid);
        var editionModeLabel = new Label
        {
            Style = (Style)FindStaticResource("LabelMenuOption"),
            Text = "Mode édition",
        };
        editionModeGrid.Children.Add(editionModeLabel);
        editionModeButton.Content = editionModeGrid;
        menuStackLayout.Children.Add(editionModeButton);

        // Add multiple images
        var addMultipleImageButton = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60,
        };
        addMultipleImageButton.Behaviors.Add(new PressTouchBehavior());
        var addMultipleImageTapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        addMultipleImageTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "AddMultipleImagesCommand");
        addMultipleImageButton.GestureRecognizers.Add(addMultipleImageTapGesture);

        var addMultipleImageGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(48)),
                new ColumnDefinition(GridLength.Star),
            },
            HorizontalOptions = LayoutOptions.Start,
        };
        var addMultipleImageImage = new Image();
        addMultipleImageImage.SetAppTheme<ImageSource>(Image.SourceProperty, "plus_noir.png", "plus_blanc.png");
        addMultipleImageImage.Style = (Style)FindStaticResource("ImageMenuOption");
        addMultipleImageGrid.Children.Add(addMultipleImageImage);
        var addMultipleImageLabel = new Label
        {
            Style = (Style)FindStaticResource("LabelMenuOption"),
            Text = "Ajouter plusieurs images",
        };
        addMultipleImageGrid.Children.Add(addMultipleImageLabel);
        addMultipleImageButton.Content = addMultipleImageGrid;
        menuStackLayout.Children.Add(addMultipleImageButton);

        menuGrid.Children.Add(menuStackLayout);
        optionsOverlay.Children.Add(menuGrid);
        rootGrid.Children.Add(optionsOverlay);

        // Loading
        var loadingGrid = new Grid { BackgroundColor = Colors.Transparent };
        Grid.SetRow(loadingGrid, 1);
        Grid.SetRowSpan(loadingGrid, 3);
        loadingGrid.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

        var loadingStackLayout = new StackLayout { VerticalOptions = LayoutOptions.Center };

        var loadingLabel = new Label { HorizontalOptions = LayoutOptions.Center };
        loadingLabel.SetBinding(Label.TextProperty, "BusyMessage");
        loadingLabel.TextColor = Colors.Silver;
        loadingStackLayout.Children.Add(loadingLabel);

        var loadingIndicatorGrid = new Grid
        {
            HeightRequest = 100,
            WidthRequest = 100,
        };
        var loadingActivityIndicator = new ActivityIndicator { HeightRequest = 100 };
        loadingActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy", BindingMode.OneWay);
        loadingActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy", BindingMode.OneWay);
        loadingActivityIndicator.WidthRequest = 100;
        loadingActivityIndicator.Color = Colors.Silver;
        loadingIndicatorGrid.Children.Add(loadingActivityIndicator);
        loadingStackLayout.Children.Add(loadingIndicatorGrid);

        loadingGrid.Children.Add(loadingStackLayout);
        rootGrid.Children.Add(loadingGrid);

        Content = rootGrid;
    }

    private object FindStaticResource(string key)
    {
        // Page resources take precedence over application resources with the same key.
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        throw new KeyNotFoundException($"Static resource '{key}' not found.");
    }
}
