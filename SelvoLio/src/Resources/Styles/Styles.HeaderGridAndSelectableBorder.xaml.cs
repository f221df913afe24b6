/*
 * Builds three MAUI styles in code for this resource dictionary: a grid with a theme-bound
 * background and zero margin and padding, a header grid layered on the "HeaderGridStyle" resource
 * with safe-area margin and padding, and a border whose background follows its visual state.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary : ResourceDictionary
{

    private Style CreateThemedGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding("Gray025", "Gray600") });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0d) });
        return style;
    }

    private Style CreateSafeAreaHeaderGridStyle()
    {
        // The cast throws InvalidCastException if "HeaderGridStyle" resolves to something other
        // than a Style, so that resource must be findable before this runs.
        var style = new Style(typeof(Grid))
        {
            BasedOn = (Style)FindResource("HeaderGridStyle")
        };
        // DynamicResource makes margin and padding follow later changes to these keys rather than
        // copying their values once.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
        style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
        return style;
    }

    private Style CreateSelectableBorderStyle()
    {
        // State names must match exactly the names passed to VisualStateManager, or the setters
        // never apply.
        var normalState = new VisualState { Name = "Normal" };
        normalState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding("White", "Black") });

        var selectedState = new VisualState { Name = "Selected" };
        selectedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding("Gray200", "Gray600") });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normalState);
        commonStates.States.Add(selectedState);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);

        var style = new Style(typeof(Border));
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
        return style;
    }
}
