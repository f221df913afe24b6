/*
 * Builds a MAUI Button style for a flat, borderless, transparent button whose text color comes
 * from named color resources paired through AppThemeValue.Binding. Visual states fade the button
 * when disabled and fill it with the Ripple color, with a different text color, while pressed.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources.Styles {
    public partial class StylesDictionary {

        /// <summary>
        /// Each call builds a new Style, and FindResource runs while it is built, so the color
        /// resources are looked up at that moment.
        /// </summary>
        private Style CreateClearButtonStyle() {
            Style style = new Style(typeof(Button));
            style.Setters.Add(new Setter {
                Property = Button.CornerRadiusProperty,
                Value = 8,
            });
            style.Setters.Add(new Setter {
                Property = Button.BorderWidthProperty,
                Value = 0d,
            });
            style.Setters.Add(new Setter {
                Property = Button.PaddingProperty,
                Value = new Thickness(0d, 10d),
            });
            style.Setters.Add(new Setter {
                Property = View.MarginProperty,
                Value = new Thickness(0d),
            });
            style.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = Colors.Transparent,
            });
            style.Setters.Add(new Setter {
                Property = Button.TextColorProperty,
                Value = AppThemeValue.Binding(FindResource("Gray900"), FindResource("White")),
            });

            // VisualStateManager activates states by name, so the group name and the Normal,
            // Disabled and Pressed names must match the names it uses for buttons.
            VisualStateGroup commonStates = new VisualStateGroup {
                Name = "CommonStates",
            };

            VisualState normal = new VisualState {
                Name = "Normal",
            };
            normal.Setters.Add(new Setter {
                Property = VisualElement.OpacityProperty,
                Value = 1d,
            });
            commonStates.States.Add(normal);

            VisualState disabled = new VisualState {
                Name = "Disabled",
            };
            // A disabled button stays transparent and drops to a quarter of its opacity.
            disabled.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = Colors.Transparent,
            });
            disabled.Setters.Add(new Setter {
                Property = VisualElement.OpacityProperty,
                Value = 0.25,
            });
            commonStates.States.Add(disabled);

            VisualState pressed = new VisualState {
                Name = "Pressed",
            };
            pressed.Setters.Add(new Setter {
                Property = VisualElement.OpacityProperty,
                Value = 1d,
            });
            pressed.Setters.Add(new Setter {
                Property = Button.TextColorProperty,
                Value = AppThemeValue.Binding(FindResource("Gray950"), FindResource("Gray200")),
            });
            // Both arguments are Ripple, so the pressed fill is the same color whichever resource
            // AppThemeValue.Binding picks.
            pressed.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeValue.Binding(FindResource("Ripple"), FindResource("Ripple")),
            });
            commonStates.States.Add(pressed);

            VisualStateGroupList visualStateGroupList = new VisualStateGroupList();
            visualStateGroupList.Add(commonStates);
            // The states are attached through a style setter, so any Button using this style gets
            // the state group.
            style.Setters.Add(new Setter {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroupList,
            });
            return style;
        }
    }
}
