/*
 * Builds this view's resources and assigns them to Resources: one Border style and three converter
 * instances, each stored under a string key. It also provides static factories that turn a XAML
 * binding extension into a Binding on a fixed property path of the binding context, such as paging
 * state, commands and a palette colour.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class UserSelectOverlayView : ContentView
{
	partial void Initialize()
	{
		{
			{
				var resourceDictionary = new global::Microsoft.Maui.Controls.ResourceDictionary();
				{
					// One RoundRectangle instance is the stroke shape for every Border that uses
					// this style, with a radius of 10 on all four corners.
					var __valueRoundrectangle1 = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle();
					((global::Microsoft.Maui.Controls.BindableObject)__valueRoundrectangle1).SetValue(global::Microsoft.Maui.Controls.Shapes.RoundRectangle.CornerRadiusProperty, new global::Microsoft.Maui.CornerRadius(10d));
					var __valueStyle1 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));
					__valueStyle1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.View.MarginProperty,
						Value = new global::Microsoft.Maui.Thickness(0.0, 4.0, 4.0, 0.0),
					}
);
					__valueStyle1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.Border.PaddingProperty,
						Value = new global::Microsoft.Maui.Thickness(4.0, 0.0, 4.0, 0.0),
					}
);
					__valueStyle1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty,
						Value = 48.0,
					}
);
					__valueStyle1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
					{
						Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
						Value = __valueRoundrectangle1,
					}
);
					__valueStyle1.Setters.Add(new global::Microsoft.Maui.Controls.Setter
					{
						// A stroke thickness of zero means no outline line is drawn around the
						// rounded shape.
						Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
						Value = 0.0,
					}
);
					resourceDictionary.Add("UserChipStyle", __valueStyle1);
				}
				{
					var __valueConverter1 = new global::SelvoLio.Converters.BoolToTextBoldConverter();
					resourceDictionary.Add("BoolToTextBold", __valueConverter1);
				}
				{
					var __valueConverter2 = new global::SelvoLio.Converters.StringNullOrEmptyToBoolConverter();
					resourceDictionary.Add("StringNullOrEmptyBool", __valueConverter2);
				}
				{
					var __valueConverter3 = new global::SelvoLio.Converters.StringToBrushConverter();
					resourceDictionary.Add("StringToBrush", __valueConverter3);
				}
				// The whole dictionary is assigned in one step after all entries are added, so it
				// replaces any resources the view held before rather than merging with them.
				this.Resources = resourceDictionary;
			}
		}
	}

	internal static global::Microsoft.Maui.Controls.BindingBase CreateHasPreviousPageBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// Every factory except CreateOnSurfaceBinding ignores the extension argument, so any mode
		// set in markup is dropped and the Binding keeps its default mode.
		return new global::Microsoft.Maui.Controls.Binding("HasPreviousPage");
	}

	internal static global::Microsoft.Maui.Controls.BindingBase CreatePageLabelBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		return new global::Microsoft.Maui.Controls.Binding("PageLabel");
	}

	internal static global::Microsoft.Maui.Controls.BindingBase CreateOnSurfaceBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// This is the only factory that passes extension.Mode through, and its dotted path reads
		// OnSurface from the context's ColorPalette property.
		return new global::Microsoft.Maui.Controls.Binding("ColorPalette.OnSurface", extension.Mode);
	}

	internal static global::Microsoft.Maui.Controls.BindingBase CreateNextPageCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		return new global::Microsoft.Maui.Controls.Binding("NextPageCommand");
	}

	internal static global::Microsoft.Maui.Controls.BindingBase CreateHasNextPageBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		return new global::Microsoft.Maui.Controls.Binding("HasNextPage");
	}

	internal static global::Microsoft.Maui.Controls.BindingBase CreateUserNotFoundCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		return new global::Microsoft.Maui.Controls.Binding("UserNotFoundCommand");
	}

	internal static global::Microsoft.Maui.Controls.BindingBase CreateIsTimeSheetBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		return new global::Microsoft.Maui.Controls.Binding("IsTimeSheet");
	}
}
