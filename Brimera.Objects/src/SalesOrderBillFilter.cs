/*
 * Optional criteria for selecting sales order bills by order id or by archive year and month; each
 * is nullable and may be left unset.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderBillFilter : BaseObject
    {
        public SalesOrderBillFilter()
        {
        }

        [DataMember]
        public Guid? SalesOrderId { get; set; }

        [DataMember]
        public int? ArchiveYear { get; set; }

        [DataMember]
        public int? ArchiveMonth { get; set; }
    }
}
