/*
 * Builds the button's content in code as a vertical stack of an image area, a font-glyph image and
 * a text label. Every property is bound to this view itself rather than to its BindingContext.
 * Value converters are looked up in the application resources by key, and a missing key leaves
 * that binding without a converter.
 */
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class UIVButtonView : ContentView
{
    /// <summary>
    /// Creates new controls on each call. Because each binding names this view as its source, the
    /// result follows changes to the view's properties with no further wiring.
    /// </summary>
    private View BuildButtonContent()
    {
        var forcedImage = new Image();
        forcedImage.SetBinding(Image.SourceProperty, static (UIVButtonView view) => view.ForcedImageSource, source: this);
        // The null-conditional chain yields null when ButtonConfig or its Image is missing, so the
        // binding receives null rather than throwing.
        forcedImage.SetBinding(WidthRequestProperty, static (UIVButtonView view) => view.ButtonConfig?.Image?.WidthOrDefault, source: this);
        // The image margin is derived from Text through a converter, so it is recomputed when the
        // text changes, not when the image changes.
        forcedImage.SetBinding(MarginProperty, static (UIVButtonView view) => view.Text, converter: GetConverter("ImageTextSpacingConverter"), source: this);
        forcedImage.SetBinding(Image.AspectProperty, static (UIVButtonView view) => view.ButtonConfig?.Image?.StretchMode, converter: GetConverter("StretchModeToAspectConverter"), source: this);
        forcedImage.SetBinding(HeightRequestProperty, static (UIVButtonView view) => view.ButtonConfig?.Image?.HeightOrDefault, source: this);

        var configImage = new Image();
        configImage.SetBinding(Image.SourceProperty, static (UIVButtonView view) => view.ButtonConfig?.Image?.ActualSource, converter: GetConverter("StringToImageSourceConverter"), source: this);
        configImage.SetBinding(WidthRequestProperty, static (UIVButtonView view) => view.ButtonConfig?.Image?.WidthOrDefault, source: this);

        // Both images share the grid's single cell, so they overlap rather than stack, and
        // forcedImage, added later, is drawn above configImage.
        var imageGrid = new Grid { Children = { configImage, forcedImage } };
        // Visibility is set on the grid, so both images show or hide together.
        imageGrid.SetBinding(IsVisibleProperty, static (UIVButtonView view) => view.IsButtonImageVisible, source: this);

        var glyphSource = new FontImageSource();
        glyphSource.SetBinding(FontImageSource.GlyphProperty, static (UIVButtonView view) => view.ImageButtonConfig?.Glyph, source: this);
        glyphSource.SetBinding(FontImageSource.ColorProperty, static (UIVButtonView view) => view.ImageButtonConfig?.Color, converter: GetConverter("StringToColorConverter"), source: this);
        glyphSource.SetBinding(FontImageSource.SizeProperty, static (UIVButtonView view) => view.ImageButtonConfig?.Size, source: this);

        // The source is assigned once; its glyph, color and size then change through the
        // FontImageSource bindings above.
        var glyphImage = new Image { Source = glyphSource };
        // Width and height both follow Size, which makes the image square: a Size of 24 gives 24
        // by 24.
        glyphImage.SetBinding(WidthRequestProperty, static (UIVButtonView view) => view.ImageButtonConfig?.Size, source: this);
        glyphImage.SetBinding(HeightRequestProperty, static (UIVButtonView view) => view.ImageButtonConfig?.Size, source: this);
        // The converter tests the whole config object, so the glyph is hidden whenever
        // ImageButtonConfig is null.
        glyphImage.SetBinding(IsVisibleProperty, static (UIVButtonView view) => view.ImageButtonConfig, converter: GetConverter("IsNotNullConverter"), source: this);

        var textLabel = new Label();
        textLabel.SetBinding(MarginProperty, static (UIVButtonView view) => view.ButtonConfig?.Text?.Margin, converter: GetConverter("StringToThicknessConverter"), source: this);
        textLabel.SetBinding(Label.FontAttributesProperty, static (UIVButtonView view) => view.ButtonConfig?.Text?.FontAttributes, converter: GetConverter("FontAttributesConverter"), source: this);
        textLabel.SetBinding(Label.FontFamilyProperty, static (UIVButtonView view) => view.ButtonConfig?.Text?.FontFamily, source: this);
        textLabel.SetBinding(Label.FontSizeProperty, static (UIVButtonView view) => view.ButtonConfig?.Text?.FontSizeOrDefault, source: this);
        textLabel.SetBinding(Label.HorizontalTextAlignmentProperty, static (UIVButtonView view) => view.ButtonConfig?.Text?.HorizontalAlignmentOrDefault, converter: GetConverter("HorizontalAlignmentToTextAlignmentConverter"), source: this);
        textLabel.SetBinding(Label.TextProperty, static (UIVButtonView view) => view.Text, converter: GetConverter("TranslationConverter"), source: this);

        // The children stack from top to bottom in this order: images, glyph, then label.
        return new VerticalStackLayout { Children = { imageGrid, glyphImage, textLabel } };
    }

    /// <summary>
    /// Returns null if there is no current application, if the key is absent, or if the resource is
    /// not an IValueConverter.
    /// </summary>
    private static IValueConverter? GetConverter(string key)
        => Application.Current?.Resources.TryGetValue(key, out var converter) == true ? converter as IValueConverter : null;
}
