/*
 * Fills the overlay view's resource dictionary with colours, value converters and a zero-spacing
 * Grid style, and supplies helpers that build compiled bindings to the OK button's width and
 * margin on the overlay view model. The helpers are static and return fresh binding objects, while
 * AddOverlayResources mutates this instance's Resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SelvoLio.Converters;
using SelvoLio.ViewModels;

namespace SelvoLio.Views {
	public partial class KioskInactivityTimeoutOverlayView : ContentView {
		internal static BindingBase CreateOkButtonWidthBinding() {
			// Builds a typed binding whose path comes from the lambda, so it reads OkButtonWidth
			// straight from a KioskInactivityTimeoutOverlayViewModel source instead of resolving a
			// string path.
			return BindingBase.Create(static (KioskInactivityTimeoutOverlayViewModel source) => source.OkButtonWidth);
		}

		internal static BindingBase CreateOkButtonMarginBinding(IValueConverter converter) {
			// The given converter transforms OkButtonMargin before it reaches the target property.
			return BindingBase.Create(static (KioskInactivityTimeoutOverlayViewModel source) => source.OkButtonMargin, converter: converter);
		}

		/// <summary>
		/// ResourceDictionary.Add throws on an existing key, so a second call on the same instance
		/// fails.
		/// </summary>
		internal void AddOverlayResources() {
			// Pure black with partial alpha, so content behind the overlay stays dimly visible.
			Resources.Add("OverlayBackdropColor", new Color(0f, 0f, 0f, 0.53333336f));
			Resources.Add("OverlayShadeColor", new Color(0f, 0f, 0f, 0.6f));
			Resources.Add("StringToCornerRadiusConverter", new StringToCornerRadiusConverter());
			Resources.Add("ProgressToWidthConverter", new ProgressToWidthConverter());
			Resources.Add("StringToThicknessConverter", new StringToThicknessConverter());
			Resources.Add("LightGrayColor", new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f));
			Resources.Add("DarkGrayColor", new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f));
			Resources.Add("CharcoalColor", new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f));
			Resources.Add("WhiteColor", Colors.White);
			Resources.Add("SilverColor", new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f));
			Resources.Add("MediumGrayColor", new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f));
			Resources.Add("BlackColor", Colors.Black);
			Resources.Add("PaleGrayColor", new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f));
			Resources.Add("GrayColor", new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f));
			Resources.Add("NearBlackColor", new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f));
			Resources.Add("ShadowColor", new Color(0f, 0f, 0f, 0.2509804f));
			Resources.Add("OverlayGridStyle", CreateOverlayGridStyle());
		}

		/// <summary>
		/// Registered under a key rather than implicitly, so it applies only to grids that name it;
		/// it zeroes margin, padding and both spacings.
		/// </summary>
		static Style CreateOverlayGridStyle() {
			var style = new Style(typeof(Grid));
			style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
			style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
			style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
			style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
			return style;
		}
	}
}
