/*
 * Authorized _Imports class that receives the menu-import localizer, the products localizer and
 * the establishment currency by injection, the same services that MenuImportReview injects.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.MenuImport.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Products.MenuImport
{
    [Authorize]
    public class _Imports
    {
        [Inject] private IStringLocalizer<MenuImportText> M { get; set; } = default!;
        [Inject] private IStringLocalizer<ProductsText> L { get; set; } = default!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = default!;
    }
}
