namespace SelvoLio.Views
{
    using global::SelvoLio.Views.BlazorShared;
    using global::SelvoLio.ViewModels;
    /// <summary>
    /// Code-behind qui ne concerne que le lifecycle MAUI de la page BlazorWebView :
    /// appartient natif (côté C#), pas métier.
    /// </summary>
    public partial class BlazorHybridView : ContentPage
    {
        private readonly BlazorHostSession _Session;

        /// <summary>
        /// Page for the Blazor interface. Route selection must finish before the view model's
        /// Loaded runs, and the start path is assigned once here, so the web view is never
        /// restarted later.
        /// </summary>
        public BlazorHybridView(BlazorHybridViewViewModel viewModel, BlazorHostSession session)
        {
            this.InitializeComponent();
            _Session = session;

            // Backoffice : l'ap doit démarrer au login (c'est l'ap qui le décide,
            // le shell hôte se contente de notifier son chargement).
            // La route est fixée ici, avant le montage du WebView : on ne le relance
            // donc jamais après sa création (rupture du cycle PageLoaded → relance).
            if (Brimera.ApplicationObjects.SystemConfig.IsCarreBO
                && session.BackOfficeEntryRoute == null) {
                session.RequestBackOfficeRoute("/login");
            }
            // TakeBackOfficeRoute consumes the pending route. When it returns null, the host
            // page's default start path is used.
            var BackOfficeRoute = session.TakeBackOfficeRoute();
            if (BackOfficeRoute != null) {
                WebView.StartPath = BackOfficeRoute;
            }

            this.BindingContext = viewModel;
            viewModel.Loaded();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((BaseBusinessPageViewModel)this.BindingContext!).OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Always returns true, so Android never runs its own back navigation from this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Back Browser : d'abord l'historique de Navigation Manager de
            // l'ap. Remonter celui de Shell (Appl/Base/boot → login) bypasserait
            // ce que l'ap a voulu empêcher. AppWebView renvoie
            // true quand il a consommé le retour — y compris quand il n'y a rien
            // à remonter — pour faire taire le bouton Android (un « retour vers
            // Base » silencieux, sans effet, serait incompréhensible sinon).
            if (!_Session.RequestBack()) {
                // Reached only when the session reports the back press was not handled. Shell
                // navigation then goes through the view model's command.
                var vm = (BlazorHybridViewViewModel)this.BindingContext!;
                vm.GoBackwardCommand.Execute(null);
            }
            return true;
        }
    }
}
