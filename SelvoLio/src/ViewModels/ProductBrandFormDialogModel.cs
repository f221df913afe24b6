/*
 * Backs a dialog for editing a Brand. Any property change on the brand sets HasChanges, and a tab
 * command switches between the identity and products pages by name. Cancel and Valid each send the
 * brand to the brand service. On success they replace Brand with the returned object, close the
 * dialog and report the outcome through Callback. On failure they ask the user whether to retry
 * and re-run themselves when the answer is true.
 */
using System;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Views;

namespace SelvoLio.ViewModels;

public partial class ProductAdjectiveModel(Adjective adjective) : ObservableObject
{
    /// <summary>
    /// Wraps one Adjective with a selection flag, both raised as observable properties for binding.
    /// </summary>
    [ObservableProperty]
    private Adjective _Adjective = adjective;

    [ObservableProperty]
    private bool _IsSelected;
}

public partial class ProductBrandFormDialogModel : BaseBusinessDialogViewModel
{
    public enum TabSelection
    {
        Identity,
        Products
    }
    
    #region Fields
    readonly IDialogService _DialogService;
    readonly BlobDataService _BlobDataService;
    #endregion
    
    #region Properties
    private IDialogService DialogService => _DialogService;
    public BlobDataService BlobDataService => _BlobDataService;
    #endregion

    #region Constructor
    
    public ProductBrandFormDialogModel(IDialogService dialogService, ViewModelService viewModelService, BlobDataService blobDataService, string? title, string? message, Brand brand) : base(viewModelService)
    {
        this._DialogService = dialogService;
        _BlobDataService = blobDataService;

        _Title = title;
        _Message = message;
        _Brand = brand;
        // Subscribes to the brand passed in here, so every later edit of its properties marks the
        // dialog as changed.
        _Brand.PropertyChanged += OnBrandChanged;
    }

    private void OnBrandChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        HasChanges = true;
    }

    [ObservableProperty] private string? _Message;
    [ObservableProperty] private Brand _Brand;
    [ObservableProperty] private string? _Title;
    [ObservableProperty] private bool _HasChanges;

    /// <summary>
    /// SelectedTab also raises change notifications for both computed page flags, so views bound to
    /// them refresh when the tab changes.
    /// </summary>
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(IsIdentityPageSelected))] [NotifyPropertyChangedFor(nameof(IsProductsPageSelected))]
    TabSelection _SelectedTab;

    public Action<bool?, Brand?>? Callback { get; set; }
    
    public bool IsIdentityPageSelected => SelectedTab == TabSelection.Identity;
    public bool IsProductsPageSelected => SelectedTab == TabSelection.Products;
    #endregion

    public override void Loaded()
    {
        base.Loaded();
    }

    [RelayCommand]
    public void SelectTab(string name)
    {
        // Only a name matching a TabSelection member changes the tab, for example "Products". Any
        // other string leaves the current tab as it is.
        if (Enum.TryParse(name, out TabSelection tab))
        {
            SelectedTab = tab;
        }
    }

    [RelayCommand]
    async Task Cancel()
    {
        await CallApiAsync(() => ViewModelService.BrandService.CancelChangesApiAsync(Brand),
            "Cancel",
            async data =>
        {
            Brand = data;
            await ViewModelService.CloseDialogAsync();
            // Reports false, meaning not saved, with the brand returned by the service after
            // cancelling.
            Callback?.Invoke(false, Brand);
        },
            (errorMessage, error) =>
            {
                // True re-runs the whole cancel call. False closes the dialog and reports no
                // brand. Any other answer leaves the dialog open without a callback.
                ConfirmRetryAbord(AppRes.ConfirmRetry, errorMessage, error, async (result) =>
                {
                    if (result == true)
                    {
                        await Cancel();
                    }
                    else if(result == false)
                    {
                        await ViewModelService.CloseDialogAsync();
                        Callback?.Invoke(false, null);
                    }
                });
            }, isBusy:true, busyMessage:AppRes.Processing);
    }

    [RelayCommand]
    public async Task Valid()
    {
        await CallApiAsync(() => ViewModelService.BrandService.SaveBrandApiAsync(Brand),
            "Valid",
            async data =>
            {
                // Takes the brand returned by the save call, so Callback receives the service's
                // copy rather than the edited one.
                Brand = data;
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, Brand);
            },
            (errorMessage, error) =>
            {
                // Only a true answer retries the save. Otherwise the dialog stays open with the
                // current edits.
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
                {
                    if (result == true)
                    {
                        await Valid();
                    }
                });
            }, isBusy:true, busyMessage:AppRes.Loading);
    }
}
