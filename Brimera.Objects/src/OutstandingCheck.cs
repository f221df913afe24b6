/*
 * Defines the data contracts for a customer's outstanding-credit check: the result, with limit,
 * amount to bill, current ticket and exceeded flag, plus requests to check, force or set the
 * authorized limit. The result derives its overrun from those figures and formats all of them into
 * a five-line alert through SystemConfig.FormatAmount.
 */
using Brimera.ApplicationObjects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Outstanding check result.
    /// </summary>
    [DataContract]
    public class OutstandingCheck
    {
        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public decimal? Limit { get; set; }

        [DataMember]
        public decimal ToBill { get; set; }

        [DataMember]
        public decimal Ticket { get; set; }

        [DataMember]
        public bool IsExceeded { get; set; }

        /// <summary>
        /// Gets if it's an admin override
        /// </summary>
        [DataMember]
        public bool IsForced { get; set; }

        /// <summary>
        /// Not marked [DataMember], so it is not serialized; it is computed from the serialized
        /// members on each read.
        /// </summary>
        public decimal Overrun 
        {
            get
            {
                // Nonzero only when the result is flagged exceeded and a limit exists: limit 1000,
                // to bill 900 and ticket 250 give 150. There is no clamping, so if IsExceeded is
                // set while ToBill + Ticket is below the limit, the value is negative.
                return IsExceeded && Limit.HasValue
                    ? ToBill + Ticket - Limit.Value
                    : decimal.Zero;
            }
        }

        public string AlertText(string customerLogin)
        {
            // A missing limit is printed as zero, because GetValueOrDefault yields 0 for null.
            return String.Format(
                "CLIENT : {0}\n"
                + "PLAFOND : {1}\n"
                + "A FACTURER : {2}\n"
                + "CE TICKET : {3}\n"
                + "DEPASSEMENT : {4}"
                , customerLogin
                , SystemConfig.FormatAmount(this.Limit.GetValueOrDefault())
                , SystemConfig.FormatAmount(this.ToBill)
                , SystemConfig.FormatAmount(this.Ticket)
                , SystemConfig.FormatAmount(this.Overrun));
        }
    }

    /// <summary>
    /// Request to force an outstanding check
    /// </summary>
    [DataContract]
    public class ForceOutstandingRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string Reason { get; set; }

        [DataMember]
        public decimal? Amount { get; set; }

        [DataMember]
        public Guid? CustomerId { get; set; }
    }

    /// <summary>
    /// Request to check outstanding
    /// </summary>
    [DataContract]
    public class CheckOutstandingRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public Guid? CustomerId { get; set; }

        [DataMember]
        public decimal? Amount { get; set; }
    }

    /// <summary>
    /// Request to set outstanding authorization
    /// </summary>
    [DataContract]
    public class SetAuthorizedOutstandingRequest
    {
        [DataMember]
        public Guid[] CustomerIds { get; set; }

        [DataMember]
        public decimal? Value { get; set; }
    }
}
