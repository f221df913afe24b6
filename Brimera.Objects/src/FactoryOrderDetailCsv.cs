/*
 * Turns planned-order detail lines into the factory's CSV text. Callers filter details with
 * IsExported, wrap each in a Row with its order and site name, turn the rows into string columns
 * with GetLines, then join a fixed header and those columns with Build. Each field is always
 * quoted with embedded quotes doubled, and amounts and quantities use French number formatting.
 */
using System.Globalization;
using System.Text;
using Brimera.Objects.api.DTO;

namespace Brimera.Objects;

/// <summary>Export helpers for the factory's "Commandes planifiées" CSV: one line per detail to
///          prepare, ';' separated, '\r\n' line breaks.</summary>
public static class FactoryOrderDetailCsv
{
    /// <summary>
    /// French culture gives a comma as the decimal separator in quantities and amounts.
    /// </summary>
    private static readonly CultureInfo S_French = CultureInfo.GetCultureInfo("fr-FR");

    /// <summary>
    /// Ten titles in the same order as the columns ToColumns returns; the two must change together.
    /// </summary>
    private static readonly string[] S_Header =
    [
        "Site",
        "Référence commande",
        "Libellé",
        "Code produit",
        "Quantité",
        "Valeur TTC",
        "Client",
        "Date de planification",
        "Heure",
        "Soldée",
    ];

    /// <summary>True for a line the factory must prepare — everything but declined lines and the
    ///          negative portion of a deposit draw-down.</summary>
    public static bool IsExported(SalesOrderDetail detail)
    {
        return FactoryOrderRules.IsToPrepare(detail) && !DepositTicket.IsDepositDeduction(detail.xFlags);
    }

    /// <summary>Site column value: the site's name, plus its display name when they differ.</summary>
    public static string? SiteName(UserStoreInfos? info)
    {
        // Examples: Name "Lyon", DisplayName "lyon" gives "Lyon", since the comparison ignores
        // case; Name empty, DisplayName "Gare" gives "Gare"; both empty or null gives null.
        string code = (info?.Name ?? string.Empty).Trim();
        string display = (info?.DisplayName ?? string.Empty).Trim();
        if (code.Length == 0)
        {
            return display.Length == 0 ? null : display;
        }

        return display.Length != 0 && !string.Equals(code, display, StringComparison.CurrentCultureIgnoreCase)
            ? $"{code} - {display}"
            : code;
    }

    public static List<string[]> GetLines(IEnumerable<Row> rows)
    {
        return rows.Select(ToColumns).ToList();
    }

    public static string Build(IEnumerable<string[]> lines)
    {
        // The header is always written first, so an empty set of lines still produces the header
        // row.
        StringBuilder line = new StringBuilder();
        line.Append(ToLine(S_Header));
        foreach (string[] columns in lines)
        {
            line.Append(ToLine(columns));
        }

        return line.ToString();
    }

    private static string[] ToColumns(Row row)
    {
        SalesOrder o = row.Order;
        SalesOrderDetail d = row.Detail;
        // Exact, case-sensitive match. Supplier orders leave the amount, customer and settled
        // columns blank.
        bool supplier = o.SalesOrderType == "Fournisseur";
        DateTime? planification = o.PlanificationDate;
        // Quantity in kilograms always shows three decimals (1.5 gives "1,500"); other units drop
        // trailing zeros (1.5 gives "1,5", 2 gives "2"). The customer is the login, or the order's
        // Information when the login is blank. The hour is left blank when the time of day is
        // exactly midnight.
        return
        [
            row.SiteName,
            o.Name,
            GetLabel(d),
            NullIfEmpty(d.ProductCode),
            d.Qty.ToString(d.UnitCode == UnitCode.Kg.Code ? "0.000" : "0.###", S_French),
            supplier ? null : d.OverallTotalDue.ToString("0.00", S_French),
            supplier ? null : NullIfEmpty((string.IsNullOrWhiteSpace(o.CustomerLogin) ? o.Information : o.CustomerLogin)?.Trim()),
            planification?.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
            planification?.TimeOfDay is { } time && time != TimeSpan.Zero ? planification.Value.ToString("HH:mm", CultureInfo.InvariantCulture) : null,
            supplier ? null : IsSettled(o) ? "OUI" : "NON",
        ];
    }

    private static string GetLabel(SalesOrderDetail detail)
    {
        StringBuilder label = new StringBuilder(detail.Name);
        string details = SalesOrderDetail.GetDetailsAsString(detail).Trim();
        if (details.Length > 0)
        {
            label.Append(' ').Append(details);
        }

        if (!string.IsNullOrWhiteSpace(detail.AdditionalInfo))
        {
            label.Append(" · ").Append(detail.AdditionalInfo.Trim());
        }

        // Line breaks are replaced so each record stays on one CSV line. "\r\n" is replaced first
        // so it becomes one space rather than two.
        return label.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').ToString();
    }

    private static bool IsSettled(SalesOrder order)
    {
        // An order with a total due of zero counts as settled even when it is not marked paid.
        return order.IsPaid || order.TotalDue == decimal.Zero;
    }

    private static string? NullIfEmpty(string? text)
    {
        return string.IsNullOrEmpty(text) ? null : text;
    }

    private static string ToLine(IEnumerable<string?> columns)
    {
        return string.Join(';', columns.Select(Quote)) + "\r\n";
    }

    private static string Quote(string? text)
    {
        // Null becomes an empty quoted field; for example, 5"x is written as "5""x".
        return "\"" + (text ?? string.Empty).Replace("\"", "\"\"") + "\"";
    }

    /// <summary>One planned-order detail line to export.</summary>
    public sealed class Row(string? siteName, SalesOrder order, SalesOrderDetail detail)
    {
        public string? SiteName { get; } = siteName;

        public SalesOrder Order { get; } = order;

        public SalesOrderDetail Detail { get; } = detail;
    }
}
