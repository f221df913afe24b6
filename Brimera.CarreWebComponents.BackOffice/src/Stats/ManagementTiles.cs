using System;
using System.Collections.Generic;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Les tuiles du compte de gestion, et les notions dont chacune a besoin.
/// </summary>
public static class ManagementTiles
{
    public const string BreakEven = "break-even";
    public const string Target = "target";
    public const string PrimeCost = "prime-cost";
    public const string Result = "result";
    public const string PayrollRatio = "payroll-ratio";
    public const string PaymentCosts = "payment-costs";
    public const string Channels = "channels";
    public const string Fill = "fill";
    public const string SquareMeter = "square-meter";
    public const string HourRevenue = "hour-revenue";

    /// <summary>Toute commission, sans dire laquelle.</summary>
    internal const string AnyCommission = "*commission";

    /// <summary>
    /// Les notions dont la tuile a besoin ; aucune pour une tuile qui n'en demande pas ou qui est inconnue.
    /// </summary>
    public static IReadOnlyList<string> Needs(string tile) => tile switch
    {
        BreakEven or Result => ["payroll", "fixed-costs", "material-cost-rate"],
        Target => ["revenue-target"],
        PrimeCost => ["payroll", "material-cost-rate"],
        PayrollRatio => ["payroll"],
        PaymentCosts => [AnyCommission],
        Channels => ["material-cost-rate", AnyCommission],
        Fill => ["seats"],
        SquareMeter => ["surface"],
        _ => [],
    };

    /// <summary>Toutes les tuiles, dans leur ordre.</summary>
    public static readonly IReadOnlyList<string> All =
    [
        BreakEven, Target, PrimeCost, Result, PayrollRatio,
        PaymentCosts, Channels, Fill, SquareMeter, HourRevenue,
    ];
}

/// <summary>
/// Une ligne comparative : la valeur, la précédente, celle de la même période de l’an passé.
/// </summary>
/// <param name="Value">La valeur ; <c>null</c> si la source ne la fournit pas.</param>
/// <param name="Previous">La valeur précédente ; <c>null</c> si la source ne la fournit pas.</param>
/// <param name="LastYear">La même période de l’an passé ; <c>null</c> si la source ne la fournit pas.</param>
public sealed record ManagementLine(decimal? Value, decimal? Previous, decimal? LastYear)
{
    /// <summary>
    /// A shared line with all three values missing, used when the source provides nothing for a
    /// tile.
    /// </summary>
    public static ManagementLine None { get; } = new(null, null, null);
}

/// <summary>Un mode de calcul nommé, avec sa ligne comparative et son taux.</summary>
public sealed record ManagementMode(string Name, ManagementLine Line, decimal? Rate);

/// <summary>
/// Le seuil de rentabilité : le point, le réalisé, la date où il a été atteint (<c>null</c> s’il ne l’est
/// pas encore) et la date d’arrêté.
/// </summary>
public sealed record ManagementBreakEven(decimal? Point, decimal Done, DateTime? ReachedOn, DateTime AsOf);
