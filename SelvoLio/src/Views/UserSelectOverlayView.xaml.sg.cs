/*
 * Builds a reusable Button style with a fixed shape and spacing, a transparent background and
 * theme-dependent text colors read from the root view's resources. Its visual states dim the
 * button when disabled and, while it is pressed, change the text color and fill it with the ripple
 * color.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
	public partial class UserSelectOverlayView : ContentView
	{
		private sealed partial class ResourceFactory
		{
			internal object CreateButtonStyle()
			{
				var style = new Style(typeof(Button));
				// Setter values must match each property's type, hence the int corner radius here
				// and double literals for border width and opacity.
				style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
				style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
				// With two values, Thickness gives 0 on the left and right and 10 on the top and
				// bottom.
				style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d, 10d) });
				style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
				style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
				style.Setters.Add(new Setter
				{
					Property = Button.TextColorProperty,
					Value = new AppThemeBinding
					{
						Light = (Color)((VisualElement)__root).Resources["Gray900"],
						Dark = (Color)((VisualElement)__root).Resources["White"]
					}
				});

				// Normal sets opacity back to 1, so a button leaving Disabled (0.25) returns to
				// full strength.
				var normal = new VisualState { Name = "Normal" };
				normal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });

				var disabled = new VisualState { Name = "Disabled" };
				disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
				disabled.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.25 });

				var pressed = new VisualState { Name = "Pressed" };
				pressed.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
				pressed.Setters.Add(new Setter
				{
					Property = Button.TextColorProperty,
					Value = new AppThemeBinding
					{
						Light = (Color)((VisualElement)__root).Resources["Gray950"],
						Dark = (Color)((VisualElement)__root).Resources["Gray200"]
					}
				});
				// Both theme branches use the same Ripple resource, so the pressed fill is the
				// same in either theme.
				pressed.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = new AppThemeBinding
					{
						Light = (Color)((VisualElement)__root).Resources["Ripple"],
						Dark = (Color)((VisualElement)__root).Resources["Ripple"]
					}
				});

				// The group is named CommonStates so the VisualStateManager switches among Normal,
				// Disabled and Pressed automatically.
				var commonStates = new VisualStateGroup { Name = "CommonStates" };
				commonStates.States.Add(normal);
				commonStates.States.Add(disabled);
				commonStates.States.Add(pressed);

				var visualStateGroups = new VisualStateGroupList();
				visualStateGroups.Add(commonStates);
				// Setting the group list through the style gives these states to every button that
				// uses it.
				style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

				return style;
			}
		}
	}
}
