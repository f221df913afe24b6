using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>
/// The reading of one point of sale, whatever whether it has its own stock, shares a stock with a link
/// point of sale, or cannot be read at all.
/// </summary>
public sealed record StockSiteRead(
    string PosId,
    string Name,
    string? Group,
    StockSiteState State,
    IReadOnlyList<ProductLine>? Lines = null,
    string? Reason = null);
