/*
 * Builds Entry and Label styles in code, with font sizes chosen by device idiom. Both factories
 * pass their sizes to SelectForIdiom, which reads the current idiom on each call, so each style's
 * size is fixed when it is created.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views
{
	/// <summary>
	/// Nakładka formularza zadania użytkownika: style pól i podpisów ponad polem, z rozmiarem czcionki zależnym od typu urządzenia.
	/// </summary>
	[global::Microsoft.Maui.Controls.Xaml.XamlFilePath("Views\\TimeTracking\\UserTaskFormOverlayView.xaml")]
	[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
	public partial class UserTaskFormOverlayView : global::Microsoft.Maui.Controls.ContentView
	{
		/// <summary>
		/// Phone and Tablet get their own values; any other idiom, such as desktop or unknown, gets
		/// defaultValue.
		/// </summary>
		private static double SelectForIdiom(double defaultValue, double phone, double tablet)
		{
			DeviceIdiom idiom = DeviceInfo.Current.Idiom;
			if (idiom == DeviceIdiom.Phone)
			{
				return phone;
			}
			if (idiom == DeviceIdiom.Tablet)
			{
				return tablet;
			}
			return defaultValue;
		}

		private static Style CreateEntryStyle(double fontSizeMedium, double fontSizeNormal)
		{
			Style style = new Style(typeof(Entry));
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 0d) });
			// Only tablets get the medium size. With medium 18 and normal 14, a tablet gets 18 and
			// everything else gets 14.
			style.Setters.Add(new Setter
			{
				Property = Entry.FontSizeProperty,
				Value = SelectForIdiom(fontSizeNormal, fontSizeNormal, fontSizeMedium)
			});
			return style;
		}

		private static Style CreateLabelStyle(double fontSizeMedium, double fontSizeNormal)
		{
			Style style = new Style(typeof(Label));
			style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
			// Thickness is left, top, right, bottom, so the label sits 6 in, 8 below the content
			// above it, and 2 above its field.
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(6d, 8d, 0d, 2d) });
			// Only phones get the normal size. With medium 18 and normal 14, a phone gets 14 and
			// tablets and desktops get 18.
			style.Setters.Add(new Setter
			{
				Property = Label.FontSizeProperty,
				Value = SelectForIdiom(fontSizeMedium, fontSizeNormal, fontSizeMedium)
			});
			return style;
		}
	}
}
