/*
 * View model for an identification overlay that reports its outcome through the callback given to
 * the constructor. Cancel passes false with no user, while Confirm first stores the user in the
 * observable SelectedUser and then passes true with that user. The user service and colour palette
 * are fixed at construction.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    public partial class IdentificationWindowsOverlayViewModel : BaseViewModel
    {
        public UserService UserService { get; }

        public ColorPalette ColorPalette { get; }

        private readonly Action<bool?, User?> _Callback;

        [ObservableProperty]
        private ESecurityCodeCheck _SecurityCodeCheck = default!;

        [ObservableProperty]
        private int _CloseCounter = 60;

        [ObservableProperty]
        private string _Title = default!;

        [ObservableProperty]
        private string _Information = default!;

        [ObservableProperty]
        private User? _SelectedUser = default!;

        public IdentificationWindowsOverlayViewModel(Action<bool?, User?> callback, ColorPalette? colorPalette = default!)
        {
            // Tries the platform application's service provider first, then falls back to the
            // current application's handler context. The property ends up null if neither resolves
            // the service.
            UserService = IPlatformApplication.Current?.Services?.GetService<UserService>()
                ?? Application.Current?.Handler?.MauiContext?.Services?.GetService<UserService>()!;
            _Callback = callback;
            // Uses Services.AppPalette.Current when the caller passes no palette.
            ColorPalette = colorPalette ?? Services.AppPalette.Current;
        }

        [RelayCommand]
        private void Cancel()
        {
            // Leaves SelectedUser unchanged, so it keeps any earlier confirmed user.
            _Callback(false, null);
        }

        /// <summary>
        /// S'appelle soit pas le binding, soit quand il n'y a pas de binding.
        /// </summary>
        public void Confirm(User user)
        {
            // Set before the callback so bound views and the callback both see the confirmed user.
            SelectedUser = user;
            _Callback(true, user);
        }
    }
}
