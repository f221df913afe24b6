/*
 * Builds two control styles in code for the shared style dictionary: a transparent, borderless
 * ImageButton style with a visual-state group, and a 45-by-45 Button style layered on an existing
 * one. Each method creates a Style, adds property setters and returns it typed as object. Colors
 * and the base style are looked up through FindStaticResource by the keys Gray200, Gray600, Ripple
 * and LabelButtonStyle, so those keys must be reachable through that lookup.
 */
namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary: global::Microsoft.Maui.Controls.ResourceDictionary
    {
        private
            #nullable disable
            sealed partial class StyleBuilder
            {

                /// <summary>
                /// Setters added directly to the style are the baseline values, which apply
                /// whenever no visual-state setter overrides them.
                /// </summary>
                internal object CreateImageButtonStyle()
                {
                    var style=new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.ImageButton));
                    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,Value = global::Microsoft.Maui.Graphics.Colors.Transparent});
                    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.ImageButton.CornerRadiusProperty,Value = 8 });
                    // BorderWidth is a double property, so the zero is cast to double rather than
                    // boxed as an int.
                    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.ImageButton.BorderWidthProperty,Value = (double)0});
                    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.ImageButton.PaddingProperty,Value = new global::Microsoft.Maui.Thickness(0) });
                    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.View.MarginProperty,Value = new global::Microsoft.Maui.Thickness(0) });

                    var commonStates=new global::Microsoft.Maui.Controls.VisualStateGroup{Name = "CommonStates"};

                    // Normal has no setters. Entering it drops the Disabled or Pressed background,
                    // so the style's Transparent value applies again.
                    var normalState=new global::Microsoft.Maui.Controls.VisualState{Name = "Normal"};
                    commonStates.States.Add(normalState);

                    var disabledState=new global::Microsoft.Maui.Controls.VisualState{Name = "Disabled"};
                    // The disabled background is built from two resources combined by
                    // AppThemeValue.Binding.
                    var disabledBackground=AppThemeValue.Binding(FindStaticResource("Gray200"), FindStaticResource("Gray600"));
                    disabledState.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,Value = disabledBackground});
                    commonStates.States.Add(disabledState);

                    var pressedState=new global::Microsoft.Maui.Controls.VisualState{Name = "Pressed"};
                    // Ripple is passed in both slots, so the pressed background is the same for
                    // either value AppThemeValue.Binding chooses between.
                    var pressedBackground=AppThemeValue.Binding(FindStaticResource("Ripple"), FindStaticResource("Ripple"));
                    pressedState.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,Value = pressedBackground});
                    commonStates.States.Add(pressedState);

                    var stateGroups=new global::Microsoft.Maui.Controls.VisualStateGroupList();
                    stateGroups.Add(commonStates);
                    // The state groups are applied through a style setter, so they come with the
                    // style instead of being set on each control.
                    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,Value = stateGroups});
                    return style;
                }

                internal object CreateSquareLabelButtonStyle()
                {
                    var style=new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));
                    // BasedOn brings in the setters of LabelButtonStyle, and the setters below
                    // override any of the same properties. The explicit cast throws if that
                    // resource is not a Style.
                    style.BasedOn=(global::Microsoft.Maui.Controls.Style)FindStaticResource("LabelButtonStyle");
                    // Width and height both request 45 to make the button square. A parent layout
                    // can still constrain these requests.
                    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty,Value = (double)45});
                    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty,Value = (double)45});
                    // A zero margin replaces any margin the base style sets.
                    style.Setters.Add(new global::Microsoft.Maui.Controls.Setter{Property = global::Microsoft.Maui.Controls.View.MarginProperty,Value = new global::Microsoft.Maui.Thickness(0, 0, 0, 0) });
                    return style;
                }
            }
    }
}
