/*
 * Holds settings for the pending sales orders dialog through plain settable properties; both the
 * return context and the pre-filter may be null.
 */
using Brimera.Objects;
using SelvoLio.Models;

namespace SelvoLio.ViewModels;

public class PendingSalesOrdersDialogConfig
{
    public bool IsNewEnabled { get; set; }
    public bool IsMapEnabled { get; set; }
    public SalesType SalesType { get; set; }
    public SalesOrder[] ActiveSalesOrders { get; set; }
    public PosContext? ReturnToPosContext { get; set; }

    /// <summary>Pré-filtre métier (service de table) appliqué avant la recherche.</summary>
    public Func<SalesOrder, bool>? Filter { get; set; }
}
