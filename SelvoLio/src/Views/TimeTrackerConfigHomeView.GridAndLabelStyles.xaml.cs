/*
 * Builds three MAUI styles in code: one for page grids, one for header grids and one for labels.
 * Each method creates a new Style, adds setters and returns it. Colors are Light/Dark pairs looked
 * up in __root.Resources when the method runs, so those keys must exist by then. The header style
 * is based on the "HeaderGridStyle" resource, so that resource must be present before it is built.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackerConfigHomeView : global::Microsoft.Maui.Controls.ContentPage {
    private sealed partial class bsm {
        internal object CreatePageGridStyle() {
            var style = new Style(typeof(Grid));
            style.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray025"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });
            // Zero margin and padding leave the page grid with no inset, so only its background
            // changes with the theme.
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            return style;
        }

        internal object CreateHeaderGridStyle() {
            // BasedOn brings in every setter of HeaderGridStyle, and the two setters below replace
            // its margin and padding.
            var style = new Style(typeof(Grid)) {
                BasedOn = (Style)__root.Resources["HeaderGridStyle"]
            };
            // DynamicResource keeps the value linked to its key, so later changes to the safe-area
            // margin or padding reach the grid. The colors, by contrast, are read once when the
            // style is built.
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
            return style;
        }

        internal Style CreateLabelStyle() {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray900"],
                    Dark = (Color)__root.Resources["White"]
                })
            });
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = double1 });

            // The Normal state has no setters, so leaving Disabled restores the style's own text
            // color.
            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(new VisualState { Name = "Normal" });
            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray300"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });
            commonStates.States.Add(disabled);
            var groups = new VisualStateGroupList { commonStates };
            // Because the groups are set through the style, every label that uses it gets the
            // Disabled color without extra markup.
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
            return style;
        }
    }
}
