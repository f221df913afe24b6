/*
 * Carries a single sales status filter whose initial value is ESalesStatus.Closed.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class DepositInvoiceFilter : BaseObject
    {
        [DataMember]
        public ESalesStatus Status { get; set; } = ESalesStatus.Closed;
    }
}
