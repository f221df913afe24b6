using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// One movement line of the cash fund : the reference type code, the signed amount and the comment.
    /// </summary>
    [DataContract]
    public class CashFundMovementItem
    {
        /// <summary>
        /// Reference type code of the line.
        /// </summary>
        [DataMember]
        public string ValueType { get; set; }

        /// <summary>
        /// Signed: its sign gives the direction of the movement.
        /// </summary>
        [DataMember]
        public decimal Value { get; set; }

        /// <summary>
        /// Free comment of the line.
        /// </summary>
        [DataMember]
        public string Comment { get; set; }
    }

    /// <summary>
    /// A cash fund movement : the category of movement, the drawer concerned and its lines.
    /// </summary>
    [DataContract]
    public class CashFundMovementRequest
    {
        /// <summary>
        /// Drawer on which the movement applies.
        /// </summary>
        [DataMember]
        public string CashDrawerCode { get; set; }

        /// <summary>
        /// The reference category of the movement.
        /// </summary>
        [DataMember]
        public string Category { get; set; }

        /// <summary>
        /// Starts as an empty list, so a request with no lines still has a non-null list. A
        /// deserializer may replace it.
        /// </summary>
        [DataMember]
        public List<CashFundMovementItem> Items { get; set; } = new List<CashFundMovementItem>();
    }

    /// <summary>
    /// Correction of the cash fund opening movement of a drawer : the new amount and a comment.
    /// </summary>
    [DataContract]
    public class CorrectCashFundOpeningRequest
    {
        /// <summary>
        /// Drawer whose opening movement is corrected.
        /// </summary>
        [DataMember]
        public string CashDrawerCode { get; set; }

        /// <summary>
        /// New opening amount, not a difference from the old one.
        /// </summary>
        [DataMember]
        public decimal Value { get; set; }

        /// <summary>
        /// Comment kept with the correction.
        /// </summary>
        [DataMember]
        public string Comment { get; set; }
    }
}
