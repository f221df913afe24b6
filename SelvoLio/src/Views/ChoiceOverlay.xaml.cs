/*
 * Builds strongly typed MAUI bindings for the choice overlay. Each factory takes the parsed
 * Binding markup extension and returns a TypedBinding that reads a fixed property path through a
 * compiled getter instead of reflection. Overlay-level bindings read colors and the selection
 * command from ChoiceOverlayViewModel. Item-level bindings read Name, Description, BackColor,
 * ImageSource or IsNull from a ChoiceItem, or take the item itself. Every factory pairs its getter
 * with an array of (part accessor, property name) handlers that tell the binding which objects to
 * watch for PropertyChanged, and which markup settings each one copies over differs from factory
 * to factory.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{

public partial class ChoiceOverlayView : ContentView
		{
		/// <summary>
		/// Reads ColorPalette.Secondary and copies Mode, Converter and Source from the markup, so a
		/// converter given there can turn the stored string into whatever the target property
		/// expects.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateSecondaryColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			// A null setter means this binding has nothing to write back into the view model,
			// whatever mode the markup asks for.
			global::System.Action<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string> setter = null;
			// The null-conditional yields null when ColorPalette is unset, and success is always
			// true, so the target receives null rather than the read being reported as failed; any
			// copied Converter then receives that null.
			global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => new (source.ColorPalette?.Secondary, true);
			// The two handlers mirror the path one step at a time: the first watches the view
			// model for a ColorPalette change, the second watches the current palette for a
			// Secondary change, so both replacing the palette and editing it refresh the target.
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source, "ColorPalette"),
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source.ColorPalette, "Secondary"),

				}
			){ Mode = extension.Mode, Converter = extension.Converter, Source = extension.Source};
			// A new instance is built on every call, so each target element gets its own binding
			// object.
			return iBinding;
		}

		/// <summary>
		/// Follows the same ColorPalette path as the Primary and Secondary factories but ends at
		/// OnPrimary; only Mode and Source are copied, so a Converter written in the markup is not
		/// attached to this binding.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateOnPrimaryColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string> setter = null;
			// As with the other palette reads, a null ColorPalette yields a null OnPrimary value
			// instead of throwing.
			global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => new (source.ColorPalette?.OnPrimary, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source, "ColorPalette"),
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source.ColorPalette, "OnPrimary"),

				}
			){ Mode = extension.Mode, Source = extension.Source};
			return iBinding;
		}

		/// <summary>
		/// Reads ColorPalette.Primary with Mode, Converter and Source taken from the markup; a null
		/// palette gives null, and the same two-step handler chain keeps it current.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreatePrimaryColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string> setter = null;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => new (source.ColorPalette?.Primary, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source, "ColorPalette"),
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source.ColorPalette, "Primary"),

				}
			){ Mode = extension.Mode, Converter = extension.Converter, Source = extension.Source};
			return iBinding;
		}

		/// <summary>
		/// Reads SelectedCommand from the overlay view model with Source as the only copied
		/// setting, so the source named in the markup decides which object the command comes from,
		/// while any Mode or Converter there is dropped.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateSelectedCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> setter = null;
			// The command is taken as a whole object, and its single handler reacts only when the
			// view model raises a change for the SelectedCommand property itself.
			global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, (global::CommunityToolkit.Mvvm.Input.IRelayCommand value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => new (source.SelectedCommand, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source, "SelectedCommand"),

				}
			){ Source = extension.Source};
			return iBinding;
		}

		/// <summary>
		/// Binds to the ChoiceItem itself rather than to one of its members, and copies nothing
		/// from the extension.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateChoiceItemBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceItem, global::SelvoLio.ViewModels.ChoiceItem> setter = null;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, (global::SelvoLio.ViewModels.ChoiceItem value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceItem  source) => new (source, true);
			// The handler array is empty because there is no member to watch, so the value changes
			// only when the target's binding context is swapped for another ChoiceItem.
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceItem, global::SelvoLio.ViewModels.ChoiceItem>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, object>, string>[]{
				}
			){};
			return iBinding;
		}

		/// <summary>
		/// Binds a ChoiceItem's Name and, unlike the palette bindings, supplies a setter, so a
		/// two-way target can push edits back into the item.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateChoiceNameBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			// Mode is not copied from the extension, so the target property's default binding mode
			// decides whether this setter is ever called.
			global::System.Action<global::SelvoLio.ViewModels.ChoiceItem, string> setter = (global::SelvoLio.ViewModels.ChoiceItem  source, string value) => source.Name = value;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceItem  source) => new (source.Name, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceItem, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceItem  source) => source, "Name"),

				}
			){};
			return iBinding;
		}

		/// <summary>
		/// Reads ColorPalette.OnSurface with Mode and Source from the markup and no Converter; a
		/// null palette produces null.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateOnSurfaceColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string> setter = null;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => new (source.ColorPalette?.OnSurface, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source, "ColorPalette"),
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source.ColorPalette, "OnSurface"),

				}
			){ Mode = extension.Mode, Source = extension.Source};
			return iBinding;
		}

		/// <summary>
		/// Same shape as the Name binding but for Description: a getter, a setter that assigns
		/// Description, and one handler on the item's Description change.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateChoiceDescriptionBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceItem, string> setter = (global::SelvoLio.ViewModels.ChoiceItem  source, string value) => source.Description = value;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceItem  source) => new (source.Description, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceItem, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceItem  source) => source, "Description"),

				}
			){};
			return iBinding;
		}

		/// <summary>
		/// Builds a binding identical to the earlier OnSurface one; being a separate factory, it
		/// hands a separate instance to another target in the layout.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateSecondOnSurfaceColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string> setter = null;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => new (source.ColorPalette?.OnSurface, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source, "ColorPalette"),
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source.ColorPalette, "OnSurface"),

				}
			){ Mode = extension.Mode, Source = extension.Source};
			return iBinding;
		}

		/// <summary>
		/// Binds a ChoiceItem's BackColor string and attaches only the markup's Converter, so any
		/// conversion from the stored string to the target's type is left to that converter.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateChoiceBackColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			// Writing back to BackColor depends on the effective mode, because Mode is left at its
			// default here.
			global::System.Action<global::SelvoLio.ViewModels.ChoiceItem, string> setter = (global::SelvoLio.ViewModels.ChoiceItem  source, string value) => source.BackColor = value;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceItem  source) => new (source.BackColor, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceItem, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceItem  source) => source, "BackColor"),

				}
			){ Converter = extension.Converter};
			return iBinding;
		}

		/// <summary>
		/// Second copy of the Secondary palette binding, with the same Mode, Converter and Source
		/// handling and the same null-palette behavior as the first.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateSecondSecondaryColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string> setter = null;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => new (source.ColorPalette?.Secondary, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source, "ColorPalette"),
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source.ColorPalette, "Secondary"),

				}
			){ Mode = extension.Mode, Converter = extension.Converter, Source = extension.Source};
			return iBinding;
		}

		/// <summary>
		/// Reads the item's IsNull flag as a bool and copies only the Converter, so the converter
		/// given in the markup decides how the flag is mapped onto the target property.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateChoiceIsNullBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			// There is no setter for IsNull, so this binding never writes to it.
			global::System.Action<global::SelvoLio.ViewModels.ChoiceItem, bool> setter = null;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, (bool value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceItem  source) => new (source.IsNull, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceItem, bool>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceItem  source) => source, "IsNull"),

				}
			){ Converter = extension.Converter};
			return iBinding;
		}

		/// <summary>
		/// Third copy of the Secondary palette binding, built exactly like the first two and
		/// returning its own instance.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateThirdSecondaryColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string> setter = null;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => new (source.ColorPalette?.Secondary, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source, "ColorPalette"),
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source.ColorPalette, "Secondary"),

				}
			){ Mode = extension.Mode, Converter = extension.Converter, Source = extension.Source};
			return iBinding;
		}

		/// <summary>
		/// Second copy of the Primary palette binding, again copying Mode, Converter and Source and
		/// watching both ColorPalette and Primary.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateSecondPrimaryColorBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string> setter = null;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => new (source.ColorPalette?.Primary, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source, "ColorPalette"),
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source.ColorPalette, "Primary"),

				}
			){ Mode = extension.Mode, Converter = extension.Converter, Source = extension.Source};
			return iBinding;
		}

		/// <summary>
		/// Second copy of the SelectedCommand binding, with only Source carried over from the
		/// markup and a single handler on SelectedCommand.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateSecondSelectedCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> setter = null;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, (global::CommunityToolkit.Mvvm.Input.IRelayCommand value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => new (source.SelectedCommand, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceOverlayViewModel, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceOverlayViewModel  source) => source, "SelectedCommand"),

				}
			){ Source = extension.Source};
			return iBinding;
		}

		/// <summary>
		/// Second item-itself binding; like the first it watches no member and follows only changes
		/// of the binding context.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateSecondChoiceItemBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceItem, global::SelvoLio.ViewModels.ChoiceItem> setter = null;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, (global::SelvoLio.ViewModels.ChoiceItem value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceItem  source) => new (source, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceItem, global::SelvoLio.ViewModels.ChoiceItem>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, object>, string>[]{
				}
			){};
			return iBinding;
		}

		/// <summary>
		/// Binds the ChoiceItem's ImageSource string and copies only StringFormat; for example,
		/// with a StringFormat of "icons/{0}" and an ImageSource of "a.png", a string target would
		/// receive "icons/a.png".
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateChoiceImageSourceBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			// The setter lets a two-way target write the value back into ImageSource, though Mode
			// stays at its default.
			global::System.Action<global::SelvoLio.ViewModels.ChoiceItem, string> setter = (global::SelvoLio.ViewModels.ChoiceItem  source, string value) => source.ImageSource = value;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceItem  source) => new (source.ImageSource, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceItem, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceItem  source) => source, "ImageSource"),

				}
			){ StringFormat = extension.StringFormat};
			return iBinding;
		}

		/// <summary>
		/// Second copy of the Name binding, with its own setter and the same single handler on the
		/// item's Name change.
		/// </summary>
		internal static Microsoft.Maui.Controls.BindingBase CreateSecondChoiceNameBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
		{
			global::System.Action<global::SelvoLio.ViewModels.ChoiceItem, string> setter = (global::SelvoLio.ViewModels.ChoiceItem  source, string value) => source.Name = value;
			global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, (string value, bool success)> getter = (global::SelvoLio.ViewModels.ChoiceItem  source) => new (source.Name, true);
			var iBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.ChoiceItem, string>(
				getter,
				setter,
				new System.Tuple<global::System.Func<global::SelvoLio.ViewModels.ChoiceItem, object>, string>[]{
					new((global::SelvoLio.ViewModels.ChoiceItem  source) => source, "Name"),

				}
			){};
			return iBinding;
		}
	}
}
