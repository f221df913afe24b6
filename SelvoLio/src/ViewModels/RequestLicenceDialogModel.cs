/*
 * Lets the user pick a licence request type, fills a WizardChoice from it, and hands the result
 * back through the Callback set by the caller. ChoiceLicence maps a command parameter string to a
 * licence object and duration, then opens a summary dialog. ChoiceLicenceSubscription first asks
 * for a month count from 1 to 12, then opens the same summary dialog. Cancel, Previous and a
 * confirmed summary each close the current dialog through ViewModelService and invoke Callback.
 * The dialog result and the WizardChoice passed to Callback tell the caller which of these paths
 * ran.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    public partial class RequestLicenceDialogModel : BaseBusinessDialogViewModel
    {
        /// <summary>
        /// The toolkit generates a public Title property with change notification from this field,
        /// and likewise for the fields below.
        /// </summary>
        [ObservableProperty]
        private string _Title;
        [ObservableProperty]
        private string _TypeInstall;
        [ObservableProperty]
        private string _Requestor;
        /// <summary>
        /// Starts non-null so ChoiceLicenceSubscription can set its members even if ChoiceLicence
        /// has not run first.
        /// </summary>
        [ObservableProperty]
        private WizardChoice _WizardChoice = new WizardChoice();
        [ObservableProperty]
        private bool _IsOther;

        /// <summary>
        /// Receives false and null on cancel, true and null on Previous, and true with the chosen
        /// WizardChoice on confirmation; every call site uses a null-conditional invoke, so leaving
        /// it unset is tolerated.
        /// </summary>
        public Action<bool?, WizardChoice> Callback { get; internal set; }


        public RequestLicenceDialogModel(Views.ViewModelService viewModelService,
            string title,
            bool isOther,
            string typeInstall,
            string requestor)
            : base(viewModelService)
        {
            // Writing the backing fields directly bypasses the generated setters, so no change
            // notifications fire during construction.
            _Title = title;
            _IsOther = isOther;
            _TypeInstall = typeInstall;
            _Requestor = requestor;
        }
        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        public override void Loaded()
        {
            base.Loaded();
        }

        [RelayCommand]
        private void Cancel()
        {
            // The close is started but not awaited, so Callback can run before the dialog has
            // finished closing.
            _ = ViewModelService.CloseDialogAsync();
            Callback?.Invoke(false, null);
        }

        [RelayCommand]
        public async Task ChoiceLicence(string choiceLicence)
        {
            // A fresh instance clears any fields left over from an earlier choice, and assigning
            // through the property raises a change notification. If the string matches no case,
            // this default instance still goes to the summary dialog.
            WizardChoice = new WizardChoice();
            switch (choiceLicence)
            {
                // Permanent license
                case "Perm36":
                    // Permanent and update-extension choices set LicenceUpdateDuration, while the
                    // right-of-use choices below set LicenceDuration instead.
                    WizardChoice.LicenceObject = ELicenceObject.Permanent;
                    WizardChoice.LicenceUpdateDuration = ELicenceUpdateDuration.Update36Months;
                    break;
                case "Perm48":
                    WizardChoice.LicenceObject = ELicenceObject.Permanent;
                    WizardChoice.LicenceUpdateDuration = ELicenceUpdateDuration.Update48Months;
                    break;
                case "Perm60":
                    WizardChoice.LicenceObject = ELicenceObject.Permanent;
                    WizardChoice.LicenceUpdateDuration = ELicenceUpdateDuration.Update60Months;
                    break;
                case "Maj12":
                    WizardChoice.LicenceObject = ELicenceObject.ExtendUpdateDuration;
                    WizardChoice.LicenceUpdateDuration = ELicenceUpdateDuration.Update12Months;
                    break;
                case "Maj36":
                    WizardChoice.LicenceObject = ELicenceObject.ExtendUpdateDuration;
                    WizardChoice.LicenceUpdateDuration = ELicenceUpdateDuration.Update36Months;
                    break;
                case "Maj48":
                    WizardChoice.LicenceObject = ELicenceObject.ExtendUpdateDuration;
                    WizardChoice.LicenceUpdateDuration = ELicenceUpdateDuration.Update48Months;
                    break;
                case "Maj60":
                    WizardChoice.LicenceObject = ELicenceObject.ExtendUpdateDuration;
                    WizardChoice.LicenceUpdateDuration = ELicenceUpdateDuration.Update60Months;
                    break;
                // Both right-of-use variants fix the licence duration at 12 months and differ only
                // in the licence object.
                case "DUA":
                    WizardChoice.LicenceObject = ELicenceObject.RightOfUse;
                    WizardChoice.LicenceDuration = ELicenceDuration.Licence12Months;
                    break;
                case "DUA connect":
                    WizardChoice.LicenceObject = ELicenceObject.RightOfUseConnect;
                    WizardChoice.LicenceDuration = ELicenceDuration.Licence12Months;
                    break;
                // The remaining choices set only the licence object and leave both durations at
                // their defaults.
                case "ChangeOwner":
                    WizardChoice.LicenceObject = ELicenceObject.ChangeOwner;
                    break;
                case "SettingLicence":
                    WizardChoice.LicenceObject = ELicenceObject.NewInstall;
                    break;
                case "Demo":
                    WizardChoice.LicenceObject = ELicenceObject.DemoInstall;
                    break;
                case "Test":
                    WizardChoice.LicenceObject = ELicenceObject.TestInstall;
                    break;
                case "Other":
                    WizardChoice.LicenceObject = ELicenceObject.Other;
                    break;
                case "ExchangeDevice":
                    WizardChoice.LicenceObject = ELicenceObject.ExchangeDevice;
                    break;
                case "FixIdentity":
                    WizardChoice.LicenceObject = ELicenceObject.FixIdentity;
                    break;
            }

            // This dialog closes and reports back only when the summary returns true with a
            // non-null choice; otherwise it stays open for another selection.
            await ViewModelService.ShowSummaryLicenceDialog("Formulaire de demande de licence",
                Requestor,
                TypeInstall,
                WizardChoice,
                (dialogResult, wizardChoice) =>
                {
                    if (dialogResult == true && wizardChoice is not null)
                    {
                        _ = ViewModelService.CloseDialogAsync();
                        Callback?.Invoke(true, wizardChoice);
                    }
                });

        }

        [RelayCommand]
        public async Task ChoiceLicenceSubscription(string choiceLicence)
        {
            // The existing WizardChoice is modified in place rather than replaced, so values set
            // by an earlier ChoiceLicence call, such as LicenceUpdateDuration, remain on it.
            WizardChoice.LicenceObject = ELicenceObject.ExtendSubscriptionDuration;
            // Twelve items for 1 to 12 months; the display name serves as both Value and Name, and
            // Tag carries the enum value read back in the callback.
            var choices = new[]
            {
                    new ChoiceItem { Value = ELicenceDuration.Licence1Month.GetDisplayName(), Name = ELicenceDuration.Licence1Month.GetDisplayName(), Tag = ELicenceDuration.Licence1Month },
                    new ChoiceItem { Value = ELicenceDuration.Licence2Months.GetDisplayName(), Name = ELicenceDuration.Licence2Months.GetDisplayName(), Tag = ELicenceDuration.Licence2Months },
                    new ChoiceItem { Value = ELicenceDuration.Licence3Months.GetDisplayName(), Name = ELicenceDuration.Licence3Months.GetDisplayName(), Tag = ELicenceDuration.Licence3Months },
                    new ChoiceItem { Value = ELicenceDuration.Licence4Months.GetDisplayName(), Name = ELicenceDuration.Licence4Months.GetDisplayName(), Tag = ELicenceDuration.Licence4Months },
                    new ChoiceItem { Value = ELicenceDuration.Licence5Months.GetDisplayName(), Name = ELicenceDuration.Licence5Months.GetDisplayName(), Tag = ELicenceDuration.Licence5Months },
                    new ChoiceItem { Value = ELicenceDuration.Licence6Months.GetDisplayName(), Name = ELicenceDuration.Licence6Months.GetDisplayName(), Tag = ELicenceDuration.Licence6Months },
                    new ChoiceItem { Value = ELicenceDuration.Licence7Months.GetDisplayName(), Name = ELicenceDuration.Licence7Months.GetDisplayName(), Tag = ELicenceDuration.Licence7Months },
                    new ChoiceItem { Value = ELicenceDuration.Licence8Months.GetDisplayName(), Name = ELicenceDuration.Licence8Months.GetDisplayName(), Tag = ELicenceDuration.Licence8Months },
                    new ChoiceItem { Value = ELicenceDuration.Licence9Months.GetDisplayName(), Name = ELicenceDuration.Licence9Months.GetDisplayName(), Tag = ELicenceDuration.Licence9Months },
                    new ChoiceItem { Value = ELicenceDuration.Licence10Months.GetDisplayName(), Name = ELicenceDuration.Licence10Months.GetDisplayName(), Tag = ELicenceDuration.Licence10Months },
                    new ChoiceItem { Value = ELicenceDuration.Licence11Months.GetDisplayName(), Name = ELicenceDuration.Licence11Months.GetDisplayName(), Tag = ELicenceDuration.Licence11Months },
                    new ChoiceItem { Value = ELicenceDuration.Licence12Months.GetDisplayName(), Name = ELicenceDuration.Licence12Months.GetDisplayName(), Tag = ELicenceDuration.Licence12Months }
                };

            await ViewModelService.ShowChoiceDialog(
                "Choisir le nombre de mois",
                string.Empty,
                string.Empty,
                choices,
                1,
                (dialogResult, choice) =>
                {
                    // Tag is typed loosely, so it is cast back to ELicenceDuration; for example,
                    // choosing the third item sets Licence3Months.
                    if (dialogResult == true && choice?.Value is not null && choice.Tag is not null)
                    {
                        WizardChoice.LicenceDuration = (ELicenceDuration)choice.Tag;
                        // The summary dialog is started without awaiting it. Unlike the summary
                        // callback in ChoiceLicence, this callback ignores the summary result, so
                        // any close of the summary closes this dialog and reports true.
                        _ = ViewModelService.ShowSummaryLicenceDialog("Formulaire de demande de licence",
                            Requestor,
                            TypeInstall,
                            WizardChoice,
                                (a, wizardChoice) =>
                                {
                                    _ = ViewModelService.CloseDialogAsync();
                                    Callback?.Invoke(true, wizardChoice);
                                });
                    }
                });
        }

        [RelayCommand]
        private async Task Previous()
        {
            // The close is awaited here before Callback runs; reporting true with a null choice
            // lets the caller tell going back apart from Cancel, which reports false.
            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(true, null);
        }
    }
}
