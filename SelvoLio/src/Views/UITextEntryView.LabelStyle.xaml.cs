/*
 * Builds the style that labels inside the text entry view use. The style gives them a theme-aware
 * text color, a fixed font family, zero padding and margin, and the normal font size. A Disabled
 * visual state switches the text to dimmer light and dark colors.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
namespace SelvoLio.Views;

public partial class UITextEntryView : ContentView
{
    /// <summary>
    /// Color and font-size values are read from this view's Resources at call time, so those keys
    /// must already be defined when the method runs.
    /// </summary>
    private Style CreateLabelStyle()
    {
        // A new Style object is built on every call rather than shared.
        return new Style(typeof(Label))
        {
            Setters =
            {
                new Setter {Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {Light = (Color)this.Resources["Gray900"], Dark = (Color)this.Resources["White"]}) },
                new Setter {Property = Label.FontFamilyProperty, Value = "OpenSansRegular"  },
                new Setter {Property = Label.PaddingProperty, Value = new Thickness(0) },
                new Setter {Property = Label.MarginProperty, Value = new Thickness(0) },
                new Setter {Property = Label.FontSizeProperty, Value = Resources["FontSizeNormal"]},
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = new VisualStateGroupList
                    {
                        new VisualStateGroup
                        {
                            // VisualStateManager switches between the states of this group when a
                            // label's IsEnabled changes.
                            Name="CommonStates",
                            States=
                            {
                                new VisualState
                                {
                                    // Normal has no setters, so re-enabling a label brings back
                                    // the style's base text color.
                                    Name="Normal"
                                },
                                new VisualState
                                {
                                    Name="Disabled",
                                    Setters =
                                    {
                                        new Setter
                                        {
                                            Property=Label.TextColorProperty,
                                            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                // Gray300 is used in light theme and Gray600 in dark
                                                // theme while the label is disabled.
                                                Light=(Color)Resources["Gray300"],
                                                Dark=(Color)Resources["Gray600"]
                                            })
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        };
    }
}
