
namespace Brimera.Objects
{
    /// <summary>
    /// Shapes the fields of a sales order exchanged between the mobile apps and the server.
    /// Shared by the tablet and the smartphone controllers, it is a pure reshaping function,
    /// no database and no UI, so it can run under a plain unit test project.
    /// </summary>
    public static class MobileFiscalFieldsGuard
    {
        /// <summary>
        /// Clears the fields owned by the server: the closing fields
        /// (<see cref="SalesOrder.ClosedDate"/>, <see cref="SalesOrder.ClosedUserLogin"/>,
        /// <see cref="SalesOrder.ClosedPosMachineName"/>), the fiscal fields
        /// (<see cref="SalesOrder.ReceiptNumber"/>, <see cref="SalesOrder.DigitalSignature"/>,
        /// <see cref="SalesOrder.IsFirstDigitalSignature"/>) and the software event fields
        /// (<see cref="SalesOrder.FiscalPosMachineName"/>, <see cref="SalesOrder.SoftwareIdentidy"/>,
        /// <see cref="SalesOrder.SoftwareVersion"/>).
        /// A non fiscal <see cref="SalesOrder.DocumentType"/>, "Devis" or "Commande client",
        /// is kept, any other one is reset.
        /// </summary>
        public static void ClearServerOwnedFields(SalesOrder salesOrder)
        {
            // A null order is left as it is, with no error.
            if (salesOrder == null)
            {
                return;
            }

            // These are cleared before the order is used, so values sent by a mobile device never
            // reach the closing, fiscal or software event fields.
            salesOrder.ClosedDate = null;
            salesOrder.ClosedUserLogin = null;
            salesOrder.ClosedPosMachineName = null;
            salesOrder.ReceiptNumber = null;
            salesOrder.DigitalSignature = null;
            salesOrder.IsFirstDigitalSignature = false;
            salesOrder.FiscalPosMachineName = null;
            salesOrder.SoftwareIdentidy = null;
            salesOrder.SoftwareVersion = null;

            // "Devis" and "Commande client" are chosen by the customer and are kept.
            if (salesOrder.DocumentType != "Devis" && salesOrder.DocumentType != "Commande client")
            {
                salesOrder.DocumentType = null;
            }
        }
    }
}
