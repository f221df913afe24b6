/*
 * Builds the page's header, category strip, adjective list and options overlay in code, wiring
 * each control to the binding context by property and command name.
 */
using CommunityToolkit.Mvvm.Input;
using SelvoLio.ViewModels;
using Microsoft.Extensions.Logging;
using SelvoLio.Views;
using SelvoLio.Behaviors;
using SelvoLio.Resources.Languages;

namespace SelvoLio.Views;

public partial class ProductAdjectiveListView : ContentPage
{

    private static object Resource(string key) => Application.Current!.Resources[key];

    private void InitializeComponent()
    {
        Title = "ProductAdjectiveListTitle";
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

        var rootGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(60), new RowDefinition(GridLength.Star))
        };

        // Header
        var headerGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(60), new ColumnDefinition(GridLength.Star), new ColumnDefinition(60)),
            Style = (Style)Resource("HeaderGridStyle")
        };
        Grid.SetRow(headerGrid, 0);

        var backButton = new Button { Style = (Style)Resource("HeaderGoBackwardButtonStyle") };
        Grid.SetColumn(backButton, 0);
        backButton.SetBinding(Button.CommandProperty, "GoBackwardCommand");
        headerGrid.Children.Add(backButton);

        var viewModelNameLabel = new Label { Style = (Style)Resource("LabelViewModelNameStyle") };
        Grid.SetColumn(viewModelNameLabel, 1);
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, "IsViewModelNameVisible");
        viewModelNameLabel.SetBinding(Label.TextProperty, "ViewModelName");
        headerGrid.Children.Add(viewModelNameLabel);

        var titleLabel = new Label
        {
            Style = (Style)Resource("LabelTitleStyle"),
            Text = ProductAdjectiveListRes.ProductAdjectiveListTitle
        };
        Grid.SetColumn(titleLabel, 1);
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, "DisplayViewModelNameCommand");
        titleLabel.GestureRecognizers.Add(titleTap);
        headerGrid.Children.Add(titleLabel);

        var optionsButton = new Button
        {
            Margin = new Thickness(0, 0, 0, 0),
            HeightRequest = 60,
            Style = (Style)Resource("TransparentButton"),
            WidthRequest = 60
        };
        Grid.SetColumn(optionsButton, 2);
        optionsButton.SetBinding(Button.CommandProperty, "OptionsCommand");
        optionsButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "options_noir.png", "options_blanc.png");
        headerGrid.Children.Add(optionsButton);

        rootGrid.Children.Add(headerGrid);

        // Content
        var contentGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(100), new ColumnDefinition(GridLength.Star), new ColumnDefinition(50), new ColumnDefinition(50), new ColumnDefinition(50), new ColumnDefinition(50)),
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(70), new RowDefinition(1), new RowDefinition(60), new RowDefinition(50), new RowDefinition(1), new RowDefinition(GridLength.Star))
        };
        Grid.SetRow(contentGrid, 1);

        var categoryList = new CollectionView
        {
            Margin = new Thickness(4, 0),
            HeightRequest = 56,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
            SelectionMode = SelectionMode.Single,
            ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
        };
        Grid.SetRow(categoryList, 0);
        Grid.SetColumn(categoryList, 0);
        Grid.SetColumnSpan(categoryList, 6);
        categoryList.SetBinding(ItemsView.ItemsSourceProperty, "AdjectiveCategoryList");
        categoryList.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedAdjectiveCategory");
        categoryList.SelectionChanged += CollectionView_SelectionChanged;
        var categoryTemplate = new CategoryItemTemplate { root = this };
        categoryList.ItemTemplate = new DataTemplate(categoryTemplate.LoadDataTemplate);
        contentGrid.Children.Add(categoryList);

        var topLine = new BoxView { Style = (Style)Resource("BoxViewLineStyle") };
        Grid.SetRow(topLine, 1);
        Grid.SetColumnSpan(topLine, 6);
        contentGrid.Children.Add(topLine);

        var categoryNameBorder = new Border
        {
            Margin = new Thickness(4, 4),
            HeightRequest = 40,
            HorizontalOptions = LayoutOptions.Fill,
            Style = (Style)Resource("FormBorderStyle"),
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(categoryNameBorder, 2);
        Grid.SetColumnSpan(categoryNameBorder, 6);
        var editCategoryTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        editCategoryTap.SetBinding(TapGestureRecognizer.CommandProperty, "EditCategoryNameCommand");
        categoryNameBorder.GestureRecognizers.Add(editCategoryTap);
        var categoryNameLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            Style = (Style)Resource("LabelAppStyle"),
            VerticalOptions = LayoutOptions.Center
        };
        categoryNameLabel.SetBinding(Label.TextProperty, "SelectedAdjectiveCategory");
        categoryNameBorder.Content = categoryNameLabel;
        contentGrid.Children.Add(categoryNameBorder);

        var selectAllGrid = new Grid
        {
            Margin = new Thickness(15, 0),
            HorizontalOptions = LayoutOptions.Start
        };
        Grid.SetRow(selectAllGrid, 3);
        Grid.SetColumn(selectAllGrid, 0);
        Grid.SetColumnSpan(selectAllGrid, 2);
        var selectAllCheckBox = new CheckBox
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        selectAllCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsAllSelected", BindingMode.TwoWay);
        selectAllGrid.Children.Add(selectAllCheckBox);
        var selectAllLabel = new Label
        {
            Margin = new Thickness(50, 0, 0, 0),
            Text = ProductAdjectiveListRes.SelectAll,
            VerticalOptions = LayoutOptions.Center
        };
        selectAllGrid.Children.Add(selectAllLabel);
        contentGrid.Children.Add(selectAllGrid);

        var addButton = new Button
        {
            HeightRequest = 45,
            Style = (Style)Resource("TransparentButton"),
            WidthRequest = 45
        };
        Grid.SetRow(addButton, 3);
        Grid.SetColumn(addButton, 2);
        addButton.SetBinding(Button.CommandProperty, "AddAdjectiveCommand");
        addButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "plus_noir.png", "plus_blanc.png");
        contentGrid.Children.Add(addButton);

        var sortButton = new Button
        {
            HeightRequest = 45,
            Style = (Style)Resource("SortButtonStyle"),
            WidthRequest = 45
        };
        Grid.SetRow(sortButton, 3);
        Grid.SetColumn(sortButton, 3);
        sortButton.SetBinding(Button.CommandProperty, "SortAdjectiveCommand");
        contentGrid.Children.Add(sortButton);

        var deleteButton = new Button
        {
            Margin = new Thickness(5, 0),
            HeightRequest = 45,
            HorizontalOptions = LayoutOptions.End,
            Style = (Style)Resource("TransparentButton"),
            WidthRequest = 45
        };
        Grid.SetRow(deleteButton, 3);
        Grid.SetColumn(deleteButton, 4);
        deleteButton.SetBinding(Button.CommandProperty, "DeleteAdjectiveCommand");
        deleteButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "delete_noir.png", "delete_blanc.png");
        contentGrid.Children.Add(deleteButton);

        var bottomLine = new BoxView
        {
            Margin = new Thickness(10, 0),
            Style = (Style)Resource("BoxViewLineStyle")
        };
        Grid.SetRow(bottomLine, 4);
        Grid.SetColumnSpan(bottomLine, 6);
        contentGrid.Children.Add(bottomLine);

        var adjectiveList = new CollectionView
        {
            EmptyView = ProductAdjectiveListRes.NoAdjective,
            HorizontalOptions = LayoutOptions.Fill,
            SelectionMode = SelectionMode.None,
            ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
        };
        Grid.SetRow(adjectiveList, 5);
        Grid.SetColumnSpan(adjectiveList, 6);
        adjectiveList.SetBinding(ItemsView.ItemsSourceProperty, "FilteredAdjectiveList");
        var adjectiveTemplate = new AdjectiveItemTemplate { root = this };
        adjectiveList.ItemTemplate = new DataTemplate(adjectiveTemplate.LoadDataTemplate);
        contentGrid.Children.Add(adjectiveList);

        rootGrid.Children.Add(contentGrid);

        // Options menu overlay
        var optionsOverlay = new Grid();
        Grid.SetRow(optionsOverlay, 1);
        Grid.SetRowSpan(optionsOverlay, 4);
        optionsOverlay.SetAppTheme<object>(VisualElement.BackgroundColorProperty, Resource("OpacityLight"), Resource("OpacityDark"));
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, "OptionsVisible");
        var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, "OptionsCommand");
        optionsOverlay.GestureRecognizers.Add(overlayTap);

        var menuGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star), new RowDefinition(200)),
            Style = (Style)Resource("MenuGrid"),
            WidthRequest = DeviceInfo.Idiom == DeviceIdiom.Phone ? 200 : 360
        };

        var menuStack = new VerticalStackLayout { Margin = new Thickness(10) };
        Grid.SetRow(menuStack, 0);

        var addCategoryItem = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60
        };
        addCategoryItem.Behaviors.Add(new PressTouchBehavior());
        var addCategoryTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        addCategoryTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddAdjectiveCategoryCommand");
        addCategoryItem.GestureRecognizers.Add(addCategoryTap);
        var addCategoryGrid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(48), new ColumnDefinition(GridLength.Star))
        };
        var addCategoryImage = new Image
        {
            Margin = new Thickness(0, 0, 10, 0),
            HeightRequest = 36,
            WidthRequest = 36
        };
        Grid.SetRow(addCategoryImage, 0);
        Grid.SetColumn(addCategoryImage, 0);
        addCategoryImage.SetAppTheme<ImageSource>(Image.SourceProperty, "plus_noir.png", "plus_blanc.png");
        addCategoryGrid.Children.Add(addCategoryImage);
        var addCategoryLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = (double)Resource("FontSizeMedium"),
            Text = ProductAdjectiveListRes.AddCategoryText,
            VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetRow(addCategoryLabel, 0);
        Grid.SetColumn(addCategoryLabel, 1);
        addCategoryGrid.Children.Add(addCategoryLabel);
        addCategoryItem.Content = addCategoryGrid;
        menuStack.Children.Add(addCategoryItem);

        var translationsItem = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60
        };
        translationsItem.Behaviors.Add(new PressTouchBehavior());
        var translationsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        translationsTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenTraductionsCommand");
        translationsItem.GestureRecognizers.Add(translationsTap);
        var translationsGrid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(48), new ColumnDefinition(GridLength.Star))
        };
        var translationsImage = new Image
        {
            Margin = new Thickness(0, 0, 10, 0),
            HeightRequest = 36,
            WidthRequest = 36
        };
        Grid.SetRow(translationsImage, 0);
        Grid.SetColumn(translationsImage, 0);
        translationsImage.SetAppTheme<ImageSource>(Image.SourceProperty, "editer_noir.png", "editer_blanc.png");
        translationsGrid.Children.Add(translationsImage);
        var translationsLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = (double)Resource("FontSizeMedium"),
            Text = "Personnaliser les traductions",
            VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetRow(translationsLabel, 0);
        Grid.SetColumn(translationsLabel, 1);
        translationsGrid.Children.Add(translationsLabel);
        translationsItem.Content = translationsGrid;
        menuStack.Children.Add(translationsItem);

        menuGrid.Children.Add(menuStack);
        optionsOverlay.Children.Add(menuGrid);
        rootGrid.Children.Add(optionsOverlay);

        Content = rootGrid;
    }

    private void CollectionView_SelectionChanged(
        object? sender,
        SelectionChangedEventArgs e)
    {
        if (sender is CollectionView collectionView)
        {
            // Clearing the selection lets a tap on the same category raise this event again.
            collectionView.SelectedItem = null;
        }
    }
}
