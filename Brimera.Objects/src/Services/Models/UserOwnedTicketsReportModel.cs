/*
 * Builds the section for tickets created by one login: revenue from closed tickets and from
 * pending tickets, each excluding lost tickets, then a separator and their bold sum.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models;

public sealed class UserOwnedTicketsReportModel : UserReportSectionModel
{
    public UserOwnedTicketsReportModel(IEnumerable<SalesHeaderLine> closedSalesHeaderLines, IEnumerable<SalesHeaderLine> pendingSalesHeaderLines, string login)
        : base("TICKETS PROPRIETAIRES", "LES TICKETS QUE L'UTILISATEUR A CREE")
    {
        // Both sums filter on CreateUserLogin, so tickets count here whoever closed them; a null
        // input sums to 0.
        decimal closedTotal = (closedSalesHeaderLines ?? Enumerable.Empty<SalesHeaderLine>()).Where(line => MatchesLogin(login, line.CreateUserLogin) && !line.IsLost).Sum(line => line.TotalDue);
        decimal pendingTotal = (pendingSalesHeaderLines ?? Enumerable.Empty<SalesHeaderLine>()).Where(line => MatchesLogin(login, line.CreateUserLogin) && !line.IsLost).Sum(line => line.TotalDue);

        AddValue("CA TICKETS CLOTURES", closedTotal);
        AddValue("CA TICKETS EN COURS", pendingTotal);
        LineItems.Add(new TextLineItem("----------------", ETextAlignment.Center, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));
        AddValue("CA TOTAL", closedTotal + pendingTotal, EFontWeight.Bold);
    }
}
