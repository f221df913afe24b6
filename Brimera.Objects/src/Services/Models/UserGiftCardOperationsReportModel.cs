/*
 * Builds the gift-card section for one login from two sources: cash-in lines paid by gift card
 * give the amounts received, and gift-card sales detail lines ordered by that login give the
 * amounts issued.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models;

public sealed class UserGiftCardOperationsReportModel : UserReportSectionModel
{
    public UserGiftCardOperationsReportModel(IEnumerable<SalesDetailLine> salesDetailLines, IEnumerable<CashInSalesOrderLine> cashInSalesOrderLines, string login)
        : base("OPERATIONS CARTES CADEAUX", null)
    {
        string cardType = PaymentType.GetPaymentTypeLabel("CARTE KDO");

        // Lines whose operation type is the gift-card emission type are left out of the received
        // totals.
        List<CashInSalesOrderLine> ownedCards = (cashInSalesOrderLines ?? Enumerable.Empty<CashInSalesOrderLine>()).Where(line => MatchesLogin(login, line.SalesOrderCreateUserLogin) && line.PaymentType == cardType && line.OperationType != SalesOrderPayment.OperationTypeEmitGiftCard).ToList();
        List<SalesDetailLine> ownedCardOperations = (salesDetailLines ?? Enumerable.Empty<SalesDetailLine>()).Where(line => MatchesLogin(login, line.OrderUserLogin) && line.GiftCard).ToList();

        AddQuantityAndValue("MONTANT RECUS", ownedCards.Sum(line => line.QtyInfo), ownedCards.Sum(line => line.ValueCashIn));
        // Qty is a double, so the int cast truncates the summed quantity toward zero before it is
        // passed on as a double again.
        AddQuantityAndValue("MONTANT EMIS", (int)ownedCardOperations.Sum(line => line.Qty), ownedCardOperations.Sum(line => line.TotalDue));
    }
}
