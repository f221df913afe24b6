/*
 * Builds an Editor style in code for the keyboard overlay, with theme-dependent text and
 * placeholder colors taken from the view's resources, a transparent background, a fixed font
 * family and size, and a disabled visual state that dims the text. Resource values are read once,
 * when the method runs, so the keys must resolve at that point and later changes to those
 * resources do not reach the returned style.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class KeyboardOverlayView : ContentView
    {
        private Style CreateEditorStyle()
        {
            var editorStyle = new Style(typeof(Editor));

            // The Light and Dark colors are looked up here and passed to AppThemeBindings.Create,
            // and its result becomes the setter value.
            editorStyle.Setters.Add(new Setter
            {
                Property = Editor.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Black"],
                    Dark = (Color)Resources["White"]
                })
            });

            editorStyle.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = Colors.Transparent
            });

            editorStyle.Setters.Add(new Setter
            {
                Property = Editor.FontFamilyProperty,
                Value = "OpenSansRegular"
            });

            // The unbox cast needs the resource to be stored as a double, so an integer value
            // under this key would throw.
            editorStyle.Setters.Add(new Setter
            {
                Property = Editor.FontSizeProperty,
                Value = (double)Resources["FontSizeNormal"]
            });

            editorStyle.Setters.Add(new Setter
            {
                Property = Editor.PlaceholderColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray200"],
                    Dark = (Color)Resources["Gray500"]
                })
            });

            // The empty Normal state lets the editor leave Disabled and return to the style's text
            // color; without it the dimmed color would stay.
            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(new VisualState { Name = "Normal" });

            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = Editor.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray300"],
                    Dark = (Color)Resources["Gray600"]
                })
            });
            commonStates.States.Add(disabledState);

            // The group list is applied through a style setter, so every Editor using this style
            // gets these states.
            var stateGroups = new VisualStateGroupList { commonStates };

            editorStyle.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = stateGroups
            });

            return editorStyle;
        }
    }
}
