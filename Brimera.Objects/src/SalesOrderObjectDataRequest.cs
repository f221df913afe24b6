/*
 * Asks for a sales order by receipt number, with an optional archive year and month that are null
 * when not given.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Brimera.Objects;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderObjectDataRequest
    {
        [DataMember]
        public string ReceiptNumber { get; set; }

        [DataMember]
        public int? ArchiveYear { get; set; }

        [DataMember]
        public int? ArchiveMonth { get; set; }
    }
}
