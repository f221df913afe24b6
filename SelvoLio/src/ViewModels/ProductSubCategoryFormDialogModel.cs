/*
 * A dialog view model for creating or editing a product subcategory: it holds the subcategory
 * being edited, notes whether it has changed, and switches between three tabs. The constructor
 * subscribes to the subcategory's PropertyChanged, so each raised change sets HasChanges. Valid
 * sends the subcategory to the save API and Cancel sends it to the cancel-changes API. On success
 * each replaces SubCategory with the returned object, closes the dialog and invokes Callback. On
 * failure the user can retry, which reruns the same command, or give up, which closes with false;
 * the image and color commands write picked values back into SubCategory.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels
{
    public partial class ProductSubCategoryFormDialogModel : BaseBusinessPageViewModel
    {

        #region fields
        private readonly IDialogService _DialogService;
        private readonly BlobDataService _BlobDataService;
        #endregion

        #region accessors
        private IDialogService DialogService { get { return _DialogService; } }

        #endregion

        #region constructors
        public ProductSubCategoryFormDialogModel(IDialogService dialogService, ViewModelService viewModelService, BlobDataService blobDataService, string title, string message, ProductSubCategory subCategory, bool isEditionMode) : base(viewModelService)
        {
            _DialogService = dialogService;
            _BlobDataService = blobDataService;
            Title = title;
            Message = message;
            SubCategory = subCategory;
            // The handler is attached to this initial instance only; later assignments to
            // SubCategory do not move it to the new object.
            SubCategory.PropertyChanged += OnSubCategoryChanged;
            IsEditionMode = isEditionMode;
        }

        #endregion

        public BlobDataService BlobDataService { get { return _BlobDataService; } }
        /// <summary>
        /// The flag is true only after a successful save; it is false after a successful cancel or
        /// when the user declines a retry. The second argument is the current SubCategory.
        /// </summary>
        public Action<bool?, ProductSubCategory> Callback { get; set; }

        public enum TabSelection { General, Appearance, Options }

        [ObservableProperty]
        private bool _IsEditionMode;

        [ObservableProperty]
        private string? _Message;


        [ObservableProperty]
        private ProductSubCategory _SubCategory;


        [ObservableProperty]
        private string _Title;

        [ObservableProperty]
        private bool _HasChanges;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsGeneralTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsAppearanceTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsOptionsTabSelected))]
        private TabSelection _SelectedTab;
        /// <summary>
        /// NotifyPropertyChangedFor on _SelectedTab raises change events for these three flags on
        /// every tab switch, so bindings that show one panel at a time update together.
        /// </summary>
        public bool IsGeneralTabSelected => SelectedTab == TabSelection.General;
        public bool IsAppearanceTabSelected => SelectedTab == TabSelection.Appearance;
        public bool IsOptionsTabSelected => SelectedTab == TabSelection.Options;

        [RelayCommand]
        public void SelectTab(string name)
        {
            // TryParse here is case-sensitive, so "appearance" or an unknown name leaves the tab
            // unchanged. A numeric string also parses, for example "1" selects Appearance.
            if (Enum.TryParse<TabSelection>(name, out var selectedTab))
            {
                SelectedTab = selectedTab;
            }
        }

        public override void Loaded()
        {
            base.Loaded();
        }


        private void OnSubCategoryChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Nothing in this class resets the flag to false once it is set.
            HasChanges = true;
        }

        [RelayCommand]
        private async Task Cancel()
        {
            // The service's returned object becomes SubCategory, so the callback receives that
            // result rather than the edited instance.
            await CallApiAsync<ProductSubCategory>(
                apiCall: () => ViewModelService.ProductSubCategoryService.CancelChangesSubCategoryApiAsync(SubCategory),
                callMethodName: "Cancel",
                onSuccess: async data =>
                {
                    SubCategory = data;
                    await this.ViewModelService.CloseDialogAsync();
                    Callback?.Invoke(false, SubCategory);
                },
                onFailure: (errorMessage, error) =>
                {
                    // The result is tri-state. True retries by calling Cancel again. False closes
                    // the dialog and reports false with the current SubCategory. Null matches
                    // neither branch, so the dialog stays open.
                    ConfirmRetryAbord(
                        confirmRetryAbordText: AppRes.ConfirmRetry,
                        errorMessage: errorMessage,
                        error: error,
                        callback: async result =>
                        {
                            if (result == true) await Cancel();
                            else if (result == false)
                            {
                                await this.ViewModelService.CloseDialogAsync();
                                Callback?.Invoke(false, SubCategory);
                            }
                        });
                },
                isBusy: true,
                busyMessage: AppRes.Processing
            );
        }


        [RelayCommand]
        public async Task Valid()
        {
            await CallApiAsync<ProductSubCategory>(
                apiCall: () => ViewModelService.ProductSubCategoryService.SaveProductSubCategoryApiAsync(SubCategory),
                callMethodName: "Valid",
                onSuccess: async data =>
                {
                    // The dialog is closed before Callback runs, so the caller acts after the
                    // dialog is dismissed.
                    SubCategory = data;
                    await this.ViewModelService.CloseDialogAsync();
                    Callback?.Invoke(true, SubCategory);
                },
                onFailure: (errorMessage, error) =>
                {
                    // Unlike Cancel, a failed save uses ConfirmRetry with autoRetry off. True
                    // calls Valid again. Declining closes the dialog and reports false, which the
                    // caller sees the same way as a cancel.
                    ConfirmRetry(
                        confirmRetryText: AppRes.ConfirmRetry,
                        errorMessage: errorMessage,
                        error: error,
                        autoRetry: false,
                        callback: async result =>
                        {
                            if (result == true) await Valid();
                            else if (result == false)
                            {
                                await this.ViewModelService.CloseDialogAsync();
                                Callback?.Invoke(false, SubCategory);
                            }
                        });
                },
                isBusy: true,
                busyMessage: AppRes.Processing
            );
        }

        [RelayCommand]
        private async Task SelectSubCategoryImage()
        {
            // The current image and the "product" argument are passed to the picker. Only a
            // confirmed, non-null choice updates the subcategory, and it stores the image's Name
            // rather than the image.
            await ViewModelService.ShowTouchImageSelectDialog(SubCategory.ImageSource, "product", (bool dialogResult, TouchImage touchImage) =>
            {
                if (dialogResult && touchImage != null)
                {
                    SubCategory.ImageSource = touchImage.Name;
                }
            });
        }

        [RelayCommand]
        private async Task SelectSubCategoryForeColor()
        {
            // The current ForeColor is passed as the starting color. A confirmed, non-null color
            // overwrites it, and OnSubCategoryChanged marks HasChanges when the object raises
            // PropertyChanged.
            await ViewModelService.ShowColorSelectDialog("Sélectionner la couleur de police", SubCategory.ForeColor, (bool dialogResult, string color) =>
            {
                if (dialogResult && color != null)
                {
                    SubCategory.ForeColor = color;
                }
            });
        }

        [RelayCommand]
        private async Task SelectSubCategoryBackColor()
        {
            // This follows the same flow as the fore color but writes BackColor.
            await ViewModelService.ShowColorSelectDialog("Sélectionner la couleur de fond", SubCategory.BackColor, (bool dialogResult, string color) =>
            {
                if (dialogResult && color != null)
                {
                    SubCategory.BackColor = color;
                }
            });
        }
    }
}
