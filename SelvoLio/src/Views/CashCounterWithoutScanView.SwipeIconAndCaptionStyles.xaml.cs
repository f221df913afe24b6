/*
 * Builds three styles in code, for swipe items, round icon buttons and small caption labels,
 * reading colors and font sizes from the page's Resources, so those keys must exist before any
 * method runs.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class CashCounterWithoutScanView : ContentPage
{

    /// <summary>
    /// Sets only the background, using the White resource in the light theme and Black in the dark
    /// theme.
    /// </summary>
    private Style CreateSwipeItemStyle()
    {
        var style = new Style(typeof(SwipeItem));
        style.Setters.Add(new Setter
        {
            Property = SwipeItem.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["White"],
                Dark = (Color)Resources["Black"]
            })
        });
        return style;
    }

    private Style CreateIconCalcButtonStyle()
    {
        // Inherits CalcButtonStyle, so the setters added below replace its values for the same
        // properties.
        var style = new Style(typeof(Button))
        {
            BasedOn = (Style)Resources["CalcButtonStyle"]
        };
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "MaterialIcons" });
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = (double)Resources["FontSizeLarge"] });
        // A radius of 18 on a 36 by 36 button makes it a circle.
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 18 });
        style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 36d });
        style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 36d });
        return style;
    }

    private Style CreateCaptionLabelStyle()
    {
        var style = new Style(typeof(Label));
        // These casts need the resources to hold exactly a double and a Color, or they throw.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Resources["FontSizeSmall"] });
        style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = (Color)Resources["Gray400"] });
        // End places the text at the bottom of the label's height.
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.End });
        return style;
    }
}
