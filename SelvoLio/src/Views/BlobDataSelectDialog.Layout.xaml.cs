/*
 * Builds the image-selection page's view tree in code, binding the header, keyword filter, item
 * list, options menu and busy overlay to view-model properties by name.
 */
using SelvoLio.Behaviors;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

public partial class BlobDataSelectDialog : ContentPage
{

    private void InitializeComponent()
    {
        Title = "";
        Shell.SetNavBarIsVisible(this, false);

        var phoneTemplate = new DataTemplate(new BlobDataLineTemplate(this).LoadDataTemplate);
        Resources.Add("BlobDataListPhoneTemplate", phoneTemplate);
        var tabletTemplate = new DataTemplate(new BlobDataTabletTemplate(this).LoadDataTemplate);
        Resources.Add("BlobDataListTabletTemplate", tabletTemplate);

        var rootGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Star))
        };

        // Header
        var headerGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60))),
            Style = (Style)GetStaticResource("HeaderGridStyle")
        };
        Grid.SetRow(headerGrid, 0);

        var backButton = new Button();
        Grid.SetColumn(backButton, 0);
        backButton.SetBinding(Button.CommandProperty, nameof(BlobDataSelectDialogModel.GoBackwardCommand));
        backButton.Style = (Style)GetStaticResource("HeaderGoBackwardButtonStyle");
        headerGrid.Children.Add(backButton);

        var viewModelNameLabel = new Label();
        Grid.SetColumn(viewModelNameLabel, 1);
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(BlobDataSelectDialogModel.IsViewModelNameVisible));
        viewModelNameLabel.Style = (Style)GetStaticResource("LabelViewModelNameStyle");
        viewModelNameLabel.SetBinding(Label.TextProperty, nameof(BlobDataSelectDialogModel.ViewModelName));
        headerGrid.Children.Add(viewModelNameLabel);

        var titleLabel = new Label();
        Grid.SetColumn(titleLabel, 1);
        titleLabel.Style = (Style)GetStaticResource("LabelTitleStyle");
        titleLabel.Text = "Sélectionner une image";
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(BlobDataSelectDialogModel.DisplayViewModelNameCommand));
        titleLabel.GestureRecognizers.Add(titleTap);
        headerGrid.Children.Add(titleLabel);

        var optionsButton = new Button();
        Grid.SetColumn(optionsButton, 2);
        optionsButton.SetBinding(Button.CommandProperty, nameof(BlobDataSelectDialogModel.OptionsCommand));
        optionsButton.Style = (Style)GetStaticResource("HeaderOptionsButtonStyle");
        headerGrid.Children.Add(optionsButton);

        rootGrid.Children.Add(headerGrid);

        // Content
        var contentGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(64)),
                new RowDefinition(new GridLength(4)),
                new RowDefinition(GridLength.Star))
        };
        Grid.SetRow(contentGrid, 1);

        var keywordEntry = new UITextEntryView();
        Grid.SetRow(keywordEntry, 0);
        keywordEntry.SetValue(UITextEntryView.LabelTextProperty, AppRes.Keyword);
        keywordEntry.SetBinding(UITextEntryView.KeyboardCommandProperty, nameof(BlobDataSelectDialogModel.SelectKeywordCommand));
        keywordEntry.WidthRequest = 200;
        keywordEntry.HeightRequest = 60;
        keywordEntry.SetBinding(UITextEntryView.TextProperty, nameof(BlobDataSelectDialogModel.KeywordFilter));
        contentGrid.Children.Add(keywordEntry);

        var separatorLine = new BoxView();
        Grid.SetRow(separatorLine, 1);
        Grid.SetColumnSpan(separatorLine, 2);
        separatorLine.Style = (Style)GetStaticResource("BoxViewLineStyle");
        contentGrid.Children.Add(separatorLine);

        var listGrid = new Grid
        {
            Margin = new Thickness(10)
        };
        Grid.SetRow(listGrid, 2);
        listGrid.RowDefinitions.Add(new RowDefinition { Height = OnIdiom(new GridLength(20), new GridLength(0)) });
        listGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

        var columnHeaderGrid = new Grid
        {
            ColumnSpacing = 10,
            IsVisible = OnIdiom(true, false)
        };
        Grid.SetRow(columnHeaderGrid, 0);
        columnHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = OnIdiom(GridLength.Star, new GridLength(0)) });
        columnHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = OnIdiom(new GridLength(100), new GridLength(80)) });
        columnHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = OnIdiom(new GridLength(100), new GridLength(80)) });
        columnHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = OnIdiom(new GridLength(50), new GridLength(40)) });
        columnHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        columnHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = OnIdiom(new GridLength(50), new GridLength(40)) });

        columnHeaderGrid.Children.Add(CreateColumnHeader(0, "Code"));
        columnHeaderGrid.Children.Add(CreateColumnHeader(1, "Nom"));
        columnHeaderGrid.Children.Add(CreateColumnHeader(2, "Miniature"));
        columnHeaderGrid.Children.Add(CreateColumnHeader(4, "Description"));
        listGrid.Children.Add(columnHeaderGrid);

        var blobDataList = new CollectionView();
        Grid.SetRow(blobDataList, 1);
        blobDataList.EmptyView = ImageLibrary.ImageLibraryRes.NoBlobData;
        blobDataList.SetBinding(ItemsView.ItemsSourceProperty, nameof(BlobDataSelectDialogModel.FilteredItems));
        blobDataList.VerticalScrollBarVisibility = ScrollBarVisibility.Default;
        blobDataList.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical);
        blobDataList.ItemTemplate = new BlobDataListTemplateSelector
        {
            BlobDataListPhoneTemplate = phoneTemplate,
            BlobDataListTabletTemplate = tabletTemplate
        };
        listGrid.Children.Add(blobDataList);

        contentGrid.Children.Add(listGrid);
        rootGrid.Children.Add(contentGrid);

        // Options menu
        var optionsOverlay = new Grid();
        Grid.SetRow(optionsOverlay, 2);
        Grid.SetRowSpan(optionsOverlay, 2);
        optionsOverlay.SetAppTheme(VisualElement.BackgroundColorProperty, GetStaticResource("OpacityLight"), GetStaticResource("OpacityDark"));
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, nameof(BlobDataSelectDialogModel.OptionsVisible));
        var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(BlobDataSelectDialogModel.OptionsCommand));
        optionsOverlay.GestureRecognizers.Add(overlayTap);

        var menuGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(200))),
            Style = (Style)GetStaticResource("MenuGrid"),
            WidthRequest = 360
        };

        var menuStack = new StackLayout
        {
            Margin = new Thickness(10)
        };
        Grid.SetRow(menuStack, 0);

        var downloadOption = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60
        };
        downloadOption.Behaviors.Add(new PressTouchBehavior());
        var downloadTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        downloadTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(BlobDataSelectDialogModel.ForceDownloadImageCommand));
        downloadOption.GestureRecognizers.Add(downloadTap);

        var downloadGrid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(48)),
                new ColumnDefinition(GridLength.Star)),
            HorizontalOptions = LayoutOptions.Start
        };

        var refreshImage = new Image();
        refreshImage.SetAppTheme<ImageSource>(Image.SourceProperty, "refresh_noir.png", "refresh_blanc.png");
        refreshImage.Style = (Style)GetStaticResource("ImageMenuOption");
        downloadGrid.Children.Add(refreshImage);

        var downloadLabel = new Label
        {
            Style = (Style)GetStaticResource("LabelMenuOption"),
            Text = "Re télecharger les images"
        };
        downloadGrid.Children.Add(downloadLabel);

        downloadOption.Content = downloadGrid;
        menuStack.Children.Add(downloadOption);

        var editionOption = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60
        };

        var editionStack = new HorizontalStackLayout();
        var editionLabel = new Label
        {
            Style = (Style)GetStaticResource("LabelMenuOption"),
            Text = "Mode édition",
            HorizontalOptions = LayoutOptions.Center
        };
        editionStack.Children.Add(editionLabel);

        var editionSwitch = new Switch();
        editionSwitch.SetBinding(Switch.IsToggledProperty, nameof(BlobDataSelectDialogModel.IsEditionMode));
        editionSwitch.Margin = new Thickness(20, 0, 0, 0);
        editionSwitch.VerticalOptions = LayoutOptions.Center;
        editionStack.Children.Add(editionSwitch);

        editionOption.Content = editionStack;
        menuStack.Children.Add(editionOption);

        menuGrid.Children.Add(menuStack);
        optionsOverlay.Children.Add(menuGrid);
        rootGrid.Children.Add(optionsOverlay);

        // Busy overlay
        var busyGrid = new Grid
        {
            BackgroundColor = Colors.Transparent
        };
        Grid.SetRow(busyGrid, 2);
        Grid.SetRowSpan(busyGrid, 3);
        busyGrid.SetBinding(VisualElement.IsVisibleProperty, nameof(BlobDataSelectDialogModel.IsBusy));

        var busyStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.Center
        };

        var busyLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center
        };
        busyLabel.SetBinding(Label.TextProperty, nameof(BlobDataSelectDialogModel.BusyMessage));
        busyLabel.TextColor = Colors.Silver;
        busyStack.Children.Add(busyLabel);

        var indicatorGrid = new Grid
        {
            HeightRequest = 100,
            WidthRequest = 100
        };

        var busyIndicator = new ActivityIndicator
        {
            HeightRequest = 100
        };
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(BlobDataSelectDialogModel.IsBusy), BindingMode.OneWay);
        busyIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(BlobDataSelectDialogModel.IsBusy), BindingMode.OneWay);
        busyIndicator.WidthRequest = 100;
        busyIndicator.Color = Colors.Silver;
        indicatorGrid.Children.Add(busyIndicator);

        busyStack.Children.Add(indicatorGrid);
        busyGrid.Children.Add(busyStack);
        rootGrid.Children.Add(busyGrid);

        Content = rootGrid;
    }

    private Label CreateColumnHeader(int column, string text)
    {
        var label = new Label
        {
            FontSize = (double)GetStaticResource("FontSizeMedium"),
            HorizontalOptions = LayoutOptions.Start,
            Text = text
        };
        Grid.SetColumn(label, column);
        return label;
    }

    private object GetStaticResource(string key)
    {
        // Page resources are searched before application resources, and a key found in neither
        // yields null.
        if (Resources.TryGetValue(key, out var value))
            return value;

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;

        return null;
    }

    private static T OnIdiom<T>(T defaultValue, T phone)
    {
        // Only phones get the second argument, so OnIdiom(true, false) hides the column headers on
        // phones.
        return DeviceInfo.Idiom == DeviceIdiom.Phone ? phone : defaultValue;
    }

}
