/*
 * Data contracts for a customer display. The request names a POS machine and an optional time. The
 * reply describes one receipt from that machine: its number, closing time, two decimal totals, a
 * QR code URL and a premium flag.
 */
namespace Brimera.Objects
{

    #region Customer Display


    /// <summary>
    /// Since is nullable, so the request can be sent without a time bound.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class CustomerDisplayReceiptsRequest
    {
        [System.Runtime.Serialization.DataMember]
        public string PosMachineName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public System.DateTime? Since { get; set; }
    }
    /// <summary>
    /// One receipt for the display. ClosedDate is nullable, and the two totals are decimals, so
    /// amounts keep exact decimal values.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class CustomerDisplayReceipt
    {
        [System.Runtime.Serialization.DataMember]
        public string PosMachineName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ReceiptNumber { get; set; }
        [System.Runtime.Serialization.DataMember]
        public System.DateTime? ClosedDate { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal TotalDue { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal TotalDueWoTax { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string QrCodeUrl { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsPremium { get; set; }
    }
    #endregion

}
