/*
 * Declares an authorized class holding the Cash-Book localizer and the establishment currency as
 * injected private properties, the same pair the settings dialog injects.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.CashBook.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.CashBook;

/// <summary>
/// Injected services shared by the Cash-Book dialogs.
/// </summary>
[Authorize]
public class _Imports {

	[Inject] private IStringLocalizer<CashBookText> L { get; set; } = null!;
	[Inject] private EstablishmentCurrency Currency { get; set; } = null!;

	protected void Execute() { }
}
