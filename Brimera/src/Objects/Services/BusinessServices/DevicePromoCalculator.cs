using Brimera.Objects.Promotions;

namespace Brimera.Objects.Services.BusinessServices;

public static class DevicePromoCalculator
{
    public const string Feature = "device-special-offers";

    /// <param name="options">The sales type options of the publishing device.</param>
    /// <param name="salesType">The sales type of the document.</param>
    /// <returns>true when the specific offers must be computed device-side.</returns>
    public static bool Computes(SalesTypeOptions options, SalesType salesType)
    {
        return options != null
            && salesType != null
            && options.ComputeSpecialOfferSet
            && options.IsSpecialOfferSetOptimal
            && salesType.ComputeSpecialOfferSet;
    }

    /// <param name="order">The order document; mutated in place.</param>
    /// <param name="catalog">The promotion catalog.</param>
    /// <param name="taxProrata">Service pricing options: TTC prorata.</param>
    /// <param name="userLogin">User login stamped on the promotion lines.</param>
    /// <param name="posMachineName">Machine name stamped on the promotion lines.</param>
    public static void Compute(OpSalesOrder order, ConfigObjectPromoCatalog catalog,
        bool taxProrata, string userLogin, string posMachineName)
    {
        var salesOrderCopy = ObjectHelper.DeserializeObject<SalesOrder>(
            ObjectHelper.SerializeObject(order.SalesOrder));
        var details = ObjectHelper.DeserializeObject<SalesOrderDetail[]>(
            ObjectHelper.SerializeObject(order.SalesOrderDetails.Values.ToArray()));

        // Writes the order's sales type onto the shared catalog, so the catalog is changed for
        // later callers too.
        catalog.SalesTypeCode = salesOrderCopy.SalesTypeCode;

        var ticket = new PromoTicket(salesOrderCopy, details, catalog, userLogin, posMachineName);
        PromoTicketApplier.Compute(ticket, taxProrata);

        order.SalesOrder = ticket.Order;
        // Lines are re-keyed by SalesOrderDetailId; duplicate ids in the ticket would make
        // ToDictionary throw.
        order.SalesOrderDetails = ticket.ToTree().ToDictionary(line => line.SalesOrderDetailId);
    }
}
