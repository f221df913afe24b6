/*
 * Builds a MAUI Style for Shadow objects that sets a fixed blur radius, opacity, brush and offset,
 * and returns it to the caller.
 */
namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
{
	private sealed partial class StyleBuilder
	{
		internal global::Microsoft.Maui.Controls.Style CreateShadowStyle()
		{
			global::Microsoft.Maui.Controls.Style shadowStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Shadow));
			// Radius and opacity are given as float literals because these Shadow properties are
			// float-typed, and a double value would not match the property type.
			shadowStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				Property = global::Microsoft.Maui.Controls.Shadow.RadiusProperty,
				Value = 15f
			});
			shadowStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				Property = global::Microsoft.Maui.Controls.Shadow.OpacityProperty,
				Value = 0.5f
			});
			// Both arguments look up the same "White" resource key, so the brush is the same in
			// either case.
			shadowStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				Property = global::Microsoft.Maui.Controls.Shadow.BrushProperty,
				Value = AppThemeValue.Binding(FindResource("White"), FindResource("White"))
			});
			// A Point of (10, 10) moves the shadow 10 units right and 10 units down.
			shadowStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
			{
				Property = global::Microsoft.Maui.Controls.Shadow.OffsetProperty,
				Value = new global::Microsoft.Maui.Graphics.Point(10.0, 10.0)
			});
			return shadowStyle;
		}
	}
}
