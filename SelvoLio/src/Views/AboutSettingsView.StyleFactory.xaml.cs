/*
 * Builds the page's MAUI styles in code: a header grid style, a label style with a disabled visual
 * state, and a page style. Each method reads colors and a base style from Root.Resources, so Root
 * must be assigned, and its resources must hold those keys, before any method is called. Margins
 * and paddings are set as dynamic resources, so later changes to those resource values reach the
 * styled elements.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class AboutSettingsView : global::Microsoft.Maui.Controls.ContentPage
{
    private sealed class StyleFactory
    {
        /// <summary>
        /// Source of the resource lookups; every method dereferences it, so none works while it is
        /// null.
        /// </summary>
        public AboutSettingsView Root;
        /// <summary>
        /// Assigned as the label font size; left unset it stays 0.
        /// </summary>
        public double FontSizeNormal;

        internal Style CreateHeaderGridStyle()
        {
            // BasedOn carries over the shared header setters, and the two setters below add the
            // safe-area spacing.
            var style = new Style(typeof(Grid))
            {
                BasedOn = (Style)Root.Resources["HeaderGridStyle"]
            };
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
            return style;
        }

        internal Style CreateLabelStyle()
        {
            var style = new Style(typeof(Label));

            style.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Root.Resources["Gray900"],
                    Dark = (Color)Root.Resources["White"]
                })
            });
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = FontSizeNormal });

            // The Normal state has no setters, so leaving Disabled restores the text color set by
            // the style above.
            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            var normal = new VisualState { Name = "Normal" };
            commonStates.States.Add(normal);
            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Root.Resources["Gray300"],
                    Dark = (Color)Root.Resources["Gray600"]
                })
            });
            commonStates.States.Add(disabled);

            var groups = new VisualStateGroupList();
            groups.Add(commonStates);
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

            return style;
        }

        internal Style CreatePageStyle()
        {
            // ApplyToDerivedTypes lets this Page style also reach subclasses such as ContentPage.
            var style = new Style(typeof(Page))
            {
                ApplyToDerivedTypes = true
            };
            // The iOS safe area is turned off here; the padding resource set next supplies the
            // inset instead.
            style.Setters.Add(new Setter { Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false });
            style.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Root.Resources["White"],
                    Dark = (Color)Root.Resources["Black"]
                })
            });
            return style;
        }
    }
}
