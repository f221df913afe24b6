/*
 * Builds three implicit style objects for the multi-text-items dialog: one for Label, one for Page
 * and its subclasses, and one for Border. Each method constructs a new Style on every call. Theme
 * colors are read from __root.Resources by key while the style is being built, so those keys must
 * already exist by then. Each Light/Dark pair is wrapped by AppThemeBindings.Create.
 */
namespace SelvoLio.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class MultiTextItemsDialog : global::Microsoft.Maui.Controls.ContentPage
{
    private sealed partial class BindingExtensionWrapper0
    {
        /// <summary>
        /// Label style that clears padding and margin and sets font and text color. A visual-state
        /// group then overrides the color while the label is disabled.
        /// </summary>
        internal global::Microsoft.Maui.Controls.Style SelvoLio_Views_MultiTextItemsDialogXaml0() => new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label)) { Setters = {
        new global::Microsoft.Maui.Controls.Setter() {
Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["Gray900"],Dark = __root.Resources["White"]})
}
, new global::Microsoft.Maui.Controls.Setter() {
Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = "OpenSansRegular"
}
, new global::Microsoft.Maui.Controls.Setter() {
Property = global::Microsoft.Maui.Controls.Label.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(0)
}
, new global::Microsoft.Maui.Controls.Setter() {
Property = global::Microsoft.Maui.Controls.Label.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0)
}
, new global::Microsoft.Maui.Controls.Setter() {
// The size comes from the double0 field, not a literal, so any change to it belongs there.
Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty, Value = double0
}
, new global::Microsoft.Maui.Controls.Setter() {
// The VisualStateManager drives Normal and Disabled through the group named CommonStates, so
// renaming the group or its states stops the Disabled color from being applied.
Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = new global::Microsoft.Maui.Controls.VisualStateGroupList() {new global::Microsoft.Maui.Controls.VisualStateGroup() {
Name = "CommonStates", States = {new global::Microsoft.Maui.Controls.VisualState() {
// Normal has no setters, so the label falls back to the style's own TextColor setter.
Name = "Normal"                }
, new global::Microsoft.Maui.Controls.VisualState() {
Name = "Disabled", Setters = {new global::Microsoft.Maui.Controls.Setter() {
// Disabled uses the lighter Gray300 in the light theme and the darker Gray600 in the dark theme.
Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["Gray300"],Dark = __root.Resources["Gray600"]})
}
}}}}}
}
}};

        /// <summary>
        /// ApplyToDerivedTypes lets ContentPage and other Page subclasses pick up this style;
        /// without it, only the exact Page type would match.
        /// </summary>
        internal global::Microsoft.Maui.Controls.Style SelvoLio_Views_MultiTextItemsDialogXaml1() => new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Page)) { ApplyToDerivedTypes = true, Setters = {
        new global::Microsoft.Maui.Controls.Setter() {
// Turning off the iOS safe area shifts inset handling onto the padding setter below.
Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false
}
, new global::Microsoft.Maui.Controls.Setter() {
// Because the padding is a dynamic resource, it updates whenever PageSafeAreaPadding changes.
Property = global::Microsoft.Maui.Controls.Page.PaddingProperty, Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding")
}
, new global::Microsoft.Maui.Controls.Setter() {
Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["White"],Dark = __root.Resources["Black"]})
}
}};

        internal global::Microsoft.Maui.Controls.Style SelvoLio_Views_MultiTextItemsDialogXaml2() => new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border)) { Setters = {
        new global::Microsoft.Maui.Controls.Setter() {
Property = global::Microsoft.Maui.Controls.Border.StrokeProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["Gray200"],Dark = __root.Resources["Gray500"]})
}
, new global::Microsoft.Maui.Controls.Setter() {
// The converter parses the string into a shape; the `as` cast yields null if the result isn't an
// IShape.
Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty, Value = new global::Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as global::Microsoft.Maui.Graphics.IShape
}
, new global::Microsoft.Maui.Controls.Setter() {
Property = global::Microsoft.Maui.Controls.Border.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0)
}
, new global::Microsoft.Maui.Controls.Setter() {
// The d suffix makes the literal a double, matching the type of StrokeThickness.
Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty, Value = 1d
}
}};
    }
}
