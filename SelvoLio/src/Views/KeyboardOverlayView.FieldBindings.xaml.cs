/*
 * Builds typed bindings from KeyboardOverlayViewModel to the overlay's entered text, flags,
 * palette colours and commands. Each factory takes the BindingExtension parsed from markup and
 * returns a new TypedBinding. Every getter pairs its value with true, so no read is reported as
 * failed, and null-conditional paths yield null instead of throwing. The handler arrays name each
 * object and property whose PropertyChanged events refresh the target, with one entry per hop of a
 * nested path. Only some factories copy Mode or Converter from the extension, and only the Value
 * and IsPassword bindings carry a setter for writing back.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using System;

namespace SelvoLio.Views;

public partial class KeyboardOverlayView : ContentView
{
    /// <summary>
    /// Text binding that can write back to the view model. The single handler re-reads Value
    /// whenever the view model raises PropertyChanged for "Value". Mode is not copied from the
    /// extension, so the binding keeps its default mode and the target property decides the
    /// direction.
    /// </summary>
    internal static BindingBase fbs(BindingExtension @extension)
    {
        static void set(KeyboardOverlayViewModel source, string value)
        {
            // Runs only when the binding pushes a target change back to the source; the assignment
            // goes straight to the view model's Value.
            source.Value = value;
        }
        static (string, bool) get(KeyboardOverlayViewModel source)
        {
            // The second item is always true, so this read is never treated as failed, even when
            // Value is null.
            return (source.Value, true);
        }
        // The handler's first item returns the view model itself, telling the binding to listen on
        // the source object for changes to "Value".
        return new TypedBinding<KeyboardOverlayViewModel, string>(get, set, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "Value") });
    }

    /// <summary>
    /// Read-only colour binding with no setter, so no change on the target reaches the view model.
    /// </summary>
    internal static BindingBase fbt(BindingExtension @extension)
    {
        static (string, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            // When ColorPalette is null the result is null rather than an exception, and the read
            // still counts as successful.
            return (source.ColorPalette?.OnSurface, true);
        }
        // Two handlers cover the two hops. The first refreshes when the view model replaces its
        // ColorPalette object. The second refreshes when the current palette raises a change for
        // OnSurface. Without the first, swapping palettes would leave the colour stale.
        TypedBinding<KeyboardOverlayViewModel, string> val = new TypedBinding<KeyboardOverlayViewModel, string>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[2]
        {
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "ColorPalette"),
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source.ColorPalette, "OnSurface")
        });
        // Copying Mode lets a mode written on the binding in markup take effect; the
        // setter-bearing factories above leave it at the default.
        val.Mode = @extension.Mode;
        return val;
    }

    /// <summary>
    /// Read-only flag binding over a single hop, refreshed when the view model raises a change for
    /// IsMultiLine.
    /// </summary>
    internal static BindingBase IsMultiLineBinding(BindingExtension @extension)
    {
        static (bool, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.IsMultiLine, true);
        }
        TypedBinding<KeyboardOverlayViewModel, bool> val = new TypedBinding<KeyboardOverlayViewModel, bool>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "IsMultiLine") });
        val.Mode = @extension.Mode;
        return val;
    }

    /// <summary>
    /// Returns a new, separate binding with the same getter, setter and handler as fbs.
    /// </summary>
    internal static BindingBase fbv(BindingExtension @extension)
    {
        static void set(KeyboardOverlayViewModel source, string value)
        {
            source.Value = value;
        }
        static (string, bool) get(KeyboardOverlayViewModel source)
        {
            return (source.Value, true);
        }
        return new TypedBinding<KeyboardOverlayViewModel, string>(get, set, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "Value") });
    }

    /// <summary>
    /// Same read-only OnSurface path as fbt, with its own instance and Mode taken from markup.
    /// </summary>
    internal static BindingBase fbw(BindingExtension @extension)
    {
        static (string, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.ColorPalette?.OnSurface, true);
        }
        TypedBinding<KeyboardOverlayViewModel, string> val = new TypedBinding<KeyboardOverlayViewModel, string>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[2]
        {
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "ColorPalette"),
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source.ColorPalette, "OnSurface")
        });
        val.Mode = @extension.Mode;
        return val;
    }

    /// <summary>
    /// Read-only flag binding; neither Mode nor Converter is taken from the extension.
    /// </summary>
    internal static BindingBase IsPasswordFieldBinding(BindingExtension @extension)
    {
        static (bool, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.IsPasswordField, true);
        }
        return new TypedBinding<KeyboardOverlayViewModel, bool>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "IsPasswordField") });
    }

    /// <summary>
    /// Hands the command object to the target; the handler refreshes it only if the view model
    /// announces a new ToggleShowPasswordCommand instance.
    /// </summary>
    internal static BindingBase fby(BindingExtension @extension)
    {
        static (IRelayCommand, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.ToggleShowPasswordCommand, true);
        }
        return new TypedBinding<KeyboardOverlayViewModel, IRelayCommand>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "ToggleShowPasswordCommand") });
    }

    /// <summary>
    /// Flag binding with a setter, so a target change can be written back into IsPassword on the
    /// view model.
    /// </summary>
    internal static BindingBase IsPasswordBinding(BindingExtension @extension)
    {
        static void set(KeyboardOverlayViewModel source, bool value)
        {
            source.IsPassword = value;
        }
        static (bool, bool) get(KeyboardOverlayViewModel source)
        {
            return (source.IsPassword, true);
        }
        return new TypedBinding<KeyboardOverlayViewModel, bool>(get, set, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "IsPassword") });
    }

    /// <summary>
    /// Reads the Primary colour through ColorPalette, giving null while no palette is set.
    /// </summary>
    internal static BindingBase fca(BindingExtension @extension)
    {
        static (string, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.ColorPalette?.Primary, true);
        }
        // As with the OnSurface bindings, one handler watches the view model for a new palette and
        // one watches the palette for Primary.
        TypedBinding<KeyboardOverlayViewModel, string> val = new TypedBinding<KeyboardOverlayViewModel, string>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[2]
        {
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "ColorPalette"),
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source.ColorPalette, "Primary")
        });
        val.Mode = @extension.Mode;
        return val;
    }

    /// <summary>
    /// Same command path as fby, built as a separate instance.
    /// </summary>
    internal static BindingBase fcb(BindingExtension @extension)
    {
        static (IRelayCommand, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.ToggleShowPasswordCommand, true);
        }
        return new TypedBinding<KeyboardOverlayViewModel, IRelayCommand>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "ToggleShowPasswordCommand") });
    }

    /// <summary>
    /// Same getter and setter as IsPasswordBinding, with the extension's converter between source
    /// and target.
    /// </summary>
    internal static BindingBase IsPasswordConvertedBinding(BindingExtension @extension)
    {
        static void set(KeyboardOverlayViewModel source, bool value)
        {
            source.IsPassword = value;
        }
        static (bool, bool) get(KeyboardOverlayViewModel source)
        {
            return (source.IsPassword, true);
        }
        TypedBinding<KeyboardOverlayViewModel, bool> val = new TypedBinding<KeyboardOverlayViewModel, bool>(get, set, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "IsPassword") });
        // Only Converter is taken from the extension here; Mode stays at its default, and no
        // ConverterParameter is copied.
        val.Converter = @extension.Converter;
        return val;
    }

    /// <summary>
    /// Same Primary path as fca, as its own instance with the markup's Mode.
    /// </summary>
    internal static BindingBase fcd(BindingExtension @extension)
    {
        static (string, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.ColorPalette?.Primary, true);
        }
        TypedBinding<KeyboardOverlayViewModel, string> val = new TypedBinding<KeyboardOverlayViewModel, string>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[2]
        {
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "ColorPalette"),
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source.ColorPalette, "Primary")
        });
        val.Mode = @extension.Mode;
        return val;
    }

    /// <summary>
    /// Exposes BackSpaceCharCommand; the target receives whatever command object the view model
    /// holds at read time.
    /// </summary>
    internal static BindingBase BackSpaceCharCommandBinding(BindingExtension @extension)
    {
        static (IRelayCommand, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.BackSpaceCharCommand, true);
        }
        return new TypedBinding<KeyboardOverlayViewModel, IRelayCommand>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "BackSpaceCharCommand") });
    }

    /// <summary>
    /// Another OnSurface colour binding with both palette hops watched and Mode copied from markup.
    /// </summary>
    internal static BindingBase fcf(BindingExtension @extension)
    {
        static (string, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.ColorPalette?.OnSurface, true);
        }
        TypedBinding<KeyboardOverlayViewModel, string> val = new TypedBinding<KeyboardOverlayViewModel, string>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[2]
        {
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "ColorPalette"),
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source.ColorPalette, "OnSurface")
        });
        val.Mode = @extension.Mode;
        return val;
    }

    /// <summary>
    /// Exposes CharCommand; any parameter passed when the command runs is set on the target, not
    /// here.
    /// </summary>
    internal static BindingBase fcg(BindingExtension @extension)
    {
        static (IRelayCommand, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.CharCommand, true);
        }
        return new TypedBinding<KeyboardOverlayViewModel, IRelayCommand>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "CharCommand") });
    }

    /// <summary>
    /// Reads Value through D1; when D1 is null the result is null and the read still succeeds.
    /// </summary>
    internal static BindingBase fch(BindingExtension @extension)
    {
        static (string, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.D1?.Value, true);
        }
        // The first handler catches D1 being replaced on the view model, the second catches Value
        // changing on the current D1 object.
        TypedBinding<KeyboardOverlayViewModel, string> val = new TypedBinding<KeyboardOverlayViewModel, string>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[2]
        {
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "D1"),
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source.D1, "Value")
        });
        val.Mode = @extension.Mode;
        return val;
    }

    /// <summary>
    /// Same D1 path as fch, returned as a separate binding with the markup's Mode.
    /// </summary>
    internal static BindingBase fci(BindingExtension @extension)
    {
        static (string, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.D1?.Value, true);
        }
        TypedBinding<KeyboardOverlayViewModel, string> val = new TypedBinding<KeyboardOverlayViewModel, string>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[2]
        {
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "D1"),
            new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source.D1, "Value")
        });
        val.Mode = @extension.Mode;
        return val;
    }

    /// <summary>
    /// Same CharCommand path as fcg, built as a new instance.
    /// </summary>
    internal static BindingBase fcj(BindingExtension @extension)
    {
        static (IRelayCommand, bool) bindingFunc(KeyboardOverlayViewModel source)
        {
            return (source.CharCommand, true);
        }
        return new TypedBinding<KeyboardOverlayViewModel, IRelayCommand>(bindingFunc, null, new Tuple<Func<KeyboardOverlayViewModel, object>, string>[1] { new Tuple<Func<KeyboardOverlayViewModel, object>, string>(source => source, "CharCommand") });
    }
}
