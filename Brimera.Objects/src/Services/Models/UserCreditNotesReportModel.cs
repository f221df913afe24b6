/*
 * Builds the credit-note section for one login. It keeps cash-in lines created by that login and
 * paid with the credit-note payment type, then splits them into issued notes (negative value) and
 * received notes (positive value), each reported with a quantity and an amount.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models;

public sealed class UserCreditNotesReportModel : UserReportSectionModel
{
    public UserCreditNotesReportModel(IEnumerable<CashInSalesOrderLine> cashInSalesOrderLines, string login)
        : base("BON AVOIRS EMIS-RECUS", null)
    {
        string creditNotePaymentType = PaymentType.GetPaymentTypeLabel("AVOIR");
        List<CashInSalesOrderLine> ownedCreditNotes = (cashInSalesOrderLines ?? Enumerable.Empty<CashInSalesOrderLine>()).Where(line => MatchesLogin(login, line.SalesOrderCreateUserLogin) && line.PaymentType == creditNotePaymentType).ToList();
        // Lines with ValueCashIn exactly 0 fall into neither list.
        List<CashInSalesOrderLine> issuedCreditNotes = ownedCreditNotes.Where(line => line.ValueCashIn < 0m).ToList();
        List<CashInSalesOrderLine> receivedCreditNotes = ownedCreditNotes.Where(line => line.ValueCashIn > 0m).ToList();

        // Issued values are negative, so the sum is negated to print a positive amount; -15 and -5
        // give 20.00.
        AddQuantityAndValue("BONS AVOIRS EMIS", issuedCreditNotes.Sum(line => line.QtyInfo), -issuedCreditNotes.Sum(line => line.ValueCashIn));
        AddQuantityAndValue("BONS AVOIRS RECUS", receivedCreditNotes.Sum(line => line.QtyInfo), receivedCreditNotes.Sum(line => line.ValueCashIn));
    }
}
