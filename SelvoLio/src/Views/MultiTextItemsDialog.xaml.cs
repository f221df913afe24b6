/*
 * Supplies what a XAML dialog page uses at load time: two translucent black overlay colors, a
 * converter instance, and typed bindings that read commands and state from a
 * MultiTextItemsDialogModel or a TextItemsModel. Each binding factory takes the markup's
 * BindingExtension. Most ignore it and wrap one property getter through the shared ModelBinding
 * helper. The print, IsBusy and IsBusyOverlay factories copy the extension's source or mode onto
 * the binding they return.
 */
using System;
using System.Collections.Generic;
using Brimera.Objects;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class MultiTextItemsDialog : ContentPage
    {
        public MultiTextItemsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Black with alpha about 0.53, so content behind the overlay stays partly visible.
        /// </summary>
        internal static object CreateOverlayColor()
        {
            return new Color(0f, 0f, 0f, 0.53333336f);
        }

        /// <summary>
        /// Same black as CreateOverlayColor but with alpha 0.6, so it hides more of what lies
        /// behind it.
        /// </summary>
        internal static object CreateDarkOverlayColor()
        {
            return new Color(0f, 0f, 0f, 0.6f);
        }

        internal static object CreateStringNullOrEmptyToBoolConverter()
        {
            return new StringNullOrEmptyToBoolConverter();
        }

        /// <summary>
        /// Wraps a getter as a TypedBinding whose value is always reported as found (the true in
        /// the tuple). It registers one handler, so the binding re-reads when the source raises a
        /// change for the given path name. With no setter passed, values cannot flow back to the
        /// model.
        /// </summary>
        private static TypedBinding<MultiTextItemsDialogModel, TValue> ModelBinding<TValue>(
            Func<MultiTextItemsDialogModel, TValue> getter,
            string path,
            Action<MultiTextItemsDialogModel, TValue> setter = null)
        {
            // The path string must match the property the getter reads; on a mismatch, changes to
            // that property never refresh the target.
            return new TypedBinding<MultiTextItemsDialogModel, TValue>(
                source => (getter(source), true),
                setter,
                new[] { new Tuple<Func<MultiTextItemsDialogModel, object>, string>(source => source, path) });
        }

        internal static BindingBase OptionsCommandBinding(BindingExtension extension)
        {
            return ModelBinding<IRelayCommand>(source => source.OptionsCommand, "OptionsCommand");
        }

        internal static BindingBase DisplayViewModelNameCommandBinding(BindingExtension extension)
        {
            return ModelBinding<IRelayCommand>(source => source.DisplayViewModelNameCommand, "DisplayViewModelNameCommand");
        }

        internal static BindingBase CancelCommandBinding(BindingExtension extension)
        {
            return ModelBinding<IRelayCommand>(source => source.CancelCommand, "CancelCommand");
        }

        internal static BindingBase PrintCommandBinding(BindingExtension extension)
        {
            // The source comes from the extension, so this binding can point at an object other
            // than the element's binding context.
            var binding = ModelBinding<IRelayCommand>(source => source.PrintCommand, "PrintCommand");
            binding.Source = extension.Source;
            return binding;
        }

        /// <summary>
        /// Binds to the TextItemsModel itself; the empty handler array means no property change on
        /// it triggers a refresh.
        /// </summary>
        internal static BindingBase TextItemsBinding(BindingExtension extension)
        {
            return new TypedBinding<TextItemsModel, TextItemsModel>(
                source => (source, true),
                null,
                new Tuple<Func<TextItemsModel, object>, string>[0]);
        }

        /// <summary>
        /// Re-reads DisplayedTextItems when the model raises a change for that name; changes made
        /// inside the same list instance are not watched by this binding.
        /// </summary>
        internal static BindingBase DisplayedTextItemsBinding(BindingExtension extension)
        {
            return new TypedBinding<TextItemsModel, List<TextItem>>(
                source => (source.DisplayedTextItems, true),
                null,
                new[] { new Tuple<Func<TextItemsModel, object>, string>(source => source, "DisplayedTextItems") });
        }

        /// <summary>
        /// Reads the same OptionsCommand as OptionsCommandBinding, so both targets run one command
        /// object.
        /// </summary>
        internal static BindingBase OptionsMenuCommandBinding(BindingExtension extension)
        {
            return ModelBinding<IRelayCommand>(source => source.OptionsCommand, "OptionsCommand");
        }

        internal static BindingBase PrintAllCommandBinding(BindingExtension extension)
        {
            return ModelBinding<IRelayCommand>(source => source.PrintAllCommand, "PrintAllCommand");
        }

        internal static BindingBase SettingsCommandBinding(BindingExtension extension)
        {
            return ModelBinding<IRelayCommand>(source => source.SettingsCommand, "SettingsCommand");
        }

        internal static BindingBase IsDevModeBinding(BindingExtension extension)
        {
            return ModelBinding<bool>(source => source.IsDevMode, "IsDevMode");
        }

        internal static BindingBase ExportAsImageCommandBinding(BindingExtension extension)
        {
            return ModelBinding<IAsyncRelayCommand>(source => source.ExportAsImageCommand, "ExportAsImageCommand");
        }

        /// <summary>
        /// The setter lets a target write IsBusy back to the model, but no mode is set here, so
        /// whether writes happen depends on the target property's default mode.
        /// </summary>
        internal static BindingBase IsBusyTwoWayBinding(BindingExtension extension)
        {
            return ModelBinding<bool>(source => source.IsBusy, "IsBusy", (source, value) => source.IsBusy = value);
        }

        /// <summary>
        /// Passes a setter like the IsBusy two-way binding, so BusyMessage can be written back when
        /// the binding mode allows it.
        /// </summary>
        internal static BindingBase BusyMessageBinding(BindingExtension extension)
        {
            return ModelBinding<string>(source => source.BusyMessage, "BusyMessage", (source, value) => source.BusyMessage = value);
        }

        /// <summary>
        /// Has no setter, so even when the extension asks for a two-way mode, the target cannot
        /// write IsBusy on the model.
        /// </summary>
        internal static BindingBase IsBusyBinding(BindingExtension extension)
        {
            var binding = ModelBinding<bool>(source => source.IsBusy, "IsBusy");
            binding.Mode = extension.Mode;
            return binding;
        }

        /// <summary>
        /// Builds the same binding as IsBusyBinding; each call returns a new instance, so the
        /// overlay never shares one with another element.
        /// </summary>
        internal static BindingBase IsBusyOverlayBinding(BindingExtension extension)
        {
            var binding = ModelBinding<bool>(source => source.IsBusy, "IsBusy");
            binding.Mode = extension.Mode;
            return binding;
        }
    }
}
