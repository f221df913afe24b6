namespace SelvoLio.Views.PosHost;

public static class PadSalesTypeLabel
{
    /// <summary>Libellé affiché : le nom, repli sur le code</summary>
    public static string Of(string code, string name) => name ?? code ?? string.Empty;

    /// <summary>
    /// A null name yields an empty string; there is no fallback to the code here.
    /// </summary>
    public static string OrderName(string name) => name ?? string.Empty;
}
