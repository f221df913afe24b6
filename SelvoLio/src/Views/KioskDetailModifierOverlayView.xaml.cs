using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class KioskDetailModifierOverlayView : ContentView
{

    public KioskDetailModifierOverlayViewModel OverlayViewModel
    {
        get => (KioskDetailModifierOverlayViewModel)GetValue(OverlayViewModelProperty);
        set => SetValue(OverlayViewModelProperty, value);
    }

    public KioskDetailModifierOverlayView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// On transfere le ViewModel en BindingContext du Content contenu dans le ContentView (la page contenue dans l'overlay)
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Overrides the context the inner page would inherit, so it binds to OverlayViewModel
        // rather than this view's own context. A null OverlayViewModel leaves the page with no
        // context.
        Content.BindingContext = OverlayViewModel;
    }
}
