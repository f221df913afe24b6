/*
 * Supplies the page's XAML with strongly typed bindings to TimeTrackerConfigSettingsViewModel, one
 * static factory per bound member. Each factory builds a TypedBinding from three parts: a getter
 * lambda that reads the property straight off the view model, an optional setter that writes it
 * back, and a single handler entry naming the property. That entry tells the binding which
 * PropertyChanged notification should refresh the target. Only the three converted tab factories
 * read anything from the BindingExtension, copying its Converter; the others ignore the argument.
 * Several factories read the same view model property, so more than one target can track one value
 * at once.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TimeTrackerConfigSettingsView : ContentPage
{
	/// <summary>
	/// Exposes the asynchronous ValidCommand. The command object is only ever read, so the binding
	/// cannot change which command the view model holds.
	/// </summary>
	internal static BindingBase ValidCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// A null setter gives the binding no way to write a value back into the view model, so a
		// control assigning its Command property cannot replace ValidCommand.
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> setter = null;
		// The getter pairs the value with true because the path is one property read directly on
		// the source. There is no intermediate object whose absence could make the lookup fail.
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.ValidCommand, true);
		// The handler tuple picks the view model itself (source => source) as the object to
		// observe and "ValidCommand" as the property name. A PropertyChanged raised for that exact
		// name on the view model re-runs the getter. If the string does not match the property
		// name, updates are missed.
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "ValidCommand")});
	}
	/// <summary>
	/// One of the few two-way bindings here. The bound control can both show and change the view
	/// model's IsViewModelNameVisible flag.
	/// </summary>
	internal static BindingBase IsViewModelNameVisibleBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// Writing through this setter assigns the property on the view model. For example, a
		// switch turned on by the user stores true in IsViewModelNameVisible, and the getter then
		// reads true back.
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool> setter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source, bool value) => source.IsViewModelNameVisible = value;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (bool Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.IsViewModelNameVisible, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "IsViewModelNameVisible")});
	}
	/// <summary>
	/// Reads ViewModelName for display only. Because the setter is null, text the target produces
	/// is never pushed into the view model.
	/// </summary>
	internal static BindingBase ViewModelNameBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// No setter, so this binding cannot update ViewModelName even when the target's binding
		// mode asks for two-way.
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, string> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (string Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.ViewModelName, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, string>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "ViewModelName")});
	}
	/// <summary>
	/// Binds the synchronous DisplayViewModelNameCommand, typed as IRelayCommand rather than the
	/// async variant. It has no setter, like every other command factory here.
	/// </summary>
	internal static BindingBase DisplayViewModelNameCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (global::CommunityToolkit.Mvvm.Input.IRelayCommand Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.DisplayViewModelNameCommand, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "DisplayViewModelNameCommand")});
	}
	/// <summary>
	/// Reads IsGeneralTabSelected and passes it through whatever converter the markup supplied, so
	/// the target receives the converter's output rather than the raw bool.
	/// </summary>
	internal static BindingBase GeneralTabSelectedConvertedBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (bool Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.IsGeneralTabSelected, true);
		// Copying extension.Converter is the only thing that distinguishes this factory from
		// IsGeneralTabSelectedBinding. If the extension carries no converter, the property is null
		// and the bool flows through unchanged.
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "IsGeneralTabSelected")}) { Converter = extension.Converter };
	}
	/// <summary>
	/// Resolves to the shared SelectTabCommand, the same object the appearance and other tab
	/// factories return. The getter alone therefore gives the command no information about which
	/// tab was chosen.
	/// </summary>
	internal static BindingBase SelectGeneralTabCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (global::CommunityToolkit.Mvvm.Input.IRelayCommand Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.SelectTabCommand, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "SelectTabCommand")});
	}
	/// <summary>
	/// Follows the general-tab pattern: IsAppearanceTabSelected goes through the markup's
	/// converter, and the binding watches the "IsAppearanceTabSelected" notification.
	/// </summary>
	internal static BindingBase AppearanceTabSelectedConvertedBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (bool Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.IsAppearanceTabSelected, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "IsAppearanceTabSelected")}) { Converter = extension.Converter };
	}
	/// <summary>
	/// Also returns SelectTabCommand. A notification for that one property refreshes all three tab
	/// command bindings together, and so does any change in the command's CanExecute state.
	/// </summary>
	internal static BindingBase SelectAppearanceTabCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (global::CommunityToolkit.Mvvm.Input.IRelayCommand Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.SelectTabCommand, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "SelectTabCommand")});
	}
	/// <summary>
	/// Converted view of IsOtherTabSelected. It refreshes only when the view model raises a
	/// notification named "IsOtherTabSelected", not when one of the other tab flags changes.
	/// </summary>
	internal static BindingBase OtherTabSelectedConvertedBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (bool Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.IsOtherTabSelected, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "IsOtherTabSelected")}) { Converter = extension.Converter };
	}
	/// <summary>
	/// Third binding to SelectTabCommand. Reading the property has no side effect in the getter, so
	/// binding it several times hands each target the same instance.
	/// </summary>
	internal static BindingBase SelectOtherTabCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (global::CommunityToolkit.Mvvm.Input.IRelayCommand Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.SelectTabCommand, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "SelectTabCommand")});
	}
	/// <summary>
	/// Plain counterpart of GeneralTabSelectedConvertedBinding, with the same getter and watched
	/// name. No converter is attached and the extension is ignored, so the raw bool reaches the
	/// target.
	/// </summary>
	internal static BindingBase IsGeneralTabSelectedBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (bool Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.IsGeneralTabSelected, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "IsGeneralTabSelected")});
	}
	/// <summary>
	/// Exposes the asynchronous SelectThemeCommand. The binding only hands the IAsyncRelayCommand
	/// to the target; running the command's task belongs to the command itself.
	/// </summary>
	internal static BindingBase SelectThemeCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.SelectThemeCommand, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "SelectThemeCommand")});
	}
	/// <summary>
	/// Unconverted bool for IsAppearanceTabSelected. It is read-only because the setter is null, so
	/// the target cannot change the flag through this binding.
	/// </summary>
	internal static BindingBase IsAppearanceTabSelectedBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (bool Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.IsAppearanceTabSelected, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "IsAppearanceTabSelected")});
	}
	/// <summary>
	/// Supplies the asynchronous GoToTimeTrackerHomeConfigCommand to the target. Like the other
	/// command factories, it is read-only.
	/// </summary>
	internal static BindingBase GoToTimeTrackerHomeConfigCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> setter = null;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.GoToTimeTrackerHomeConfigCommand, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "GoToTimeTrackerHomeConfigCommand")});
	}
	/// <summary>
	/// Two-way binding to IsBusy. Together with BusyIndicatorRunningBinding and
	/// BusyIndicatorVisibleBinding, this gives three bindings to one property. A write through any
	/// of them changes the value the other two show once the IsBusy notification is raised.
	/// </summary>
	internal static BindingBase IsBusyBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// Because this setter exists, a bound control that changes its value assigns IsBusy on the
		// view model directly.
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool> setter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source, bool value) => source.IsBusy = value;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (bool Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.IsBusy, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "IsBusy")});
	}
	/// <summary>
	/// Two-way binding of the busy status text; the target can replace BusyMessage as well as
	/// display it.
	/// </summary>
	internal static BindingBase BusyMessageBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// The lambda passes the target's string to BusyMessage unchanged, including null or empty
		// values.
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, string> setter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source, string value) => source.BusyMessage = value;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (string Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.BusyMessage, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, string>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "BusyMessage")});
	}
	/// <summary>
	/// Binds IsBusy for the indicator's running state. Its getter, setter and watched name are
	/// identical to IsBusyBinding, so setting IsBusy to true starts the indicator, and through the
	/// next factory it also shows it.
	/// </summary>
	internal static BindingBase BusyIndicatorRunningBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// This setter also writes IsBusy. If the indicator's running property is changed from the
		// view, the busy flag and every other IsBusy target follow.
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool> setter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source, bool value) => source.IsBusy = value;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (bool Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.IsBusy, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "IsBusy")});
	}
	/// <summary>
	/// Binds IsBusy again, this time for visibility, so the indicator is visible exactly while it
	/// runs. Both factories read the same flag and both watch the "IsBusy" notification.
	/// </summary>
	internal static BindingBase BusyIndicatorVisibleBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool> setter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source, bool value) => source.IsBusy = value;
		global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, (bool Value, bool Success)> getter = static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => (source.IsBusy, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, bool>(getter, setter, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel, object>, string>[]{new (static (global::SelvoLio.ViewModels.TimeTrackerConfigSettingsViewModel source) => source, "IsBusy")});
	}
}
