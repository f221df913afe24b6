/*
 * Report item holding a title, the quantity and value lines of a customer operation summary and
 * its payment report items, all serialized by data contract; the title constructor writes the
 * backing field behind Title.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class CustomerOperationResumeeReportItem : ReportItem
{

    public CustomerOperationResumeeReportItem() { }

    public CustomerOperationResumeeReportItem(string title)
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

    [DataMember(Name = "AllIn")]
    public QtyOptNameValueLine AllIn { get; set; }

    [DataMember(Name = "In")]
    public QtyOptNameValueLine In { get; set; }

    [DataMember(Name = "Out")]
    public QtyOptNameValueLine Out { get; set; }

    [DataMember(Name = "ToBill")]
    public QtyOptNameValueLine ToBill { get; set; }

    [DataMember(Name = "ToBillToCL")]
    public QtyOptNameValueLine ToBillToCL { get; set; }

    [DataMember(Name = "AllToBill")]
    public QtyOptNameValueLine AllToBill { get; set; }

    [DataMember(Name = "InitClientAccount")]
    public QtyOptNameValueLine InitClientAccount { get; set; }

    /// <summary>
    /// AllIn value minus Out value, e.g. 150 and 30 give 120; it is not a DataMember, so a data
    /// contract serializer skips it, and both AllIn and Out must be set or the read throws.
    /// </summary>
    public decimal TotalValue
    {
        get
        {
            return this.AllIn.Value - this.Out.Value;
        }
    }

    [DataMember(Name = "PaymentReportItems")]
    public PaymentReportItem PaymentReportItems { get; set; }
}
