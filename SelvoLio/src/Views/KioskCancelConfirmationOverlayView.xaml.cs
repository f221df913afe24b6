/*
 * Shows the cancel confirmation overlay and binds its inner content to the view model set on
 * OverlayViewModel, not to this view's own binding context. That view model is pushed into the
 * content whenever the property changes and again whenever this view's binding context changes.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskCancelConfirmationOverlayView : ContentView
{
	public static readonly BindableProperty OverlayViewModelProperty =
		BindableProperty.Create(nameof(OverlayViewModel),
			typeof(KioskCancelConfirmationOverlayViewModel),
			typeof(KioskCancelConfirmationOverlayView),
			default(KioskCancelConfirmationOverlayViewModel),
			propertyChanged: (b, _, n) => ((KioskCancelConfirmationOverlayView)b).Content.BindingContext = n);

	public KioskCancelConfirmationOverlayViewModel OverlayViewModel
	{
		get => (KioskCancelConfirmationOverlayViewModel)GetValue(OverlayViewModelProperty);
		set => SetValue(OverlayViewModelProperty, value);
	}

	public KioskCancelConfirmationOverlayView()
	{
		InitializeComponent();
	}

	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();
		// Running after the base call leaves the inner content bound to OverlayViewModel rather
		// than to the context this view received.
		this.Content.BindingContext = OverlayViewModel;
	}
}
