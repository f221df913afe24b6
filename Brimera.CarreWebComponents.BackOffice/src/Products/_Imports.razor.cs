/*
 * Declares an authorized class _Imports in the Products namespace. It carries an injected products
 * localizer and establishment currency and an Execute method that does nothing.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using MudBlazor;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Products
{
    [Authorize]
    public class _Imports
    {
        [Inject]
        private IStringLocalizer<ProductsText>? L { get; set; }
        
        [Inject]
        private EstablishmentCurrency? Currency { get; set; }

        protected void Execute()
        {
        }
    }
}
