/*
 * Builds two reusable styles for the page: a bold, centered title style for Label and a rounded
 * card style for Border. Both read colors from the page's Resources through the captured root, so
 * those keys must already be present when either method runs, or the lookup throws. Each pairs a
 * light and a dark color into a theme binding that becomes a setter value.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class PrintersSettingsView : ContentPage
{
	private sealed partial class ResourceBuilder(PrintersSettingsView __root)
	{
		internal object CreateTitleLabelStyle()
		{
			Style style = new Style(typeof(Label));

			style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });

			// The cast throws if the resource under this key is not a Color.
			Color lightTextColor = (Color)__root.Resources["Gray900"];
			Color darkTextColor = (Color)__root.Resources["White"];
			global::Microsoft.Maui.Controls.BindingBase textColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = lightTextColor, Dark = darkTextColor });
			style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = textColor });

			style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
			style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
			style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

			OnIdiom<double> fontSize = new OnIdiom<double> { Default = double0, Phone = double2, Tablet = double0 };
			// The explicit cast resolves the OnIdiom to one number for the running device's idiom
			// when the style is built, so the setter stores a plain double.
			style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)fontSize });

			return style;
		}

		internal object CreateCardBorderStyle()
		{
			Style style = new Style(typeof(Border));

			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(6.0) });
			style.Setters.Add(new Setter { Property = Border.PaddingProperty, Value = new Thickness(6.0) });
			style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1.0 });

			// The setter holds this one RoundRectangle instance, which every Border taking the
			// style receives.
			RoundRectangle roundRectangle = new RoundRectangle();
			roundRectangle.SetValue(RoundRectangle.CornerRadiusProperty, new CornerRadius(12.0));
			style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = roundRectangle });

			Color lightBackground = (Color)__root.Resources["White"];
			Color darkBackground = (Color)__root.Resources["Black"];
			global::Microsoft.Maui.Controls.BindingBase backgroundColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = lightBackground, Dark = darkBackground });
			style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = backgroundColor });

			// The stroke is a single fixed color with no theme binding, so it stays the same in
			// light and dark themes.
			style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = new BrushTypeConverter().ConvertFromInvariantString("#E5E5E5") as Brush });

			return style;
		}
	}
}
