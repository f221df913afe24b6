/*
 * Customer transaction types, numbered 0 (Credit) to 5 (TicketAEncaisser) in declaration order.
 */
namespace Brimera.Objects;

public enum ECustomerTransactionType
{
    Credit,
    Debit,
    ReglementTicket,
    TicketPaye,
    RemiseEnCompte,
    TicketAEncaisser
}
