/*
 * Builds in code the visual tree for one product entry, whose bindings all resolve against the
 * item set as its binding context. A rounded border takes its margin, size, colors and stroke from
 * the item, and converters found through GetConverter turn the string values into MAUI types.
 * Inside the border, a two-row grid shows the product image above its name. A single tap on that
 * grid runs the item's ItemTouchCommand, with the item as the parameter.
 */
using Brimera.CarreWebComponents;
using SelvoLio.Behaviors;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class KioskOrderMainHorizontalView : ContentPage
{
    /*******************************************************************************************/
    #region Product page template

    private object LoadProductPageTemplate()
    {
        var grid = new Grid();
        // The card fills the star row, and the fixed 4-unit second row leaves a gap below it.
        grid.RowDefinitions = new RowDefinitionCollection
        {
            new RowDefinition(GridLength.Star),
            new RowDefinition(new GridLength(4)),
        };

        var borderView = new Border();
        // OneTime bindings read their value once, when the binding context is set, so later
        // changes to Margin, Height, Width or BorderWidth do not reach the view.
        borderView.SetBinding(View.MarginProperty,
            new Binding("Margin", BindingMode.OneTime, GetConverter("StringToThicknessConverter")));
        borderView.SetBinding(VisualElement.BackgroundColorProperty,
            new Binding("ActiveBackColor", converter: GetConverter("StringToColorConverter")));
        borderView.SetBinding(VisualElement.HeightRequestProperty,
            new Binding("Height", BindingMode.OneTime));
        borderView.SetBinding(VisualElement.WidthRequestProperty,
            new Binding("Width", BindingMode.OneTime));
        borderView.SetBinding(Border.StrokeProperty,
            new Binding("BorderColor", converter: GetConverter("StringToBrushConverter")));
        borderView.SetBinding(Border.StrokeThicknessProperty,
            new Binding("BorderWidth", BindingMode.OneTime));

        var cornerRadiusView = new RoundRectangle();
        cornerRadiusView.SetBinding(RoundRectangle.CornerRadiusProperty,
            new Binding("BorderCornerRadius", BindingMode.OneTime, GetConverter("StringToCornerRadiusConverter")));
        // The corners come from the item's BorderCornerRadius string, turned into a corner radius
        // by its converter.
        borderView.StrokeShape = cornerRadiusView;

        var itemGrid = new Grid();
        itemGrid.RowDefinitions = new RowDefinitionCollection
        {
            new RowDefinition(GridLength.Star),
            new RowDefinition(GridLength.Auto),
        };
        itemGrid.Behaviors.Add(new PressTouchBehavior());

        var tapGestureRecognizer = new TapGestureRecognizer();
        tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
            new Binding("ItemTouchCommand", BindingMode.OneTime));
        tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,
            new Binding("."));
        tapGestureRecognizer.NumberOfTapsRequired = 1;
        itemGrid.GestureRecognizers.Add(tapGestureRecognizer);

        var imageView = new UIImageView();
        Grid.SetRow(imageView, 0);
        imageView.SetBinding(UIImageView.ImageConfigProperty,
            new Binding("ImageConfig"));
        imageView.SetBinding(UIImageView.ImageSourceProperty,
            new Binding("ProductPage.ImageSource", BindingMode.OneTime, GetConverter("ProductImageToImageSourceConverter")));
        itemGrid.Children.Add(imageView);

        var textView = new UITextView();
        Grid.SetRow(textView, 1);
        textView.HorizontalOptions = LayoutOptions.Center;
        textView.SetBinding(UITextView.TextProperty,
            new Binding("Name"));
        textView.SetBinding(UITextView.TextConfigProperty,
            new Binding("TextConfig"));
        itemGrid.Children.Add(textView);

        borderView.Content = itemGrid;
        grid.Children.Add(borderView);
        return grid;
    }

    private IValueConverter GetConverter(string key)
    {
        // Page resources are searched first, then the application's. The == true check treats a
        // null Application.Current as not found. A key that holds something other than a converter
        // yields null, and a binding with a null converter passes its value through unchanged.
        if (Resources.TryGetValue(key, out var value) || Application.Current?.Resources.TryGetValue(key, out value) == true)
            return value as IValueConverter;
        return null;
    }
    #endregion

    /*******************************************************************************************/
}
