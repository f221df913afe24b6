/*
 * Backs the time tracker settings page by loading the stored configuration into Manager, switching
 * between three tabs, letting the user choose a theme and saving before going back. SelectedTab
 * drives three boolean properties through change notifications, so the view can show one panel per
 * tab. A chosen theme is written into Manager's general settings as an AppTheme name string, and
 * Valid sends the configuration to the save service.
 */
using SelvoLio.Views;
using SelvoLio.Resources.Languages;
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;

namespace SelvoLio.ViewModels
{
    public partial class TimeTrackerConfigSettingsViewModel : BaseBusinessPageViewModel
    {
        #region ObservableProperties

        [ObservableProperty] 
        List<string> _Themes;

        [ObservableProperty]
        TimeTrackerSystemConfigurationManager _Manager;

        /// <summary>
        /// Defaults to General, the enum's zero value. Each change also notifies the three tab flag
        /// properties so their bindings re-evaluate.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsGeneralTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsAppearanceTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsOtherTabSelected))]
        TabSelection _SelectedTab;

        #endregion //ObservableProperties   

        #region Constructors

        public TimeTrackerConfigSettingsViewModel(ViewModelService viewModelService)
            : base(viewModelService)
        {
            // Placeholder manager over an empty state so Manager is not null before Loaded
            // replaces it.
            _Manager = new TimeTrackerSystemConfigurationManager(new SystemConfigurationState());

            // The theme stored in the configuration is one of these names: Unspecified, Light or
            // Dark.
            _Themes = [AppTheme.Unspecified.ToString(), AppTheme.Light.ToString(), AppTheme.Dark.ToString()];
        }

        #endregion //Constructors

        #region BaseViewModel Methods

        public override void Loaded()
        {
            base.Loaded();
            Manager = ViewModelService.SystemConfigurationStateService.GetTimeTrackerSystemConfiguration();
        }
        #endregion //BaseViewModel Methods

        #region Tab Selection

        public enum TabSelection
        {
            General = 0,
            Appearance = 1,
            Others = 2
        }

        public bool IsGeneralTabSelected => SelectedTab == TabSelection.General;
        public bool IsOtherTabSelected => SelectedTab == TabSelection.Others;
        public bool IsAppearanceTabSelected => SelectedTab == TabSelection.Appearance;

        [RelayCommand]
        public void SelectTab(string name)
        {
            // Parsing is case-sensitive, so "Appearance" selects the appearance tab while
            // "appearance" or an unknown name leaves the tab unchanged. A numeric string also
            // parses, so "1" selects Appearance.
            if (Enum.TryParse<TabSelection>(name, out var tab))
            {
                SelectedTab = tab;
            }
        }
        #endregion //Tab Selection
        
        #region Commands

        private async Task SaveTimeTrackerConfigAndGoBackward()
        {
            // Follows the same flow as the home page: success goes back, a true answer retries, a
            // false answer goes back unsaved, and any other answer stays on the page.
            await this.CallApiAsync<TimeTrackerSystemConfigurationManager>(
            apiCall: () => ViewModelService.SystemConfigurationStateService.SaveTimeTrackerSystemConfigurationApiAsync(),
            callMethodName: nameof(SaveTimeTrackerConfigAndGoBackward),
            onSuccess: async (data) => { 
                await ViewModelService.GoBackwardAsync(); 
            },
            onFailure: (errorMessage, error) =>
            {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false,
                async (result) =>
                {
                    if (result is true)
                        await SaveTimeTrackerConfigAndGoBackward();
                    else if (result is false)
                        await ViewModelService.GoBackwardAsync();
                    
                });
            },isBusy: true, busyMessage: AppRes.Loading);
        }

        [RelayCommand]
        private async Task SelectTheme()
        {
            var choiceItems = new List<ChoiceItem>();
            foreach (var theme in Themes)
            {
                // Name and Value hold the same theme name, so the chosen Value can be stored as
                // is.
                var item = new ChoiceItem { Name = theme, Value = theme };
                choiceItems.Add(item);
            }

            await ViewModelService.ShowChoiceDialog(
                    title: "Choisir un thème",
                    message: null,
                    initialValue: null,
                    choices: choiceItems,
                    columnCount: 1,
                    callback: (dialogResult, choice) =>
                    {
                        // Only a confirmed dialog with a non-null value changes the theme;
                        // otherwise the current theme is kept.
                        if (dialogResult is true && choice != null && choice.Value !=null)
                        {
                            Manager.ConfigGeneral.TimeTrackerTheme = choice.Value;                            
                        }
                    });
        }

        [RelayCommand]
        private async Task Valid()
        {
            await SaveTimeTrackerConfigAndGoBackward();
        }

        [RelayCommand]
        private async Task GoToTimeTrackerHomeConfig()
        {
            await ViewModelService.GotoAsync(nameof(TimeTrackerConfigHomeView),true);
        }

        #endregion //Commands
    }
}
