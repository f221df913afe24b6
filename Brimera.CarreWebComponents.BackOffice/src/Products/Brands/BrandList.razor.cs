/*
 * A routed Blazor page, requiring authorization, that lists brands fetched from the brand API,
 * filtered by a case-insensitive name search and sorted by name. Loading runs at initialization
 * and again after each edit dialog closes, with a loading flag and a displayable error message.
 * Adding a brand prompts for a name until it is unique on the server, saves the brand at once,
 * marks product data as changed, then opens the same edit dialog used for existing brands.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Brands
{
    [Authorize]
    [Route("/products/brands")]
    public partial class BrandList : ComponentBase
    {
        //******************************************************************************************
        List<Brand> _Brands = [];
        string _Search = string.Empty;
        bool _Loading = true;
        string? _LoadError;

        [Inject] ISnackbar Snackbar { get; set; } = null!;
        [Inject] IDialogService DialogService { get; set; } = null!;
        [Inject] NavigationOrchestratorService Navigation { get; set; } = null!;
        [Inject] BackOfficeChanges Changes { get; set; } = null!;
        [Inject] BrandApiService BrandApiService { get; set; } = null!;
        [Inject] IStringLocalizer<ProductsText> L { get; set; } = null!;
        [Inject] EstablishmentCurrency Currency { get; set; } = null!;

        /// <summary>
        /// Recomputed on every access. A blank search keeps every brand, and brands with a null
        /// Name never match a non-blank search; for example, "ar" matches both "Carre" and "ARGO".
        /// </summary>
        List<Brand> Filtered => _Brands
            .Where(b => string.IsNullOrWhiteSpace(_Search) || (b.Name?.Contains(_Search, StringComparison.CurrentCultureIgnoreCase) ?? false))
            .OrderBy(b => b.Name, StringComparer.CurrentCultureIgnoreCase)
            .ToList();

        /// <summary>
        /// Escape and backdrop clicks are disabled, so the form closes only through its own
        /// actions.
        /// </summary>
        static DialogOptions FormOptions => new()
        {
            CloseOnEscapeKey = false,
            BackdropClick = false,
            NoHeader = true,
            MaxWidth = MaxWidth.Medium,
            FullWidth = true
        };

        //==========================================================================================

        protected override Task OnInitializedAsync() => LoadAsync();

        async Task LoadAsync()
        {
            // Clearing the error first lets a successful reload remove a message left by an
            // earlier failure.
            _Loading = true;
            _LoadError = null;
            Brimera.TechnicalServices.ApiResult<Brand[]>? res = await BrandApiService.GetBrandsApiAsync();
            // On failure _Brands keeps its previous contents, and a null result counts as a
            // failure.
            if (res != null && res.IsSuccess && res.Data != null)
                _Brands = [.. res.Data];
            else
                _LoadError = ApiMessages.ForDisplay(res?.ErrorMessage) ?? string.Empty;
            _Loading = false;
        }

        //..........................................

        async Task AddAsync()
        {
            // Pas de fiche : on demande le nom, marque créée au passage pour que la flèche retour ne la casse pas.
            string Name = string.Empty;
            // Exits when the user cancels, the lookup fails, or an unused name is entered.
            for (; ; )
            {
                // The last entered name is offered as the default, so after a duplicate warning
                // the user can adjust it; cancel or blank input creates nothing.
                string? Entered = (await TextPromptDialog.AskAsync(DialogService, L["NewBrand"], L["EnterBrandName"], Name))?.Trim();
                if (string.IsNullOrEmpty(Entered))
                    return;

                // Queries the server instead of using _Brands, so brands added since the page
                // loaded are also checked.
                Brimera.TechnicalServices.ApiResult<Brand[]>? Existing = await BrandApiService.GetBrandsApiAsync();
                if (!Existing.IsSuccess)
                {
                    Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(Existing.ErrorMessage)}", Severity.Error);
                    return;
                }

                Name = Entered;
                // Stored names are trimmed and case is ignored, so " Acme" counts as a duplicate
                // of "acme".
                if ((Existing.Data ?? Array.Empty<Brand>()).Any(b => string.Equals(b.Name?.Trim(), Name, StringComparison.CurrentCultureIgnoreCase)))
                {
                    Snackbar.Add(L["BrandExists", Name], Severity.Warning);
                    continue;
                }
                break;
            }

            Brand brand = new Brand { BrandId = Guid.NewGuid(), Name = Name, CreateDate = DateTime.Now, xModifiedDate = DateTime.Now };
            Brimera.TechnicalServices.ApiResult<Brand>? Res = await BrandApiService.SaveBrandApiAsync(brand);
            if (!Res.IsSuccess)
            {
                Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(Res.ErrorMessage)}", Severity.Error);
                return;
            }
            Changes.Mark(ETransferConfigDataFlag.Products);
            // Falls back to the locally built brand when the save returns no data.
            await EditAsync((Res.Data ?? brand)!);
        }

        async Task EditAsync(Brand brand)
        {
            DialogParameters<BrandFormDialog> Parameters = new() { { x => x.Brand, brand } };
            // Waits until the dialog closes and ignores its result; the list is reloaded whether
            // the form was saved or cancelled.
            await (await DialogService.ShowAsync<BrandFormDialog>(brand.Name, Parameters, FormOptions)).Result;
            await LoadAsync();
        }
    }
}
