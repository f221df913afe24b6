/*
 * Decides whether a sales order counts as an enterprise sale and supplies the fixed French texts
 * for printing invoices or credit notes and for the invitation to request an electronic invoice.
 */
namespace Brimera.Objects
{
    using System.Collections.Generic;

    public static class ElectronicInvoiceMentions
    {
        private const int EnterpriseTransmissionChannel = 2;

        /// <summary>
        /// A null order is never an enterprise sale; otherwise a transmission channel of 2 or any
        /// non-empty CustomerSiren is enough, and a null channel counts as 0.
        /// </summary>
        public static bool IsEnterpriseTicket(SalesOrder salesOrder)
        {
            return salesOrder != null &&
                (salesOrder.TransmissionChannel.GetValueOrDefault() == EnterpriseTransmissionChannel ||
                 !string.IsNullOrEmpty(salesOrder.CustomerSiren));
        }

        /// <summary>
        /// Negative totals get the credit-note title, all others the invoice title.
        /// </summary>
        public static string BillMenuTitle(bool isNegative)
        {
            return isNegative ? "IMPRIMER L'AVOIR" : "IMPRIMER LA FACTURE";
        }

        /// <summary>Invitation printed on enterprise tickets to request the electronic invoice.</summary>
        public static string StandaloneInvitation(bool isEnterprise)
        {
            // Returns an empty string rather than null for non-enterprise tickets.
            return isEnterprise
                ? "LE CLIENT PEUT DEMANDER SA FACTURE ÉLECTRONIQUE."
                : string.Empty;
        }
    }
}
