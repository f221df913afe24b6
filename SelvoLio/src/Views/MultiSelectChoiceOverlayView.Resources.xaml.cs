/*
 * Builds the overlay view's resources in code: three converters, a set of named colors, and an
 * unkeyed Grid style that zeroes margin, padding and spacing. PopulateResources assigns the
 * finished dictionary to Resources, replacing any dictionary set earlier.
 */
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views {
	public partial class MultiSelectChoiceOverlayView : ContentView {

		private void PopulateResources() {
			var resourceDictionary = new ResourceDictionary();
			resourceDictionary.Add("MOCPrimaryBrush", new StringToBrushConverter());
			resourceDictionary.Add("InverseBoolConverter", new InverseBoolConverter());
			resourceDictionary.Add("MocPath", new StringToImageSourceConverter());
			// Each entry stores a Color. ResourceDictionary.Add throws on a duplicate key, so
			// every key here must stay unique.
			resourceDictionary.Add("com.brimera.pos.moc.NeutralLighterBrush", Color.FromRgb(172, 172, 172));
			resourceDictionary.Add("MOCNeutralDarkBrush", Color.FromRgb(64, 64, 64));
			resourceDictionary.Add("MOCNeutralDarkerBrush", Color.FromRgb(33, 33, 33));
			resourceDictionary.Add("MOCNeutralWhiteBrush", Colors.White);
			resourceDictionary.Add("com.brimera.pos.moc.lightGray", Color.FromRgb(200, 200, 200));
			resourceDictionary.Add("MOCNeutralLightGrayishBrush", Color.FromRgb(110, 110, 110));
			resourceDictionary.Add("MocBlackBrush", Colors.Black);
			resourceDictionary.Add("MOCNeutralLightGraySmokeBrush", Color.FromRgb(225, 225, 225));
			resourceDictionary.Add("MOCNeutralGrayishPowderBrush", Color.FromRgb(145, 145, 145));
			resourceDictionary.Add("MOCBlackRich", Color.FromRgb(20, 20, 20));
			// Alpha 64 of 255 makes this black about 25% opaque.
			resourceDictionary.Add("MOCBlackInk", Color.FromRgba(0, 0, 0, 64));
			// Added without a key, the style becomes implicit and applies to every Grid in this
			// view's scope.
			resourceDictionary.Add(CreateGridStyle());
			Resources = resourceDictionary;
		}

		/// <summary>
		/// Zero thickness and spacing stop Grids from adding their own gaps around or between
		/// children.
		/// </summary>
		private static Style CreateGridStyle() {
			var style = new Style(typeof(Grid));
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
			style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
			style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
			style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
			return style;
		}
	}
}
