namespace Brimera.Objects;

// Règles pures du renvoi d'un ticket en cuisine : condition de refus
// (message exact, ordre des conditions).
public static class ReOrderRules
{
    // Motif de refus du renvoi en cuisine du ticket donné, ou null si autorisé
    // (ticket annulé, compte client, ticket négatif, ticket d'acompte,
    // ticket en cours d'édition).
    public static string GetRefusal(SalesOrder salesOrder)
    {
        // Either the flag or a cancel date counts as cancelled.
        if (salesOrder.IsCancelled || salesOrder.CanceledDate.HasValue)
        {
            return "IMPOSSIBLE DE RECOMMANDER UN TICKET ANNULE";
        }

        // This compares against a literal type name, so the comparison is case-sensitive.
        if (salesOrder.SalesOrderType == "Compte" || salesOrder.IsCustomerAccountTransaction)
        {
            return "IMPOSSIBLE CAR C'EST UNE OPERATION COMPTE CLIENT";
        }

        if (salesOrder.IsNegativeSalesOrder)
        {
            return "IMPOSSIBLE DE RECOMMANDER UN TICKET NEGATIF";
        }

        if (DepositTicket.IsDepositTicket(salesOrder.xFlags))
        {
            return "IMPOSSIBLE DE RECOMMANDER UN TICKET D'ACOMPTE";
        }

        // This relies on the declared order of ESalesStatus. Any status below Closed8 counts as
        // still being edited.
        if (salesOrder.Status < ESalesStatus.Closed8)
        {
            return "IMPOSSIBLE CAR CE TICKET EST EN COURS D'EDITION";
        }

        // A null result means the reorder is allowed.
        return null;
    }
}
