/*
 * Builds the style for Editor controls in code, taking each colour, font and size from named
 * resources through FindStyleResource, which checks this dictionary before the application's
 * resources.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : ResourceDictionary
    {
        private Style CreateEditorStyle()
        {
            return new Style(typeof(Editor))
            {
Setters =
                    {
new Setter {
 Property = Editor.TextColorProperty,
 Value = AppThemeValue.Binding(FindStyleResource ("Black"), FindStyleResource ("White"))}, new Setter {
 Property = VisualElement.BackgroundColorProperty,
 Value = Colors.Transparent }, new Setter {
 Property = Editor.FontFamilyProperty,
 Value = FindStyleResource ("DefaultFontFamily") }, new Setter {
 Property = Editor.FontSizeProperty,
 Value = FindStyleResource ("FontSizeNormal") }, new Setter {
 Property = Editor.PlaceholderColorProperty,
 Value = AppThemeValue.Binding(FindStyleResource ("Gray200"), FindStyleResource ("Gray500"))}, new Setter {
 Property = VisualStateManager.VisualStateGroupsProperty,
 Value = new VisualStateGroupList () {         new VisualStateGroup () { Name = "CommonStates",
States = {new VisualState () {Name = "Normal"}, new VisualState () {Name = "Disabled",
Setters = { new Setter {
 // Only the Disabled state changes the text colour; Normal has no setters, so the style's base
 // setters apply.
 Property = Editor.TextColorProperty,
 Value = AppThemeValue.Binding(FindStyleResource ("Gray300"), FindStyleResource ("Gray600"))}} }}} }},
}
            };
        }

        private object FindStyleResource(string key)
        {
            // Keys in this dictionary take precedence over application-level ones.
            if (TryGetValue(key, out var value))
                return value;
            object appValue = null;
            // If Application.Current is null or lacks the key, appValue stays null, so a missing
            // resource yields a null setter value rather than an exception.
            Application.Current?.Resources.TryGetValue(key, out appValue);
            return appValue;
        }
    }
}
