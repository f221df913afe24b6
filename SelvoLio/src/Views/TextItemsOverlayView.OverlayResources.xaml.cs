/*
 * Builds the resource dictionary for the text items overlay: two converters, named colors and two
 * explicit styles. The styles are built by the two helper methods, so every call to
 * CreateOverlayResources produces fresh, unshared objects.
 */
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views {
	public partial class TextItemsOverlayView : ContentView {
		/// <summary>
		/// Keys are plain strings, so adding the same key twice throws an ArgumentException while
		/// the dictionary is being built.
		/// </summary>
		private static ResourceDictionary CreateOverlayResources() {
			var resources = new ResourceDictionary();

			resources.Add("StringToBrushConverter", new StringToBrushConverter());
			resources.Add("StringNullOrEmptyToBoolConverter", new StringNullOrEmptyToBoolConverter());
			// Colors use #AARRGGBB hex, so 0x88 is an alpha of 136 of 255 (about 53% opaque
			// black), slightly lighter than the 0x99 backdrop below.
			resources.Add("OverlayDimColor", Color.FromArgb("#88000000"));
			resources.Add("OverlayBackdropColor", Color.FromArgb("#99000000"));
			// Stored under a string key rather than a type name, this style applies only where it
			// is referenced by key, not to every Image.
			resources.Add("RowIconStyle", CreateRowIconStyle());

			resources.Add("BorderColor", Color.FromArgb("#FFACACAC"));
			resources.Add("PanelColor", Color.FromArgb("#FF404040"));
			resources.Add("SurfaceColor", Color.FromArgb("#FF212121"));
			resources.Add("PrimaryTextColor", Colors.White);
			resources.Add("SecondaryTextColor", Color.FromArgb("#FFC8C8C8"));
			resources.Add("MutedTextColor", Color.FromArgb("#FF6E6E6E"));
			resources.Add("InverseTextColor", Colors.Black);
			resources.Add("DividerColor", Color.FromArgb("#FFE1E1E1"));
			resources.Add("DisabledTextColor", Color.FromArgb("#FF919191"));
			resources.Add("DarkSurfaceColor", Color.FromArgb("#FF141414"));
			resources.Add("ShadowColor", Color.FromArgb("#40000000"));
			resources.Add("HeaderBackgroundColor", Color.FromArgb("#FF404040"));

			resources.Add("LightRowColor", Color.FromArgb("#FFF1F1F1"));
			resources.Add("DarkRowColor", Color.FromArgb("#FF303030"));

			resources.Add("FlatGridStyle", CreateFlatGridStyle());

			return resources;
		}

		private static Style CreateRowIconStyle() {
			var style = new Style(typeof(Image));
			// Pins the icon to column 0 and spans rows 0 and 1, so it sits beside a two-line row
			// at a fixed 36×36 size.
			style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
			style.Setters.Add(new Setter { Property = Grid.RowSpanProperty, Value = 2 });
			style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
			style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 36d });
			style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 36d });
			return style;
		}

		private static Style CreateFlatGridStyle() {
			var style = new Style(typeof(Grid));
			// Zeroes margin, padding and both spacings so that cells in a grid using this style
			// touch each other with no gaps.
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
			style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
			style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
			style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
			return style;
		}
	}
}
