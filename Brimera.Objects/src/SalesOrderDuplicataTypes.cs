namespace Brimera.Objects;

// Types de duplicata numéroté d'un ticket.
public class SalesOrderDuplicataTypes
{
    /// <summary>
    /// These values are stored in DuplicataType, so keep them stable.
    /// </summary>
    public const string Receipt = "Ticket";
    public const string Bill = "Facture";
    public const string Proof = "Justif";
    public const string Payment = "Reglement";
}
