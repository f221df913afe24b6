/*
 * Data contract pairing a customer with its person record and primary address for a report; all
 * three are references that the constructor leaves null.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class CustomerReportItem : ReportItem
{

    public CustomerReportItem() { }

    [DataMember(Name = "Customer")]
    public Customer Customer { get; set; }

    [DataMember(Name = "Person")]
    public Person Person { get; set; }

    [DataMember(Name = "PrimaryAddress")]
    public Address PrimaryAddress { get; set; }

}
