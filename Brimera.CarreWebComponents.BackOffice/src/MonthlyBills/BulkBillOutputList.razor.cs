using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.MonthlyBills.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.MonthlyBills;

/// <summary>
/// Choisit les comptes clients auxquels appliquer une action de masse (PDF, envoi ou
/// impression).
/// </summary>
[Authorize]
public partial class BulkBillOutputList
{
    [Inject] private IStringLocalizer<MonthlyBillsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Comptes clients candidats.</summary>
    [Parameter, EditorRequired] public MonthlyBillGroupResult[] Bills { get; set; } = [];

    /// <summary>Identifiants cochés (comptes clients) — possédé par le parent.</summary>
    [Parameter, EditorRequired] public HashSet<Guid> Selected { get; set; } = [];

    /// <summary>Titre de l'action (libellé localisé fourni par le parent).</summary>
    [Parameter, EditorRequired] public string Title { get; set; } = string.Empty;

    /// <summary>Action en cours (détermine le libellé affiché par ligne).</summary>
    [Parameter, EditorRequired] public BulkOutputAction Action { get; set; }

    [Parameter] public bool Disabled { get; set; }

    // Compte sans identifiant : Guid vide.
    private static Guid Key(MonthlyBillGroupResult bill) => bill.SalesOrderId ?? Guid.Empty;

    /// <summary>
    /// False on an empty list, so the header box is never shown checked with nothing to tick.
    /// </summary>
    private bool AllChecked => Bills.Length > 0 && Bills.All(bill => Selected.Contains(Key(bill)));

    /// <summary>
    /// For mail, shows the address, or a placeholder when it is blank, so staff can spot accounts
    /// with no e-mail.
    /// </summary>
    private string Label(MonthlyBillGroupResult bill) => Action == BulkOutputAction.Mail
        ? $"{(string.IsNullOrWhiteSpace(bill.Email) ? L["BulkEmptyMail"].Value : bill.Email)} ({bill.Login})"
        : $"{bill.Login} : {bill.BillNumber}";

    /// <summary>
    /// Changes the parent-owned set in place and raises no callback, so the parent only sees ticks
    /// through the shared reference. Accounts without a SalesOrderId all map to Guid.Empty, so
    /// ticking one ticks them all.
    /// </summary>
    private void Select(MonthlyBillGroupResult bill, bool value)
    {
        if (value) Selected.Add(Key(bill)); else Selected.Remove(Key(bill));
    }

    private void SelectAll(bool value)
    {
        // Unticking all removes only these rows' keys. Other ids in Selected stay.
        foreach (var bill in Bills) Select(bill, value);
    }
}
