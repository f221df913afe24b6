/*
 * Adds page-level state on top of BaseViewModel: a busy flag with its message, empty lifecycle
 * hooks for subclasses, and read-only views of SystemConfig flags. It also provides small helpers
 * for full screen, an alert sound, and raising change notifications from outside the class.
 */
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Classe de base du Page view model
    /// </summary>
    public abstract partial class BasePageViewModel : BaseViewModel
    {
        #region Properties

        private bool _IsBusy;

        /// <summary>
        /// Setting false always blanks BusyMessage, even when IsBusy is already false. Setting true
        /// keeps any message set beforehand and falls back to AppRes.Loading only when the message
        /// is empty. Assigning the current value returns before notifying, so OnIsBusyChanged runs
        /// only on real transitions.
        /// </summary>
        public bool IsBusy
        {
            get => _IsBusy;
            set
            {
                if (!value) BusyMessage = string.Empty;

                if (_IsBusy == value) return;

                _IsBusy = value;

                // Sans message explicite (saisie de mot de passe, appel réseau, etc.)
                // on affiche un titre générique plutôt qu'un message vide.
                if (_IsBusy && string.IsNullOrEmpty(BusyMessage))
                {
                    BusyMessage = AppRes.Loading;
                }

                OnPropertyChanged(nameof(IsBusy));
                OnIsBusyChanged(IsBusy);
            }
        }

        /// <summary>
        /// Called after PropertyChanged is raised for IsBusy. The base version does nothing.
        /// </summary>
        protected virtual void OnIsBusyChanged(bool isBusy)
        {
        }


        [ObservableProperty] private string _BusyMessage;

        #endregion
        #region Constructors

        public BasePageViewModel()
        {
        }

        #endregion

        #region Methods
        public virtual void OnAppearing()
        {
        }
        public virtual void OnNavigateTo()
        {
        }       

        public virtual void OnDisappearing()
        {

        }

        /// <summary>
        /// These flags read SystemConfig on every access and raise no change notification of their
        /// own.
        /// </summary>
        public bool IsCarreBO => SystemConfig.IsCarreBO;

        public bool IsCarreMultiSite => SystemConfig.IsCarreMultiSite;


        public bool IsCarreTab => SystemConfig.IsCarreTab;

        public bool IsCarreManager => SystemConfig.IsCarreManager;

        public bool IsCarreKiosk => SystemConfig.IsCarreKiosk;

        public bool IsPeltarix => SystemConfig.IsPeltarix;


        public bool IsLocalConnexionAvailable => SystemConfig.IsLocalConnexionAvailable;

        public bool IsLoadConfigObjectAvailable => SystemConfig.IsLoadConfigObjectAvailable;

        /// <summary>
        /// Does nothing unless Application.Current is the app's App class. Any exception is
        /// swallowed.
        /// </summary>
        public void SetFullScreen(bool value)
        {
            try
            {
                if (Application.Current is App app)
                {
                    app.SetFullScreen(value);
                }
            }
            catch { }
        }

        /// <summary>
        /// The task completes once playback has started. Failures to open the packaged file or
        /// create the player are swallowed.
        /// </summary>
        public async Task PlayAlert1Sound()
        {
            try
            {
                var audioManager = Plugin.Maui.Audio.AudioManager.Current;
                var stream = await FileSystem.OpenAppPackageFileAsync("Resources/Sounds/alerte1.mp3");
                var player = audioManager.CreatePlayer(stream);
                player.Play();
            }
            catch { }
        }

        /// <summary>
        /// Lets code in the same assembly raise PropertyChanged for a computed property such as
        /// MachineName.
        /// </summary>
        internal void NotifyPropertyChangedFor(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
        #endregion
    }
}
