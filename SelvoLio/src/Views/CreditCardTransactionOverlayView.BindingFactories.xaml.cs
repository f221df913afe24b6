/*
 * Provides static factories that turn a XAML binding extension into a binding against
 * CreditCardTransactionOverlayViewModel, one factory per bound property. Most build typed bindings
 * from a lambda via BindingBase.Create, so the property path is checked at compile time rather
 * than looked up by name at run time. Some pass on the extension's Mode or Converter, and the two
 * command bindings use name-based Binding objects instead.
 */
namespace SelvoLio.Views;

using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

public partial class CreditCardTransactionOverlayView : ContentView
{
	internal static BindingBase CreateIsPollingBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.IsPolling);

	internal static BindingBase CreateTransactionStatusBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.TransactionStatus);

	/// <summary>
	/// The null-conditional makes the value null when ColorPalette is null, instead of throwing.
	/// The extension's Mode is passed on here, while the status and flag bindings keep
	/// BindingBase.Create's default mode.
	/// </summary>
	internal static BindingBase CreateOnSurfaceColorBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.ColorPalette?.OnSurface, mode: extension.Mode);

	/// <summary>
	/// Uses the same TransactionStatus path as the plain status binding, but applies the
	/// extension's Converter so a converter declared in XAML can reshape the value.
	/// </summary>
	internal static BindingBase CreateConvertedTransactionStatusBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.TransactionStatus, converter: extension.Converter);

	internal static BindingBase CreateIsAbordedBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.IsAborded);

	internal static BindingBase CreateIsTraceModeBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.IsTraceMode);

	internal static BindingBase CreateSurfaceColorBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.ColorPalette?.Surface, mode: extension.Mode);

	internal static BindingBase CreateTraceMessagesBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.TraceMessages);

	/// <summary>
	/// Binds to the source object itself, with no property path, for use where the binding context
	/// is a plain string.
	/// </summary>
	internal static BindingBase CreateTraceMessageItemBinding(BindingExtension extension) => BindingBase.Create(static (string source) => source);

	internal static BindingBase CreatePrimaryColorBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.ColorPalette?.Primary, mode: extension.Mode);

	/// <summary>
	/// This is built by name, so the CancelCommand path is resolved at run time; nameof keeps the
	/// string in step with the property. The extension's Mode and Converter are not applied.
	/// </summary>
	internal static BindingBase CreateCancelCommandBinding(BindingExtension extension) => new Binding(nameof(CreditCardTransactionOverlayViewModel.CancelCommand));

	/// <summary>
	/// Matches CreatePrimaryColorBinding and CreateThirdPrimaryColorBinding exactly; each call
	/// returns a new binding instance.
	/// </summary>
	internal static BindingBase CreateSecondPrimaryColorBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.ColorPalette?.Primary, mode: extension.Mode);

	internal static BindingBase CreateThirdPrimaryColorBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.ColorPalette?.Primary, mode: extension.Mode);

	internal static BindingBase CreateManualValidationCommandBinding(BindingExtension extension) => new Binding(nameof(CreditCardTransactionOverlayViewModel.ManualValidationCommand));

	internal static BindingBase CreateIsManualValidationVisibleBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.IsManualValidationVisible);

	internal static BindingBase CreateOnPrimaryColorBinding(BindingExtension extension) => BindingBase.Create(static (CreditCardTransactionOverlayViewModel source) => source.ColorPalette?.OnPrimary, mode: extension.Mode);
}
