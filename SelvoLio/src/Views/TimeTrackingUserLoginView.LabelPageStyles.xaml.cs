/*
 * Builds two MAUI styles in code for the login view, one for labels and one for pages. Each
 * light/dark color pair is read from the root view's resource dictionary by key and wrapped in an
 * app-theme binding, so the colors follow the current system theme. The keys are looked up when
 * each method runs, so they must already be in the root's Resources by then.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;
using iOSPage = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;

namespace SelvoLio.Views
{
  public partial class TimeTrackingUserLoginView
  {
    private sealed partial class btm(TimeTrackingUserLoginView __root)
    {
      /// <summary>
      /// Returns a new Style on each call. Labels get zero padding and margin, a fixed font family,
      /// the double0 size and a themed text color, which the Disabled state replaces with a dimmer
      /// pair.
      /// </summary>
      internal Style CreateLabelStyle ()
      {
        Style labelStyle = new Style (typeof (Label));

        global::Microsoft.Maui.Controls.BindingBase textColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
          Light = (Color) __root.Resources ["Gray900"],
          Dark = (Color) __root.Resources ["White"]
        });
        labelStyle.Setters.Add (new Setter () {Property = Label.TextColorProperty, Value = textColor});
        labelStyle.Setters.Add (new Setter () {Property = Label.FontFamilyProperty, Value = "OpenSansRegular"});
        labelStyle.Setters.Add (new Setter () {Property = Label.PaddingProperty, Value = new Thickness (0d)});
        labelStyle.Setters.Add (new Setter () {Property = View.MarginProperty, Value = new Thickness (0d)});
        labelStyle.Setters.Add (new Setter () {Property = Label.FontSizeProperty, Value = double0});

        VisualStateGroup commonStates = new VisualStateGroup ();
        commonStates.Name = "CommonStates";

        // Normal has no setters, so when a label leaves Disabled it goes back to the text color
        // set at style level.
        VisualState normalState = new VisualState ();
        normalState.Name = "Normal";
        commonStates.States.Add (normalState);

        VisualState disabledState = new VisualState ();
        disabledState.Name = "Disabled";
        global::Microsoft.Maui.Controls.BindingBase disabledTextColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
          Light = (Color) __root.Resources ["Gray300"],
          Dark = (Color) __root.Resources ["Gray600"]
        });
        disabledState.Setters.Add (new Setter () {Property = Label.TextColorProperty, Value = disabledTextColor});
        commonStates.States.Add (disabledState);

        VisualStateGroupList stateGroups = new VisualStateGroupList ();
        stateGroups.Add (commonStates);
        // The visual state groups are attached through a style setter so that they apply to each
        // label using this style.
        labelStyle.Setters.Add (new Setter () {Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups});

        return labelStyle;
      }

      internal Style CreatePageStyle ()
      {
        Style pageStyle = new Style (typeof (Page));
        // Lets ContentPage and other Page subclasses pick up this style, not only pages typed
        // exactly as Page.
        pageStyle.ApplyToDerivedTypes = true;

        // iOS safe-area insets are turned off here. Padding then comes from the dynamic
        // PageSafeAreaPadding resource and is updated whenever that resource changes.
        pageStyle.Setters.Add (new Setter () {Property = iOSPage.UseSafeAreaProperty, Value = false});
        pageStyle.Setters.Add (new Setter () {Property = Page.PaddingProperty, Value = new DynamicResource ("PageSafeAreaPadding")});

        global::Microsoft.Maui.Controls.BindingBase backgroundColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
          Light = (Color) __root.Resources ["White"],
          Dark = (Color) __root.Resources ["Black"]
        });
        pageStyle.Setters.Add (new Setter () {Property = VisualElement.BackgroundColorProperty, Value = backgroundColor});

        return pageStyle;
      }
    }
  }
}
