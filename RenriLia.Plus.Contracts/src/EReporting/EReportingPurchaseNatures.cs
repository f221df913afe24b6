namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Les deux natures de bien/service retenues pour l'e-reporting des achats
/// (« Bien » / « Service »). Volontairement pas d'« Autre » : toute valeur
/// autre que <see cref="Goods"/> est libellée « Service ».
/// </summary>
public static class EReportingPurchaseNatures
{
    public const string Goods = "TLB1";

    public const string Services = "TPS1";

    /// <summary>
    /// Exact, case-sensitive comparison; null is rejected.
    /// </summary>
    public static bool IsValid(string nature) =>
        nature == Goods || nature == Services;

    /// <summary>
    /// Any value other than Goods, including null or an invalid code, is labelled "Service", so
    /// check IsValid first.
    /// </summary>
    public static string LabelFr(string nature) => nature switch
    {
        Goods => "Bien",
        _ => "Service"
    };
}
