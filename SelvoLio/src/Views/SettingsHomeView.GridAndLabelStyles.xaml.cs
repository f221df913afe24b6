/*
 * Builds three MAUI Style objects in code: a plain page Grid style, a header Grid style layered on
 * an existing one, and a Label style with a disabled colour. Each factory reads colours and the
 * base style from the page's Resources through the captured root, so those keys must already be
 * there when it runs. A missing key makes the indexer throw, and a value of the wrong type makes
 * the cast throw. Every call returns a new Style, and nothing is kept between calls.
 */
namespace SelvoLio.Views
{
    public partial class SettingsHomeView : global::Microsoft.Maui.Controls.ContentPage
    {
        private sealed partial class bsu(SettingsHomeView __root)
        {
            /// <summary>
            /// Grid style: BackgroundColor=[Light=Gray025][Dark=Gray600], Margin=0, Padding=0.
            /// </summary>
            internal object CreatePageGridStyle()
            {
                global::Microsoft.Maui.Controls.Style d = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
                // Both colours are read from Resources now, while the style is built. The setter
                // receives the binding built from the light and dark pair rather than one fixed
                // Color.
                global::Microsoft.Maui.Controls.BindingBase g = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray025"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"]
                });
                d.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = g
                });
                d.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0d)
                });
                // Grid derives from Layout, so this is the padding Grid uses. Together with the
                // zero Margin, it leaves no spacing around or inside the grid.
                d.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                    Value = new global::Microsoft.Maui.Thickness(0d)
                });
                return d;
            }

            /// <summary>
            /// Grid style based on HeaderGridStyle: Margin=PageHeaderSafeAreaMargin, Padding=PageHeaderSafeAreaPadding (dynamic resources).
            /// </summary>
            internal object CreateHeaderGridStyle()
            {
                global::Microsoft.Maui.Controls.Style i = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
                // The base style's setters apply first. The Margin and Padding setters added here
                // override any the base sets for those properties. The cast throws if the resource
                // is not a Style.
                i.BasedOn = (global::Microsoft.Maui.Controls.Style)__root.Resources["HeaderGridStyle"];
                // A DynamicResource is looked up when the style is applied and looked up again
                // whenever that key's resource is replaced. Unlike the indexer reads elsewhere,
                // these keys need not exist while the style is being built.
                i.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaMargin")
                });
                i.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty,
                    Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaPadding")
                });
                return i;
            }

            /// <summary>
            /// Label style: TextColor=[Light=Gray900][Dark=White], FontFamily=DefaultFontFamily, Padding=0, Margin=0, FontSize=FontSizeNormal,
            /// with a Disabled visual state using TextColor=[Light=Gray300][Dark=Gray600].
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style CreateLabelStyle()
            {
                global::Microsoft.Maui.Controls.Style di = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
                global::Microsoft.Maui.Controls.BindingBase v = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"]
                });
                di.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                    Value = v
                });
                di.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                    Value = "OpenSansRegular"
                });
                di.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.PaddingProperty,
                    Value = new global::Microsoft.Maui.Thickness(0d)
                });
                di.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0d)
                });
                // The size comes from the member double1 rather than from a Resources lookup.
                di.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                    Value = double1
                });

                // MAUI's VisualStateManager switches between states with these names as IsEnabled
                // changes. The strings must match exactly for the disabled colour to take effect.
                global::Microsoft.Maui.Controls.VisualStateGroup p = new global::Microsoft.Maui.Controls.VisualStateGroup() { Name = "CommonStates" };
                // Normal has no setters. It gives the manager a state to move to when the label is
                // enabled again, which removes the Disabled colour so the style's own TextColor
                // shows.
                p.States.Add(new global::Microsoft.Maui.Controls.VisualState() { Name = "Normal" });
                global::Microsoft.Maui.Controls.VisualState o = new global::Microsoft.Maui.Controls.VisualState() { Name = "Disabled" };
                // For example, a disabled label in the light theme shows Gray300 instead of
                // Gray900, and in the dark theme Gray600 instead of White.
                global::Microsoft.Maui.Controls.BindingBase ct = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"]
                });
                o.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                    Value = ct
                });
                p.States.Add(o);
                global::Microsoft.Maui.Controls.VisualStateGroupList r = new global::Microsoft.Maui.Controls.VisualStateGroupList();
                r.Add(p);
                // Attaching the group list through a Setter gives every Label that uses this style
                // these states, without each label declaring them.
                di.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                    Value = r
                });
                return di;
            }
        }
    }
}
