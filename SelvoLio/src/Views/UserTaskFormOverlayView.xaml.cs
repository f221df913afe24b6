using SelvoLio.ViewModels;
using Brimera.CarreWebComponents.BackOffice;
using CommunityToolkit.Maui.Core;

namespace SelvoLio.Views;

/// <summary>
/// Overlay de signature :
///  - largeur limitée à 560 px (clampée à la largeur hôte - 16 px)
///  - effacement de la signature et enregistrement de l'image (400 x 300 px)
/// </summary>
public partial class UserTaskFormOverlayView : ContentView
{
    private const double MaxWidth = 560;
    private const double SideMargin = 8;

    private VisualElement? _Host;

    protected override void OnParentSet()
    {
        base.OnParentSet();

        // Observe le parent pour suivre les redimensionnements
        if (_Host != null)
            _Host.SizeChanged -= OnHostSizeChanged;

        _Host = Parent as VisualElement;

        if (_Host != null)
        {
            _Host.SizeChanged += OnHostSizeChanged;
            // Apply the width at once, since the host may already have its final size and raise no
            // further SizeChanged.
            FitWidth();
        }
    }

    private void OnHostSizeChanged(object? sender, EventArgs e) => FitWidth();

    /// <summary>
    /// Impose la largeur du panel en fonction de l'hôte :
    /// largeur désirée = 560 px, clamp sur (hôte - 2 * marge).
    /// </summary>
    private void FitWidth()
    {
        // Width is 0 or negative before the first layout, so the request is left unchanged until a
        // real size exists. Example: host 500 gives 484, host 1000 gives 560.
        if (_Host is { Width: > 0 } host)
            WidthRequest = Math.Min(host.Width - (SideMargin * 2), MaxWidth);
    }

    private void OnClearButtonClicked(object? sender, EventArgs e)
    {
        DrawingView.Clear();
    }

    private UserTaskFormOverlayViewModel? ViewModel => (UserTaskFormOverlayViewModel)this.BindingContext;

    private void OnDrawingLineCompleted(object? sender, DrawingLineCompletedEventArgs e)
    {
        if (this.BindingContext is UserTaskFormOverlayViewModel vm)
        {
            // Keeps the view model's empty flag in step with the pad after each stroke.
            vm.IsSignatureEmpty = DrawingView.Lines.Count == 0;
        }
    }

    private async void OnSaveButtonClicked(object? sender, EventArgs e)
    {
        if (DrawingView == null)
        {
            await Shell.Current.DisplayAlertAsync("Erreur", "Impossible de trouver le contrôle de signature.", "OK");
            return;
        }

        if (DrawingView.Lines == null || !DrawingView.Lines.Any())
        {
            await this.ViewModel!.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "Erreur", "La signature est obligatoire.");
            return;
        }

        // The signature is rendered at a fixed 400 x 300 image, whatever the panel's on-screen
        // size.
        var stream = await DrawingView!.GetImageStream(400, 300, CancellationToken.None);

        if (stream == null)
        {
            await this.ViewModel!.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "Erreur", "Impossible de récupérer la signature.");
            return;
        }

        await this.ViewModel!.SaveDrawingAsync(stream);
    }
}
