/*
 * Builds the login page's brushes and styles in code from entries in the page's Resources
 * dictionary, so those keys must be present before any method runs. Colors are looked up at call
 * time and kept. The safe-area margin and padding use DynamicResource, so they follow later
 * changes to their keys.
 */
namespace SelvoLio.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

public partial class TimeTrackingUserLoginView : ContentPage
{
    private SolidColorBrush CreateWhiteBrush()
    {
        return new SolidColorBrush((Color)Resources["White"]);
    }

    private Style CreateContentGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Both theme colors are read from Resources now, so replacing Gray025 or Gray600
                // afterwards does not change this style.
                Light = (Color)Resources["Gray025"],
                Dark = (Color)Resources["Gray600"]
            })
        });
        // Zero margin and padding let the content grid reach the page edges. Header styles handle
        // safe-area spacing instead.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
        return style;
    }

    private SolidColorBrush CreateGlassStrokeBrush()
    {
        return new SolidColorBrush((Color)Resources["GlassStroke"]);
    }

    private Style CreateSafeAreaHeaderGridStyle()
    {
        // Inherits every setter of HeaderGridStyle. The Margin and Padding setters below override
        // that style's values for the same properties.
        var style = new Style(typeof(Grid))
        {
            BasedOn = (Style)Resources["HeaderGridStyle"]
        };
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

    private Style CreateCenteredLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        // HorizontalOptions centers the label within its parent, while HorizontalTextAlignment
        // centers each line of text within the label.
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });
        return style;
    }
}
