/*
 * Builds one keyboard key in code, with no XAML, and binds everything to the ProductItemHolder
 * that is its BindingContext. The key is a 3×3 grid. The image goes in first, so it lies beneath
 * everything else. The corner texts, the centred name and the stock bar go in over it. The tap
 * command and the key's visibility and spans come from the same holder, so the view holds no state
 * of its own.
 */
using SelvoLio.Converters;
using SelvoLio.Models;

namespace SelvoLio.Controls;

/// <summary>
/// One key of the keyboard page grid (ProductPageHolderGridView), bound to a ProductItemHolder:
/// the key's colours, its name in the middle, the corner texts (TopLeft, TopCenter, TopRight,
/// BottomLeft), the product image and a stock mark; a tap runs ProductItemTouchedCommand.
/// </summary>
public class ProductItemHolderView : ContentView
{
    public ProductItemHolderView()
    {
        // The top and bottom rows size to their corner texts and the stock bar, and the middle row
        // takes the rest for the name. The three columns share the width equally.
        var tile = new Grid
        {
            Padding = new Thickness(2),
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) },
        };
        tile.SetBinding(VisualElement.BackgroundColorProperty, new Binding(nameof(ProductItemHolder.BackColor), converter: new StringToColorConverter()));

        var image = new Image { Aspect = Aspect.AspectFit, Opacity = 0.5 };
        // The "." path hands the whole ProductItemHolder to the converter, not just one property,
        // so the converter can choose the image from several fields.
        image.SetBinding(Image.SourceProperty, new Binding(".", converter: new ProductItemHolderToImageConverter()));
        // The image spans all nine cells at half opacity, so the texts added later are drawn on
        // top of it and stay readable.
        Grid.SetRowSpan(image, 3);
        Grid.SetColumnSpan(image, 3);
        tile.Children.Add(image);

        tile.Children.Add(CornerText(nameof(ProductItemHolder.TopLeft), 0, 0, TextAlignment.Start));
        tile.Children.Add(CornerText(nameof(ProductItemHolder.TopCenter), 0, 1, TextAlignment.Center));
        tile.Children.Add(CornerText(nameof(ProductItemHolder.TopRight), 0, 2, TextAlignment.End));
        // BottomLeft takes only column 0 of the bottom row, because the stock bar uses columns 1
        // and 2.
        tile.Children.Add(CornerText(nameof(ProductItemHolder.BottomLeft), 2, 0, TextAlignment.Start));

        var name = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            LineBreakMode = LineBreakMode.WordWrap,
        };
        name.SetBinding(Label.TextProperty, nameof(ProductItemHolder.Name));
        // FontSizeOrDefault is bound rather than a raw size, so the holder gives the font size.
        name.SetBinding(Label.FontSizeProperty, nameof(ProductItemHolder.FontSizeOrDefault));
        name.SetBinding(Label.FontAttributesProperty, nameof(ProductItemHolder.FontAttributes));
        name.SetBinding(Label.TextColorProperty, new Binding(nameof(ProductItemHolder.ForeColor), converter: new StringToColorConverter { DefaultValue = "Black" }));
        Grid.SetRow(name, 1);
        Grid.SetColumnSpan(name, 3);
        tile.Children.Add(name);

        // The bar is 4 high and sits at the bottom of its cells. Its colour comes from StockLevel
        // through StockLevelToColorConverter.
        var stock = new BoxView { HeightRequest = 4, VerticalOptions = LayoutOptions.End };
        stock.SetBinding(BoxView.ColorProperty, new Binding(nameof(ProductItemHolder.StockLevel), converter: new StockLevelToColorConverter()));
        Grid.SetRow(stock, 2);
        Grid.SetColumn(stock, 1);
        Grid.SetColumnSpan(stock, 2);
        tile.Children.Add(stock);

        var tap = new TapGestureRecognizer();
        // The command is bound against the holder, so each key runs its own product's command.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ProductItemHolder.ProductItemTouchedCommand));
        tile.GestureRecognizers.Add(tap);

        this.SetBinding(IsVisibleProperty, nameof(ProductItemHolder.IsVisible));
        // The attached Grid spans are bound on the view itself, so the Grid that holds the key
        // reads them from the holder.
        this.SetBinding(Grid.RowSpanProperty, nameof(ProductItemHolder.RowSpan));
        this.SetBinding(Grid.ColumnSpanProperty, nameof(ProductItemHolder.ColumnSpan));
        Content = tile;
    }

    /// <summary>
    /// Builds a 10-point, single-line label bound to the given path, in the key's fore colour
    /// (black by default), and places it in one cell.
    /// </summary>
    private static Label CornerText(string path, int row, int column, TextAlignment alignment)
    {
        var label = new Label { FontSize = 10, HorizontalTextAlignment = alignment, LineBreakMode = LineBreakMode.NoWrap };
        label.SetBinding(Label.TextProperty, path);
        label.SetBinding(Label.TextColorProperty, new Binding(nameof(ProductItemHolder.ForeColor), converter: new StringToColorConverter { DefaultValue = "Black" }));
        Grid.SetRow(label, row);
        Grid.SetColumn(label, column);
        return label;
    }
}
