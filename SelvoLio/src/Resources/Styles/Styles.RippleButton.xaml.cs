/*
 * Builds a MAUI Style for Button in code, the way a XAML StaticResource lookup would. Each value
 * comes from the local helper Resource, which checks the dictionary's __root first and then the
 * running application's resources. Theme-dependent colours pair a light key with a dark key
 * through AppThemeValue.Binding. A CommonStates visual state group with Normal, Disabled and
 * Pressed states overrides text and background colours for each state. Every key is resolved when
 * CreateButtonStyle runs, so all of them must already be registered at that point.
 */
namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        private sealed partial class StyleBuilder
        {
            /// <summary>
            /// Each call builds and returns a new Style instance and repeats every resource lookup.
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style CreateButtonStyle()
            {
                // Lookup order matters: a key in __root wins over the same key in the
                // application's resources. A key found in neither, for example "Gray100", throws
                // XamlParseException and aborts building the whole style.
                object Resource(string key)
                {
                    if (__root.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                    var application = global::Microsoft.Maui.Controls.Application.Current;
                    // Before an application exists, Current is null and only __root is searched.
                    if (application != null && application.Resources.TryGetValue(key, out value))
                    {
                        return value;
                    }
                    throw new global::Microsoft.Maui.Controls.Xaml.XamlParseException($"StaticResource not found for key {key}");
                }

                // Both keys are resolved immediately, so a missing dark key throws even while the
                // app runs in light theme.
                BindingBase Themed(string lightKey, string darkKey)
                {
                    return AppThemeValue.Binding(Resource(lightKey), Resource(darkKey));
                }

                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));

                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = Themed("Black", "White") });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = Themed("Gray100", "Gray600") });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Button.FontFamilyProperty, Value = Resource("DefaultFontFamily") });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Button.FontSizeProperty, Value = Resource("FontSizeNormal") });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Button.CornerRadiusProperty, Value = 8 });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Button.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(10) });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0) });

                var commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup() { Name = "CommonStates" };

                // Normal has no setters, so entering it drops the Disabled or Pressed overrides
                // and the style's base setters show again.
                var normal = new global::Microsoft.Maui.Controls.VisualState() { Name = "Normal" };
                commonStates.States.Add(normal);

                var disabled = new global::Microsoft.Maui.Controls.VisualState() { Name = "Disabled" };
                disabled.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = Themed("Gray400", "Gray200") });
                disabled.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = Themed("Gray200", "Gray600") });
                commonStates.States.Add(disabled);

                var pressed = new global::Microsoft.Maui.Controls.VisualState() { Name = "Pressed" };
                pressed.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = Themed("Gray950", "Gray200") });
                // The same "Ripple" key is passed for both themes, so the pressed background does
                // not change with the theme.
                pressed.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = Themed("Ripple", "Ripple") });
                commonStates.States.Add(pressed);

                var stateGroups = new global::Microsoft.Maui.Controls.VisualStateGroupList();
                stateGroups.Add(commonStates);

                // The state groups are set through a Setter, so every Button that uses this style
                // receives them.
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter() { Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
                return style;
            }
        }
    }
}
