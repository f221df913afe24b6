using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::System.Threading.Tasks;
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Shapes;
using global::Microsoft.Maui.Controls.PlatformConfiguration;
using global::Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using global::Microsoft.Maui.Controls.PlatformConfiguration.TizenSpecific;
using global::Microsoft.Maui.Controls.PlatformConfiguration.WindowsSpecific;
using global::Microsoft.Maui.Controls.Xaml;
using global::SelvoLio.ViewModels;
namespace SelvoLio.Views
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen, Version=11.0.0.0, Culture=neutral, PublicKeyToken=null", "11.0.0.0")]
#if WINDOWS
	[global::WinRT.WinRTExposedTypeAttribute(typeof(global::WinRT.RenriLia_KioskVtableClasses.SelvoLio_Views_CreditCartTransactionFormDialogWinRTTypeDetails))]
	[global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Data.INotifyPropertyChanged")]
#endif
	public partial class CarreTabLoginOverlayView : global::Microsoft.Maui.Controls.ContentView
	{
		/// <summary>
		/// ScanHost holds the named host area from the XAML, where the scanner view is placed; it
		/// is assigned only in InitializeComponentRuntime, so it is null until that method has run.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
		global::Microsoft.Maui.Controls.ContentView ScanHost;
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
		[global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("ScanHost")]
		private void InitializeComponentRuntime()
		{
			// LoadFromXaml must run before the lookup below, because FindByName only sees elements
			// after the XAML tree has been built and its names registered on this view.
			global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(this, typeof(global::SelvoLio.Views.CarreTabLoginOverlayView));
			// The string must match the x:Name in the XAML exactly. If the names differ,
			// FindByName returns null even though MemberNotNull promises that ScanHost is set.
			ScanHost = this.FindByName<global::Microsoft.Maui.Controls.ContentView>("ScanHost");
			
		}
		/// <summary>
		/// This method scans the assembly's XamlResourceId attributes and returns the resource path
		/// recorded for the given type, stopping at the first match.
		/// </summary>
		internal static string GetXamlResourcePath(global::System.Type type)
		{
			foreach (global::Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute attr in global::System.Reflection.CustomAttributeExtensions.GetCustomAttributes<global::Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute>(type.Assembly))
				if (attr.Type == type)
					return attr.Path;
			// When no attribute names the type, this returns null despite the non-nullable string
			// signature; the ! only silences the warning, so callers must handle null.
			return default(string)!;
		}
		
			/// <summary>
			/// Each of these factories builds a compiled TypedBinding for one XAML binding. The
			/// source type is fixed as CarreTabLoginOverlayViewModel, so the BindingContext must be
			/// that view model or the getters will not match.
			/// </summary>
			internal static global::Microsoft.Maui.Controls.BindingBase PrimaryColorConvertedBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// The getter returns a tuple whose true flag reports the value as found. When
				// ColorPalette is null, the ?. operator yields a null colour string instead of
				// throwing, so the target falls back to its default.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ColorPalette?.Primary, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ColorPalette"),
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter.ColorPalette, "Primary") });
				// Only the mode and the converter written in the XAML are carried over. Other
				// BindingExtension settings such as StringFormat or FallbackValue are not copied
				// here.
				result.Mode = @extension.Mode;
				// This is the only colour binding that takes a converter from the XAML, because
				// the XAML gives it one to turn the colour string into the value the target
				// expects. The other colour bindings copy only the mode.
				result.Converter = @extension.Converter;
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase evp(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ColorPalette?.Background, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ColorPalette"),
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter.ColorPalette, "Background") });
				// The background binding copies the mode but not the converter, so the target
				// property must accept the raw string unchanged.
				result.Mode = @extension.Mode;
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase evq(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ColorPalette?.Background, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ColorPalette"),
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter.ColorPalette, "Background") });
				// This binding is identical to evp and serves a second element that shares the
				// palette background. Each XAML binding gets its own factory, even when the path
				// is the same.
				result.Mode = @extension.Mode;
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase PrimaryColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ColorPalette?.Primary, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ColorPalette"),
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter.ColorPalette, "Primary") });
				result.Mode = @extension.Mode;
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase OptionsCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// The options command binding copies neither mode nor converter, so it keeps the
				// default mode for the target property. The handler list only watches
				// "OptionsCommand" on the view model, so replacing the command object there is
				// picked up.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
					static source => (source.OptionsCommand, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "OptionsCommand") });
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase IsLocalConnexionAvailableBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// This drives the local-connection toggle, which appears only when the view model
				// reports a local connection as available.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.Boolean>(
					static source => (source.IsLocalConnexionAvailable, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "IsLocalConnexionAvailable") });
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase evu(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// OnPrimary is the foreground colour for content drawn on Primary, such as button
				// captions. Keep it paired with the Primary bindings, or text and background can
				// end up in clashing colours when the palette changes.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ColorPalette?.OnPrimary, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ColorPalette"),
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter.ColorPalette, "OnPrimary") });
				result.Mode = @extension.Mode;
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase evv(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ColorPalette?.OnPrimary, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ColorPalette"),
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter.ColorPalette, "OnPrimary") });
				result.Mode = @extension.Mode;
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase CancelCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// The cancel command binding has the same shape as OptionsCommandBinding: it gives
				// no mode and uses the default. A CancelCommand that is null leaves the button
				// without a command rather than failing.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
					static source => (source.CancelCommand, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "CancelCommand") });
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase evx(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ColorPalette?.OnPrimary, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ColorPalette"),
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter.ColorPalette, "OnPrimary") });
				result.Mode = @extension.Mode;
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase OnSurfaceColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// OnSurface colours the text that sits on the overlay's surface, as opposed to the
				// button captions that use OnPrimary.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ColorPalette?.OnSurface, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ColorPalette"),
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter.ColorPalette, "OnSurface") });
				result.Mode = @extension.Mode;
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase IsLocalModeBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// IsLocalMode holds the toggle's current state, separate from
				// IsLocalConnexionAvailable, which only controls whether the toggle is offered.
				// Both properties must raise change notifications for the toggle to stay in step.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.Boolean>(
					static source => (source.IsLocalMode, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "IsLocalMode") });
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase ScanButtonPrimaryColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ColorPalette?.Primary, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ColorPalette"),
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter.ColorPalette, "Primary") });
				result.Mode = @extension.Mode;
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase ScanCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// ScanCommand is typed as ICommand, while the other commands use IRelayCommand. A
				// view model that changes its type only has to keep it assignable to ICommand for
				// this binding.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.Windows.Input.ICommand>(
					static source => (source.ScanCommand, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ScanCommand") });
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase IsScanAvailableBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// IsScanAvailable sets whether the badge-scan button can be used. Because it is a
				// bound property, the button updates only when the view model raises
				// PropertyChanged for it.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.Boolean>(
					static source => (source.IsScanAvailable, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "IsScanAvailable") });
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase ScanButtonTextBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// The scan caption is bound directly as a string with no converter, so any
				// formatting or localisation has to happen in the view model.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ScanButtonText, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ScanButtonText") });
				return result;
				#pragma warning restore CS8622
			}
		
			internal static global::Microsoft.Maui.Controls.BindingBase ScanButtonOnPrimaryColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
			{
				#pragma warning disable CS8622
				// This binding is again the OnPrimary colour, used for the scan button's
				// foreground next to the Primary binding in ScanButtonPrimaryColorBinding. A null
				// palette leaves both unset together.
				var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, global::System.String>(
					static source => (source.ColorPalette?.OnPrimary, true),null,
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>[] {
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter, "ColorPalette"),
					new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CarreTabLoginOverlayViewModel, object>, global::System.String>(static sourceGetter => sourceGetter.ColorPalette, "OnPrimary") });
				result.Mode = @extension.Mode;
				return result;
				#pragma warning restore CS8622
			}
		
	}
}
#pragma warning restore 1591
