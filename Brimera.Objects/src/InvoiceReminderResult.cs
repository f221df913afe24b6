/*
 * Reports one reminder's date, email address, bill numbers, remaining amount and subject as a
 * serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class InvoiceReminderResult
    {
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string[] BillNumbers { get; set; }
        [DataMember]
        public decimal Remaining { get; set; }
        [DataMember]
        public string Subject { get; set; }
    }
}
