/*
 * Builds two theme-aware styles, one for Border and one for BoxView, from colors in the root
 * element's resource dictionary. Each color pair is wrapped in an app-theme binding, so the styled
 * property switches when the system theme changes between light and dark.
 */
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;

namespace SelvoLio.Views;

public partial class UIColorPaletteDialog : ContentPage
{
	private sealed partial class StyleBuilder
	{
		internal Style CreateBorderStyle()
		{
			// The indexer throws if a key is missing, and the cast fails if the entry is not a
			// Color.
			Color light = (Color)((VisualElement)__root).Resources["Gray200"];
			Color dark = (Color)((VisualElement)__root).Resources["Gray500"];
			global::Microsoft.Maui.Controls.BindingBase appThemeBinding = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = light,
				Dark = dark
			});
			Style style = new Style(typeof(Border));
			style.Setters.Add(new Setter
			{
				Property = Border.StrokeProperty,
				Value = appThemeBinding
			});
			// Converts the shape text the same way XAML would; the "as" cast yields null if the
			// result is not an IShape.
			TypeConverter typeConverter = new StrokeShapeTypeConverter();
			style.Setters.Add(new Setter
			{
				Property = Border.StrokeShapeProperty,
				Value = typeConverter.ConvertFromInvariantString("Rectangle") as IShape
			});
			style.Setters.Add(new Setter
			{
				Property = View.MarginProperty,
				Value = new Thickness(0.0)
			});
			style.Setters.Add(new Setter
			{
				Property = Border.StrokeThicknessProperty,
				Value = 1.0
			});
			return style;
		}

		internal Style CreateBoxViewStyle()
		{
			// Light theme uses the darker Gray950 and dark theme the lighter Gray200, so the box
			// contrasts with either background.
			Color light = (Color)((VisualElement)__root).Resources["Gray950"];
			Color dark = (Color)((VisualElement)__root).Resources["Gray200"];
			global::Microsoft.Maui.Controls.BindingBase appThemeBinding = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = light,
				Dark = dark
			});
			Style style = new Style(typeof(BoxView));
			style.Setters.Add(new Setter
			{
				Property = BoxView.ColorProperty,
				Value = appThemeBinding
			});
			return style;
		}
	}
}
