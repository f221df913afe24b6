/*
 * Data contract bundling a business entity with its header, its data and its primary address under
 * a title, for report output; the title constructor fills the private backing field that Title
 * exposes, and each member is serialized under its own name.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class BusinessEntityReportItem : ReportItem
{

    public BusinessEntityReportItem() { }

    public BusinessEntityReportItem(string title)
    {
        _Title = title;
    }

    private string _Title;

    [DataMember(Name = "Title")]
    public string Title
    {
        get { return _Title; }
        set { _Title = value; }
    }

    [DataMember(Name = "BusinessEntity")]
    public BusinessEntity BusinessEntity { get; set; }

    [DataMember(Name = "BusinessEntityHeader")]
    public BusinessEntityHeader BusinessEntityHeader { get; set; }

    [DataMember(Name = "BusinessEntityData")]
    public BusinessEntityData BusinessEntityData { get; set; }

    [DataMember(Name = "PrimaryAddress")]
    public Address PrimaryAddress { get; set; }
}
