/*
 * Builds the typed bindings for the choice overlay view: each static method takes a
 * BindingExtension and returns a BindingBase whose getter reads one property of
 * ChoiceOverlayViewModel or ChoiceItem. A method copies only some of the extension's settings,
 * such as Mode, Source, Converter or TargetNullValue, so settings it does not pass are dropped.
 * Palette colors are read through ColorPalette?., so a missing palette yields null instead of
 * throwing.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

public partial class ChoiceOverlayView : ContentView
{
    /// <summary>
    /// Unlike BindOnSurfaceColor, this also passes the extension's Source, so the color can come
    /// from an explicit source object instead of the binding context.
    /// </summary>
    internal static BindingBase BindOnSurfaceColorFromSource(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.ColorPalette?.OnSurface, mode: extension.Mode, source: extension.Source);

    /// <summary>
    /// The source here is each ChoiceItem, not the view model; only TargetNullValue is copied, so a
    /// null ForeColor falls back to that value and the default mode applies.
    /// </summary>
    internal static BindingBase BindItemForeColor(BindingExtension extension) =>
        Binding.Create(static (ChoiceItem source) => source.ForeColor, targetNullValue: extension.TargetNullValue);

    /// <summary>
    /// Passes the extension's converter through, so the Primary color can be turned into another
    /// target type.
    /// </summary>
    internal static BindingBase BindPrimaryColorConverted(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.ColorPalette?.Primary, mode: extension.Mode, converter: extension.Converter);

    internal static BindingBase BindBackgroundColor(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.ColorPalette?.Background, mode: extension.Mode);

    internal static BindingBase BindPrimaryColor(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.ColorPalette?.Primary, mode: extension.Mode);

    internal static BindingBase BindTitle(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.Title, mode: extension.Mode);

    internal static BindingBase BindOnPrimaryColor(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.ColorPalette?.OnPrimary, mode: extension.Mode);

    /// <summary>
    /// Builds a plain path binding by property name and ignores every setting on the extension.
    /// </summary>
    internal static BindingBase BindCancelCommand(BindingExtension extension) =>
        new Binding(nameof(ChoiceOverlayViewModel.CancelCommand));

    internal static BindingBase BindMessage(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.Message, mode: extension.Mode);

    internal static BindingBase BindOnSurfaceColor(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.ColorPalette?.OnSurface, mode: extension.Mode);

    internal static BindingBase BindHasMessage(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.HasMessage, mode: extension.Mode);

    /// <summary>
    /// No mode is passed here or in BindValue, so the target property's default binding mode
    /// applies whatever the markup sets.
    /// </summary>
    internal static BindingBase BindChoiceItems(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.ChoiceItems);

    internal static BindingBase BindValue(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.Value);

    internal static BindingBase BindColumnCount(BindingExtension extension) =>
        Binding.Create(static (ChoiceOverlayViewModel source) => source.ColumnCount, mode: extension.Mode);
}
