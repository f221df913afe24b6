/*
 * A view model for a dialog that edits one Supplier. It sets HasChanges whenever the supplier
 * raises PropertyChanged, and it switches between an identity tab and a products tab. The dialog
 * ends by either discarding or saving through the supplier service, and both paths run through
 * CallApiAsync with a busy message. On success, the returned supplier replaces the current one,
 * the dialog closes, and only then is Callback invoked. On failure, a confirmation prompt can
 * rerun the same command.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.TechnicalServices;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.ComponentModel;

namespace SelvoLio.ViewModels
{
    public partial class ProductSupplierFormDialogModel : BaseBusinessDialogViewModel
    {
        /// <summary>
        /// SelectTab parses these member names from a string parameter, so renaming a member breaks
        /// any caller that still passes the old name.
        /// </summary>
        public enum TabSelection
        {
            Identity,
            Products
        }

        private readonly IDialogService _DialogService;
        private readonly BlobDataService _BlobDataService;

        private IDialogService DialogService => _DialogService;
        public BlobDataService BlobDataService => _BlobDataService;

        [ObservableProperty]
        private string _Message;

        [ObservableProperty]
        private Supplier _Supplier;

        [ObservableProperty]
        private string _Title;

        [ObservableProperty]
        private bool _HasChanges;

        public ProductSupplierFormDialogModel(
            IDialogService dialogService,
            ViewModelService viewModelService,
            Brimera.Objects.Services.BusinessServices.BlobDataService blobDataService,
            string title,
            string message,
            Supplier supplier) : base(viewModelService)
        {
            _DialogService = dialogService;
            _BlobDataService = blobDataService;
            _Title = title;
            _Message = message;
            _Supplier = supplier;

            // Only the supplier passed to the constructor gets this handler; later assignments to
            // Supplier do not subscribe the new object.
            _Supplier.PropertyChanged += OnSupplierChanged;
        }

        private void OnSupplierChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Any property change sets the flag, and nothing in this class sets it back to false.
            HasChanges = true;
        }

        /// <summary>
        /// A tab change also raises change notifications for both Is...Selected properties, so
        /// bindings on those flags refresh together.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsIdentityPageSelected))]
        [NotifyPropertyChangedFor(nameof(IsProductsPageSelected))]
        private TabSelection _SelectedTab = TabSelection.Identity;

        public Action<bool?, Supplier?>? Callback { get; set; }

        public bool IsIdentityPageSelected => SelectedTab == TabSelection.Identity;
        public bool IsProductsPageSelected => SelectedTab == TabSelection.Products;

        public override void Loaded()
        {
            base.Loaded();
        }

        [RelayCommand]
        public void SelectTab(string? name) 
        {
            // Unknown or null names leave the current tab as it is. A numeric string also parses,
            // so "1" selects Products.
            if(Enum.TryParse<TabSelection>(name, out var tabSelection))
            {
                SelectedTab = tabSelection;
            }
        }

        [RelayCommand]
        private async Task Cancel()
        {
            await CallApiAsync(
                apiCall: () => ViewModelService.SupplierService.CancelChangesApiAsync(Supplier),
                callMethodName: nameof(Cancel),
                onSuccess: async (data) =>
                {
                    Supplier = data;
                    await ViewModelService.CloseDialogAsync();

                    Callback?.Invoke(false, Supplier);
                },
                onFailure: (errorMessage, error) =>
                {
                    // There are three outcomes: true retries the discard, false closes the dialog
                    // and reports the failure, and null does nothing, so the dialog stays open.
                    ConfirmRetryAbord(
                        AppRes.ConfirmRetry,
                        errorMessage,
                        error,
                        async result =>
                        {
                            if (result == true)
                            {
                                await Cancel();
                            }
                            else if (result == false)
                            {
                                await ViewModelService.CloseDialogAsync();
                                // Passing null instead of a supplier tells the caller that the
                                // discard call failed and was abandoned.
                                Callback?.Invoke(false, null);
                            }
                        });
                },
                busyMessage: AppRes.Processing);
        }

        [RelayCommand]
        public async Task Valid()
        {
            await CallApiAsync(
                apiCall: () => ViewModelService.SupplierService.SaveSupplierApiAsync(Supplier),
                callMethodName: nameof(Valid),
                onSuccess: async (data) =>
                {
                    Supplier = data;
                    await ViewModelService.CloseDialogAsync();

                    // The save path reports true as the first callback value, unlike the
                    // discard path, with the saved supplier.
                    Callback?.Invoke(true, Supplier);                    
                },
                onFailure: (errorMessage, error) => ConfirmRetry(
                    AppRes.ConfirmRetry,
                    errorMessage,
                    error,
                    false,
                    async (result) =>
                    {
                        // Only true retries the save. Any other answer leaves the dialog open with
                        // the unsaved supplier and does not invoke Callback.
                        if (result == true)
                        {
                            await Valid();
                        }
                    }),
                busyMessage: AppRes.Processing);
        }

    }
}
