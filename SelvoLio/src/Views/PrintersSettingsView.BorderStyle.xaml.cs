/*
 * Builds a style that gives every Border the same look: a theme-dependent stroke colour, a
 * rectangular outline, zero margin and a one-unit stroke thickness. The colours are read from the
 * page's own resources, so this runs only after "Gray200" and "Gray500" are in that dictionary and
 * hold Color values.
 */
using PairedStyleSetter = Microsoft.Maui.Controls.Setter;

namespace SelvoLio.Views;

public partial class PrintersSettingsView :  global::Microsoft.Maui.Controls.ContentPage
{
	private sealed partial class ResourceFactory(PrintersSettingsView __root)
	{
		internal global::Microsoft.Maui.Controls.Style CreateBorderStyle()
		{
			 return new global::Microsoft.Maui.Controls.Style (typeof (global::Microsoft.Maui.Controls.Border))
			 {
				 Setters =
				 {
					 
					 new PairedStyleSetter 
					 {
						 
						 Property = global::Microsoft.Maui.Controls.Border.StrokeProperty, 
						 Value =  AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension 
						 {
							 // Both colours are read once, when the style is built, so later edits
							 // to these resource entries are not seen. The binding only switches
							 // between these two values when the app theme changes.
							 Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"], 
							 Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray500"]
						 })
					 }, 
					 
					 new PairedStyleSetter 
					 {
						 
						 Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty, 
						 Value =  new global::Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as global::Microsoft.Maui.Graphics.IShape
					 }, 
					 
					 new PairedStyleSetter 
					 {
						 
						 Property = global::Microsoft.Maui.Controls.View.MarginProperty, 
						 Value =  new global::Microsoft.Maui.Thickness(0)
					 }, 
					 
					 new PairedStyleSetter 
					 {
						 
						 Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty, 
						 Value = 1D
					 }
				 }
			 };
		}
	}
}
