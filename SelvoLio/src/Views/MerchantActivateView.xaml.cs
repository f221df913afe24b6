using SelvoLio.Helpers;
using SelvoLio.Services;
using Framework.Kiosk.Models;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Input;
using Microsoft.Maui.Graphics.Platform;
using Framework.Kiosk.Helpers;
using Framework.Kiosk.DataProviders;
using Framework.Kiosk.Models;
using Font = Microsoft.Maui.Graphics.Font;
using Point = Microsoft.Maui.Graphics.Point;
using SkiaSharp;
using Framework.Kiosk.ViewModels;
using Plugin.Maui.Audio;
using Framework.Kiosk.Devices.Connectable.Printer;
#if IOS || MACCATALYST
using AVFoundation;
using CoreImage;
using Foundation;
using Vision;
using SharpHook;
#endif

namespace SelvoLio.Views
{
    public partial class MerchantActivateView : ContentPage, INotifyPropertyChanged
    {
        private bool _IsActivationready;
        public bool IsActivationReady { get => _IsActivationready; set { _IsActivationready = value; OnPropertyChanged(nameof(IsActivationReady)); } }               
        public ICommand ActivateCommand { get; }
        private SemaphoreSlim _RefreshLock = new SemaphoreSlim(1, 1);
        public MerchantActivateView()
        {
            InitializeComponent();
           
            LicensePrefix = "AI-";
            SN = SettingsProvider.Instance.Settings.DeviceSerialId;
            SetActivationReady(this.SN);
            ActivateCommand = new Command(async (e) =>
            {
                await Shell.Current.GoToAsync(nameof(OnlineChargerView));
            });
            this.BindingContext = this;
            IsChargementEnabled.IsChecked = !SettingsProvider.Instance.Settings.PrepaymentInactive;
        }
        private void CheckboxMode_StateChanged(object sender, AppCheckbox.AppCheckbox.StateChangedEventArgs e)
        {
            SettingsProvider.Instance.Settings.PrepaymentInactive = !IsChargementEnabled.Switch.IsToggled;
            SettingsProvider.SetUntrackedSettings(SettingsProvider.Instance.Settings);
        }

        private void BackImage_Tapped(object sender, TappedEventArgs e)
        {
            Shell.Current.GoToAsync("..");
        }
        private async Task CheckMerchantActivation()
        {
            await _RefreshLock.WaitAsync();
            if (string.IsNullOrEmpty(ActivationKey.Text))
            {
                await DialogHelpers.ShowAlertAsync(AppResources.Error, AppResources.AplicationActivationMissingKey);
            }
            else
            {
                ReferenceCounterDataProvider.Instance.RefreshReferenceCounters();
                bool active = await MerchantService.ActivateMerchant(ActivationKey.Text, Framework.Kiosk.Settings.DeviceConfigHelper.GetDeviceSerial());
                if (!active)
                {
                    await DialogHelpers.ShowAlertAsync(AppResources.Error, AppResources.AplicationActivationInvalidKey);
                }
                else
                {
                    SettingsProvider.Instance.Settings.ActivationStatus = true;
                    SettingsProvider.SetUntrackedSettings(SettingsProvider.Instance.Settings);
#pragma warning disable CA1416 // Ce site d'appel est accessible sur plusieurs plateformes
                        IDevice.Current.RestartApplication();
#pragma warning restore CA1416 // Ce site d'appel est accessible sur plusieurs plateformes
                }
            }
            _RefreshLock.Release();
        }

        public string LicenseServerIp { get; set; }
        private bool  CheckMerchantActivationLock = false;
        public string SN { get; set; }
        public bool OnLicenseServerStatusChanged(AppLicenseState State, string Message)
        {
            if (!CheckMerchantActivationLock)
            {
                CheckMerchantActivationLock = true;
                ActivationKey.Text = ((AppLicenseState.MainOrBackup | AppLicenseState.Simulated) & State) != 0 ? Message : null;
                Dispatcher.Dispatch(() => CheckMerchantActivation());
                return true;
            }
            return false;
        }

        public string LicensePrefix { get; private set; }
    }
}
