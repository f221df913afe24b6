/*
 * Same shape as the business entity report item: a titled data contract carrying the entity, its
 * header, its data and its primary address, with the title constructor setting the backing field
 * that Title reads and writes.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class FullBusinessEntityReportItem : ReportItem
{

    public FullBusinessEntityReportItem() { }

    public FullBusinessEntityReportItem(string title)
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
