/*
 * Collects a signature on a drawing pad for a user task and passes it to the view model as an
 * image. The view model receives the result callback and is loaded before the page builds its
 * controls and binds to it. Each finished stroke updates the view model's empty-signature flag.
 * Saving checks that at least one stroke exists, renders the drawing to an image stream and hands
 * that stream to the view model.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using System;
using System.Linq;

namespace SelvoLio.Views;

public partial class UserTaskFormDialog : ContentPage
{
    public UserTaskFormDialog(UserTaskFormDialogModel viewModel, Action<bool?, UserTask> callback)
    {
        // The callback is stored on the view model so the view model, not the page, reports the
        // dialog result.
        viewModel.Callback = callback;

        viewModel.Loaded();
        InitializeComponent();

        BindingContext = viewModel;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    private void OnClearButtonClicked(object sender, EventArgs e)
    {
        DrawingView.Clear();
    }

    private UserTaskFormDialogModel ViewModel => (UserTaskFormDialogModel)BindingContext;

    private void OnDrawingLineCompleted(object sender, DrawingLineCompletedEventArgs e)
    {
        // A soft cast, so a missing or different binding context skips the update instead of
        // throwing.
        var viewModel = BindingContext as UserTaskFormDialogModel;
        if (viewModel != null)
        {
            // This is recomputed after every completed stroke, so it becomes false once any line
            // exists.
            viewModel.IsSignatureEmpty = DrawingView.Lines.Count == 0;
        }
    }

    private async void OnSaveButtonClicked(object sender, EventArgs e)
    {
        // Vérification des champs obligatoires
        if (DrawingView == null)
        {
            await Shell.Current.DisplayAlertAsync("Erreur", "Impossible de trouver le contrôle de signature.", "OK");
            return;
        }

        // A signature needs at least one stroke, so an empty or null line collection stops here
        // before any image is rendered.
        if (DrawingView.Lines == null || !DrawingView.Lines.Any())
        {
            await Shell.Current.DisplayAlertAsync("Erreur", "La signature est obligatoire.", "OK");
            return;
        }

        // The drawing is rendered at a fixed 400 by 300 size, whatever the on-screen size of the
        // pad.
        var stream = await DrawingView.GetImageStream(400, 300);
        if (stream == null)
        {
            await Shell.Current.DisplayAlertAsync("Erreur", "Impossible de récupérer la signature.", "OK");
            return;
        }

        await ViewModel.SaveDrawingAsync(stream);
    }

}
