/*
 * Builds three implicit styles in code and adds them to the view's resource dictionary: a header
 * Grid style layered on a keyed base style, a Label base style with a Disabled visual state, and a
 * Page style. Colors and sizes come from resources that must already resolve when the constructor
 * runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class SecuritySettingsView
{
	public SecuritySettingsView()
	{
        // BasedOn pulls in HeaderGridStyle's setters; the margin and padding setters added here
        // override any matching ones. DynamicResource lets later changes to the safe-area
        // resources reapply without rebuilding the style.
        var headerGridStyle = new Style(typeof(Grid))
        {
            BasedOn = (Style)Resources["HeaderGridStyle"]
        };
        headerGridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
        headerGridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
        // Added without a key, so it acts as the implicit style for Grid within this view.
        this.Resources.Add(headerGridStyle);

        // Add base style for all Labels
        var labelStyle = new Style(typeof(Label));
        labelStyle.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray900"], Dark = (Color)Resources["White"] })
        });
        labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        // The unboxing cast needs FontSizeNormal stored as a double; an int would throw
        // InvalidCastException.
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });

        // Normal has no setters, so leaving Disabled falls back to the style's theme-bound text
        // color.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });
        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray300"], Dark = (Color)Resources["Gray600"] })
        });
        commonStates.States.Add(disabledState);
        var visualStateGroups = new VisualStateGroupList();
        visualStateGroups.Add(commonStates);
        labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });
        this.Resources.Add(labelStyle);

        // ApplyToDerivedTypes lets this reach ContentPage and other Page subclasses, not only
        // exact Page instances.
        var pageStyle = new Style(typeof(Page))
        {
            ApplyToDerivedTypes = true
        };
        // With iOS safe-area handling off, PageSafeAreaPadding supplies the inset instead.
        pageStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false });
        pageStyle.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });
        pageStyle.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["White"], Dark = (Color)Resources["Black"] })
        });
        this.Resources.Add(pageStyle);
    }
 }
