/*
 * Builds a one-value report section: the revenue of tickets closed by the given login, taken from
 * the sales headers passed in.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models;

public sealed class UserClosedTicketsReportModel : UserReportSectionModel
{
    public UserClosedTicketsReportModel(IEnumerable<SalesHeaderLine> salesHeaderLines, string login)
        : base("TICKETS CLOTURES", "LES TICKETS QUE L'UTILISATEUR A CLOTURE")
    {
        // Matches on ClosedUserLogin, not the creator; a null sequence sums to 0.
        decimal closedTotal = (salesHeaderLines ?? Enumerable.Empty<SalesHeaderLine>()).Where(line => MatchesLogin(login, line.ClosedUserLogin)).Sum(line => line.TotalDue);

        AddValue("CA TICKETS CLOTURES", closedTotal);
    }
}
