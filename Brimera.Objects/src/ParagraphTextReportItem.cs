/*
 * Groups styled single-text runs into one paragraph; ToSingleReportItems hands back the stored
 * array itself, so the parameterless constructor yields null until SingleTextReportItems is set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class ParagraphTextReportItem : ReportItem
{

    public ParagraphTextReportItem(SingleTextReportItem firstItem)
    {
        this.SingleTextReportItems = new[] { firstItem };
    }

    public ParagraphTextReportItem() { }

    [DataMember(Name = "SingleTextReportItems")]
    public SingleTextReportItem[] SingleTextReportItems { get; set; }

    public override IEnumerable<ReportItem> ToSingleReportItems()
    {
        return SingleTextReportItems;
    }
}
