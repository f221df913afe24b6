/*
 * Builds a scrollable, themed 10×5 product grid bound to the binding context, with paging buttons
 * and a page counter.
 */
namespace SelvoLio.Controls;

using Microsoft.Maui;
using Microsoft.Maui.Controls;

public partial class ProductPageHolderGridStyleRenriLiaView : ContentView
{
    /// <summary>
    /// Resource keys resolve from this view first, then from the application.
    /// </summary>
    private void InitializeComponent()
    {
        object FindStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current!.Resources[key];
        }

        this.SetAppTheme<object>(VisualElement.BackgroundColorProperty, FindStaticResource("Gray050"), FindStaticResource("Gray500"));

        var globalScrollView = new ScrollView { Orientation = ScrollOrientation.Vertical };

        var parentGrid = new Grid();
        parentGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
        parentGrid.RowDefinitions.Add(new RowDefinition(new GridLength(64)));
        parentGrid.RowDefinitions.Add(new RowDefinition(new GridLength(52)));

        var mainGrid = new Grid
        {
            Margin = new Thickness(1, 0, 1, 0),
            Padding = new Thickness(0, 0, 0, 0),
            ColumnSpacing = 2,
            HorizontalOptions = LayoutOptions.Fill,
            RowSpacing = 2,
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(mainGrid, 0);

        for (int row = 0; row < 10; row++)
        {
            var rowDefinition = new RowDefinition();
            rowDefinition.SetBinding(RowDefinition.HeightProperty, new Binding("KeyBoardRowHeight"));
            mainGrid.RowDefinitions.Add(rowDefinition);
        }

        for (int column = 0; column < 5; column++)
        {
            var columnSizeConverter = (IValueConverter)FindStaticResource("ProductPageGridColumnSizeConverter");
            var columnDefinition = new ColumnDefinition();
            columnDefinition.SetBinding(ColumnDefinition.WidthProperty, new Binding($"KeyBoardColumn{column}", converter: columnSizeConverter));
            mainGrid.ColumnDefinitions.Add(columnDefinition);
        }

        for (int row = 0; row < 10; row++)
        {
            for (int column = 0; column < 5; column++)
            {
                var productItemHolder = new ProductItemHolderView();
                Grid.SetRow(productItemHolder, row);
                Grid.SetColumn(productItemHolder, column);
                productItemHolder.SetBinding(BindableObject.BindingContextProperty, new Binding($"ProductItemHolder_{row}_{column}"));
                mainGrid.Children.Add(productItemHolder);
            }
        }

        parentGrid.Children.Add(mainGrid);

        var productPageHolderGridLayout = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
            },
            ColumnSpacing = 1,
            HorizontalOptions = LayoutOptions.Fill,
            RowSpacing = 1,
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(productPageHolderGridLayout, 1);

        var prevPageButton = new Button();
        prevPageButton.Style = (Style)FindStaticResource("TransparentButton");
        prevPageButton.SetBinding(Button.CommandProperty, new Binding("DownPageCommand"));
        prevPageButton.ImageSource = ImageSource.FromFile("fleche_haut_noir.png");
        productPageHolderGridLayout.Children.Add(prevPageButton);

        var nextPageButton = new Button();
        Grid.SetColumn(nextPageButton, 1);
        nextPageButton.Style = (Style)FindStaticResource("TransparentButton");
        nextPageButton.SetBinding(Button.CommandProperty, new Binding("UpPageCommand"));
        nextPageButton.ImageSource = ImageSource.FromFile("fleche_bas_noir.png");
        productPageHolderGridLayout.Children.Add(nextPageButton);

        parentGrid.Children.Add(productPageHolderGridLayout);

        var layoutMin2Grid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
            },
        };
        Grid.SetRow(layoutMin2Grid, 3);

        var currentPageNumberLabel = new Label
        {
            Margin = new Thickness(0, 0, 24, 0),
            HorizontalOptions = LayoutOptions.Center,
        };
        Grid.SetColumn(currentPageNumberLabel, 3);
        Grid.SetColumnSpan(currentPageNumberLabel, 2);
        currentPageNumberLabel.SetBinding(Label.TextProperty, new Binding("CurrentPageNumber"));
        layoutMin2Grid.Children.Add(currentPageNumberLabel);

        var label1 = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            Text = "/",
        };
        Grid.SetColumn(label1, 3);
        Grid.SetColumnSpan(label1, 2);
        layoutMin2Grid.Children.Add(label1);

        var pageCountLabel = new Label
        {
            Margin = new Thickness(24, 0, 0, 0),
            HorizontalOptions = LayoutOptions.Center,
        };
        Grid.SetColumn(pageCountLabel, 3);
        Grid.SetColumnSpan(pageCountLabel, 2);
        pageCountLabel.SetBinding(Label.TextProperty, new Binding("PageCount"));
        layoutMin2Grid.Children.Add(pageCountLabel);

        parentGrid.Children.Add(layoutMin2Grid);

        globalScrollView.Content = parentGrid;
        Content = globalScrollView;
    }
}
