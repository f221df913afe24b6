using System.Globalization;
using System.Text;
using Brimera.Objects;
using Brimera.Objects.api.DTO;

namespace Brimera.CarreWebComponents.BackOffice.Factory;

/// <summary>The extraction of planned factory orders from several sites into one CSV file.</summary>
public static class FactoryOrderExport
{
    /// <summary>
    /// The period is counted inclusively, so 61 days allows, for example, 1 March to 30 April.
    /// </summary>
    public const int MaxDays = 61;

    /// <summary>Why the period can't be extracted, as a localisation key; null when it can.</summary>
    public static string? PeriodRefusal(DateTime begin, DateTime end)
    {
        // Only dates are compared; times of day never make a same-day period invalid.
        if (end.Date < begin.Date)
            return "ExportEndBeforeBegin";
        // Adding 1 counts both ends: a same-day period is one day long.
        if ((end.Date - begin.Date).Days + 1 > MaxDays)
            return "ExportTooLong";
        return null;
    }

    /// <summary>
    /// The name each site is shown by, keyed by pos id, falling back to the pos id itself.
    /// </summary>
    public static IReadOnlyDictionary<string, string> SiteNames(IEnumerable<UserStore> stores) =>
        Shell.StoreNames.Distinctive(stores, store => FactoryOrderDetailCsv.SiteName(store.Info) ?? store.PosId);

    /// <summary>
    /// One row per extracted line of every order the sites returned, in site order — only
    /// finished sites are here; a site still working contributes nothing.
    /// </summary>
    public static List<FactoryOrderDetailCsv.Row> Rows(
        IEnumerable<Stores.FactorySiteRead> sites,
        IReadOnlyDictionary<string, string> siteNames) =>
        sites.Where(site => site.State == Stores.FactorySiteState.Done)
             .SelectMany(site => (site.Documents ?? Array.Empty<PlanifiedSalesOrderDocument>()).SelectMany(document =>
                 (document.SalesOrderDetails ?? new List<SalesOrderDetail>())
                     .Where(FactoryOrderDetailCsv.IsExported)
                     .Select(detail => new FactoryOrderDetailCsv.Row(siteNames[site.PosId], document.SalesOrder, detail))))
             .ToList();

    /// <summary>
    /// The extraction as the CSV file offered for download, preceded by a UTF‑8 byte-order
    /// mark so that accents survive opening the file in Excel.
    /// </summary>
    public static byte[] File(IEnumerable<string[]> lines)
    {
        // The preamble is the three-byte UTF-8 byte-order mark placed before the text.
        byte[] bom = Encoding.UTF8.GetPreamble();
        byte[] content = Encoding.UTF8.GetBytes(FactoryOrderDetailCsv.Build(lines));
        int offset = 0;
        byte[] file = new byte[bom.Length + content.Length];
        new ReadOnlySpan<byte>(bom).CopyTo(file.AsSpan(offset, bom.Length));
        offset += bom.Length;
        new ReadOnlySpan<byte>(content).CopyTo(file.AsSpan(offset, content.Length));
        // The final offset equals the file length; it is not used further.
        offset += content.Length;
        return file;
    }

    public static string FileName(DateTime now) =>
        "extraction_commandes_" + now.ToString("yyyyMMdd_HHmm", CultureInfo.InvariantCulture) + ".csv";
}
