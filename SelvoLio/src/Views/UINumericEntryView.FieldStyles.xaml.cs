/*
 * Builds two code-defined styles for this view, one for labels and one for image buttons. Every
 * resource key is resolved through FindResource, which checks the view's own dictionary before the
 * application's. The label style needs a double under the font size key. The button style adds
 * visual states that recolour its background when disabled or pressed.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
	public partial class UINumericEntryView : ContentView
	{
		/// <summary>
		/// Returns null only when neither dictionary holds the key; a missing application also
		/// counts as not found.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}

		private Style CreateLabelStyle()
		{
			// Unboxing a null or non-double value here throws, so the key must resolve to a
			// double.
			double fontSize = (double)FindResource("FontSizeNormal");

			Style style = new Style(typeof(Label));
			style.Setters.Add(new Setter
			{
				Property = Label.FontFamilyProperty,
				Value = FindResource("DefaultFontFamily")
			});
			style.Setters.Add(new Setter
			{
				Property = Label.FontSizeProperty,
				Value = (double)new OnIdiom<double>
				{
					// Phone and Default are both the same size, so the size comes out the same on
					// every idiom.
					Phone = fontSize,
					Default = fontSize
				}
			});
			style.Setters.Add(new Setter
			{
				Property = Label.HorizontalTextAlignmentProperty,
				Value = TextAlignment.Start
			});
			style.Setters.Add(new Setter
			{
				Property = View.VerticalOptionsProperty,
				Value = LayoutOptions.End
			});
			style.Setters.Add(new Setter
			{
				Property = View.HorizontalOptionsProperty,
				Value = LayoutOptions.Start
			});
			style.Setters.Add(new Setter
			{
				Property = View.MarginProperty,
				Value = new Thickness(0.0, 0.0, 0.0, 0.0)
			});
			return style;
		}

		private Style CreateImageButtonStyle()
		{
			Style style = new Style(typeof(ImageButton));
			style.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = Colors.Transparent
			});
			style.Setters.Add(new Setter
			{
				Property = ImageButton.CornerRadiusProperty,
				Value = 8
			});
			style.Setters.Add(new Setter
			{
				Property = ImageButton.BorderWidthProperty,
				Value = 0.0
			});
			style.Setters.Add(new Setter
			{
				Property = ImageButton.PaddingProperty,
				Value = new Thickness(0.0)
			});
			style.Setters.Add(new Setter
			{
				Property = View.MarginProperty,
				Value = new Thickness(0.0)
			});

			// The group and state names must match the ones the visual state manager raises, or
			// the setters never apply.
			VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

			// Normal has no setters, so leaving Disabled or Pressed returns the background to the
			// style's transparent value.
			VisualState normalState = new VisualState { Name = "Normal" };
			commonStates.States.Add(normalState);

			VisualState disabledState = new VisualState { Name = "Disabled" };
			disabledState.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					Light = (Color)FindResource("Gray200"),
					Dark = (Color)FindResource("Gray600")
				})
			});
			commonStates.States.Add(disabledState);

			VisualState pressedState = new VisualState { Name = "Pressed" };
			pressedState.Setters.Add(new Setter
			{
				Property = VisualElement.BackgroundColorProperty,
				Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
					// The same resource is used for both themes, so pressed looks identical in
					// light and dark.
					Light = (Color)FindResource("Ripple"),
					Dark = (Color)FindResource("Ripple")
				})
			});
			commonStates.States.Add(pressedState);

			VisualStateGroupList visualStateGroups = new VisualStateGroupList();
			visualStateGroups.Add(commonStates);

			style.Setters.Add(new Setter
			{
				Property = VisualStateManager.VisualStateGroupsProperty,
				Value = visualStateGroups
			});
			return style;
		}
	}
}
