/*
 * Builds MainView's data bindings against MainViewModel, one static factory per binding, each
 * taking the XAML BindingExtension and returning a TypedBinding. Each factory pairs a getter
 * lambda that reads one view model member with subscriptions, given as (part selector, property
 * name) pairs. The binding listens for PropertyChanged with that name on the view model and
 * re-runs the getter. Only two factories pass a setter that writes control values back. Extension
 * settings apply only where copied: Mode in three factories, StringFormat in one and Source in
 * one.
 */
#pragma warning disable
#nullable disable
using global::System;
using global::System.CodeDom.Compiler;
using global::System.ComponentModel;
using global::System.Runtime.CompilerServices;
using global::System.Collections.Generic;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Shapes;
using global::Microsoft.Maui.Controls.Xaml;
using global::Microsoft.Maui.Graphics;
using global::Microsoft.Maui.Layouts;
namespace SelvoLio.Views {
	public partial class MainView : ContentPage {
		/// <summary>
		/// Binds DisplayViewModelNameCommand with a null setter, so values only travel from view
		/// model to control. The true in the getter's tuple reports that the path resolved. The
		/// single subscription watches the view model itself for "DisplayViewModelNameCommand", so
		/// replacing the command and raising that name hands the new command to the control.
		/// Settings written on the extension, such as Mode or Converter, are not copied here.
		/// </summary>
		internal static BindingBase __Binding0(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.DisplayViewModelNameCommand, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "DisplayViewModelNameCommand")
				}
			);
			return binding;
		}

		/// <summary>
		/// One of two factories with a setter. When the target writes back, for example a two-way
		/// switch turned off, the lambda assigns source.IsViewModelNameVisible = false. A later
		/// PropertyChanged for that name re-reads the getter. Mode is not copied from the
		/// extension, so the direction comes from the target property's default binding mode.
		/// </summary>
		internal static BindingBase __Binding1(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, bool> set = (source, value) => source.IsViewModelNameVisible = value;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, bool>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.IsViewModelNameVisible, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "IsViewModelNameVisible")
				}
			);
			return binding;
		}

		/// <summary>
		/// Reads ViewModelName with no setter, but keeps whatever Mode the XAML gave.
		/// </summary>
		internal static BindingBase __Binding2(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, string> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, string>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.ViewModelName, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "ViewModelName")
				}
			);
			// Copying Mode lets XAML narrow updates. With Mode=OneTime the control gets
			// ViewModelName once, and later "ViewModelName" notifications are ignored. Without
			// this line the extension's Mode is dropped and the default mode applies.
			binding.Mode = _.Mode;
			return binding;
		}

		/// <summary>
		/// Hands the RefreshCommand object itself to the target, which invokes it. The binding
		/// re-reads the command only when the view model raises "RefreshCommand", not when the
		/// command runs or finishes.
		/// </summary>
		internal static BindingBase __Binding3(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.RefreshCommand, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "RefreshCommand")
				}
			);
			return binding;
		}

		/// <summary>
		/// Same shape as the RefreshCommand binding, reading GotoDeviceInfoCommand.
		/// </summary>
		internal static BindingBase __Binding4(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.GotoDeviceInfoCommand, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "GotoDeviceInfoCommand")
				}
			);
			return binding;
		}

		/// <summary>
		/// Reads TogglePowerMenuCommand. A later factory reads the same member and builds its own
		/// binding object, so each of the two targets holds a separate instance.
		/// </summary>
		internal static BindingBase __Binding5(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.TogglePowerMenuCommand, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "TogglePowerMenuCommand")
				}
			);
			return binding;
		}

		/// <summary>
		/// One-way text from BusinessDisplayName, refreshed on the matching change notification.
		/// </summary>
		internal static BindingBase __Binding6(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, string> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, string>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.BusinessDisplayName, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "BusinessDisplayName")
				}
			);
			return binding;
		}

		/// <summary>
		/// One-way text from MachineName, refreshed on the matching change notification.
		/// </summary>
		internal static BindingBase __Binding7(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, string> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, string>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.MachineName, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "MachineName")
				}
			);
			return binding;
		}

		/// <summary>
		/// IsConnectionPending, IsOffline and IsOnline are three independent bindings, each
		/// subscribed only to its own name. When the view model changes more than one of these
		/// states, it must raise a notification for each; otherwise controls tied to the others
		/// keep stale values.
		/// </summary>
		internal static BindingBase __Binding8(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, bool> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, bool>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.IsConnectionPending, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "IsConnectionPending")
				}
			);
			return binding;
		}

		/// <summary>
		/// Bool from IsOffline with no setter; see the note on IsConnectionPending about raising
		/// each name.
		/// </summary>
		internal static BindingBase __Binding9(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, bool> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, bool>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.IsOffline, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "IsOffline")
				}
			);
			return binding;
		}

		/// <summary>
		/// Bool from IsOnline with no setter; refreshed only by an "IsOnline" notification.
		/// </summary>
		internal static BindingBase __Binding10(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, bool> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, bool>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.IsOnline, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "IsOnline")
				}
			);
			return binding;
		}

		/// <summary>
		/// Passes GotoPosPageCommand to the target as an async relay command, with no setter.
		/// </summary>
		internal static BindingBase __Binding11(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.GotoPosPageCommand, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "GotoPosPageCommand")
				}
			);
			return binding;
		}

		/// <summary>
		/// Reads PosAppImage as a string and copies the extension's Mode below.
		/// </summary>
		internal static BindingBase __Binding12(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, string> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, string>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.PosAppImage, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "PosAppImage")
				}
			);
			// Takes the XAML Mode here as well; without it the binding would use the default mode.
			binding.Mode = _.Mode;
			return binding;
		}

		/// <summary>
		/// Reads PosAppName as a string with the extension's Mode copied below.
		/// </summary>
		internal static BindingBase __Binding13(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, string> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, string>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.PosAppName, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "PosAppName")
				}
			);
			// Same Mode copy as the other string bindings that honour the XAML mode.
			binding.Mode = _.Mode;
			return binding;
		}

		/// <summary>
		/// Reads GotoLaunchPageCommand and then copies the extension's Source onto the binding
		/// through TypedBindingBase. When the XAML names an explicit Source, the getter runs
		/// against that object instead of the target's BindingContext. If Source is null, the
		/// BindingContext is used as usual.
		/// </summary>
		internal static BindingBase __Binding14(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.GotoLaunchPageCommand, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "GotoLaunchPageCommand")
				}
			);
			((Microsoft.Maui.Controls.Internals.TypedBindingBase)binding).Source = _.Source;
			return binding;
		}

		/// <summary>
		/// Binds the view model object itself: the getter returns the source unchanged. The
		/// subscription list is empty, so no PropertyChanged is watched, and the target gets a new
		/// value only when the binding's source object changes, such as a new BindingContext.
		/// </summary>
		internal static BindingBase __Binding15(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, global::SelvoLio.ViewModels.MainViewModel> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::SelvoLio.ViewModels.MainViewModel>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
				}
			);
			return binding;
		}

		/// <summary>
		/// Bool from IsDevMode, no setter.
		/// </summary>
		internal static BindingBase __Binding16(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, bool> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, bool>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.IsDevMode, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "IsDevMode")
				}
			);
			return binding;
		}

		/// <summary>
		/// Reads BuildConfiguration and applies the extension's StringFormat below, without copying
		/// its Mode.
		/// </summary>
		internal static BindingBase __Binding17(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, string> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, string>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.BuildConfiguration, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "BuildConfiguration")
				}
			);
			// With StringFormat "Build {0}" and BuildConfiguration "Release", the target shows
			// "Build Release". Without this line the raw value would be shown.
			binding.StringFormat = _.StringFormat;
			return binding;
		}

		/// <summary>
		/// Reads TogglePowerMenuCommand again as a separate binding object for a second target.
		/// </summary>
		internal static BindingBase __Binding18(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.TogglePowerMenuCommand, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "TogglePowerMenuCommand")
				}
			);
			return binding;
		}

		/// <summary>
		/// Bool from IsRestartAppSupported, refreshed only when the view model raises that name.
		/// </summary>
		internal static BindingBase __Binding19(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, bool> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, bool>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.IsRestartAppSupported, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "IsRestartAppSupported")
				}
			);
			return binding;
		}

		/// <summary>
		/// Passes PowerRestartAppCommand to the target, with no setter.
		/// </summary>
		internal static BindingBase __Binding20(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.PowerRestartAppCommand, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "PowerRestartAppCommand")
				}
			);
			return binding;
		}

		/// <summary>
		/// Passes PowerCloseAppCommand to the target, with no setter.
		/// </summary>
		internal static BindingBase __Binding21(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> set = null;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.PowerCloseAppCommand, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "PowerCloseAppCommand")
				}
			);
			return binding;
		}

		/// <summary>
		/// The second factory with a setter. Text the target writes back, such as an edited entry,
		/// is assigned to AutoStartText. The "AutoStartText" subscription carries view model
		/// changes to the control. If the view model reshapes the value on assignment and raises
		/// that name, the getter re-reads the stored text.
		/// </summary>
		internal static BindingBase __Binding22(BindingExtension _) {
			Action<global::SelvoLio.ViewModels.MainViewModel, string> set = (source, value) => source.AutoStartText = value;
			var binding = new Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, string>(
				get: (global::SelvoLio.ViewModels.MainViewModel source) => (source.AutoStartText, true),
				set: set,
				handlerSubscriptions: new Tuple<Func<global::SelvoLio.ViewModels.MainViewModel, object?>, string?>[] {
					new (source => source, "AutoStartText")
				}
			);
			return binding;
		}
	}
}
