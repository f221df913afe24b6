/*
 * Builds the miscellaneous section for one login from the tickets it created that are not
 * cancelled, lost or customer-account transactions: ticket count and average, an optional guest
 * breakdown, then the article quantity the login ordered, taken from the sales detail lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models;

public sealed class UserOthersReportModel : UserReportSectionModel
{
    public UserOthersReportModel(IEnumerable<SalesHeaderLine> salesHeaderLines, IEnumerable<SalesDetailLine> salesDetailLines, string login)
        : base("AUTRES", null)
    {
        List<SalesHeaderLine> ownedTickets = (salesHeaderLines ?? Enumerable.Empty<SalesHeaderLine>()).Where(line => MatchesLogin(login, line.CreateUserLogin) && !line.CancelledDate.HasValue && !line.IsLost && !line.IsCustomerAccountTransaction).ToList();
        decimal ownedTotal = ownedTickets.Sum(line => line.TotalDue);
        int ownedCount = ownedTickets.Count;
        int totalGuestCount = ownedTickets.Sum(line => line.TotalGuestCount);

        AddQuantity("NB TICKETS (PROP)", ownedCount);
        // Returns 0 when there are no tickets instead of dividing by zero; 3 tickets totalling 100
        // give 33.33, rounded half away from zero.
        AddValue("TICKET MOY (PROP)", ownedCount == 0 ? 0m : Math.Round(ownedTotal / ownedCount, 2, MidpointRounding.AwayFromZero));

        // The guest lines appear only for a non-zero guest sum; a negative sum still prints the
        // count and the without-guest total but not the two with-guest lines.
        if (totalGuestCount != 0)
        {
            // Tickets with any non-zero guest count make up the with-guest total; the
            // without-guest total is the rest of the owned total.
            decimal totalWithGuestFees = totalGuestCount > 0 ? ownedTickets.Where(line => line.TotalGuestCount != 0).Sum(line => line.TotalDue) : 0m;
            decimal totalWithoutGuestFees = ownedTotal - totalWithGuestFees;

            AddQuantity("NB COUVERTS (PROP)", totalGuestCount);
            AddValue("TOTAL SANS CV (PROP)", Math.Round(totalWithoutGuestFees, 2, MidpointRounding.AwayFromZero));

            if (totalGuestCount > 0)
            {
                AddValue("TOTAL AVEC CV (PROP)", Math.Round(totalWithGuestFees, 2, MidpointRounding.AwayFromZero));
                AddValue("COUVERT MOY (PROP)", Math.Round(totalWithGuestFees / totalGuestCount, 2, MidpointRounding.AwayFromZero));
            }
        }

        double orderedArticles = (salesDetailLines ?? Enumerable.Empty<SalesDetailLine>()).Where(line => MatchesLogin(login, line.OrderUserLogin)).Sum(line => line.Qty);
        AddQuantity("NB ARTICLES (VENDEUR)", orderedArticles);
    }
}
