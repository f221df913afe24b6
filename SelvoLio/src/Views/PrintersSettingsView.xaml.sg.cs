/*
 * Builds three MAUI styles in code for the printers settings page: one for header grids, one for
 * labels and one for the page itself. Each method reads colors and base styles from the root
 * element's resource dictionary, so those resources must already be loaded before any method is
 * called. Fixed values such as colors are read once through the indexer. Safe-area margins and
 * paddings use DynamicResource, so they follow later changes to those resource keys. The methods
 * share no state besides the root resources and can be called in any order.
 */
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Graphics;
using global::Microsoft.Maui.Controls.Internals;

namespace SelvoLio.Views
{
    public partial class PrintersSettingsView : ContentPage
    {
        private sealed partial class bsq
        {
            internal object CreateHeaderGridStyle()
            {
                // Inherits every setter of the existing HeaderGridStyle resource; the two setters
                // added below override any margin or padding that base style sets.
                var style = new Style(typeof(Grid))
                {
                    BasedOn = (Style)((VisualElement)__root).Resources["HeaderGridStyle"]
                };
                // Header spacing stays tied to the safe-area resources, so replacing those
                // resource values at runtime moves the header without rebuilding this style.
                style.Setters.Add(new Setter
                {
                    Property = View.MarginProperty,
                    Value = new DynamicResource("PageHeaderSafeAreaMargin")
                });
                style.Setters.Add(new Setter
                {
                    Property = Layout.PaddingProperty,
                    Value = new DynamicResource("PageHeaderSafeAreaPadding")
                });
                return style;
            }

            internal Style CreateLabelStyle()
            {
                var resources = ((VisualElement)__root).Resources;
                var style = new Style(typeof(Label));

                // AppThemeBinding switches the text color when the app theme changes between light
                // and dark. The two colors themselves are fixed when the style is built.
                style.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = new AppThemeBinding
                    {
                        Light = (Color)resources["Gray900"],
                        Dark = (Color)resources["White"]
                    }
                });
                style.Setters.Add(new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = "OpenSansRegular"
                });
                style.Setters.Add(new Setter
                {
                    Property = Label.PaddingProperty,
                    Value = new Thickness(0d)
                });
                style.Setters.Add(new Setter
                {
                    Property = View.MarginProperty,
                    Value = new Thickness(0d)
                });
                style.Setters.Add(new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = double1
                });

                // The group and state names follow the VisualStateManager convention, so disabling
                // a label switches it to Disabled and enabling it switches it back to Normal.
                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                // Normal has no setters, so a re-enabled label falls back to the style's base text
                // color.
                commonStates.States.Add(new VisualState { Name = "Normal" });
                var disabled = new VisualState { Name = "Disabled" };
                disabled.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = new AppThemeBinding
                    {
                        Light = (Color)resources["Gray300"],
                        Dark = (Color)resources["Gray600"]
                    }
                });
                commonStates.States.Add(disabled);

                var groups = new VisualStateGroupList();
                groups.Add(commonStates);
                style.Setters.Add(new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = groups
                });
                return style;
            }

            internal Style CreatePageStyle()
            {
                var resources = ((VisualElement)__root).Resources;
                // ApplyToDerivedTypes lets this style reach ContentPage and other Page subclasses,
                // not only exact Page instances.
                var style = new Style(typeof(Page))
                {
                    ApplyToDerivedTypes = true
                };
                // With the iOS safe area turned off, insets come only from the PageSafeAreaPadding
                // resource set next.
                style.Setters.Add(new Setter
                {
                    Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                    Value = false
                });
                style.Setters.Add(new Setter
                {
                    Property = Page.PaddingProperty,
                    Value = new DynamicResource("PageSafeAreaPadding")
                });
                style.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = new AppThemeBinding
                    {
                        Light = (Color)resources["White"],
                        Dark = (Color)resources["Black"]
                    }
                });
                return style;
            }
        }
    }
}
