/*
 * Exposes the PAX customer-display options, which read and write local settings directly. Each
 * change is stored at once, so Valid only navigates back. Changes to the shop name and the welcome
 * message also refresh the idle screen; changes to the last item and the exit message do not.
 */
using System.Threading.Tasks;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Page POS → APPARENCE → Écran client PAX : choix des éléments affichés en idle
    /// (dernier article, nom de l'enseigne) + messages personnalisables.
    /// Réglages stockés local (SettingsService), pas d'API back-office.
    /// </summary>
    public partial class PaxDisplaySettingsViewModel : BaseBusinessPageViewModel
    {
        public const string Route = "PaxDisplaySettings";

        public PaxDisplaySettingsViewModel(ViewModelService viewModelService) : base(viewModelService) { }

        /// <summary>
        /// The setter saves at once and does not refresh the screen.
        /// </summary>
        public bool ShowLastItem
        {
            get => ViewModelService.SettingsService.PaxDisplayShowLastItem;
            set
            {
                ViewModelService.SettingsService.PaxDisplayShowLastItem = value;
                OnPropertyChanged();
            }
        }

        public bool ShowShopName
        {
            get => ViewModelService.SettingsService.PaxDisplayShowShopName;
            set
            {
                ViewModelService.SettingsService.PaxDisplayShowShopName = value;
                OnPropertyChanged();
                // Redraws the idle screen so the new choice shows right away.
                PaxCustomerDisplay.ShowIdle();
            }
        }

        /// <summary>
        /// Read-only here; these values change only through the edit methods below.
        /// </summary>
        public string WelcomeMsg => ViewModelService.SettingsService.PaxDisplayWelcomeMsg;
        public string ExitMsg => ViewModelService.SettingsService.PaxDisplayExitMsg;

        public Task EditWelcomeMsgAsync() => EditAsync("Message d'accueil", WelcomeMsg, value =>
        {
            ViewModelService.SettingsService.PaxDisplayWelcomeMsg = value;
            OnPropertyChanged(nameof(WelcomeMsg));
            PaxCustomerDisplay.ShowIdle();
        });

        public Task EditExitMsgAsync() => EditAsync("Message de fin", ExitMsg, value =>
        {
            ViewModelService.SettingsService.PaxDisplayExitMsg = value;
            OnPropertyChanged(nameof(ExitMsg));
        });

        /// <summary>
        /// Nothing is left to save, since every edit is already stored.
        /// </summary>
        [RelayCommand]
        private Task Valid() => ViewModelService.GoBackwardAsync();

        /// <summary>
        /// Opens the keyboard filled with the current text. The save callback runs only on a true
        /// result with non-null input and stores the text trimmed, so cancelling leaves the setting
        /// as it was.
        /// </summary>
        private Task EditAsync(string title, string current, System.Action<string> save)
            => ViewModelService.ShowKeyboard(title, string.Empty, current,
                (result, value) => { if (result == true && value != null) save(value.Trim()); }, false);
    }
}
