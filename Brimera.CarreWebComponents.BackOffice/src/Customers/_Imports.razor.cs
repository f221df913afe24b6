/*
 * Declares an authorized class that receives the customer label localizer and the establishment
 * currency through injection.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

[Authorize]
public class _Imports
{
    /// <summary>
    /// Keyed by the empty CustomersText marker type.
    /// </summary>
    [Inject]
    private IStringLocalizer<CustomersText> L { get; set; }

    [Inject]
    private EstablishmentCurrency Currency { get; set; }
}
