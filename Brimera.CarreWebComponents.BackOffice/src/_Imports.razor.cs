/*
 * Marks the _Imports class as requiring authorization and injects the establishment currency into
 * it.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.BackOffice;

[Authorize]
public partial class _Imports
{
    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;
}
