/*
 * Root view model built on ObservableObject. It exposes the runtime type name, device and
 * SystemConfig values, a loaded flag, and a dev-mode command that toggles and shows the view model
 * name.
 */
using Brimera.ApplicationObjects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Classe de base de tous les ViewModels de l'application
    /// </summary>
    public abstract partial class BaseViewModel : ObservableObject
    {
        #region Properties
        public string ViewModelName => GetType().Name;

        public bool IsDevMode => SystemConfig.IsDevMode;

        [ObservableProperty] private bool _IsViewModelNameVisible;

        /// <summary>
        /// Generates DisplayViewModelNameCommand. Outside dev mode the command does nothing; in dev
        /// mode it flips visibility and then calls the overridable display hook.
        /// </summary>
        [RelayCommand]
        private void DisplayViewModelName() 
        {
            if (IsDevMode)
            {
                IsViewModelNameVisible = !IsViewModelNameVisible;
                OnDisplayViewModelName();
            }
        }
        protected virtual void OnDisplayViewModelName()
        {
            if (Shell.Current?.CurrentPage is SelvoLio.Views.PosHostView)
            {
                return;
            }

            // The prompt task is not awaited and its result is ignored.
            Shell.Current?.DisplayPromptAsync("Dev", "ViewModelName", "OK", "Cancel", initialValue: ViewModelName);
        }

        public bool IsPhoneDevice => DeviceInfo.Idiom == DeviceIdiom.Phone;

        public string MachineName => SystemConfig.MachineName;
        #endregion
        #region Constructors

        public BaseViewModel()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Overrides must call this base method, or IsLoaded stays false.
        /// </summary>
        public virtual void Loaded()
        {
            IsLoaded = true;
        }

        [ObservableProperty] private bool _IsLoaded;
        #endregion
    }
}
