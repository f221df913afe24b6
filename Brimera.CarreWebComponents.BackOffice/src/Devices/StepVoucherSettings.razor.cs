/*
 * Code-behind for the authorized page at /settings/step-voucher, giving its markup the injected
 * device text localizer and establishment currency.
 */
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Microsoft.AspNetCore.Authorization;
using Brimera.Objects;
using Microsoft.Extensions.Localization;
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

[Authorize]
[Route("/settings/step-voucher")]
public partial class StepVoucherSettings
{
    [Inject]
    IStringLocalizer<DevicesText> L { get; set; }
    [Inject]
    EstablishmentCurrency Currency { get; set; }
}
