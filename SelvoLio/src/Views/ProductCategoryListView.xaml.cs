/*
 * Builds the category page in code: a header, then a categories pane and a sub-categories pane
 * bound to the view model, with category rows resolving resources through the enclosing elements.
 */
using SelvoLio.ViewModels;
using SelvoLio.Views.Products.Admin.ProductCategory.ProductCategoryList;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using BackButtonBehavior = Microsoft.Maui.Controls.BackButtonBehavior;

namespace SelvoLio.Views;

public partial class ProductCategoryListView : ContentPage
{
    /// <summary>
    /// Also registered in the page's name scope as "SubCategoriesList", so it can be found by name.
    /// </summary>
    Grid SubCategoriesList;

    /// <summary>
    /// Builds the page in code; FindResource checks page resources before app resources, and a
    /// missing key returns null, so the casts to double and Color would fail.
    /// </summary>
    private void InitializeComponent()
    {
        object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        var subCategoriesList = new Grid();
        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("SubCategoriesList", subCategoriesList);
        if (subCategoriesList.StyleId == null)
            subCategoriesList.StyleId = "SubCategoriesList";
        SubCategoriesList = subCategoriesList;

        Title = "ProductCategoryListTitle";
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior
        {
            IsEnabled = false,
            IsVisible = false
        });

        var mainGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Star)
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
            Style = (Style)FindResource("HeaderGridStyle")
        };

        var goBackwardButton = new Button
        {
            Style = (Style)FindResource("HeaderGoBackwardButtonStyle")
        };
        Grid.SetColumn(goBackwardButton, 0);
        goBackwardButton.SetBinding(Button.CommandProperty, new Binding(nameof(ProductCategoryListViewModel.GoBackwardCommand)));
        headerGrid.Children.Add(goBackwardButton);

        var viewModelNameLabel = new Label
        {
            Style = (Style)FindResource("LabelViewModelNameStyle")
        };
        Grid.SetColumn(viewModelNameLabel, 1);
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ProductCategoryListViewModel.IsViewModelNameVisible)));
        viewModelNameLabel.SetBinding(Label.TextProperty, new Binding(nameof(ProductCategoryListViewModel.ViewModelName)));
        headerGrid.Children.Add(viewModelNameLabel);

        var titleLabel = new Label
        {
            Style = (Style)FindResource("LabelTitleStyle"),
            Text = ProductCategoryListRes.ProductCategoryListTitle
        };
        Grid.SetColumn(titleLabel, 1);
        var titleTapGesture = new TapGestureRecognizer
        {
            NumberOfTapsRequired = 2
        };
        titleTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ProductCategoryListViewModel.DisplayViewModelNameCommand)));
        titleLabel.GestureRecognizers.Add(titleTapGesture);
        headerGrid.Children.Add(titleLabel);

        mainGrid.Children.Add(headerGrid);

        // Body
        var bodyGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(4, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(1)),
                new ColumnDefinition(new GridLength(6, GridUnitType.Star))
            },
            HorizontalOptions = LayoutOptions.Start
        };
        Grid.SetRow(bodyGrid, 1);

        // Categories
        var categoriesGrid = new Grid
        {
            Margin = new Thickness(4, 0, 4, 4),
            HorizontalOptions = LayoutOptions.Fill,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(40)),
                new RowDefinition(new GridLength(1)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(1)),
                new RowDefinition(new GridLength(30))
            },
            VerticalOptions = LayoutOptions.Fill
        };
        Grid.SetColumn(categoriesGrid, 0);

        var categoriesHeader = new HorizontalStackLayout();
        Grid.SetRow(categoriesHeader, 0);

        var categoriesLabel = new Label
        {
            Margin = new Thickness(4, 0, 0, 0),
            FontSize = (double)FindResource("FontSizeMedium"),
            HorizontalOptions = LayoutOptions.Fill,
            Text = ProductCategoryListRes.Categories,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(categoriesLabel, 0);
        categoriesHeader.Children.Add(categoriesLabel);

        var addCategoryButton = new Button
        {
            Margin = new Thickness(4, 0, 0, 0),
            HeightRequest = 40,
            HorizontalOptions = LayoutOptions.End,
            Style = (Style)FindResource("TransparentButton"),
            WidthRequest = 40
        };
        Grid.SetRow(addCategoryButton, 0);
        addCategoryButton.SetBinding(Button.CommandProperty, new Binding(nameof(ProductCategoryListViewModel.AddCategoryCommand)));
        addCategoryButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "plus_noir.png", "plus_blanc.png");
        categoriesHeader.Children.Add(addCategoryButton);

        categoriesGrid.Children.Add(categoriesHeader);

        var categoriesTopLine = new BoxView
        {
            Style = (Style)FindResource("BoxViewLineStyle")
        };
        Grid.SetRow(categoriesTopLine, 1);
        categoriesGrid.Children.Add(categoriesTopLine);

        var categoriesView = new CollectionView
        {
            Margin = new Thickness(0, 4),
            HorizontalOptions = LayoutOptions.Fill,
            SelectionMode = SelectionMode.Single,
            VerticalScrollBarVisibility = ScrollBarVisibility.Never
        };
        Grid.SetRow(categoriesView, 2);
        categoriesView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(ProductCategoryListViewModel.Categories)));
        categoriesView.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding(nameof(ProductCategoryListViewModel.SelectedCategory)));
        var categoryItemTemplate = new CategoryItemTemplate
        {
            root = this,
            parentValues = new object[] { categoriesView, categoriesGrid, bodyGrid, mainGrid, this }
        };
        categoriesView.ItemTemplate = new DataTemplate(categoryItemTemplate.LoadDataTemplate);
        categoriesGrid.Children.Add(categoriesView);

        var categoriesBottomLine = new BoxView
        {
            Style = (Style)FindResource("BoxViewLineStyle")
        };
        Grid.SetRow(categoriesBottomLine, 3);
        categoriesGrid.Children.Add(categoriesBottomLine);

        var categoriesFooter = new HorizontalStackLayout
        {
            Padding = new Thickness(4, 0, 0, 0),
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(categoriesFooter, 4);
        var totalCategoryLabel = new Label();
        totalCategoryLabel.SetBinding(Label.TextProperty, new Binding(nameof(ProductCategoryListViewModel.TotalCategory), stringFormat: "Total : {0}"));
        categoriesFooter.Children.Add(totalCategoryLabel);
        categoriesGrid.Children.Add(categoriesFooter);

        bodyGrid.Children.Add(categoriesGrid);

        // Separator
        var separator = new BoxView
        {
            Margin = new Thickness(0, 4),
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = 1
        };
        Grid.SetRow(separator, 1);
        Grid.SetColumn(separator, 1);
        separator.SetAppTheme<Color>(BoxView.ColorProperty, (Color)FindResource("Gray200"), (Color)FindResource("Gray200"));
        bodyGrid.Children.Add(separator);

        // Sub-categories
        subCategoriesList.Margin = new Thickness(4, 0, 4, 4);
        subCategoriesList.HorizontalOptions = LayoutOptions.Fill;
        subCategoriesList.RowDefinitions = new RowDefinitionCollection(
            new RowDefinition(new GridLength(40)),
            new RowDefinition(new GridLength(1)),
            new RowDefinition(GridLength.Star),
            new RowDefinition(new GridLength(1)),
            new RowDefinition(new GridLength(30)));
        subCategoriesList.VerticalOptions = LayoutOptions.Fill;
        Grid.SetColumn(subCategoriesList, 2);

        var subCategoriesHeader = new HorizontalStackLayout();
        Grid.SetRow(subCategoriesHeader, 0);

        var subCategoriesLabel = new Label
        {
            Margin = new Thickness(4, 0, 0, 0),
            FontSize = (double)FindResource("FontSizeMedium"),
            HorizontalOptions = LayoutOptions.Start,
            Text = ProductCategoryListRes.SubCategories,
            VerticalOptions = LayoutOptions.Center
        };
        subCategoriesHeader.Children.Add(subCategoriesLabel);

        var addSubCategoryButton = new Button
        {
            Margin = new Thickness(4, 0, 0, 0),
            HeightRequest = 40,
            Style = (Style)FindResource("TransparentButton"),
            WidthRequest = 40
        };
        addSubCategoryButton.SetBinding(Button.CommandProperty, new Binding(nameof(ProductCategoryListViewModel.AddSubCategoryCommand)));
        addSubCategoryButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "plus_noir.png", "plus_blanc.png");
        subCategoriesHeader.Children.Add(addSubCategoryButton);

        subCategoriesList.Children.Add(subCategoriesHeader);

        var subCategoriesTopLine = new BoxView
        {
            Style = (Style)FindResource("BoxViewLineStyle")
        };
        Grid.SetRow(subCategoriesTopLine, 1);
        subCategoriesList.Children.Add(subCategoriesTopLine);

        var subCategoriesView = new CollectionView
        {
            Margin = new Thickness(0, 4),
            EmptyView = ProductCategoryListRes.NoSubCategory,
            HorizontalOptions = LayoutOptions.Fill,
            SelectionMode = SelectionMode.Single,
            VerticalScrollBarVisibility = ScrollBarVisibility.Never
        };
        Grid.SetRow(subCategoriesView, 2);
        subCategoriesView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(ProductCategoryListViewModel.SubCategories)));
        subCategoriesView.ItemTemplate = new DataTemplate(LoadSubCategoryItemTemplate);
        subCategoriesList.Children.Add(subCategoriesView);

        var subCategoriesBottomLine = new BoxView
        {
            Style = (Style)FindResource("BoxViewLineStyle")
        };
        Grid.SetRow(subCategoriesBottomLine, 3);
        subCategoriesList.Children.Add(subCategoriesBottomLine);

        var subCategoriesFooter = new HorizontalStackLayout
        {
            Padding = new Thickness(4, 0, 0, 0),
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetRow(subCategoriesFooter, 4);
        var totalSubCategoryLabel = new Label();
        totalSubCategoryLabel.SetBinding(Label.TextProperty, new Binding(nameof(ProductCategoryListViewModel.TotalSubCategory), stringFormat: "Total : {0}"));
        subCategoriesFooter.Children.Add(totalSubCategoryLabel);
        subCategoriesList.Children.Add(subCategoriesFooter);

        bodyGrid.Children.Add(subCategoriesList);

        mainGrid.Children.Add(bodyGrid);

        Content = mainGrid;
    }
}
