/*
 * Builds the pieces the inactivity timeout dialog's markup draws on: compiled bindings that read
 * the continue command and the OK button's appearance from an InactivityTimeoutDialogModel,
 * factories for three value converters, a fixed set of palette colors, and a Grid style with no
 * margin, padding or spacing. Each binding method turns a BindingExtension into a TypedBinding.
 * That binding's getter reads one model property, and its single change handler watches that
 * property's name on the model itself. The corner radius and margin arrive as strings, so only
 * those two bindings take over the extension's converter. All members are static, share no state
 * and can be called in any order.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;

namespace SelvoLio.Views.Dialogs
{
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class InactivityTimeoutDialog : CommunityToolkit.Maui.Views.Popup {
        /// <summary>
        /// Binds the continue command. The getter always reports success, so the binding never
        /// treats the read as failed. The null handler gives the binding no way to write a value
        /// back into the model. The tuple pairs the source itself with the name
        /// "ContinueWorkingCommand", so the target re-reads the command whenever the model raises a
        /// change for that name.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase createXamlElementXbind8(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension) {
            global::System.Action<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> handler = null;
            global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, (global::CommunityToolkit.Mvvm.Input.IRelayCommand value, bool success)> getter = (global::SelvoLio.ViewModels.InactivityTimeoutDialogModel source) => (source.ContinueWorkingCommand, true);
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(getter, handler, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>[] {
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>(source => source, "ContinueWorkingCommand")
			});
        }
        /// <summary>
        /// Same pattern for the OK button background. The value stays a string, and unlike the
        /// corner radius and margin bindings, the extension's converter is not copied onto this
        /// binding.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase createXamlElementXbind9(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension) {
            global::System.Action<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, string> handler = null;
            global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.InactivityTimeoutDialogModel source) => (source.OkButtonBackColor, true);
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, string>(getter, handler, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>[] {
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>(source => source, "OkButtonBackColor")
			});
        }
        /// <summary>
        /// Same pattern as the background binding, for the text color, again passed on as a string
        /// without the extension's converter.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase createXamlElementXbind10(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension) {
            global::System.Action<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, string> handler = null;
            global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.InactivityTimeoutDialogModel source) => (source.OkButtonForeColor, true);
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, string>(getter, handler, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>[] {
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>(source => source, "OkButtonForeColor")
			});
        }
        /// <summary>
        /// Font size is read as a double and passed through unchanged; the extension argument is
        /// not consulted.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase createXamlElementXbind11(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension) {
            global::System.Action<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, double> handler = null;
            global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, (double value, bool success)> getter = (global::SelvoLio.ViewModels.InactivityTimeoutDialogModel source) => (source.OkButtonFontSize, true);
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, double>(getter, handler, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>[] {
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>(source => source, "OkButtonFontSize")
			});
        }
        /// <summary>
        /// The FontAttributes enum value is passed through as is, so the model must hold a valid
        /// flag combination itself.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase createXamlElementXbind12(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension) {
            global::System.Action<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, global::Microsoft.Maui.Controls.FontAttributes> handler = null;
            global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, (global::Microsoft.Maui.Controls.FontAttributes value, bool success)> getter = (global::SelvoLio.ViewModels.InactivityTimeoutDialogModel source) => (source.OkButtonFontAttributes, true);
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, global::Microsoft.Maui.Controls.FontAttributes>(getter, handler, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>[] {
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>(source => source, "OkButtonFontAttributes")
			});
        }
        internal static global::Microsoft.Maui.Controls.BindingBase createXamlElementXbind13(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension) {
            global::System.Action<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, string> handler = null;
            // The corner radius is carried as a string. Like the margin binding, this binding
            // copies the extension's converter.
            global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.InactivityTimeoutDialogModel source) => (source.OkButtonCornerRadius, true);
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, string>(getter, handler, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>[] {
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>(source => source, "OkButtonCornerRadius")
			}) {
				// This line is the only route by which the extension's converter reaches the
				// binding. Without it, the raw string from the model would go to the target
				// untouched.
				Converter = @extension.Converter
			};
        }
        /// <summary>
        /// Height is a plain double, read one-way and refreshed on changes to "OkButtonHeight".
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase createXamlElementXbind14(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension) {
            global::System.Action<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, double> handler = null;
            global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, (double value, bool success)> getter = (global::SelvoLio.ViewModels.InactivityTimeoutDialogModel source) => (source.OkButtonHeight, true);
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, double>(getter, handler, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>[] {
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>(source => source, "OkButtonHeight")
			});
        }
        /// <summary>
        /// Width works like height; the model value reaches the target with no conversion or
        /// clamping.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase createXamlElementXbind15(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension) {
            global::System.Action<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, double> handler = null;
            global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, (double value, bool success)> getter = (global::SelvoLio.ViewModels.InactivityTimeoutDialogModel source) => (source.OkButtonWidth, true);
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, double>(getter, handler, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>[] {
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>(source => source, "OkButtonWidth")
			});
        }
        /// <summary>
        /// Mirrors the corner radius binding for OkButtonMargin. It builds the binding into a local
        /// before returning it, which gives the same result as returning the new expression
        /// directly.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase createXamlElementXbind16(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension) {
            global::System.Action<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, string> handler = null;
            global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.InactivityTimeoutDialogModel source) => (source.OkButtonMargin, true);
            var @this = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, string>(getter, handler, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>[] {
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.InactivityTimeoutDialogModel, object>, string>(source => source, "OkButtonMargin")
			}) {
				Converter = @extension.Converter
			};
			return @this;
        }

        /// <summary>
        /// Each call returns a fresh converter instance typed only as object, so no instance is
        /// shared between elements that ask for one.
        /// </summary>
        internal static object CreateStringToCornerRadiusConverter() {
            return new StringToCornerRadiusConverter();
        }

        /// <summary>
        /// Like the other converter factories, this creates a new ProgressToWidthConverter on every
        /// call.
        /// </summary>
        internal static object CreateProgressToWidthConverter() {
            return new ProgressToWidthConverter();
        }

        /// <summary>
        /// Returns a new StringToThicknessConverter per call, matching the string form in which the
        /// model carries margins.
        /// </summary>
        internal static object CreateStringToThicknessConverter() {
            return new StringToThicknessConverter();
        }

        /// <summary>
        /// Color.FromRgb takes channel values from 0 to 255 and yields an opaque color. Equal
        /// channels give a neutral gray, and 172 makes this one lighter than the 145 of
        /// CreateGrayColor.
        /// </summary>
        internal static Color CreateLightGrayColor() {
            return Color.FromRgb(172, 172, 172);
        }

        /// <summary>
        /// With 64 on each channel this is a dark neutral gray, between the charcoal (33) and
        /// medium gray (110) entries.
        /// </summary>
        internal static Color CreateDarkGrayColor() {
            return Color.FromRgb(64, 64, 64);
        }

        /// <summary>
        /// All three channels at 33 give a very dark, fully opaque gray.
        /// </summary>
        internal static Color CreateCharcoalColor() {
            return Color.FromRgb(33, 33, 33);
        }

        /// <summary>
        /// Uses the library's named white constant rather than building the color from channel
        /// values.
        /// </summary>
        internal static Color CreateWhiteColor() {
            return Colors.White;
        }

        /// <summary>
        /// All three channels at 200, which places this gray between the light gray (172) and
        /// gainsboro (225) entries.
        /// </summary>
        internal static Color CreateSilverColor() {
            return Color.FromRgb(200, 200, 200);
        }

        /// <summary>
        /// All three channels at 110, a mid-range neutral gray.
        /// </summary>
        internal static Color CreateMediumGrayColor() {
            return Color.FromRgb(110, 110, 110);
        }

        /// <summary>
        /// Uses the library's named black constant, fully opaque.
        /// </summary>
        internal static Color CreateBlackColor() {
            return Colors.Black;
        }

        /// <summary>
        /// All three channels at 225, the lightest of the built grays; only white is lighter in
        /// this palette.
        /// </summary>
        internal static Color CreateGainsboroColor() {
            return Color.FromRgb(225, 225, 225);
        }

        /// <summary>
        /// All three channels at 145, just darker than the light gray at 172.
        /// </summary>
        internal static Color CreateGrayColor() {
            return Color.FromRgb(145, 145, 145);
        }

        /// <summary>
        /// All three channels at 20, the darkest built color short of black.
        /// </summary>
        internal static Color CreateNearBlackColor() {
            return Color.FromRgb(20, 20, 20);
        }

        /// <summary>
        /// Unlike the other colors, this one sets alpha: black at 64 out of 255, roughly 25 percent
        /// opaque, so whatever lies beneath stays mostly visible.
        /// </summary>
        internal static Color CreateShadowColor() {
            return Color.FromRgba(0, 0, 0, 64);
        }

        /// <summary>
        /// Creates a new Style targeting Grid on each call. It zeroes the outer margin, the inner
        /// padding and both spacings, so any gaps have to be set explicitly on the grid or its
        /// children.
        /// </summary>
        internal static Style CreateGridStyle() {
            var style = new Style(typeof(Grid));
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            // The values are written as 0d so the setter holds a double, matching the type of the
            // spacing properties.
            style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            return style;
        }
    }
}
