using System.Linq;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Brimera.ApplicationObjects;

namespace SelvoLio
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            StartupTrace.Mark("AppShell ctor : debut");
            InitializeComponent();
            StartupTrace.Mark("AppShell ctor : InitializeComponent");

            // The pages take their view models in their constructors: each tab gets its page from
            // the service provider, as MAUI's routes do.
            MainShellContent.ContentTemplate = PageTemplate<MainView>();
            KioskShellContent.ContentTemplate = PageTemplate<KioskBlazorView>();
            BackOfficeShellContent.ContentTemplate = PageTemplate<BlazorHybridView>();
            PosHostShellContent.ContentTemplate = PageTemplate<PosHostView>();

            // Accueil Blazor : la racine affiche directement PosHostView,
            // l'onglet "Caisse" devient inutile et est retiré.
            if (AppHost.HasBlazorHome)
            {
                // The root content shows PosHostView directly, so the checkout tab's own item is
                // taken out. First() throws if no item holds PosHostShellContent.
                MainShellContent.ContentTemplate = PageTemplate<PosHostView>();
                Items.Remove(Items.First(item => item.Items.Any(section => section.Items.Contains(PosHostShellContent))));
            }

            // Au premier Navigated, le splash est libéré, sauf pour les vues
            // POS et Blazor.
            Navigated += OnFirstNavigated;
        }

        private static DataTemplate PageTemplate<TPage>() where TPage : Page =>
            new DataTemplate(() => IPlatformApplication.Current.Services.GetRequiredService<TPage>());

        private void OnFirstNavigated(object sender, ShellNavigatedEventArgs e)
        {
            if (CurrentPage == null) return;
            // Unsubscribe only once a page exists, so a navigation with a null CurrentPage leaves
            // the handler for the next one.
            Navigated -= OnFirstNavigated;
            var current = CurrentPage;
            // These views never release the splash here.
            if (current is PosHostView or KioskBlazorView or BlazorHybridView) return;
            StartupSplash.Release(CurrentPage.GetType().Name);
        }
    }
}
