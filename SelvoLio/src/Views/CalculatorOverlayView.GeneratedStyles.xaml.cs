/*
 * Builds three MAUI styles in code, one each for buttons, labels and borders, from colors looked
 * up by key in `__root.Resources`. Each lookup casts its entry to `Color`, so a missing key or an
 * entry of another type throws when the style is built. Label and border colors go through
 * `CreateThemeBinding`, which pairs a light-theme color with a dark-theme color in one binding.
 * The button style extends the shared `CalculatorOverlayButtonStyle`, so that resource must be
 * present when `CreateHighlightedButtonStyle` runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
	public partial class CalculatorOverlayView : ContentView
	{
		private sealed partial class bnf
		{
			internal object CreateHighlightedButtonStyle()
			{
				Style style = new Style(typeof(Button));
				// The base style supplies every property not set here; the setters below take
				// precedence over the base style's setters for the same properties.
				Style obj = (Style)__root.Resources["CalculatorOverlayButtonStyle"];
				style.BasedOn = obj;
				Microsoft.Maui.Graphics.Color color = (Microsoft.Maui.Graphics.Color)__root.Resources["IndigoPrimary"];
				Setter setter3 = new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = color
				};
				style.Setters.Add(setter3);
				Setter setter4 = new Setter
				{
					Property = Button.TextColorProperty,
					Value = Colors.White
				};
				style.Setters.Add(setter4);
				// The border color is read from the same `IndigoPrimary` key as the background, so
				// the border blends into the fill.
				Microsoft.Maui.Graphics.Color color2 = (Microsoft.Maui.Graphics.Color)__root.Resources["IndigoPrimary"];
				Setter setter5 = new Setter
				{
					Property = Button.BorderColorProperty,
					Value = color2
				};
				style.Setters.Add(setter5);
				return style;
			}

			internal Style CreateLabelStyle()
			{
				Style style = new Style(typeof(Label));
				Microsoft.Maui.Graphics.Color color = (Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"];
				Microsoft.Maui.Graphics.Color color2 = (Microsoft.Maui.Graphics.Color)__root.Resources["White"];
				// The first argument is the light-theme color and the second the dark-theme color,
				// so labels show `Gray900` in light theme and `White` in dark theme.
				BindingBase appThemeBinding = CreateThemeBinding(color, color2);
				Setter setter6 = new Setter
				{
					Property = Label.TextColorProperty,
					Value = appThemeBinding
				};
				style.Setters.Add(setter6);
				string text = "OpenSansRegular";
				Setter setter7 = new Setter
				{
					Property = Label.FontFamilyProperty,
					Value = text
				};
				style.Setters.Add(setter7);
				Setter setter8 = new Setter
				{
					Property = Label.PaddingProperty,
					Value = new Thickness(0.0)
				};
				style.Setters.Add(setter8);
				Setter setter9 = new Setter
				{
					Property = View.MarginProperty,
					Value = new Thickness(0.0)
				};
				style.Setters.Add(setter9);
				// Unlike the other setters, the font size comes from the field `double0` rather
				// than a literal or a resource.
				Setter setter10 = new Setter
				{
					Property = Label.FontSizeProperty,
					Value = double0
				};
				style.Setters.Add(setter10);
				VisualStateGroup visualStateGroup = new VisualStateGroup();
				visualStateGroup.Name = "CommonStates";
				// This state has no setters, so entering it clears the Disabled setters and leaves
				// the style's own values in effect; without it, the Disabled color could stay
				// after the label is re-enabled.
				VisualState visualState = new VisualState();
				visualState.Name = "Normal";
				visualStateGroup.States.Add(visualState);
				VisualState visualState2 = new VisualState();
				visualState2.Name = "Disabled";
				Microsoft.Maui.Graphics.Color color3 = (Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"];
				Microsoft.Maui.Graphics.Color color4 = (Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"];
				// This uses the same light/dark order as above: `Gray300` in light theme and
				// `Gray600` in dark theme.
				BindingBase appThemeBinding2 = CreateThemeBinding(color3, color4);
				Setter setter11 = new Setter
				{
					Property = Label.TextColorProperty,
					Value = appThemeBinding2
				};
				visualState2.Setters.Add(setter11);
				visualStateGroup.States.Add(visualState2);
				VisualStateGroupList visualStateGroupList = new VisualStateGroupList();
				visualStateGroupList.Add(visualStateGroup);
				Setter setter12 = new Setter
				{
					Property = VisualStateManager.VisualStateGroupsProperty,
					Value = visualStateGroupList
				};
				style.Setters.Add(setter12);
				return style;
			}

			internal Style CreateBorderStyle()
			{
				Style style = new Style(typeof(Border));
				Microsoft.Maui.Graphics.Color color = (Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"];
				Microsoft.Maui.Graphics.Color color2 = (Microsoft.Maui.Graphics.Color)__root.Resources["Gray500"];
				BindingBase appThemeBinding = CreateThemeBinding(color, color2);
				Setter setter2 = new Setter
				{
					Property = Border.StrokeProperty,
					Value = appThemeBinding
				};
				style.Setters.Add(setter2);
				Setter setter3 = new Setter
				{
					Property = Border.StrokeShapeProperty,
					Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as IShape
				};
				style.Setters.Add(setter3);
				Setter setter4 = new Setter
				{
					Property = View.MarginProperty,
					Value = new Thickness(0.0)
				};
				style.Setters.Add(setter4);
				Setter setter5 = new Setter
				{
					Property = Border.StrokeThicknessProperty,
					Value = 1.0
				};
				style.Setters.Add(setter5);
				return style;
			}

			/// <summary>
			/// Returns the object produced by `AppThemeBindings.Create` unchanged, so every style
			/// setter above receives a separate binding built from its own color pair.
			/// </summary>
			private static BindingBase CreateThemeBinding(Microsoft.Maui.Graphics.Color light, Microsoft.Maui.Graphics.Color dark)
			{
				AppThemeBindingExtension appThemeBindingExtension = new AppThemeBindingExtension
				{
					Light = light,
					Dark = dark
				};
				return AppThemeBindings.Create(appThemeBindingExtension);
			}
		}
	}
}
