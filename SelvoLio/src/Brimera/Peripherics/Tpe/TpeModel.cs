/*
 * Transaction type codes carry explicit values, with 3 unused. The status enum lists the exchange
 * steps first, then the outcomes.
 */
namespace Brimera.Peripherics.Tpe;

public enum EConcertTransactionType
{ 
    Debit = 0,
    Credit = 1,
    Cancellation = 2,
    PreAuthorization = 4
}

public enum ETpeTransactionStatus
{
    None,
    Enquiring,
    SendingAmount, 
    WaitForENQ, 
    WaitForResponse,
    Accepted,
    Aborded,
    Unknown,
    Unavailable,
    ArgumentException,
}
