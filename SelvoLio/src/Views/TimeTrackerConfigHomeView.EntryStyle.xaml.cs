/*
 * Builds a new Style for Entry controls from colour resources held by __root: theme-dependent text
 * and placeholder colours, a transparent background, a fixed font family and a font size from
 * double1. It also attaches a CommonStates visual state group whose Disabled state swaps the text
 * colour, so greyed-out entries follow the light or dark theme.
 */
#pragma warning disable
namespace SelvoLio.Views;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

public partial class TimeTrackerConfigHomeView : global::Microsoft.Maui.Controls.ContentPage
{
private sealed partial class bsm
{
internal global::Microsoft.Maui.Controls.Style CreateEntryStyle()
{
global::Microsoft.Maui.Controls.Style entryStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Entry));

// Colours are read by key from __root's resources when the method runs, so those keys must already
// exist and hold Color values, or the lookup or cast throws.
global::Microsoft.Maui.Graphics.Color black = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Black"];
global::Microsoft.Maui.Graphics.Color white = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"];
entryStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
{
  Property = global::Microsoft.Maui.Controls.Entry.TextColorProperty,
  Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
    Light = black,
    Dark = white
  })
});

entryStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
{
  Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
  Value = global::Microsoft.Maui.Graphics.Colors.Transparent
});

entryStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
{
  Property = global::Microsoft.Maui.Controls.Entry.FontFamilyProperty,
  Value = "OpenSansRegular"
});

entryStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
{
  // The size comes from the double1 field of this class, so that field must hold its value before
  // this method is called.
  Property = global::Microsoft.Maui.Controls.Entry.FontSizeProperty,
  Value = double1
});

global::Microsoft.Maui.Graphics.Color gray400 = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray400"];
global::Microsoft.Maui.Graphics.Color gray500 = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray500"];
entryStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
{
  Property = global::Microsoft.Maui.Controls.Entry.PlaceholderColorProperty,
  Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
    Light = gray400,
    Dark = gray500
  })
});

global::Microsoft.Maui.Controls.VisualStateGroup commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup();
commonStates.Name = "CommonStates";
// The empty Normal state gives the state manager a target to return to, so re-enabling an entry
// drops the Disabled text colour.
global::Microsoft.Maui.Controls.VisualState normalState = new global::Microsoft.Maui.Controls.VisualState();
normalState.Name = "Normal";
commonStates.States.Add(normalState);
global::Microsoft.Maui.Controls.VisualState disabledState = new global::Microsoft.Maui.Controls.VisualState();
disabledState.Name = "Disabled";
global::Microsoft.Maui.Graphics.Color gray300 = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"];
global::Microsoft.Maui.Graphics.Color gray600 = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"];
// Disabled overrides only the text colour; background, font and placeholder keep the base style
// values.
disabledState.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
{
  Property = global::Microsoft.Maui.Controls.Entry.TextColorProperty,
  Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
    Light = gray300,
    Dark = gray600
  })
});
commonStates.States.Add(disabledState);
global::Microsoft.Maui.Controls.VisualStateGroupList visualStateGroups = new global::Microsoft.Maui.Controls.VisualStateGroupList();
visualStateGroups.Add(commonStates);
entryStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
{
  Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
  Value = visualStateGroups
});

// Each call builds a fresh Style and state group list.
return entryStyle;
}
}
}
