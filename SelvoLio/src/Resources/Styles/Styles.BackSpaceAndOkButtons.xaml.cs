/*
 * Builds three MAUI styles in code: a bold menu label, an icon-only backspace button and an "Ok"
 * button. Each one looks up fonts, sizes and glyphs through FindResource, which checks the
 * builder's dictionary first and then the application resources. A missing key throws while the
 * style is being built, not later when it is used.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
{
	private sealed partial class StyleBuilder
	{
		internal object CreateMenuOptionLabelStyle()
		{
			Style style = new Style(typeof(Label));
			style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("DefaultFontFamily") });
			// These attached Grid setters place the label in row 0, column 1. They only take
			// effect when the label's parent is a Grid.
			style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
			style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 1 });
			style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
			style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
			// Both sizes are looked up before the idiom check, so both keys must exist even though
			// only one is used. A phone gets FontSizeNormal, and any other idiom gets
			// FontSizeMedium.
			object defaultFontSize = FindResource("FontSizeMedium");
			object phoneFontSize = FindResource("FontSizeNormal");
			style.Setters.Add(new Setter
			{
				Property = Label.FontSizeProperty,
				Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? phoneFontSize : defaultFontSize
			});
			return style;
		}

		internal object CreateBackSpaceButtonStyle()
		{
			// The setters here are layered over the style stored under "TransparentButton". Where
			// both set the same property, these setters win.
			Style style = new Style(typeof(Button))
			{
				BaseResourceKey = "TransparentButton"
			};
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(4d) });
			style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
			style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
			style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Colors.Transparent });
			style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 52d });
			style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });

			// The image source is built once and handed to the setter as its value.
			FontImageSource icon = new FontImageSource();
			icon.SetValue(FontImageSource.FontFamilyProperty, "MaterialIcons");
			icon.SetValue(FontImageSource.GlyphProperty, FindResource("IconBackSpace"));
			icon.SetValue(FontImageSource.SizeProperty, 24d);
			// The icon colour follows the app theme: black in light theme and white in dark theme.
			icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);
			style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
			return style;
		}

		internal object CreateOkButtonStyle()
		{
			Style style = new Style(typeof(Button));
			style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = FindResource("FontSizeMedium") });
			// The caption is fixed here, not looked up as a resource.
			style.Setters.Add(new Setter { Property = Button.TextProperty, Value = "Ok" });
			return style;
		}

		/// <summary>
		/// Looks the key up in dictionary first and only then in the application-wide resources, so an
		/// entry in dictionary wins over one with the same key app-wide. Throws KeyNotFoundException when
		/// neither has the key, which means a missing key fails while the style is being built.
		/// </summary>
		private object FindResource(string key)
		{
			if (dictionary.TryGetValue(key, out object value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
