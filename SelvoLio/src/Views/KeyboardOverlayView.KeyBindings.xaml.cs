/*
 * Builds the typed binding objects for KeyboardOverlayView, one static method per binding. Each
 * method takes a BindingExtension and returns a BindingBase whose source is a
 * KeyboardOverlayViewModel. Each binding reads its value through a lambda and lists the chain of
 * properties it depends on, so it can listen for PropertyChanged on every link and read again when
 * one of them changes. Six methods return the view model's CharCommand as an IRelayCommand, and
 * twelve read a string Value, two identical bindings each for D8, D9, D0, R1C1, R1C2 and R1C3. The
 * methods share no state, can be called in any order, and each call returns a new binding object.
 */
#pragma warning disable CS0234
using global::Microsoft.Maui.Controls.Xaml;
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
#pragma warning restore CS0234


namespace SelvoLio.Views {
    public partial class KeyboardOverlayView : global::Microsoft.Maui.Controls.ContentView
    {
        // Create bindings from markup extensions
        internal static global::Microsoft.Maui.Controls.BindingBase fdb(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            // The getter pairs CharCommand with true, which tells the binding the read succeeded.
            // The null second argument means there is no setter, so the binding never writes into
            // the view model. The one handler entry watches the source for a PropertyChanged named
            // CharCommand, so assigning a new command object makes the binding read it again. Mode
            // is not copied from the extension, so the binding keeps BindingMode.Default, which
            // defers to the target property's own default mode.
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.CharCommand, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "CharCommand")});
        }

        /// <summary>
        /// The path to D8.Value is fixed by the lambdas below, not by the extension; only its Mode
        /// is read.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdc(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            // The ?. operator makes a null D8 yield a null string instead of throwing, and the
            // flag is still true, so null counts as a successful read. Example: if D8 changes from
            // an object whose Value is "a" to null, the getter returns (null, true) and the target
            // receives null. The handler list has two links: the source is watched for D8 and the
            // current D8 for Value, so either replacing D8 or changing its Value triggers a new
            // read.
            var typedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.D8?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "D8"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.D8; }, "Value")});
            // Copying Mode lets the markup's Mode setting take effect here. Because no setter was
            // supplied, a mode that flows from target to source still has no path to change
            // D8.Value.
            typedBinding.Mode = @extension.Mode;
            return typedBinding;
        }

        /// <summary>
        /// Builds a binding identical to fdc, as a separate instance, so an edit to one of the two
        /// methods does not carry over to the other.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdd(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            var typedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.D8?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "D8"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.D8; }, "Value")});
            typedBinding.Mode = @extension.Mode;
            return typedBinding;
        }

        /// <summary>
        /// Same command binding as fdb. The lambdas are static, so they capture nothing and depend
        /// only on the source they are handed.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fde(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            // Only the source is listed as a handler, because CharCommand is one level deep and a
            // change to it is the only event that matters.
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.CharCommand, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "CharCommand")});
        }

        /// <summary>
        /// D9 counterpart of fdc: it reads D9?.Value as a string, yields null when D9 is null, and
        /// takes the extension's Mode.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdf(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            // The handler entries watch the source for D9 and the current D9 for Value; the names
            // must match the property names raised in PropertyChanged or the binding will not
            // refresh.
            var typedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.D9?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "D9"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.D9; }, "Value")});
            typedBinding.Mode = @extension.Mode;
            return typedBinding;
        }

        /// <summary>
        /// Second, identical D9 binding, built fresh on each call like every method here.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdg(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            var typedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.D9?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "D9"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.D9; }, "Value")});
            typedBinding.Mode = @extension.Mode;
            return typedBinding;
        }

        /// <summary>
        /// Command binding again, identical to fdb and fde, returning CharCommand with a success
        /// flag of true and no setter.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdh(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.CharCommand, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "CharCommand")});
        }

        /// <summary>
        /// D0 counterpart of fdc, with the same null handling and the same copied Mode.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdi(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            // A null D0 gives (null, true); a non-null D0 gives its Value, which may itself be
            // null.
            var typedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.D0?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "D0"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.D0; }, "Value")});
            typedBinding.Mode = @extension.Mode;
            return typedBinding;
        }

        /// <summary>
        /// Twin of fdi for D0. The Mode step below is the only difference from the R1 bindings that
        /// follow.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdj(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            var typedBinding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.D0?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "D0"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.D0; }, "Value")});
            typedBinding.Mode = @extension.Mode;
            return typedBinding;
        }

        /// <summary>
        /// Same CharCommand binding as fdb; no Mode is assigned, so the default mode applies.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdk(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.CharCommand, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "CharCommand")});
        }

        /// <summary>
        /// From here on the value bindings return the TypedBinding directly without assigning Mode.
        /// Whatever Mode the extension carries is therefore not applied, and BindingMode.Default
        /// resolves to the target property's default.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdl(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            // Same null handling as the D bindings: a null R1C1 yields (null, true), and the two
            // handler links watch R1C1 on the source and Value on R1C1.
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.R1C1?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "R1C1"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.R1C1; }, "Value")});
        }

        /// <summary>
        /// Identical to fdl, including the Mode that is left at its default.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdm(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.R1C1?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "R1C1"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.R1C1; }, "Value")});
        }

        /// <summary>
        /// Command binding paired with the R1C1 values above, again with no setter and no Mode
        /// copied.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdn(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.CharCommand, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "CharCommand")});
        }

        /// <summary>
        /// R1C2 version of fdl: it reads R1C2?.Value and leaves Mode at its default.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdo(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            // Replacing R1C2 and changing its Value both cause a new read, through the two handler
            // entries.
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.R1C2?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "R1C2"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.R1C2; }, "Value")});
        }

        /// <summary>
        /// Second R1C2 binding, identical to fdo.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdp(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.R1C2?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "R1C2"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.R1C2; }, "Value")});
        }

        /// <summary>
        /// Command binding with the same shape as fdb; its single handler reacts only to a change
        /// of CharCommand itself.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdq(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.CharCommand, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "CharCommand")});
        }

        /// <summary>
        /// R1C3 version of fdl: a null R1C3 gives a null string, and the mode stays at its default.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fdr(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.R1C3?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "R1C3"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.R1C3; }, "Value")});
        }

        /// <summary>
        /// Last of the pairs, identical to fdr and built as a new instance on each call.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase fds(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
        {
            // The flag in the tuple is always true here, so a null anywhere along R1C3.Value is
            // passed on as null and is never treated as a failed read.
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, string>(
                static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => (source.R1C3?.Value, true),
                null,
                new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.KeyboardOverlayViewModel, object>, string>[]{new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source; }, "R1C3"), new(static (global::SelvoLio.ViewModels.KeyboardOverlayViewModel source) => { return source.R1C3; }, "Value")});
        }
    }
}
