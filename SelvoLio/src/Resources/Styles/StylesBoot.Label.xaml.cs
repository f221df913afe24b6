/*
 * Builds a Label style that centres the label and its text horizontally, aligns text to the top,
 * and takes its font and theme-dependent text colour from resources looked up by key. Each lookup
 * checks __root before the application resources and throws if neither holds the key.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles
{
	partial class StylesBootDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		private sealed partial class gp
		{
			/// <summary>
			/// Keys are resolved when this runs, so they must already be registered by then.
			/// </summary>
			internal object CreateLabelStyle()
			{
				Style labelStyle = new Style(typeof(Label));

				labelStyle.Setters.Add(new Setter
				{
					Property = Label.FontFamilyProperty,
					Value = ResolveStaticResource("DefaultFontFamily")
				});
				labelStyle.Setters.Add(new Setter
				{
					Property = View.HorizontalOptionsProperty,
					Value = LayoutOptions.Center
				});
				labelStyle.Setters.Add(new Setter
				{
					Property = Label.HorizontalTextAlignmentProperty,
					Value = TextAlignment.Center
				});
				labelStyle.Setters.Add(new Setter
				{
					Property = Label.VerticalTextAlignmentProperty,
					Value = TextAlignment.Start
				});
				// The colour follows the app theme: Gray900 in light mode, White in dark.
				labelStyle.Setters.Add(new Setter
				{
					Property = Label.TextColorProperty,
					Value = new AppThemeBinding
					{
						Light = ResolveStaticResource("Gray900"),
						Dark = ResolveStaticResource("White")
					}
				});

				return labelStyle;
			}

			private object ResolveStaticResource(string key)
			{
				object value;
				// A key found in __root wins over the same key in the application resources.
				if (__root != null && __root.TryGetValue(key, out value))
				{
					return value;
				}

				// With no current application, the lookup falls through to the exception.
				ResourceDictionary appResources = Application.Current?.Resources;
				if (appResources != null && appResources.TryGetValue(key, out value))
				{
					return value;
				}

				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
	}
}
