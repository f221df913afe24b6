using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Closing of a CashDrawer : report number, drawer, status, closing confirmation, operator comment and
    /// the user and the PosMachine that close it.
    /// </summary>
    [DataContract]
    public class CloseCashDrawerReportRequest
    {
        /// <summary>
        /// Number of the report being closed.
        /// </summary>
        [DataMember]
        public string ReportNumber { get; set; }

        /// <summary>
        /// Drawer being closed.
        /// </summary>
        [DataMember]
        public string CashDrawerCode { get; set; }

        /// <summary>
        /// Status code of the closing.
        /// </summary>
        [DataMember]
        public int Status { get; set; }

        /// <summary>
        /// Operator comment.
        /// </summary>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Login of the user closing the drawer.
        /// </summary>
        [DataMember]
        public string UserLogin { get; set; }

        /// <summary>
        /// PosMachine on which the drawer is closed.
        /// </summary>
        [DataMember]
        public string PosMachineName { get; set; }

        /// <summary>Reserved to a user allowed to validate beyond their own closing.</summary>
        [DataMember]
        public bool FullValidation { get; set; }

        /// <summary>
        /// The user counted the cash drawer at the closing (blind inventory).
        /// </summary>
        [DataMember]
        public bool CashCounted { get; set; }

        /// <summary>
        /// The closing gap against the theoretical balance is the operator's conscious choice.
        /// </summary>
        [DataMember]
        public bool ClosingGapConfirmed { get; set; }

        /// <summary>
        /// Amount withdrawn from the cash drawer at the closing.
        /// </summary>
        [DataMember]
        public decimal ClosingWithdrawal { get; set; }

        /// <summary>
        /// Security code of the user performing the closing, when one is required.
        /// </summary>
        [DataMember]
        public string SecurityCode { get; set; }
    }
}
