/*
 * Declares a bindable property that passes each newly assigned view model to the inner Content as
 * its binding context.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class KioskProductDescriptionOverlayView : ContentView
{

	/// <summary>
	/// The change callback sets Content.BindingContext, not the view's own binding context, so
	/// Content must already be set when this property changes.
	/// </summary>
	public static readonly BindableProperty OverlayViewModelProperty =
			BindableProperty.Create(nameof(OverlayViewModel), typeof(KioskProductDescriptionOverlayViewModel), typeof(KioskProductDescriptionOverlayView),
					propertyChanged: delegate (BindableObject b, object o, object n)
					{
						(b as KioskProductDescriptionOverlayView).Content.BindingContext = n;
					});
}
