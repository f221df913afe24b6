using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Period and drawer of a cash fund withdrawal forecast.
    /// </summary>
    [DataContract]
    public class CashFundWithdrawalsRequest
    {
        /// <summary>
        /// Drawer of the forecast.
        /// </summary>
        [DataMember]
        public string CashDrawerCode { get; set; }

        /// <summary>
        /// Optional start of the period.
        /// </summary>
        [DataMember]
        public DateTime? BeginDate { get; set; }

        /// <summary>
        /// Optional end of the period.
        /// </summary>
        [DataMember]
        public DateTime? EndDate { get; set; }
    }
}
