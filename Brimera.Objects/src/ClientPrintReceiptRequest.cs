/*
 * Asks for a sales order's receipt to be printed. It names the order, the receipt number, the
 * printing user and machine, whether it is a preview, and a reason text for a duplicate.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class ClientPrintReceiptRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public string PrintUserLogin { get; set; }

        [DataMember]
        public string PrintPosMachineName { get; set; }

        [DataMember]
        public string ReceiptNumber { get; set; }

        [DataMember]
        public bool IsPreview { get; set; }

        [DataMember]
        public string DuplicataReason { get; set; }
    }
}
