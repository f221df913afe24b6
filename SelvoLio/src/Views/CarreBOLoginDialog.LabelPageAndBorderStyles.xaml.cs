/*
 * Builds three Style objects in code, for Label, Page and Border, and returns them without
 * applying them. Each method reads colors and sizes from this page's Resources by key as it runs,
 * so those entries must already be present before any method is called. Colors that differ by
 * theme are set through an AppThemeBindingExtension holding a Light and a Dark value.
 */
namespace SelvoLio.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using RenriLia.Plus.ApiClient;

public partial class CarreBOLoginDialog : ContentPage
{
    private Style CreateLabelStyle()
    {
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        // The unboxing cast needs FontSizeNormal stored as a double; an int resource here would
        // throw InvalidCastException.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // Normal has no setters, so when a label leaves Disabled its text color falls back to the
        // style's base TextColor.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray300"],
                Dark = (Color)Resources["Gray600"]
            })
        });
        commonStates.States.Add(disabled);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }

    private Style CreatePageStyle()
    {
        // Without ApplyToDerivedTypes, an implicit style targeting Page would not reach
        // ContentPage or other subclasses.
        var style = new Style(typeof(Page)) { ApplyToDerivedTypes = true };

        // The iOS safe area is switched off and replaced by the padding below, which as a
        // DynamicResource follows later changes to PageSafeAreaPadding.
        style.Setters.Add(new Setter
        {
            Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
            Value = false
        });
        style.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["White"],
                Dark = (Color)Resources["Black"]
            })
        });

        return style;
    }

    private Style CreateBorderStyle()
    {
        var style = new Style(typeof(Border));

        style.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray200"],
                Dark = (Color)Resources["Gray500"]
            })
        });
        // A Rectangle stroke shape gives the border square corners, drawn with the one-unit stroke
        // set two lines below.
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

        return style;
    }
}
