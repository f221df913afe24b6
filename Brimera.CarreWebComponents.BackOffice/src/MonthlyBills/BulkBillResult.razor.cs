using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.MonthlyBills.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.MonthlyBills;

/// <summary>
/// Compte rendu d'une génération de masse : détail par compte retenu, erreurs spécifiques
/// par refus, puis boutons d'action propagés au parent.
/// </summary>
[Authorize]
public partial class BulkBillResult
{
    [Inject] private IStringLocalizer<MonthlyBillsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Defaults to an empty result so the table can render before the parent supplies one.
    /// </summary>
    [Parameter, EditorRequired] public MonthlyBillGroupsResult Result { get; set; } = new() { Results = [] };
    [Parameter] public bool Disabled { get; set; }
    /// <summary>
    /// The buttons raising this appear only when at least one bill was created.
    /// </summary>
    [Parameter] public EventCallback<BulkOutputAction> OnChoose { get; set; }
}
