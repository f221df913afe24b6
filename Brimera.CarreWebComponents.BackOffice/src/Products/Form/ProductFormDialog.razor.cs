/*
 * Runs the product sheet as a full-screen MudBlazor dialog. OpenAsync shows it for one product id
 * and returns true only when the dialog closes with Ok(true), which happens after a successful
 * save, delete or deactivation. On initialization a ProductFormModel is built over the injected
 * source and loaded, and admin and group flags are then set from optional services. Each action
 * asks for confirmation in a message box and wraps its remote call in the shared _Busy flag. On
 * failure it reports the error in a snackbar or message box; on success it updates _Model or
 * closes the dialog.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

/// <summary>
/// Fiche produit en MudDialog maximisé — point d'entrée d'ouverture de la fiche produit.
/// L'en-tête est porté par <see cref="FormDialogHeader"/>.
/// </summary>
[Authorize]
public partial class ProductFormDialog : ComponentBase
{
    /// <summary>Titre affiché dans l'en-tête tant que le produit n'est pas chargé.</summary>
    [Parameter] public string Title { get; set; } = string.Empty;
    /// <summary>
    /// Cascaded by MudBlazor to the hosting dialog; Close and Cancel on it produce the DialogResult
    /// that OpenAsync awaits.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter,EditorRequired] public Guid ProductId { get; set; }

    [Inject] private IPosFeatures Features { get; set; } = null!;
    [Inject] private RecipeApiService RecipeApi { get; set; } = null!;
    [Inject] private IServiceProvider Services { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IProductFormSource Source { get; set; } = null!;
    [Inject] private IStringLocalizer<ProductFormText> F { get; set; } = null!;
    [Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Miniatures partagées par les onglets Apparence et Web.</summary>
    private readonly Dictionary<string, string> _Thumbs = new();

    /// <summary>
    /// Assigned in OnInitializedAsync before LoadAsync runs, so every handler can rely on it being
    /// set.
    /// </summary>
    private ProductFormModel _Model = null!;
    private bool _Busy;
    private bool _ShowVariants;
    /// <summary>
    /// Holds whatever _Model.LoadAsync returns for the requested ProductId.
    /// </summary>
    private ProductFormError? _LoadError;

    protected override Task OnInitializedAsync()
    {
        // GetService returns null when no permission observer is registered, whereas an [Inject]
        // property would throw, so the model receives null in that case.
        _Model = new ProductFormModel(Source,
            Services.GetService(typeof(IUserPermissionObserver)) as IUserPermissionObserver);
        return LoadAsync();
    }

    private async Task LoadAsync()
    {
        _Busy = true;
        try
        {
            _LoadError = await _Model.LoadAsync(ProductId);
            // Both role services are optional: IsAdmin is false when IBackOfficeRole is absent,
            // and IsGroup is false when IBackOfficeScope is absent.
            _Model.IsAdmin = Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role
                             && await role.IsAdminAsync();
            _Model.IsGroup = Services.GetService(typeof(IBackOfficeScope)) is IBackOfficeScope scope
                             && scope.IsGroup;
        }
        finally
        {
            // Runs even if loading throws, so the busy indicator is always cleared.
            _Busy = false;
        }
    }

    private async Task SaveAndClose()
    {
        // Closing with Ok(false) makes OpenAsync return false, so the caller sees that nothing was
        // saved.
        if (!_Model.HasChanges)
        {
            MudDialog.Close(DialogResult.Ok(false));
            return;
        }

        _Busy = true;
        try
        {
            // Nothing is saved while the name is taken. Answering No cancels the dialog, while Yes
            // or dismissing the box returns with the dialog still open so the name can be edited.
            if (await _Model.IsNameTakenAsync())
            {
                bool? modify = await DialogService.ShowMessageBoxAsync(F["Warning"],
                    F["NameTakenModify", _Model.Product.Name], F["Yes"], F["No"]);
                if (modify == false) MudDialog.Cancel();
                return;
            }

            ApiResult<Product> result;
            // Saves repeatedly until one succeeds. After each failure, only an explicit Retry
            // loops again; any other answer returns with the dialog open, and finally clears
            // _Busy.
            while (!(result = await _Model.SaveAsync()).IsSuccess)
            {
                bool retry = (await DialogService.ShowMessageBoxAsync(F["Error"],
                    ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty,
                    yesText: F["Retry"], cancelText: F["Cancel"]) == true);
                if (!retry) return;
            }
        }
        finally
        {
            _Busy = false;
        }

        // Reached only after a successful save, after finally has already reset _Busy.
        MudDialog.Close(DialogResult.Ok(true));
    }

    private async Task Delete()
    {
        // A non-zero stock selects the stock warnings. The quantity is formatted with at most
        // three decimals, so 12.5000 is shown as "12.5" and -3 as "-3".
        decimal stock = await _Model.GetRemainingStockAsync();
        if (stock != 0)
        {
            string message = string.Format(
                stock > 0 ? F["ConfirmDeleteWithStock"] : F["ConfirmDeleteWithNegativeStock"],
                stock.ToString("0.###"));
            if (await DialogService.ShowMessageBoxAsync(_Model.Product.Name, message,
                    yesText: F["Yes"], noText: F["No"]) != true) return;
        }
        else
        {
            // With zero stock, a pending product is offered deletion and any other product is
            // offered deactivation. noText is null, so only Valid and Cancel are shown.
            LocalizedString base_ = _Model.IsPending ? F["ConfirmDelete"] : F["ConfirmDeactivate"];
            if (await DialogService.ShowMessageBoxAsync(_Model.Product.Name, base_,
                    yesText: F["Valid"], noText: null, cancelText: F["Cancel"]) != true) return;
        }

        _Busy = true;
        // The flag tells the model whether stock remained; a non-null result is an error message.
        string? error = await _Model.DeleteAsync(stock != 0);
        _Busy = false;
        if (error is not null)
        {
            Snackbar.Add($"{F["Error"]} : {error}", Severity.Error);
            return;
        }

        MudDialog.Close(DialogResult.Ok(true));
    }

    private async Task ManageVariantsAsync()
    {
        bool? okChoice = await DialogService.ShowMessageBoxAsync(_Model.Product.Name,
            F["ManageVariantsConfirm"], yesText: F["Yes"], noText: F["No"]);
        // Only flips the flag that shows the variants section; nothing is saved here.
        if (okChoice == true) _ShowVariants = true;
    }

    private async Task CreateRecipeAsync()
    {
        bool? confirmed = await DialogService.ShowMessageBoxAsync(_Model.Product.Name,
            F["CreateRecipeConfirm"], yesText: F["Yes"], noText: F["No"]);
        if (confirmed != true) return;

        _Busy = true;
        ApiResult<RecipeSheet> result = await RecipeApi.CreateRecipeSheetApiAsync(ProductId);
        _Busy = false;

        if (!result.IsSuccess)
        {
            Snackbar.Add($"{F["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}",
                Severity.Error);
            return;
        }

        // When the response carries no data, null is passed, just as after a deletion.
        _Model.AdoptRecipe(result.Data?.RecipeId);
    }

    private async Task DeleteRecipeAsync()
    {
        bool? confirmed = await DialogService.ShowMessageBoxAsync(_Model.Product.Name,
            F["DeleteRecipeConfirm"], yesText: F["Yes"], noText: F["No"]);
        if (confirmed != true) return;

        _Busy = true;
        ApiResult<bool> result = await RecipeApi.DeleteRecipeSheetApiAsync(ProductId);
        _Busy = false;

        if (!result.IsSuccess)
        {
            Snackbar.Add($"{F["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}",
                Severity.Error);
            return;
        }

        _Model.AdoptRecipe(null);
    }

    /// <summary>
    /// Libellé métier du type de bien via ses codes comptables canoniques
    /// (« marchandise » = compte 707, « service » = compte 706).
    /// </summary>
    private string? GoodTypeLabel => _Model.IsLoaded
        ? GoodTypeKey(_Model.Product.AccountingAccountGroupCode) is { } key
            ? F[key]
            : null
        : null;

    /// <summary>
    /// A null code gives no label, 707 maps to Merchandise, 706 maps to Service, and any other code
    /// maps to Product.
    /// </summary>
    private static string? GoodTypeKey(string? code) => code switch
    {
        null  => null,
        "707" => "Merchandise",
        "706" => "Service",
        _ => "Product",
    };

    /// <summary>Onglet Production selon la préparation ; affiché par défaut si le service est absent.</summary>
    private bool HasPreparation => (Services.GetService(typeof(BackOfficeFeatures)) as BackOfficeFeatures)?.Preparation ?? true;

    /// <summary>Ouvre la fiche en dialogue plein écran.</summary>
    public static async Task<bool> OpenAsync(IDialogService dialogService, Guid productId,
                                             string title)
    {
        var parameters = new DialogParameters<ProductFormDialog>
        {
            { x => x.ProductId, productId },
            { x => x.Title, title },
        };
        // NoHeader leaves the header to FormDialogHeader. Escape and backdrop clicks are disabled,
        // so only the dialog's own actions can close it.
        var options = new DialogOptions
        {
            FullScreen         = true,
            NoHeader           = true,
            CloseOnEscapeKey   = false,
            BackdropClick      = false,
        };

        IDialogReference reference = await dialogService.ShowAsync<ProductFormDialog>(title, parameters, options);
        DialogResult? result = await reference.Result;

        // True only when the dialog was not canceled and its data is the boolean true; the
        // Ok(false) from an unchanged form yields false.
        return result is { Canceled: false } && result.Data is bool saved && saved;
    }
}
