/*
 * Previews a ColorPalette that is set as this view's binding context and keeps the preview current
 * as its colors change. When the context becomes a ColorPalette, the view listens to the palette's
 * PropertyChanged, and a change to a color is raised again as a BindingContext change so the
 * view's own bindings update.
 */
using Brimera.Objects.UIConfig;
using System.ComponentModel;

namespace SelvoLio.Views.Kiosk.Admin.Config;

public partial class ColorPalettePreview : ContentView
{
    public ColorPalettePreview()
    {
        InitializeComponent();
        BindingContextChanged += OnBindingContextChanged;
    }

    private void OnBindingContextChanged(object? sender, EventArgs e)
    {
        // A context of any other type, or null, is ignored and no handler is attached.
        if (BindingContext is ColorPalette p)
            p.PropertyChanged += OnPalettePropertyChanged;
    }

    private void OnPalettePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only the twelve color names listed below cause a refresh; any other palette property
        // change falls through and does nothing.
        switch (e.PropertyName)
        {
            case nameof(ColorPalette.Primary):
            case nameof(ColorPalette.Surface):
            case nameof(ColorPalette.Success):
            case nameof(ColorPalette.Warning):
            case nameof(ColorPalette.Secondary):
            case nameof(ColorPalette.OnPrimary):
            case nameof(ColorPalette.OnSurface):
            case nameof(ColorPalette.Background):
            case nameof(ColorPalette.OnSecondary):
            case nameof(ColorPalette.OnBackground):
            case nameof(ColorPalette.Danger):
            case nameof(ColorPalette.Info):
                OnPropertyChanged(nameof(BindingContext));
                break;
        }
    }
}
