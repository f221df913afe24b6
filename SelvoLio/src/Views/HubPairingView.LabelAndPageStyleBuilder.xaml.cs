/*
 * Builds, in code, the shared styles for labels and pages. Light and dark colours are read from
 * the root view's resources and wrapped in theme bindings, so they follow the app theme. Label
 * text also takes a separate colour pair while disabled.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class HubPairingView
{
    private sealed partial class ResourceScope(HubPairingView __root)
    {
        /// <summary>
        /// Each call returns a new Style. The four colours are looked up in __root.Resources when
        /// it runs, so those keys must already exist and hold Color values, or the lookup or cast
        /// throws.
        /// </summary>
        internal Style CreateLabelStyle()
        {
            var style = new Style(typeof(Label));
            // The theme binding switches the text between Gray900 and White as the app theme
            // changes.
            style.Setters.Add(new Setter {Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)__root.Resources["Gray900"],
                Dark = (Color)__root.Resources["White"]})});
            style.Setters.Add(new Setter {Property = Label.FontFamilyProperty, Value = "OpenSansRegular"});
            style.Setters.Add(new Setter {Property = Label.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(0.0)});
            style.Setters.Add(new Setter {Property = View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0.0)});
            style.Setters.Add(new Setter {Property = Label.FontSizeProperty, Value = double0});
            // "Normal" has no setters, so the base TextColor above applies. "Disabled" swaps in
            // the Gray300/Gray600 pair.
            style.Setters.Add(new Setter {Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList {
                new VisualStateGroup {
                    Name = "CommonStates",
                    States = {
                        new VisualState {
                            Name = "Normal"},
                        new VisualState {
                            Name = "Disabled", Setters = {
                                new Setter {Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                    Light = (Color)__root.Resources["Gray300"],
                                    Dark = (Color)__root.Resources["Gray600"]})}
                            }}
                    }
                }
            }});
            return style;
        }

        internal Style CreatePageStyle()
        {
            // ApplyToDerivedTypes lets ContentPage and other Page subclasses pick up this style.
            var style = new Style(typeof(Page)) {ApplyToDerivedTypes = true};
            // iOS safe-area handling is turned off. The inset instead comes from the
            // PageSafeAreaPadding dynamic resource, which re-applies whenever that resource
            // changes.
            style.Setters.Add(new Setter {Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false});
            style.Setters.Add(new Setter {Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding")});
            // The background follows the theme, white in light mode and black in dark mode.
            style.Setters.Add(new Setter {Property = VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)__root.Resources["White"],
                Dark = (Color)__root.Resources["Black"]})});
            return style;
        }
    }
}
