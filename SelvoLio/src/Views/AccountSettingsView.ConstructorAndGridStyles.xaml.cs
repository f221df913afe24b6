/*
 * Builds three reusable styles in code: one for page grids, one for header grids and one for
 * labels. Theme colors come from the page's Resources and are wrapped in app theme bindings, so
 * they follow light or dark mode. Each factory needs its resource keys in place before it is
 * called, because the indexer lookups and casts run at creation time.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class AccountSettingsView : ContentPage
{
    public AccountSettingsView()
    {
    }

    private Style CreatePageGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // A missing key or a non-Color value throws here, not later when the style is
                // applied.
                Light = (Color)Resources["Gray025"],
                Dark = (Color)Resources["Gray600"]
            })
        });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        return style;
    }

    private Style CreateHeaderGridStyle()
    {
        // BasedOn inherits every setter of HeaderGridStyle. The margin and padding setters below
        // override the matching properties.
        var style = new Style(typeof(Grid))
        {
            BasedOn = (Style)Resources["HeaderGridStyle"]
        };
        // DynamicResource keeps the margin linked to the resource key, so later replacements of
        // that key update grids that use this style.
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

    private Style CreateLabelStyle(double fontSizeNormal)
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
        // The caller supplies the font size, so one factory can serve labels of different sizes.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // Normal has no setters, so leaving Disabled reverts to the style's own setters.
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

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);

        // Setting the groups through the style gives each label that uses it its own state groups.
        style.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = stateGroups
        });
        return style;
    }
}
