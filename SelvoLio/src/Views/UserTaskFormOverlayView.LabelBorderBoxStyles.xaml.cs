/*
 * Builds three Style objects, for Label, Border and BoxView, whose colours are read from the
 * enclosing view's Resources and passed as light/dark pairs to AppThemeBindings.Create. Each
 * method returns a new Style on every call and reads its colour keys at call time, so those
 * resources must already be loaded.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UserTaskFormOverlayView : ContentView
{
	private sealed partial class bto(UserTaskFormOverlayView __root)
	{
		internal Style CreateLabelStyle()
		{
			Style labelStyle = new Style(typeof(Label));
			labelStyle.Setters.Add(new Setter
			{
				Property = Label.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// Each key must exist in __root.Resources and hold a Color, or the lookup or
					// the cast throws while the style is built.
					Light = (Color)__root.Resources["Gray900"],
					Dark = (Color)__root.Resources["White"]
				})
			});
			labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
			// Padding and margin are both zeroed, so labels using this style add no spacing of
			// their own.
			labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
			labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
			labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = double1 });

			VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
			// The empty Normal state lets an enabled label drop the Disabled colour again; without
			// it the Disabled setter would stay applied.
			commonStates.States.Add(new VisualState { Name = "Normal" });
			VisualState disabledState = new VisualState { Name = "Disabled" };
			disabledState.Setters.Add(new Setter
			{
				Property = Label.TextColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray300"],
					Dark = (Color)__root.Resources["Gray600"]
				})
			});
			commonStates.States.Add(disabledState);
			VisualStateGroupList stateGroups = new VisualStateGroupList();
			stateGroups.Add(commonStates);
			// The state groups are set through a style setter, so every label using this style
			// gets the same Disabled colouring.
			labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
			return labelStyle;
		}

		internal Style CreateBorderStyle()
		{
			Style borderStyle = new Style(typeof(Border));
			borderStyle.Setters.Add(new Setter
			{
				Property = Border.StrokeProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray200"],
					Dark = (Color)__root.Resources["Gray500"]
				})
			});
			// A Rectangle stroke shape draws square corners with the 1-unit stroke set below.
			borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
			borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
			borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
			return borderStyle;
		}

		internal Style CreateBoxViewStyle()
		{
			Style boxViewStyle = new Style(typeof(BoxView));
			boxViewStyle.Setters.Add(new Setter
			{
				Property = BoxView.ColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)__root.Resources["Gray950"],
					Dark = (Color)__root.Resources["Gray200"]
				})
			});
			return boxViewStyle;
		}
	}
}
