/*
 * View model for a dialog that summarises a licence request before it is confirmed. The
 * constructor stores the caller's title, requestor, install type and wizard choice. Loaded then
 * fills the displayed licence duration and licence object from the wizard choice, and fills the
 * company lines from the first business entity in the config store. The Cancel and Valid commands
 * close the dialog through ViewModelService before invoking Callback, so the caller hears the
 * outcome only after the close has been awaited.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.KioskManager;
using Brimera.Objects;
using SelvoLio.Views;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels
{
    public partial class SummaryLicenceFormDialogModel : BaseBusinessDialogViewModel
    {
        public SummaryLicenceFormDialogModel(ViewModelService viewModelService, string title, string requestor,
            string typeInstall, WizardChoice? wizardChoice) : base(viewModelService)
        {
            Title = title;
            Requestor = requestor;
            TypeInstall = typeInstall;
            WizardChoice = wizardChoice;

            // Both summary strings start empty. Any licence object kind that the refresh switch
            // skips keeps this empty text.
            LicenceObject = string.Empty;
            LicenceDuration = string.Empty;
            VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        }

        public override void Loaded()
        {
            base.Loaded();
            // This runs before the config lookup and depends only on WizardChoice, which must have
            // been supplied to the constructor because its members are read directly.
            RefreshLicenceInfos();
            ConfigObject? configObject = this.ViewModelService.ConfigDataStore.GetConfigObject();
            // Only the first business entity in the config object feeds the header lines.
            BusinessEntity = configObject.BusinessEntities[0];
            // Name and alias are joined by " -", with no space after the dash: "North" and "Store"
            // give "North -Store".
            NameAlias1 = BusinessEntity.BusinessEntityHeader.Name + " -" + BusinessEntity.BusinessEntityHeader.NameAlias1;
            // Postal code and city are joined with no separator, so "75001" and "Paris" give
            // "75001Paris".
            CityAndPostaleCode = BusinessEntity.BusinessEntityHeader.PostalCode + BusinessEntity.BusinessEntityHeader.City;
            // AltId1, AltId2 and AltId3 are shown under the French SIRET, APE and TVA labels,
            // joined by " - ".
            BusinessIdentity = "SIRET " + BusinessEntity.AltId1 + " - APE " + BusinessEntity.AltId2 + " - No TVA " + BusinessEntity.AltId3;
        }

        private void RefreshLicenceInfos()
        {
            WizardChoice? WizardChoice = this.WizardChoice;
            // A licence duration takes precedence. Only when it is null is the update duration
            // used instead.
            if (WizardChoice.LicenceDuration != null)
            {
                ELicenceDuration? licenceDuration = WizardChoice.LicenceDuration;

                // Each listed month value maps to its own display name. Any other value falls to
                // the discard arm and yields an empty string.
                string licenceDuration1 = licenceDuration switch
                {
                    ELicenceDuration.Licence1Month => ELicenceDuration.Licence1Month.GetDisplayName(),
                    ELicenceDuration.Licence2Months => ELicenceDuration.Licence2Months.GetDisplayName(),
                    ELicenceDuration.Licence3Months => ELicenceDuration.Licence3Months.GetDisplayName(),
                    ELicenceDuration.Licence4Months => ELicenceDuration.Licence4Months.GetDisplayName(),
                    ELicenceDuration.Licence5Months => ELicenceDuration.Licence5Months.GetDisplayName(),
                    ELicenceDuration.Licence6Months => ELicenceDuration.Licence6Months.GetDisplayName(),
                    ELicenceDuration.Licence7Months => ELicenceDuration.Licence7Months.GetDisplayName(),
                    ELicenceDuration.Licence8Months => ELicenceDuration.Licence8Months.GetDisplayName(),
                    ELicenceDuration.Licence9Months => ELicenceDuration.Licence9Months.GetDisplayName(),
                    ELicenceDuration.Licence10Months => ELicenceDuration.Licence10Months.GetDisplayName(),
                    ELicenceDuration.Licence11Months => ELicenceDuration.Licence11Months.GetDisplayName(),
                    ELicenceDuration.Licence12Months => ELicenceDuration.Licence12Months.GetDisplayName(),
                    _ => string.Empty
                };
                this.LicenceDuration = licenceDuration1;
            }
            else
            {
                ELicenceUpdateDuration? licenceDuration = WizardChoice.LicenceUpdateDuration;

                // A null update duration, or an unlisted one, reaches the discard arm, so
                // LicenceDuration becomes empty.
                string updateDuration = licenceDuration switch
                {
                    ELicenceUpdateDuration.Update12Months => ELicenceUpdateDuration.Update12Months.GetDisplayName(),
                    ELicenceUpdateDuration.Update24Months => ELicenceUpdateDuration.Update24Months.GetDisplayName(),
                    ELicenceUpdateDuration.Update36Months => ELicenceUpdateDuration.Update36Months.GetDisplayName(),
                    ELicenceUpdateDuration.Update48Months => ELicenceUpdateDuration.Update48Months.GetDisplayName(),
                    ELicenceUpdateDuration.Update60Months => ELicenceUpdateDuration.Update60Months.GetDisplayName(),
                    _ => string.Empty
                };
                this.LicenceDuration = updateDuration;
            }

            // This switch must follow the duration step because several cases append
            // LicenceDuration. Cases that only break leave LicenceObject at its previous value.
            switch (WizardChoice.LicenceObject)
            {
                case ELicenceObject.NewInstall:
                    LicenceObject = ELicenceObject.NewInstall.GetDisplayName();
                    break;

                case ELicenceObject.Permanent:
                    // The duration text is appended with no separator, directly after the kind's
                    // display name.
                    LicenceObject = ELicenceObject.Permanent.GetDisplayName() + LicenceDuration;
                    break;

                case ELicenceObject.ExtendSubscriptionDuration:
                    LicenceObject = ELicenceObject.ExtendSubscriptionDuration.GetDisplayName() + LicenceDuration;
                    break;

                case ELicenceObject.RightOfUse:
                    // Right-of-use requests always show the 12-month display name. It replaces
                    // whatever duration the wizard chose, and it is written before LicenceObject
                    // is built so the appended text matches.
                    LicenceDuration = ELicenceDuration.Licence12Months.GetDisplayName();
                    LicenceObject = ELicenceObject.RightOfUse.GetDisplayName() + LicenceDuration;
                    break;

                case ELicenceObject.RightOfUseConnect:
                    LicenceDuration = ELicenceDuration.Licence12Months.GetDisplayName();
                    LicenceObject = ELicenceObject.RightOfUseConnect.GetDisplayName() + LicenceDuration;
                    break;

                case ELicenceObject.ChangeOwner:
                    // Kinds with no period hide the duration row. Nothing in this class sets the
                    // flag back to true, so once cleared it stays cleared.
                    IsDurationVisible = false;
                    LicenceObject = ELicenceObject.ChangeOwner.GetDisplayName();
                    break;

                case ELicenceObject.FixIdentity:
                    IsDurationVisible = false;
                    LicenceObject = ELicenceObject.FixIdentity.GetDisplayName();
                    break;

                case ELicenceObject.DemoInstall:
                    IsDurationVisible = false;
                    LicenceObject = ELicenceObject.DemoInstall.GetDisplayName();
                    break;

                case ELicenceObject.TestInstall:
                    IsDurationVisible = false;
                    LicenceObject = ELicenceObject.TestInstall.GetDisplayName();
                    break;

                case ELicenceObject.ExtendDemoDuration:
                    break;

                case ELicenceObject.ExtendTestDuration:
                    break;

                case ELicenceObject.ExtendUpdateDuration:
                    // Only the kind name is shown here. The duration row stays visible with
                    // whatever the duration step produced, usually the update duration.
                    LicenceObject = ELicenceObject.ExtendUpdateDuration.GetDisplayName();
                    break;

                case ELicenceObject.Other:
                    IsDurationVisible = false;
                    LicenceObject = ELicenceObject.Other.GetDisplayName();
                    break;
                case ELicenceObject.AddOption:
                    break;
                case ELicenceObject.ExchangeDevice:
                    IsDurationVisible = false;
                    LicenceObject = ELicenceObject.ExchangeDevice.GetDisplayName();
                    break;
                case ELicenceObject.PendingInstall:
                    break;
                case ELicenceObject.Renewal:
                    break;
                case ELicenceObject.Middleware:
                    break;
                case ELicenceObject.Reinstall:
                    break;
                case ELicenceObject.PermanentCode:
                    break;
                default:
                    break;
            }
        }

        [ObservableProperty] private BusinessEntity? _BusinessEntity;
        [ObservableProperty] private LayoutOptions _VerticalOptions;
        [ObservableProperty] private string? _Comment;
        [ObservableProperty] private WizardChoice? _WizardChoice;
        [ObservableProperty] private string _LicenceObject;
        [ObservableProperty] private string _LicenceDuration;
        [ObservableProperty] private string _Requestor;
        [ObservableProperty] private string _TypeInstall;
        [ObservableProperty] private string _Title;
        /// <summary>
        /// The version is read once from the MAUI AppInfo when the view model is created.
        /// </summary>
        [ObservableProperty] private string _AppVersion = Microsoft.Maui.ApplicationModel.AppInfo.Current.Version.ToString();
        [ObservableProperty] private bool _IsDurationVisible = true;
        [ObservableProperty] private string _NameAlias1 = string.Empty;
        [ObservableProperty] private string _CityAndPostaleCode = string.Empty;
        [ObservableProperty] private string _BusinessIdentity = string.Empty;
        /// <summary>
        /// The caller assigns this callback. Cancel passes (false, null), and Valid passes (true,
        /// the wizard choice with any added comment).
        /// </summary>
        public Action<bool?, WizardChoice?>? Callback { get; set; }

        [RelayCommand]
        private async Task Cancel()
        {
            // The close is awaited first, so the callback always runs after the dialog has gone.
            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(false, null);
        }

        [RelayCommand]
        private async Task Valid()
        {
            // A null or empty comment leaves AddedComment untouched, and only non-empty text
            // overwrites it.
            if (!string.IsNullOrEmpty(this.Comment))
            {
                this.WizardChoice.AddedComment = this.Comment;
            }

            await ViewModelService.CloseDialogAsync();
            // The same WizardChoice instance the dialog was built with is handed back to the
            // caller.
            Callback?.Invoke(true, this.WizardChoice);
        }
    }
}
