/*
 * Abstract base for the report models: derived constructors append printable line items to
 * LineItems, and ToReportSection packages them with the title.
 */
using System.Linq;
namespace Brimera.Objects.Services.Models;

public abstract class ReportModelBase : BaseObject
{
    public List<BaseLineItem> LineItems { get; private set; } = [];

    public ReportModelBase()
    {
        LineItems.Clear();
    }

    public string? Title { get; set; } = default!;

    public abstract List<TextItem> ToTextItems(bool compactMode);
    /// <summary>
    /// Column lines are converted through ToTextLineItem; other items pass through unchanged.
    /// </summary>
    public Brimera.Objects.Models.ReportSection ToReportSection()
    {
        return new ()
        {
            Title = this.Title,
            LineItems = [.. LineItems.Select(item => item is ColumnsTextLineItem col ? col.ToTextLineItem() : item)]
        };
    }
}
