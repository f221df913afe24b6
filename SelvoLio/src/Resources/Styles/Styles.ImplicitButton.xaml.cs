/*
 * Builds the default look for Button as a code-built Style and returns it. Most colours are themed
 * through the local helper, which pairs a light and a dark resource key, so they follow the app
 * theme. Visual states for pressed and disabled then override the background and text colour on
 * top of the base setters.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : Microsoft.Maui.Controls.ResourceDictionary
    {
        private sealed partial class ButtonStyleBuilder
        {
            internal object CreateButtonStyle()
            {

                // Looks up both keys through __root and hands the light value first and the dark
                // value second to AppThemeValue.Binding.
                BindingBase Themed(string lightKey, string darkKey) =>
                    AppThemeValue.Binding(__root.FindResource(lightKey), __root.FindResource(darkKey));

                var style = new Style(typeof(Button));
                style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Gray100", "Gray700") });
                style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Themed("Gray900", "White") });
                style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 6 });
                style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
                style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Themed("Gray200", "Gray600") });
                // Phones get a 20 font size. Any other idiom falls back to Default, which is 22.
                style.Setters.Add(new Setter
                {
                    Property = Button.FontSizeProperty,
                    Value = new OnIdiom<double>
                    {
                        Default = 22d,
                        Phone = 20d
                    }
                });
                style.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold });
                style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Microsoft.Maui.Thickness(0d) });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                // Normal has no setters, so when the button returns to this state the style's base
                // setters above apply again.
                commonStates.States.Add(new VisualState { Name = "Normal" });

                var pressed = new VisualState { Name = "Pressed" };
                pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Gray200", "Gray600") });
                commonStates.States.Add(pressed);

                var disabled = new VisualState { Name = "Disabled" };
                // Disabled reuses the Pressed background keys, Gray200 and Gray600. Only its
                // dimmer text colour tells the two apart.
                disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Gray200", "Gray600") });
                disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Themed("Gray400", "Gray500") });
                commonStates.States.Add(disabled);

                var groups = new VisualStateGroupList { commonStates };
                // The state groups are set through a style setter so that each button using this
                // style gets them.
                style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

                return style;
            }
        }
    }
}
