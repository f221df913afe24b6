using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.ComponentModel;

namespace SelvoLio.ViewModels
{
    public partial class ProductCategoryFormDialogModel : BaseBusinessDialogViewModel
    {
        private readonly IDialogService _DialogService;

        private readonly BlobDataService _BlobDataService;

        [ObservableProperty]
        private string          _Message;

        [ObservableProperty]
        private bool            _IsEditionMode;

        [ObservableProperty]
        private Brimera.Objects.ProductCategory          _Category;

        //-----------------------

        [ObservableProperty]
        private string          _Title;

        [ObservableProperty]
        private bool            _HasChanges;

        public enum TabSelection
        {
            General,
            Appearance,
            Options
        }

        /// <summary>
        /// Changing the tab also notifies the three IsXTabSelected properties so that exactly one
        /// tab shows as selected.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsGeneralTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsAppearanceTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsOptionsTabSelected))]
        private TabSelection _SelectedTab = TabSelection.General;

        //-----------------------

        private IDialogService DialogService
        {
            get
            {
                return _DialogService;
            }
        }

        public BlobDataService BlobDataService
        {
            get
            {
                return _BlobDataService;
            }
        }

        public ProductCategoryFormDialogModel(IDialogService               dialogService,
                                              SelvoLio.Views.ViewModelService     viewModelService,
                                              BlobDataService              blobDataService,
                                              string                       title,
                                              string                       message,
                                              Brimera.Objects.ProductCategory category,
                                              bool isEditionMode) : base(viewModelService)
        {
            _DialogService   = dialogService;
            _BlobDataService = blobDataService;

            _Title      = title;
            _Message    = message;
            _Category    = category;
            // Any property change on the category marks the dialog dirty. The handler is never
            // detached, so a replaced Category keeps no link and further edits to it do not set
            // HasChanges.
            _Category.PropertyChanged += OnCategoryChanged;
            _IsEditionMode = isEditionMode;
        }

        public Action<bool?, Brimera.Objects.ProductCategory> Callback { get; set; }

        public bool IsGeneralTabSelected =>
            SelectedTab == TabSelection.General;

        public bool IsAppearanceTabSelected =>
            SelectedTab == TabSelection.Appearance;

        public bool IsOptionsTabSelected =>
            SelectedTab == TabSelection.Options;

        [RelayCommand]
        public void SelectTab(string name)
        {
            // Names that do not parse to a TabSelection, including null, are ignored and the
            // current tab stays selected.
            if (Enum.TryParse(name, out TabSelection tab))
            {
                SelectedTab = tab;
            }
        }

        public override void Loaded()
        {
            base.Loaded();
        }

        private void OnCategoryChanged(object? sender, PropertyChangedEventArgs e)
        {
            HasChanges = true;
        }

        [RelayCommand]
        private async Task Cancel()
        {
            await this.CallApiAsync(
                // Execute the CancelChangesCategoryApiAsync method asynchronously
                () => this.ViewModelService.ProductCategoryService.CancelChangesCategoryApiAsync(this.Category),

                // Name of the operation
                "Cancel",

             // On success, update the Category, close the dialog, and trigger the callback with 'false'
            async data =>
            {
                // The category returned by the backend replaces the edited one, so the callback
                // receives the server's version rather than the local edits.
                this.Category = data;
                await ViewModelService.CloseDialogAsync();
                // A successful cancel also reports false, the same flag the abort path uses; only
                // the category argument tells the two cases apart.
                Callback?.Invoke(false, this.Category);
            },
                // On error, ask the user whether to retry, abort, or cancel the operation
                (errorMessage, error) => ConfirmRetryAbord(SelvoLio.Resources.Languages.AppRes.ConfirmRetry, errorMessage, error, async result =>
                {
                    // Only true retries and false aborts; a null answer leaves the dialog open
                    // with the category unchanged.
                    if (result == true)
                    {
                        // If the user chose retry, call Cancel() again
                        await Cancel();
                    }
                    else if (result == false)
                    {
                        // If the user chose abort, close the dialog and trigger the callback with null
                        await ViewModelService.CloseDialogAsync();
                        // On abort the callback gets null instead of the category, so the caller
                        // cannot reuse an object whose changes were not cancelled on the backend.
                        Callback?.Invoke(false, null);
                    }
                    // Otherwise (null) do nothing
                }),

                // Flag indicating this is a modification operation
                true,

                // Message or string key shown while the operation is in progress
                SelvoLio.Resources.Languages.AppRes.Processing
             );
        }

        [RelayCommand]
        public async Task Valid()
        {
            await this.CallApiAsync(
                // Execute the SaveProductCategoryApiAsync method asynchronously
                () => this.ViewModelService.ProductCategoryService.SaveProductCategoryApiAsync(this.Category),

                // Name of the operation
                "Valid",

                // On success, update the Category, close the dialog, and trigger the callback with 'true'
                async data =>
                {
                    this.Category = data;
                    await ViewModelService.CloseDialogAsync();
                    // Saving closes the dialog before the callback runs, so the callback sees the
                    // saved category after the dialog is gone.
                    Callback?.Invoke(true, this.Category);
                },
                // On error, ask the user whether to retry
                (errorMessage, error) =>
                    ConfirmRetry(
                    SelvoLio.Resources.Languages.AppRes.ConfirmRetry,
                    errorMessage,
                    error,
                        false,
                            async result =>
                            {
                                // Any answer other than true leaves the dialog open, so the user
                                // can keep editing and save again.
                                if (result == true)
                                {
                                    // If the user chose retry, call Valid() again
                                    await Valid();
                                }
                            }
                     ),

                // Flag indicating this is a creation/modification operation
                true,

                // Message or string key shown while the operation is in progress
                SelvoLio.Resources.Languages.AppRes.Loading
            );
        }

        [RelayCommand]
        private async Task SelectCategoryImage()
        {
            // A closed dialog or a null selection leaves the current image untouched.
            await ViewModelService.ShowBlobDataSelectDialog("ProductMin", (dialogResult, blobData) =>
            {
                if (dialogResult && blobData != null)
                {
                    // Only the blob code is stored as the image source. Since Category raises
                    // PropertyChanged here, picking an image also sets HasChanges.
                    Category.ImageSource = blobData.Code;
                }
            });
        }
    }
}
