using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.PosHost.Components.Pending;

/// <summary>
/// The room rail: the rooms are the sales locations with an order index of 0 and above. The default room is picked
/// from the configured sales location index.
/// </summary>
internal static class PadPendingRooms
{
    /// <summary>
    /// The sales locations with an order index of 0 or more, in order-index order.
    /// </summary>
    public static IReadOnlyList<SalesLocation> Locations(PendingSalesOrdersViewModel viewModel) =>
        [.. viewModel.ViewModelService.SalesLocationService.GetSalesLocations()
            .Where(location => location.OrderIndex >= 0)
            .OrderBy(location => location.OrderIndex)];

    /// <summary>
    /// The location whose order index matches the configured default sales location index, or the first location
    /// when no row matches.
    /// </summary>
    public static SalesLocation? DefaultLocation(PendingSalesOrdersViewModel viewModel)
    {
        // Locations is read once here so the match and the fallback both work on the same
        // filtered, ordered list.
        var locations = Locations(viewModel);
        var index = PosSaleSettings.DefaultSalesLocationIndex(viewModel.ViewModelService);
        // With no location of order index 0 or more, both lookups come back empty and the result
        // is null; with duplicate order indexes the first one in order wins.
        return locations.FirstOrDefault(location => location.OrderIndex == index) ?? locations.FirstOrDefault();
    }

    /// <summary>
    /// The tables of one room: the pad sales types without the LIM type, in table-name order.
    /// </summary>
    public static IReadOnlyList<SalesLocationItem> Items(PendingSalesOrdersViewModel viewModel, Guid salesLocationId) =>
        [.. viewModel.ViewModelService.SalesLocationItemService.GetSalesLocationItems(salesLocationId)
            .Where(item => SalesType.PadSalesTypeIds.Contains(item.SalesTypeId) && item.SalesTypeId != SalesType.LIM_Id)
            // Tri sur le nom complété à gauche de zéros sur 10 caractères, pour que les tables numériques se suivent
            // dans l'ordre quelle que soit leur longueur.
            .OrderBy(item => item.Name?.PadLeft(10, '0'))];

    /// <summary>
    /// The orders on one table, taken from the view model's orders.
    /// </summary>
    public static IReadOnlyList<SalesOrder> OrdersOn(PendingSalesOrdersViewModel viewModel, SalesLocationItem table) =>
        SalesLocationRules.OrdersOn(viewModel.Items, table);
}
