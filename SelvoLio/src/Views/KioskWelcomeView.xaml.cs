using SelvoLio.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views;

public partial class KioskWelcomeView : ContentPage
{
    // Ajout d'un champ pour stocker le ViewModel accessible
    private KioskWelcomeViewModel _ViewModel;

    // Flag statique pour ne prècharger qu'une seule fois par session
    private static bool S_KioskPagesWarmedUp = false;

    public KioskWelcomeView(KioskWelcomeViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        _ViewModel = viewModel; // Stockage du ViewModel pour y accéder directement
    }

    private KioskWelcomeViewModel ViewModel => (KioskWelcomeViewModel)BindingContext;

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (_ViewModel != null)
        {
            // Subscribed here and removed in OnDisappearing, so a page shown many times never
            // handles the same change twice.
            _ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        ViewModel.OnAppearing();
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        if (!ViewModel.IsLoaded)
        {
            ViewModel.Loaded();
        }
        ViewModel.OnNavigateTo();

        // Défère le preload ; n'est pas bloquant
        _ = WarmUpKioskPagesAsync();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        if (_ViewModel != null)
        {
            _ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }

        ViewModel.OnDisappearing();
    }

    private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(KioskWelcomeViewModel.KioskAppearanceConfig))
        {
            RefreshBindings();
        }
    }

    private void RefreshBindings()
    {
        var currentContext = BindingContext;
        // Setting null and then the same object forces every binding to re-evaluate, including the
        // OneTime ones that a property change alone would leave stale.
        BindingContext = null;
        BindingContext = currentContext;
    }

    /// <summary>
    /// Pré-crée les vues des pages de commande fréquemment utilisées, en tâche de fond,
    /// pour que leur premier affichage soit instantané.
    /// </summary>
    private async Task WarmUpKioskPagesAsync()
    {
        if (S_KioskPagesWarmedUp)
        {
            return;
        }
        // The flag is set before the first await, so a second navigation while warm-up is still
        // running returns at once instead of building the pages twice.
        S_KioskPagesWarmedUp = true; // Positionné avant l'await pour éviter toute double exécution concurrente
        // The first delay lets the welcome page finish its first display before any page
        // construction competes for the UI thread.
        await Task.Delay(400);

        var services = Microsoft.Maui.IPlatformApplication.Current.Services;
        // Pages are resolved on the main thread because views must be built there; resolving them
        // here leaves the instances with the container for the next navigation.
        await MainThread.InvokeOnMainThreadAsync(() => services.GetRequiredService<KioskOrderModeSelectionView>());
        // A 16 ms pause between pages, about one frame at 60 Hz, keeps the welcome screen
        // responsive while the six pages are built.
        await Task.Delay(16);
        await MainThread.InvokeOnMainThreadAsync(() => services.GetRequiredService<KioskOrderMainVerticalView>());
        await Task.Delay(16);
        await MainThread.InvokeOnMainThreadAsync(() => services.GetRequiredService<KioskOrderMainHorizontalView>());
        await Task.Delay(16);
        await MainThread.InvokeOnMainThreadAsync(() => services.GetRequiredService<KioskPaymentModeSelectionView>());
        await Task.Delay(16);
        await MainThread.InvokeOnMainThreadAsync(() => services.GetRequiredService<KioskPaymentView>());
        await Task.Delay(16);
        await MainThread.InvokeOnMainThreadAsync(() => services.GetRequiredService<KioskOrderCompletedView>());
        // Pas de délai final
    }
}
