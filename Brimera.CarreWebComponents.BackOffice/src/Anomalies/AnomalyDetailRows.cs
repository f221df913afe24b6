/*
 * Flattens a sequence of report items into an ordered list of display rows. Create walks the items
 * in input order and turns each recognised item type into zero or more Row values. AddText and the
 * recursive AddCategory append to the same list that Create owns, so the output keeps input order
 * and expands nested categories depth-first.
 */
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Anomalies;

public static class AnomalyDetailRows
{
    public static IReadOnlyList<Row> Create(IEnumerable<ReportItem> items)
    {
        var rows = new List<Row>();

        // A null sequence yields an empty list, and item types with no matching case add no row
        // because the switch has no default.
        foreach (var item in items ?? [])
        {
            switch (item)
            {
                case SingleTextReportItem text:
                    AddText(rows, text);
                    break;
                case ParagraphTextReportItem paragraph:
                    // A paragraph expands into one text row per contained single text, and each
                    // keeps its own bold flag.
                    foreach (var text in paragraph.SingleTextReportItems ?? [])
                    {
                        AddText(rows, text);
                    }
                    break;
                case OperationLineReportItem operation:
                    rows.Add(new Row(Kind.Operation, operation.Label, Date: operation.Date, Amount: operation.Value));
                    break;
                case LineReportItem:
                    rows.Add(new Row(Kind.Separator));
                    break;
                case SalesDetailReportItem sales:
                    foreach (var category in sales.ProductCategorySalesReportItems ?? [])
                    {
                        AddCategory(rows, category);
                    }
                    break;
            }
        }

        return rows;
    }

    private static void AddText(List<Row> rows, SingleTextReportItem text)
        => rows.Add(new Row(Kind.Text, text.Text, Bold: text.FontWeight == EFontWeight.Bold));

    /// <summary>
    /// Adds the category title as a bold text row, then product rows from both sale lists, then
    /// recurses into subcategories. For example, category A with subcategory B gives rows: A title,
    /// A products, B title, B products.
    /// </summary>
    private static void AddCategory(List<Row> rows, ProductCategorySalesReportItem category)
    {
        rows.Add(new Row(Kind.Text, category.Title, Bold: true));
        foreach (var sale in category.SalesOrderDetailReportItems ?? [])
        {
            rows.Add(new Row(Kind.Product, sale.Name, Quantity: sale.Qty, Amount: sale.TotalDue));
        }

        foreach (var sale in category.SalesOrderDetailByNameReportItems ?? [])
        {
            rows.Add(new Row(Kind.Product, sale.Name, Quantity: sale.Qty, Amount: sale.TotalDue));
        }

        foreach (var child in category.ProductSubCategorySalesReportItems ?? [])
        {
            AddCategory(rows, child);
        }
    }

    public enum Kind { Text, Operation, Separator, Product }
    /// <summary>
    /// Only the fields that matter for the given Kind are set; the rest stay null or false.
    /// </summary>
    public sealed record Row(Kind Type, string? Text = null, bool Bold = false,
        DateTime? Date = null, double? Quantity = null, decimal? Amount = null);
}
