/*
 * Builds a Label style from named resources: a font family, plus a font size picked by device
 * idiom.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace SelvoLio.Resources.Styles
{
	public partial class StylesDictionary
	{
		private sealed partial class StyleBuilder
		{
			internal object CreateLargeLabelStyle()
			{
				// Targeting Label lets the setters use Label bindable properties.
				global::Microsoft.Maui.Controls.Style __st = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
				__st.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
					Value = FindResource("DefaultFontFamily")
				});
				// Only Phone is tested, so tablets, desktops and any other idiom get the large
				// size.
				object __fontSize = DeviceInfo.Idiom == DeviceIdiom.Phone
					? FindResource("FontSizeMedium")
					: FindResource("FontSizeLarge");
				__st.Setters.Add(new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
					Value = __fontSize
				});
				return __st;
			}

		}
	}
}
