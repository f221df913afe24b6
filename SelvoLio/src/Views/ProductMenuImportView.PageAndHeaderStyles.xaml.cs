/*
 * Builds Grid and Label styles and a brush from entries in the page's resource dictionary. Each
 * factory returns a new object typed as object, so the caller must cast it. Fixed colors are read
 * when a factory runs, but the header style binds its margin and padding to resource keys that
 * keep tracking later changes.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Views;

public partial class ProductMenuImportView : ContentPage
{
    private sealed partial class bsa(ProductMenuImportView __root)
    {
        internal object CreatePageGridStyle()
        {
            Style style = new Style(typeof(Grid));
            // These colors are read once here, so replacing "Gray025" or "Gray600" later does not
            // reach this style. The theme binding only switches between these two captured values
            // when the app theme changes.
            Color light = (Color)__root.Resources["Gray025"];
            Color dark = (Color)__root.Resources["Gray600"];
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark })
            });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            return style;
        }

        internal object CreateHeaderGridStyle()
        {
            // Setters added below override the same properties from the base style, and its other
            // setters carry over.
            Style style = new Style(typeof(Grid))
            {
                BasedOn = (Style)__root.Resources["HeaderGridStyle"]
            };
            // DynamicResource keeps the margin linked to its key, so a runtime update to that
            // entry reapplies to grids using this style.
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new DynamicResource("PageHeaderSafeAreaMargin")
            });
            style.Setters.Add(new Setter
            {
                Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new DynamicResource("PageHeaderSafeAreaPadding")
            });
            return style;
        }

        internal object CreateTitleLabelStyle()
        {
            Style style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
            Color light = (Color)__root.Resources["Gray900"];
            Color dark = (Color)__root.Resources["White"];
            style.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark })
            });
            style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            // The cast picks a value once, when the style is built: phones get double1, while
            // tablets and every other idiom get double3.
            double fontSize = (double)new OnIdiom<double>
            {
                Default = double3,
                Phone = double1,
                Tablet = double3
            };
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            return style;
        }

        internal object CreateDangerBrush()
        {
            SolidColorBrush brush = new SolidColorBrush();
            // Sets the color through its bindable property, and each call creates a separate
            // brush.
            brush.SetValue(SolidColorBrush.ColorProperty, (Color)__root.Resources["DangerRed"]);
            return brush;
        }
    }
}
