/*
 * Builds two code-defined styles for this dialog: one for panel grids, with a background that
 * follows the light or dark theme and no margin or padding, and one for header labels, bold and
 * vertically centered. Both read colors and font sizes from the page's Resources, so those keys
 * must exist with matching types when the methods run.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
namespace SelvoLio.Views;

public partial class MultiTextItemsDialog : ContentPage {
	private Style CreatePanelGridStyle() {
		Style style = new Style(typeof(Grid));
		style.Setters.Add(new Setter {
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				// The cast assumes each resource entry holds a Color.
				Light = (Microsoft.Maui.Graphics.Color)Resources["Gray050"],
				Dark = (Microsoft.Maui.Graphics.Color)Resources["Gray750"]
			})
		});
		style.Setters.Add(new Setter {
			Property = View.MarginProperty,
			Value = new Thickness(0.0)
		});
		style.Setters.Add(new Setter {
			Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
			Value = new Thickness(0.0)
		});
		return style;
	}

	private Style CreateHeaderLabelStyle() {
		Style style = new Style(typeof(Label));
		style.Setters.Add(new Setter {
			Property = Label.FontFamilyProperty,
			Value = "OpenSansRegular"
		});
		// Setting Grid.Row and Grid.Column here places every label using this style in row 0,
		// column 1 of its parent grid.
		style.Setters.Add(new Setter {
			Property = Grid.RowProperty,
			Value = 0
		});
		style.Setters.Add(new Setter {
			Property = Grid.ColumnProperty,
			Value = 1
		});
		style.Setters.Add(new Setter {
			Property = Label.FontAttributesProperty,
			Value = FontAttributes.Bold
		});
		style.Setters.Add(new Setter {
			Property = Label.VerticalTextAlignmentProperty,
			Value = TextAlignment.Center
		});
		// Phones get FontSizeNormal and every other idiom gets FontSizeMedium.
		double fontSize = DeviceInfo.Idiom == DeviceIdiom.Phone
			? (double)Resources["FontSizeNormal"]
			: (double)Resources["FontSizeMedium"];
		style.Setters.Add(new Setter {
			Property = Label.FontSizeProperty,
			Value = fontSize
		});
		return style;
	}
}
