/*
 * Builds a Style for Shell and its subclasses whose colour setters follow the light or dark app
 * theme. A local lookup resolves each named colour resource, and Themed pairs a light and a dark
 * key into a theme binding. Every key is resolved while the style is being built, not when a theme
 * changes.
 */
namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
{
    private sealed partial class StyleBuilder
    {
        internal global::Microsoft.Maui.Controls.Style CreateShellStyle()
        {
            // Looks in __root first when it is a ResourceDictionary, then in the current
            // Application's resources, so a key in __root shadows an app-level key with the same
            // name.
            object StaticResource(string key)
            {
                if (__root is global::Microsoft.Maui.Controls.ResourceDictionary resources && resources.TryGetValue(key, out var value))
                {
                    return value;
                }

                if (global::Microsoft.Maui.Controls.Application.Current != null && global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                // A missing key fails style creation outright rather than leaving a setter without
                // a value.
                throw new global::System.Collections.Generic.KeyNotFoundException($"StaticResource not found for key {key}");
            }

            BindingBase Themed(string light, string dark)
            {
                // Both keys are looked up right away, so a missing dark key throws even in an app
                // that only ever shows the light theme.
                return AppThemeValue.Binding(StaticResource(light), StaticResource(dark));
            }

            global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Shell));
            // Without this, a Shell subclass would not pick up these setters, because the style
            // would only match Shell itself.
            style.ApplyToDerivedTypes = true;

            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Shell.BackgroundColorProperty, Value = Themed("White", "Gray900") });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Shell.ForegroundColorProperty, Value = Themed("Gray900", "White") });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Shell.TitleColorProperty, Value = Themed("Gray900", "White") });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Shell.DisabledColorProperty, Value = Themed("Gray200", "Gray900") });
            // Both themes name Gray200, so this colour stays the same when the theme switches.
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Shell.UnselectedColorProperty, Value = Themed("Gray200", "Gray200") });
            // A plain value, not a theme binding, so the navigation bar has no shadow in either
            // theme.
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Shell.NavBarHasShadowProperty, Value = false });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Shell.TabBarBackgroundColorProperty, Value = Themed("White", "Black") });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Shell.TabBarForegroundColorProperty, Value = Themed("Primary", "White") });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Shell.TabBarTitleColorProperty, Value = Themed("Primary", "White") });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Shell.TabBarUnselectedColorProperty, Value = Themed("Gray900", "Gray200") });

            // Nothing here adds the style to a dictionary.
            return style;
        }
    }
}
