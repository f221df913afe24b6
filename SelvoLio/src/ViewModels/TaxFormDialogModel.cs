using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Represents the view model for the dialog view that handles creation and editing of a tax.
    /// </summary>
    public partial class TaxFormDialogModel : BaseBusinessDialogViewModel
    {
        #region Properties

        /// <summary>
        /// Gets the tax service.
        /// </summary>
        private readonly TaxService _TaxService;
        /// <summary>
        /// Gets the tax service.
        /// </summary>
        private TaxService TaxService => _TaxService;


        /// <summary>
        /// Vertical placement of the dialog.
        /// </summary>
        [ObservableProperty]
        private LayoutOptions _VerticalOptions;

        /// <summary>
        /// Indicates whether entry is allowed.
        /// </summary>
        [ObservableProperty]
        private bool _CanEdit;


        /// <summary>
        /// Indicates whether the tax is being created.
        /// </summary>
        [ObservableProperty]
        private bool _IsNewTax;

        /// <summary>
        /// The currently selected or being-edited tax.
        /// </summary>
        [ObservableProperty]
        private Brimera.Objects.Tax _Tax;
 

        /// <summary>
        /// Title displayed in the dialog header.
        /// </summary>
        [ObservableProperty]
        private string _Title;

        
        /// <summary>
        /// Callback invoked after Valid/Cancel actions to communicate the result to caller.
        /// The delegate receives (dialogResult, updatedTax).
        /// </summary>
        public Action<bool?, Brimera.Objects.Tax>? Callback { get; set; }



        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="TaxFormDialogModel"/> class.
        /// </summary>
        /// <param name="viewModelService">The ViewModelService instance that provides navigation and dialog services.</param>
        public TaxFormDialogModel(Views.ViewModelService viewModelService, TaxService taxService, string title, Brimera.Objects.Tax tax, bool isNewTax) : base(viewModelService)
        {
            //...Business Service
            _TaxService = taxService;

            // Fields are set directly in the constructor, so no change notifications fire before
            // the view binds.
            _Title = title;
            _IsNewTax = isNewTax;
            // For a new tax the passed-in instance is ignored and a fresh one with a new id, empty
            // texts, active state and a zero rate is built instead.
            _Tax = isNewTax ? new Brimera.Objects.Tax()
            {
                //Precise the unique id of the new tax
                TaxId = Guid.NewGuid(),
                Name = string.Empty,
                Code = string.Empty,
                AccountingAccountGroupCode = string.Empty,
                IsActive = true,
                Value = 0,
                xModifiedDate = DateTime.Now,
                AdditionalInfo = string.Empty
            } : tax;

            // Must run after the tax is assigned, because it reads the tax name.
            CanEditTax();
            _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        }

        /// <summary>
        /// Command to cancel the changes and close the dialog.
        /// </summary>
        [RelayCommand]
        private async Task Cancel()
        {
            // Cancelling goes through the back end, and the dialog closes only after the call
            // returns data or the user gives up.
            await CallApiAsync(() => TaxService.CancelChangesTaxApiAsync(Tax), "Cancel",
                   async (data) =>
                   {
                       // The returned tax replaces the local one, so the caller receives the back
                       // end's version.
                       Tax = data;
                       await ViewModelService.CloseDialogAsync();
                       // The callback fires after the dialog has closed, always with false for a
                       // cancel.
                       Callback?.Invoke(false, Tax);

                   },
                   (errorMessage, error) =>
                   {
                       ConfirmRetryAbord(SelvoLio.Resources.Languages.AppRes.ConfirmRetry, errorMessage, error,
                           async result =>
                           {
                               if (result == true)
                               {
                                   // Retrying calls the whole command again, so each retry shows
                                   // the processing prompt and can fail again.
                                   await Cancel();
                               }
                               else if (result == false)
                               {
                                   // Only an explicit false closes the dialog; a null answer
                                   // leaves it open.
                                   await ViewModelService.CloseDialogAsync();
                                   Callback?.Invoke(false, Tax);
                               }
                           });

                   }, true,SelvoLio.Resources.Languages.AppRes.Processing);
        }

        /// <summary>
        /// Command to save the tax (Valid) and close the dialog.
        /// </summary>
        [RelayCommand]
        private async Task Valid()
        {
            // Saving also closes the dialog only once the back end returns the saved tax.
            await CallApiAsync(() => TaxService.SaveTaxApiAsync(Tax), "Valid",
                async (data) =>
                {
                    Tax = data;
                    await ViewModelService.CloseDialogAsync();
                    // The caller gets true together with the saved tax as returned by the back
                    // end.
                    Callback?.Invoke(true, Tax);

                },
                (errorMessage, error) =>
                {
                    ConfirmRetryAbord(SelvoLio.Resources.Languages.AppRes.ConfirmRetry, errorMessage, error,
                           async result =>
                           {
                               if (result == true)
                               {
                                   // A retry sends the current tax again, including any edits made
                                   // since the first attempt.
                                   await Valid();
                               }
                               else if (result == false)
                               {
                                   await ViewModelService.CloseDialogAsync();
                                   // Abandoning a failed save reports false with the unsaved local
                                   // tax.
                                   Callback?.Invoke(false, Tax);
                               }
                           });

                }, true,SelvoLio.Resources.Languages.AppRes.Processing);
        }


        /// <summary>
        ///  Command: let user enter the tax code using on-screen keyboard .
        /// </summary>
        [RelayCommand]
        private void SelectCodeKeyboard()
        {          
            ViewModelService.ShowKeyboard(SelvoLio.Views.Settings.Tax.TaxRes.EnterVATCode, string.Empty, Tax.Code , (dialogResult, value) =>
            {
                // Blank or whitespace input is ignored, so the code keeps its previous value.
                if (dialogResult == true && (!string.IsNullOrWhiteSpace(value)))
                {
                    Tax.Code = value;
                }
            },false);
        }

        /// <summary>
        /// Determines whether the Tax form fields can be edited.
        /// </summary>
        private void CanEditTax()
        {
            // only edit TAX name if it does not match the fixed kiosk TAX name pattern.
            CanEdit = !Brimera.Objects.Tax.IsFixedTax(Tax.Name);
        }

        /// <summary>
        ///  Command: let user enter the tax name using on-screen keyboard .
        /// </summary>
        [RelayCommand]
        private void SelectNameKeyboard()
        {
            ViewModelService.ShowKeyboard(SelvoLio.Views.Settings.Tax.TaxRes.EnterVATName, string.Empty, Tax.Name, (dialogResult, value) =>
            {
                // As with the code, a blank name is never stored.
                if (dialogResult == true && (!string.IsNullOrWhiteSpace(value)))
                {
                    Tax.Name = value;
                }
            },false);
        }

        /// <summary>
        ///  Command: let user enter the tax value using on-screen numeric keyboard .
        /// </summary>
        [RelayCommand]
        private void SelectNumericKeyboard()
        {
            ViewModelService.ShowNumberInputDialog(SelvoLio.Views.Settings.Tax.TaxRes.EnterValueOf, string.Empty,
                 Tax.Value.ToString(), true, true, false, (dialogResult, value) =>
                 {
                     // The dialog returns a nullable number; a value is applied only when the user
                     // confirms and one is present.
                     if (dialogResult == true && value.HasValue)
                     {
                         Tax.Value =  value.GetValueOrDefault();
                     }
                 });


        }
    }
}
