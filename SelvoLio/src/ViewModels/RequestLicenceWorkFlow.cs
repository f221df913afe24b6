/*
 * Drives a licence-request wizard for one POS machine: Execute reads the first configured business
 * entity, prefills the request form and status info, infers the licence level from the machine's
 * existing key, then opens the reseller-code step. Each step shows a dialog whose callback either
 * runs the next step through RunStep, goes back by popping WizardHistory, or ends with CancelStep.
 * The reseller path ends in SelectLicence and the merchant path in
 * ShowMerchantPreliminaryInfoFormDialog; both serialize StatusInfo into LicenceRequestForm, send
 * it through PosMachineService and call FinalStep. The billing-code and description helpers read
 * LicenceLevel, PosMachineType, LicenceObject and the durations, so these must be set before the
 * request is built.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Brimera.Objects;
using Brimera.Objects.Licences;
using SelvoLio.Resources.Languages;
using Brimera.TechnicalServices;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelvoLio.Views;
using Microsoft.Maui.ApplicationModel;
using System.Text;

namespace SelvoLio.ViewModels
{
    public partial class RequestLicenceWorkFlow : BaseBusinessWorkFlow
    {
        /// <summary>
        /// Starts from the previous licence key in Execute and is forced to Pro on smartphones; the
        /// preliminary-info dialog can then replace it.
        /// </summary>
        public ELicenceLevel LicenceLevel { get; private set; }
        /// <summary>
        /// Set only from the licence dialog's WizardChoice in SelectLicence; GetBillingCode and
        /// InternalGetFullLicenceObject branch on it.
        /// </summary>
        public ELicenceObject LicenceObject { get; private set; }
        /// <summary>
        /// Execute sets Pad for smartphones and MainMachine otherwise; BillingCodeForPosMachineType
        /// lets Pad or ConnectedMachine override the level-based code.
        /// </summary>
        public EPosMachineType PosMachineType { get; private set; }
        public EInstallMode MainInstallMode { get; private set; }
        /// <summary>
        /// Public field rather than property, so assigning it raises no change notification;
        /// GetBillingCode and InternalGetFullLicenceObject read it only when LicenceObject is
        /// AddOption.
        /// </summary>
        public ELicenceOption? LicenceOption;
        /// <summary>
        /// Starts as the business entity's code in Execute; a successful reseller lookup replaces
        /// it with the reseller's login.
        /// </summary>
        public string VendorCode { get; private set; }
        public string LicenceSubType { get; private set; }
        /// <summary>
        /// The three contact values come from the reseller lookup and are copied into the form in
        /// SelectLicence; on the merchant path the form takes its contact data from the dialog
        /// instead.
        /// </summary>
        public string ContactMail { get; private set; }
        public string ContactName { get; private set; }
        public string ContactPhone { get; private set; }

        /// <summary>
        /// Steps to return to when a dialog reports "previous"; each step pushes itself only after
        /// the user confirms it, so popping yields the step shown before the current one.
        /// </summary>
        [ObservableProperty]
        Stack<WizardStep> _WizardHistory;

        [ObservableProperty]
        CustomerLine _CustomerLine;

        /// <summary>
        /// Shown in the preliminary-info and licence dialogs; ProcessVendorNumber formats it as the
        /// contact name followed by the e-mail in parentheses.
        /// </summary>
        [ObservableProperty]
        string _Requestor;

        [ObservableProperty]
        WizardStep _CurrentStep;

        /// <summary>
        /// True when the object dialog returned "Autre" and false for "Licence"; passed to the
        /// licence dialog to change what it offers.
        /// </summary>
        [ObservableProperty]
        bool _IsOther;

        public bool IsLiteLevel => LicenceLevel == ELicenceLevel.Lite;
        public bool IsStandardLevel => LicenceLevel == ELicenceLevel.Standard;
        public bool IsUltimateLevel => LicenceLevel == ELicenceLevel.Ultimate;

        /// <summary>
        /// Derives the machine-type part of a billing code: level first, then machine type wins.
        /// Example: Ultimate on a main machine gives "ULTIMATE", Ultimate on a Pad gives "PAD", and
        /// Standard falls through to "PRO".
        /// </summary>
        public string BillingCodeForPosMachineType
        {
            get
            {
                var billingCode = "PRO";

                if (IsLiteLevel)
                    billingCode = "LITE";
                else if (IsUltimateLevel)
                    billingCode = "ULTIMATE";

                // Runs after the level check on purpose, so a connected machine or pad always gets
                // "SAT" or "PAD" whatever the level.
                if (PosMachineType == EPosMachineType.ConnectedMachine)
                    billingCode = "SAT";
                else if (PosMachineType == EPosMachineType.Pad)
                    billingCode = "PAD";

                return billingCode;
            }
        }

        private ELicenceUpdateDuration? _LicenceUpdateDuration;
        private ELicenceDuration? _LicenceDuration;

        public BaseBusinessPageViewModel ViewModel { get; private set; }

        public PosMachine PosMachine { get; private set; }

        public BusinessEntity BusinessEntity { get; private set; }

        public LicenceStatusInfo StatusInfo { get; private set; }

        public LicenceRequestForm LicenceRequestForm { get; private set; }

        public LicenceReader PreviousLicenceReader { get; private set; }

        /// <summary>
        /// Hand-written rather than [ObservableProperty] but still raises PropertyChanged on each
        /// set, like the generated properties.
        /// </summary>
        public ELicenceUpdateDuration? LicenceUpdateDuration { get => _LicenceUpdateDuration; set { _LicenceUpdateDuration = value; OnPropertyChanged(); } }
        public ELicenceDuration? LicenceDuration { get => _LicenceDuration; set { _LicenceDuration = value; OnPropertyChanged(); } }

        /// <summary>
        /// Assigns the toolkit backing fields directly, so no change notifications fire during
        /// construction; the business entity and status info created here are replaced in Execute.
        /// </summary>
        public RequestLicenceWorkFlow(ViewModelService viewModelService, PosMachine posMachine, BaseBusinessPageViewModel viewModel) : base(viewModelService)
        { 
            ViewModel = viewModel;
            PosMachine = posMachine;
            BusinessEntity = new BusinessEntity();
            StatusInfo = new LicenceStatusInfo();
            LicenceRequestForm = new LicenceRequestForm();
            MainInstallMode = EInstallMode.PROD;
            VendorCode = string.Empty;
            LicenceSubType = "Borne";
            ContactMail = string.Empty;
            ContactName = string.Empty;
            ContactPhone = string.Empty;
            _WizardHistory = new Stack<WizardStep>();
            _CustomerLine = new CustomerLine();
            _Requestor = string.Empty;
        }

        protected override void Execute(Action<bool?> callback)
        {
            // Only the first business entity is used; an empty list makes the indexer throw before
            // any dialog is shown.
            var config = ViewModelService.ConfigDataStore.GetConfigObject();
            BusinessEntity = config.BusinessEntities[0];
            VendorCode = BusinessEntity.Code;

            // Must run after BusinessEntity is assigned, because these initialisers read it;
            // InitStatusInfo replaces StatusInfo entirely.
            InitLicenceRequestForm();
            InitPreviousLicenceReader();
            InitStatusInfo();

            // init licence level
            if (PreviousLicenceReader != null)
            {
                if (PreviousLicenceReader.IsLicencePro)
                    this.LicenceLevel = ELicenceLevel.Pro;
                else if (PreviousLicenceReader.IsLicenceStandard)
                    this.LicenceLevel = ELicenceLevel.Standard;
                else if (PreviousLicenceReader.IsLicenceLite)
                    this.LicenceLevel = ELicenceLevel.Lite;
            }

            // Applied after the key-based level, so a smartphone is always treated as a Pro
            // licence on a Pad whatever its existing key says.
            if (PosMachine.IsSmartphone)
            {
                this.LicenceLevel = ELicenceLevel.Pro;
                PosMachineType = EPosMachineType.Pad;
            }
            else { PosMachineType = EPosMachineType.MainMachine; }

            RunStep(WizardStep.EnterResellerCode, callback);
            CurrentStep = WizardStep.EnterResellerCode;

            // Pushing the first step lets "previous" from the reseller-number or merchant dialogs
            // come back to the vendor choice; once popped, the stack is empty and a further
            // "previous" cancels.
            WizardHistory.Push(CurrentStep);

        }

        private async void SelectVendor(Action<bool?> callback)
        {

            // Dispatches on the Value strings, not the displayed names; any other result,
            // including a dismissed dialog, cancels the wizard.
            var valeurs = new List<ChoiceItem>
            {
                new ChoiceItem { Value = "Revendeur", Name = "Je suis un revendeur" },
                new ChoiceItem { Value = "Commerçant", Name = "Je suis un commerçant" },
            };

            await ViewModelService.ShowChoiceDialog("Formulaire de demande de licence", "", string.Empty, valeurs, 2,
                (dialogResult, choice) =>
                {
                    if (dialogResult == true && choice != null && choice.Value == "Revendeur")
                    {
                        ViewModelService.ShowNumberInputDialog("Entrez le code de votre revendeur",
                            string.Empty, string.Empty, false, false, true,
                            async (a, value) =>
                            {
                                if (a == true && value != null)
                                {
                                    // The entered number is formatted to a string before the
                                    // reseller lookup; a dismissed or empty number dialog cancels.
                                    await ProcessVendorNumber($"{value}", callback);

                                }
                                else CancelStep(callback);
                            });
                    }
                    else if (dialogResult == true && choice != null && choice.Value == "Commerçant")
                        ShowMerchantPreliminaryInfoFormDialog(callback);
                    else
                        CancelStep(callback);
                });

        }

        private async void ShowPreliminaryInfoFormDialog(System.Action<bool?> callback)
        {
            await ViewModelService.ShowPreliminaryInfoFormDialog("Formulaire de demande de licence",
                Requestor,
                LicenceLevel, MainInstallMode, LicenceSubType, PosMachine,
                (dialogResult, instalMode, licenceLevel) =>
                {
                    // Only a confirmed result with both values continues; true with both null
                    // means "previous", false with both null means cancel, and any other mix runs
                    // no callback.
                    if (dialogResult == true && instalMode != null && licenceLevel != null)
                    {
                        this.LicenceLevel = licenceLevel.Value;
                        // The cast needs instalMode to be non-null, which the condition above
                        // checks.
                        this.MainInstallMode = (EInstallMode)instalMode;
                        RunStep(WizardStep.SelectObject, callback);
                        // Recorded so that "previous" from the object-selection step pops back to
                        // this form.
                        WizardHistory.Push(WizardStep.EnterPreliminaryInfo);
                    }
                    else if (dialogResult == true && instalMode == null && licenceLevel == null)
                    {
                        GoToPreviousStep(callback);
                    }
                    else if (dialogResult == false && instalMode == null && licenceLevel == null)
                    {
                        CancelStep(callback);
                    }
                });
        }


        private async void ShowMerchantPreliminaryInfoFormDialog(System.Action<bool?> callback)
        {
            await ViewModelService.ShowMerchantPreliminaryInfoFormDialog("Formulaire de demande de licence",
                PosMachine,
                async (dialogResult, licenceRequestForm) =>
                {
                    if (dialogResult == true && licenceRequestForm != null)
                    {
                        // Ajouter à LicenceRequestForm
                        LicenceRequestForm.Comments = licenceRequestForm.Comments;
                        LicenceRequestForm.ContactMail = licenceRequestForm.ContactMail;
                        LicenceRequestForm.ContactName = licenceRequestForm.ContactName;
                        LicenceRequestForm.ContactPhone = licenceRequestForm.ContactPhone;

                        // Description and level name must be set before Serialize, since the
                        // serialized StatusInfo is what goes into PosMachineInfo.
                        StatusInfo.SubscriptionMode = GetLicenceDescription();
                        StatusInfo.PrimaryLicenceLevelName = LicenceLevel.GetDisplayName();


                        LicenceRequestForm.PosMachineInfo = LicenceStatusInfo.Serialize(StatusInfo);

                        // FinalStep runs only after the send completes; an exception here escapes
                        // this async lambda and FinalStep is not reached.
                        await ViewModelService.PosMachineService.SendLicenceRequest(LicenceRequestForm);

                        FinalStep(callback);
                    }
                    else if (dialogResult == true && licenceRequestForm == null)
                    {
                        GoToPreviousStep(callback);
                    }
                    else if (dialogResult == false && licenceRequestForm == null)
                    {
                        CancelStep(callback);
                    }
                });
        }

        private async void SelectLicenseObject(Action<bool?> callback)
        {
            await ViewModelService.ShowLicenceObjectDialog("Formulaire de demande de licence",
                (dialogResult, value) =>
                {
                    // The dialog reports its outcome as one of four strings; "Licence" and "Autre"
                    // both continue to licence selection and differ only by IsOther.
                    if (dialogResult == true && value == "Licence")
                    {
                        IsOther = false;
                        RunStep(WizardStep.SelectLicence, callback);
                        // Pushed after confirming, so "previous" in licence selection reopens this
                        // object choice.
                        WizardHistory.Push(WizardStep.SelectObject);
                    }
                    else if (dialogResult == true && value == "Autre")
                    {
                        IsOther = true;
                        RunStep(WizardStep.SelectLicence, callback);
                        WizardHistory.Push(WizardStep.SelectObject);
                    }
                    else if (dialogResult == true && value == "Previous")
                    {
                        GoToPreviousStep(callback);
                    }
                    else if (dialogResult == true && value == "Cancel")
                        CancelStep(callback);
                });
        }

        private async void SelectLicence(Action<bool?> callback)
        {
            // Créer une chaîne avec les paramètres pour le titre
            var parameter = $"{MainInstallMode} / {LicenceLevel}";

            await ViewModelService.ShowRequestLicenceDialog("Sélectionner une licence", IsOther, parameter, Requestor,
                async (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        // Ajouter à LicenceRequestForm
                        LicenceRequestForm.Comments = value.AddedComment ?? string.Empty;
                        // Contact data comes from the reseller lookup in ProcessVendorNumber.
                        LicenceRequestForm.ContactMail = ContactMail;
                        LicenceRequestForm.ContactName = ContactName;
                        LicenceRequestForm.ContactPhone = ContactPhone;

                        // These assignments must precede GetLicenceDescription, which builds the
                        // object text and billing code from them.
                        LicenceObject = value.LicenceObject;
                        LicenceDuration = value.LicenceDuration;
                        LicenceUpdateDuration = value.LicenceUpdateDuration;

                        StatusInfo.SubscriptionMode = GetLicenceDescription();
                        StatusInfo.PrimaryLicenceLevelName = LicenceLevel.GetDisplayName();

                        LicenceRequestForm.PosMachineInfo = LicenceStatusInfo.Serialize(StatusInfo);


                        // The request is sent before FinalStep; both run inside this async dialog
                        // callback.
                        await ViewModelService.PosMachineService.SendLicenceRequest(LicenceRequestForm);

                        FinalStep(callback);
                    }
                    else if (dialogResult == true && value == null)
                    {
                        GoToPreviousStep(callback);
                    }
                    else if (dialogResult == false && value == null)
                    {
                        CancelStep(callback);
                    }
                });
        }

        /// <summary>
        /// Popping both moves back and removes that step; it is pushed again only if the user
        /// confirms it once more. An empty history ends the wizard.
        /// </summary>
        private void GoToPreviousStep(System.Action<bool?> callback)
        {
            if (WizardHistory.Count > 0)
            {
                WizardStep previousStep = WizardHistory.Pop();
                RunStep(previousStep, callback);
            }
            else
            {
                // No more steps to go back to
                CancelStep(callback);
            }
        }

        /// <summary>
        /// Single dispatch point for steps; any step value without a case cancels the wizard.
        /// </summary>
        private void RunStep(WizardStep step, Action<bool?> callback)
        {
            switch (step)
            {
                case WizardStep.EnterResellerCode:
                    SelectVendor(callback);
                    break;
                case WizardStep.EnterPreliminaryInfo:
                    ShowPreliminaryInfoFormDialog(callback);
                    break;
                case WizardStep.SelectObject:
                    SelectLicenseObject(callback);
                    break;
                case WizardStep.SelectLicence:
                    SelectLicence(callback);
                    break;
                default:
                    CancelStep(callback);
                    break;
            }
        }

        private void InitLicenceRequestForm()
        {
            LicenceRequestForm.PosMachineId = this.PosMachine.PosMachineId;
            LicenceRequestForm.PreviousLicenceKey = this.PosMachine.LicenceKey;
            // Site name joins the entity's display name and name with a dash, for example
            // "Shop-Main" for "Shop" and "Main".
            LicenceRequestForm.SiteName = BusinessEntity.DisplayName + "-" + this.BusinessEntity.Name;
            LicenceRequestForm.BrimeraCode = BusinessEntity.BrimeraCode;

            LicenceRequestForm.DeviceName = this.PosMachine.Name;
            LicenceRequestForm.ServiceId = this.PosMachine.ServiceId;
            LicenceRequestForm.LocalIp = this.PosMachine.LocalIp;
        }

        private void InitPreviousLicenceReader()
        {
            // A null or empty key leaves PreviousLicenceReader null, which Execute checks before
            // reading the level.
            if (!string.IsNullOrEmpty(PosMachine.LicenceKey))
            {
                PreviousLicenceReader = new LicenceReader(PosMachine.LicenceKey);
            }
        }

        public string GetBillingCode()
        {
            // Builds a code from BillingCodeForPosMachineType plus a numeric enum value or fixed
            // suffix. Example: Permanent with an update duration of numeric value 12 on a Pro main
            // machine gives "PRO12"; Permanent without an update duration falls through to the
            // empty string.
            if (LicenceObject == ELicenceObject.Permanent)
            {
                if (this.LicenceUpdateDuration != null)
                    return BillingCodeForPosMachineType + ((int)this.LicenceUpdateDuration).ToString();
            }
            else if (LicenceObject == ELicenceObject.ExtendUpdateDuration)
            {
                // Prefix "MJ" plus the numeric value of LicenceDuration, with Licence36Months used
                // when no duration was chosen.
                return "MJ" + BillingCodeForPosMachineType + ((int)(this.LicenceDuration ?? ELicenceDuration.Licence36Months)).ToString();
            }
            else if (LicenceObject == ELicenceObject.ExtendSubscriptionDuration)
            {
                // Prefix "M" plus the numeric value of LicenceDuration, with Licence1Month used
                // when unset.
                return "M" + BillingCodeForPosMachineType + ((int)(this.LicenceDuration ?? ELicenceDuration.Licence1Month)).ToString();
            }
            else if (LicenceObject == ELicenceObject.RightOfUse)
                return "ABT-" + BillingCodeForPosMachineType + "12";
            else if (LicenceObject == ELicenceObject.RightOfUseConnect && this.LicenceLevel == ELicenceLevel.Pro)
                return "ABT-CONNECT" + BillingCodeForPosMachineType + "12";
            else if (LicenceObject == ELicenceObject.ChangeOwner)
                return "FTL";
            else if (LicenceObject == ELicenceObject.AddOption)
            {
                // A null option or one without a case falls through to the empty string.
                switch (LicenceOption)
                {
                    case ELicenceOption.FreeBackOfficeWeb: return "ABT-BOFREE"; // "ABT-BOFREE"= licence bo free distante
                    case ELicenceOption.BackOfficeWebLite: return "ABT-BOLITE"; // "ABT-BOLITE"= licence bo lite distante
                    case ELicenceOption.BackOfficeWebPro: return "ABT-BOPRO"; // "ABT-BOPRO"= licence bo pro distante
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Appends the billing code in parentheses with no space, for example "&lt;object
        /// text&gt;(PRO12)"; with an empty code only the object text is returned.
        /// </summary>
        public string GetFullLicenceObject()
        {
            var billingCode = GetBillingCode();
            var value = InternalGetFullLicenceObject();

            if (!string.IsNullOrEmpty(billingCode))
                value += "(" + billingCode + ")";

            return value;
        }

        /// <summary>
        /// Joins the object's display name with the display name of the duration or option that
        /// object uses; when that value is null the object name alone is returned.
        /// </summary>
        private string InternalGetFullLicenceObject()
        {
            if (LicenceObject == ELicenceObject.ExtendUpdateDuration)
            {
                if (this.LicenceUpdateDuration != null)
                    return LicenceObject.GetDisplayName() + " " + LicenceUpdateDuration.GetDisplayName();
            }
            else if (LicenceObject == ELicenceObject.Permanent)
            {
                if (this.LicenceUpdateDuration != null)
                    return LicenceObject.GetDisplayName() + " " + LicenceUpdateDuration.GetDisplayName();
            }
            else if (LicenceObject == ELicenceObject.ExtendSubscriptionDuration)
            {
                if (this.LicenceDuration != null)
                    return LicenceObject.GetDisplayName() + " " + LicenceDuration.GetDisplayName();
            }
            else if (LicenceObject == ELicenceObject.AddOption && LicenceOption != null)
                return LicenceObject.GetDisplayName() + " " + LicenceOption.GetDisplayName();
            else if (LicenceObject == ELicenceObject.Renewal)
            {
                if (this.LicenceDuration != null)
                    return LicenceObject.GetDisplayName() + " " + LicenceDuration.GetDisplayName();
            }
            else if (LicenceObject == ELicenceObject.RightOfUse || LicenceObject == ELicenceObject.RightOfUseConnect)
            {
                if (this.LicenceDuration != null)
                    return LicenceObject.GetDisplayName() + " " + LicenceDuration.GetDisplayName();
            }

            return LicenceObject.GetDisplayName();
        }

        /// <summary>
        /// LicenceDuration takes precedence over LicenceUpdateDuration; the empty string is
        /// returned when neither is set.
        /// </summary>
        public string GetFullLicenceDuration()
        {
            if (this.LicenceDuration != null)
                return LicenceDuration.GetDisplayName();
            else if (this.LicenceUpdateDuration != null)
                return LicenceUpdateDuration.GetDisplayName();
            else
                return string.Empty;
        }

        /// <summary>
        /// Four parts joined by " / ": level name, sub-type (default "Borne"), entity profile and
        /// full object text, for example "&lt;level&gt; / Borne / &lt;profile&gt; /
        /// &lt;object&gt;(&lt;code&gt;)".
        /// </summary>
        private string GetLicenceDescription()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0} / {1} / {2} / {3}",
            LicenceLevel.GetDisplayName(),
            LicenceSubType,
            BusinessEntity.BusinessEntityProfil,
            GetFullLicenceObject()
            );

            return builder.ToString();
        }
        #region Status

        /// <summary>
        /// Builds a fresh status object so values from an earlier run are not kept; without a
        /// BusinessEntityHeader it stays empty, including the app version.
        /// </summary>
        private void InitStatusInfo()
        {
            var result = new LicenceStatusInfo();

            if (BusinessEntity.BusinessEntityHeader != null)
            {
                result.PrimaryLicenceProfilName = BusinessEntity.BusinessEntityProfil;
                result.AddressLine1 = BusinessEntity.BusinessEntityHeader.AddressLine1;
                result.AddressLine2 = BusinessEntity.BusinessEntityHeader.AddressLine2;
                result.AltId1 = BusinessEntity.AltId1;
                result.AltId2 = BusinessEntity.AltId2;
                result.AltId3 = BusinessEntity.AltId3;
                result.City = BusinessEntity.BusinessEntityHeader.City;
                result.PostalCode = BusinessEntity.BusinessEntityHeader.PostalCode;
                // Version of the running app from the MAUI AppInfo API.
                result.Version = AppInfo.Current.Version.ToString();
            }

            // Vendor, SubscriptionMode and PrimaryLicenceLevelName are filled later, by the
            // reseller lookup and at send time.
            StatusInfo = result;

        }

        #endregion
        #region API

        /// <summary>
        /// Verifies the reseller number and, on a match, fills the contact data and moves to the
        /// preliminary-info step.
        /// </summary>
        private async Task ProcessVendorNumber(string number, Action<bool?> callback)
        {
            IsBusy = true;
            BusyMessage = "VERIFICATION REVENDEUR";

            try
            {
                // Cleared first so a result left from an earlier attempt cannot pass the check
                // below after a failed lookup.
                CustomerLine = null;

                await GetCustomerVendoAPI(number, callback);

                // On a failed lookup the failure dialog has already been shown and no further step
                // runs from here.
                if (CustomerLine != null)
                {
                    ContactMail = CustomerLine.Email;
                    ContactName = CustomerLine.Login;
                    ContactPhone = CustomerLine.Mobile;
                    VendorCode = CustomerLine.Login;
                    this.StatusInfo.Vendor = VendorCode;

                    Requestor= ContactName + " (" + ContactMail + ")";

                    RunStep(WizardStep.EnterPreliminaryInfo, callback);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup is reported as a message; no step runs afterwards.
                await ViewModelService.DisplayInformationAsync("CONNEXION IMPOSSIBLE A CARRE CLOUD : " + ex.Message);
            }
            finally
            {
                // Cleared in finally so the busy indicator is reset on success, no match and
                // exceptions alike.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Wraps the reseller lookup in CallApiAsync; success stores the returned line in
        /// CustomerLine, and failure shows a dialog and leaves it null.
        /// </summary>
        private async Task GetCustomerVendoAPI(string vendorCode, Action<bool?> callback)
        {
            await CallApiAsync<CustomerLine>(
                apiCall: () => ViewModelService.PosMachineService.GetCustomerVendor(vendorCode),
                callMethodName: nameof(GetCustomerVendoAPI),
                onSuccess: (data) =>
                {
                    CustomerLine = data;
                },
                onFailure: (errorMessage, error) =>
                {
                    ViewModelService.ShowInfoDialog("Attention", "Mauvais code de revendeur", "OK", dialogResult =>
                    {
                        return;
                    });
                },
                         busyMessage: AppRes.Processing
                         );
        }

        #endregion
    }

    /// <summary>
    /// Result handed back by the licence dialog; SelectLicence reads the object, both durations and
    /// the added comment from it.
    /// </summary>
    public class WizardChoice
    {
        public ELicenceObject LicenceObject;
        public ELicenceUpdateDuration? LicenceUpdateDuration;
        public ELicenceDuration? LicenceDuration;
        public ELicenceOption? LicenceOption;
        public string AddedComment;
        public bool NeedEMail;
    }
}
