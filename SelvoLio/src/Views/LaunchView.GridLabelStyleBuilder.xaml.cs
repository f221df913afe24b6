/*
 * Builds three MAUI styles in code: a full-bleed page Grid style, a header Grid style layered on
 * an existing resource, and a Label style with a disabled colour state. Colours and the base
 * header style are read from __root.Resources when each method runs, so those keys must already be
 * present there. The safe-area margin and padding are instead left as dynamic resource references
 * that resolve later. Light and dark colour pairs are passed through AppThemeBindings.Create, and
 * the two Grid builders return object while the Label builder returns the typed Style.
 */
namespace SelvoLio.Views;

public partial class LaunchView : ContentPage
{
    private sealed partial class brg
    {
        internal object CreatePageGridStyle()
        {
            // Zero margin and padding let the page grid fill its host edge to edge, and only the
            // background colour differs between light and dark themes.
            var pageGridStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid))
            {
                Setters = {
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray025"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"] }) },
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0) },
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(0) },
                }
            };
            return pageGridStyle;
        }

        internal object CreateSafeAreaHeaderGridStyle()
        {
            var headerGridStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid))
            {
                // BasedOn inherits the setters of HeaderGridStyle, and the two setters below
                // replace its margin and padding. The cast requires that key to hold a Style.
                BasedOn = (global::Microsoft.Maui.Controls.Style)__root.Resources["HeaderGridStyle"],
                Setters = {
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaMargin") },
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaPadding") },
                }
            };
            return headerGridStyle;
        }

        internal global::Microsoft.Maui.Controls.Style CreateLabelStyle()
        {
            // Normal has no setters, so leaving the Disabled state falls back to the TextColor set
            // by the style itself.
            var normalState = new global::Microsoft.Maui.Controls.VisualState { Name = "Normal" };
            var disabledState = new global::Microsoft.Maui.Controls.VisualState { Name = "Disabled" };
            var commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup { Name = "CommonStates", States = { normalState, disabledState } };
            var stateGroups = new global::Microsoft.Maui.Controls.VisualStateGroupList { commonStates };
            var labelStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label))
            {
                Setters = {
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"] }) },
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = "OpenSansRegular" },
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty, Value = (double1) },
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(0) },
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0) },
                    new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = stateGroups },
                }
            };
            // Adding this setter after the style is built still takes effect, because the
            // VisualStateGroups setter holds the same stateGroups object that contains
            // disabledState. A disabled label shows Gray300 in the light theme and Gray600 in the
            // dark theme.
            disabledState.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"], Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"] }) });
            return labelStyle;
        }
    }
}
