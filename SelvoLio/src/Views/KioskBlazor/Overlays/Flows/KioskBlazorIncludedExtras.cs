using Brimera.Objects;
using SelvoLio.Services.Kiosk;
using SelvoLio.Views.KioskBlazor.State;

namespace SelvoLio.Views.KioskBlazor.Overlays.Flows;

/// <summary>
/// Product ids of the extras already included for the line being replaced
/// (null when no line is being replaced or no kiosk context is set).
/// </summary>
internal static class KioskBlazorIncludedExtras
{
    public static System.Collections.Generic.ISet<string>? Get(KioskBlazorSession session, AddSalesOrderDetailInfo addInfo)
    {
        // Null when the line is new or no kiosk context exists; Create then marks no item as an
        // included extra.
        if (addInfo.SalesOrderDetailIdToReplace is not { } detailId || session.KioskContext is null)
            return null;

        return KioskLittleBillRules.GetIncludedExtraProductIds(session.KioskContext.OpSalesOrder,
            session.KioskContext, detailId);
    }
}
