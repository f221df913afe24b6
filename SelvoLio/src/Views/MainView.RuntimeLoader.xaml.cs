/*
 * Loads the MainView page's markup at runtime and supplies the typed bindings that the markup
 * refers to. InitializeComponentRuntime passes the page instance and its type to LoadFromXaml,
 * which builds the controls onto this page. __getResourceIdFromPath maps a type to its markup
 * resource path by reading the assembly's XamlResourceIdAttribute entries. Each remaining static
 * method takes the BindingExtension parsed from the markup and returns a new TypedBinding whose
 * source is a MainViewModel. That binding reads one property through a lambda and re-reads it when
 * the view model raises PropertyChanged for that property's name. The factories differ in value
 * type and in which extension settings they copy: Converter, Mode, Source, or none.
 */
namespace SelvoLio.Views;

using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Reflection;
using global::System.Text;
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Xaml;
using global::Microsoft.Maui.Graphics;
[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("MainView.xaml")]
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Skip)]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen, Version=11.0.0.0, Culture=neutral, PublicKeyToken=null", "11.0.0.0")]
public partial class MainView: global::Microsoft.Maui.Controls.ContentPage
{
	/// <summary>
	/// Builds the page from its markup when called. The class's XamlCompilation option is Skip, so
	/// the markup is parsed at this point rather than ahead of time. Controls described in the
	/// markup exist on the page only after this call returns.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	void InitializeComponentRuntime()
	{
		// Passing typeof(MainView) rather than GetType() keeps the resource lookup tied to this
		// class, even when the instance being loaded is a subclass.
		global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(
		this,
		typeof(global::SelvoLio.Views.MainView)
		);
	}
	/// <summary>
	/// Scans every XamlResourceIdAttribute declared on t's assembly and returns the Path of the
	/// first one whose Type is t. The scan is linear in the number of such attributes, and it
	/// repeats on every call because nothing is cached.
	/// </summary>
	internal static string __getResourceIdFromPath(global::System.Type t)
	{
		// Matching is by exact Type identity, so a derived type does not pick up its base class's
		// entry.
		foreach (var attr in t.Assembly.GetCustomAttributes<global::Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute>())
			if (attr.Type == t)
				return attr.Path;
		// Null means the assembly declares no markup resource for t, and callers have to handle
		// that case.
		return null;
	}
	/// <summary>
	/// Binds IsCarreKiosk and also takes the Converter written in the markup. The target therefore
	/// receives whatever that converter returns for the bool, not the bool itself.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsCarreKioskConverterBinding1(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// The getter pairs the property value with true, which tells TypedBinding the read
		// succeeded. The setter is null, so this binding cannot write a value back. The single
		// handler entry subscribes to the source itself for PropertyChanged named IsCarreKiosk;
		// when that event fires, the getter runs again.
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsCarreKiosk, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsCarreKiosk"),
		}
		);
		// This copy is what lets the markup's converter take effect. Without it the raw bool would
		// be delivered.
		binding.Converter = extension.Converter;
		return binding;
	}
	/// <summary>
	/// Uses the same getter and handler as the converter variant, but copies nothing from the
	/// extension. The binding keeps TypedBinding's default mode, converter and source.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsCarreKioskBinding1(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsCarreKiosk, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsCarreKiosk"),
		}
		);
		return binding;
	}
	/// <summary>
	/// Behaves like IsCarreKioskBinding1. Each call builds a new TypedBinding, so no two targets
	/// share one instance.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsCarreKioskBinding2(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsCarreKiosk, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsCarreKiosk"),
		}
		);
		return binding;
	}
	/// <summary>
	/// Another IsCarreKiosk binding identical to IsCarreKioskBinding1, returned as a fresh instance
	/// per call.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsCarreKioskBinding3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsCarreKiosk, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsCarreKiosk"),
		}
		);
		return binding;
	}
	/// <summary>
	/// Binds the string MachineName. The getter reports success even when MachineName is null, so
	/// null is delivered to the target as the value.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase MachineNameBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.String>
		(
		(source) =>
		new System.ValueTuple<global::System.String, bool>(source.MachineName, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "MachineName"),
		}
		);
		return binding;
	}
	/// <summary>
	/// Binds IsConnectionPending. The target refreshes only when the view model raises
	/// PropertyChanged with exactly this name.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsConnectionPendingBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsConnectionPending, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsConnectionPending"),
		}
		);
		return binding;
	}
	/// <summary>
	/// IsOffline and IsOnline are bound separately, and each listens only for its own property
	/// name. When connectivity changes, the view model must raise PropertyChanged for both names,
	/// or one target keeps its old value.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsOfflineBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsOffline, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsOffline"),
		}
		);
		return binding;
	}
	/// <summary>
	/// Counterpart of IsOfflineBinding, watching only the IsOnline name.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsOnlineBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsOnline, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsOnline"),
		}
		);
		return binding;
	}
	/// <summary>
	/// Another IsCarreKiosk binding with no extension settings copied.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsCarreKioskBinding4(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsCarreKiosk, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsCarreKiosk"),
		}
		);
		return binding;
	}
	/// <summary>
	/// The value here is the IRelayCommand object itself, handed to the target's command property.
	/// The binding fetches it again only if the view model raises PropertyChanged for
	/// DisplayViewModelNameCommand.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase DisplayViewModelNameCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>
		(
		(source) =>
		new System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>(source.DisplayViewModelNameCommand, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "DisplayViewModelNameCommand"),
		}
		);
		return binding;
	}
	/// <summary>
	/// This is the only factory here that supplies a setter, so a target value can be written back
	/// into IsViewModelNameVisible. Mode is not copied from the extension, so whether write-back
	/// happens depends on the target property's default binding mode.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsViewModelNameVisibleBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// The setter assigns the property directly. Any change notification after the write comes
		// from the view model's own property, not from the binding.
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsViewModelNameVisible, true),
		(source, value) => source.IsViewModelNameVisible = value,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsViewModelNameVisible"),
		}
		);
		return binding;
	}
	/// <summary>
	/// Binds the string ViewModelName and respects the Mode written in the markup. For example,
	/// OneTime reads the value once when the binding attaches and ignores later PropertyChanged
	/// events.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase ViewModelNameBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.String>
		(
		(source) =>
		new System.ValueTuple<global::System.String, bool>(source.ViewModelName, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "ViewModelName"),
		}
		);
		// Without this copy, the binding would stay in TypedBinding's Default mode whatever the
		// markup said.
		binding.Mode = extension.Mode;
		return binding;
	}
	/// <summary>
	/// Passes the OptionsCommand object to the target. The command is re-read only when
	/// PropertyChanged names OptionsCommand.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase OptionsCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>
		(
		(source) =>
		new System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IRelayCommand, bool>(source.OptionsCommand, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "OptionsCommand"),
		}
		);
		return binding;
	}
	/// <summary>
	/// An IsCarreKiosk binding matching IsCarreKioskBinding1, with a new instance on each call.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsCarreKioskBinding5(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsCarreKiosk, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsCarreKiosk"),
		}
		);
		return binding;
	}
	/// <summary>
	/// An IsCarreKiosk binding matching IsCarreKioskBinding1, with no Converter, Mode or Source
	/// copied.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsCarreKioskBinding6(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsCarreKiosk, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsCarreKiosk"),
		}
		);
		return binding;
	}
	/// <summary>
	/// Binds IsCarreTab, a separate flag from IsCarreKiosk with its own change name, so the two
	/// update independently.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsCarreTabBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsCarreTab, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsCarreTab"),
		}
		);
		return binding;
	}
	/// <summary>
	/// Reads GotoPosPageCommand as an IAsyncRelayCommand and takes the Source given in the markup.
	/// That Source must be a MainViewModel, because the getter is typed to that class.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase GotoPosPageCommandBinding1(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>
		(
		(source) =>
		new System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand, bool>(source.GotoPosPageCommand, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "GotoPosPageCommand"),
		}
		);
		// Copying Source makes the getter receive the object named in the markup instead of the
		// element's inherited BindingContext, which may be a different object.
		binding.Source = extension.Source;
		return binding;
	}
	/// <summary>
	/// Identity binding: the getter returns the MainViewModel itself. This lets a target, such as a
	/// command parameter, receive the whole view model.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase ViewModelBinding1(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		// The handler array is empty, so no property is watched. The value changes only when the
		// binding is attached to a different source object.
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::SelvoLio.ViewModels.MainViewModel>
		(
		(source) =>
		new System.ValueTuple<global::SelvoLio.ViewModels.MainViewModel, bool>(source, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[0]
		);
		return binding;
	}
	/// <summary>
	/// A further IsCarreKiosk binding identical to IsCarreKioskBinding1.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsCarreKioskBinding7(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
		(
		(source) =>
		new System.ValueTuple<global::System.Boolean, bool>(source.IsCarreKiosk, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsCarreKiosk"),
		}
		);
		return binding;
	}
	/// <summary>
	/// Same as GotoPosPageCommandBinding1: reads GotoPosPageCommand from the explicit Source, which
	/// must be a MainViewModel.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase GotoPosPageCommandBinding2(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>
		(
		(source) =>
		new System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand, bool>(source.GotoPosPageCommand, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "GotoPosPageCommand"),
		}
		);
		// If Source were not copied, the command would be read from the element's own
		// BindingContext instead.
		binding.Source = extension.Source;
		return binding;
	}
	/// <summary>
	/// Another identity binding, returning the MainViewModel source unchanged and subscribing to
	/// nothing.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase ViewModelBinding2(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::SelvoLio.ViewModels.MainViewModel>
		(
		(source) =>
		new System.ValueTuple<global::SelvoLio.ViewModels.MainViewModel, bool>(source, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[0]
		);
		return binding;
	}
	/// <summary>
	/// Reads GotoLaunchPageCommand from the Source given in the markup rather than from the
	/// inherited BindingContext.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase GotoLaunchPageCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>
		(
		(source) =>
		new System.ValueTuple<global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand, bool>(source.GotoLaunchPageCommand, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "GotoLaunchPageCommand"),
		}
		);
		// As with the other command bindings that copy Source, the object supplied here is passed
		// straight to the getter, so it has to be a MainViewModel.
		binding.Source = extension.Source;
		return binding;
	}
	/// <summary>
	/// An identity binding that hands the view model itself to its target, with no PropertyChanged
	/// subscriptions.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase ViewModelBinding3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::SelvoLio.ViewModels.MainViewModel>
		(
		(source) =>
		new System.ValueTuple<global::SelvoLio.ViewModels.MainViewModel, bool>(source, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[0]
		);
		return binding;
	}
	/// <summary>
	/// Same as IsCarreKioskConverterBinding1: only the Converter is carried over from the
	/// extension, while Mode and Source keep their defaults.
	/// </summary>
	internal static global::Microsoft.Maui.Controls.BindingBase IsCarreKioskConverterBinding2(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.MainViewModel, global::System.Boolean>
  		(
		(source) => 
		new System.ValueTuple<global::System.Boolean, bool>(source.IsCarreKiosk, true),
		null,
		new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>[]{	new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.MainViewModel, object>, string>((source) => (object) source, "IsCarreKiosk"),
		 });
		// Without this copy, the target would receive the unconverted bool.
		binding.Converter = extension.Converter;
		return binding;
	}
}
