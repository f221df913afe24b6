/*
 * Carries the customer search criteria as a data contract, with static helpers that turn it to and
 * from JSON through ObjectHelper. Most criteria are nullable, so each can be left unset as well as
 * given a value. The LoginStartWith1–4 views split the login prefix into single characters and are
 * not data members.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerFilters
    {
        /// <summary>
        /// Null or empty input returns null without calling ObjectHelper; any other text is passed
        /// to it unchanged.
        /// </summary>
        public static CustomerFilters? Deserialize(string customerFiltersInJson) => string.IsNullOrEmpty(customerFiltersInJson) ? null : ObjectHelper.DeserializeObject<CustomerFilters>(customerFiltersInJson, true);

        public static string Serialize(CustomerFilters customerFilters) => ObjectHelper.SerializeObject(customerFilters, true);

        [DataMember]
        public string? AccountNumber { get; set; }
        [DataMember]
        public string? Keywords { get; set; }
        [DataMember]
        public bool KeywordsContains { get; set; }
        [DataMember]
        public bool? IsActive { get; set; }
        [DataMember]
        public bool? IsSociety { get; set; }
        [DataMember]
        public bool? IsOnlyDebit { get; set; }
        [DataMember]
        public string? LoginStartWith { get; set; }
        /// <summary>
        /// Each of these four returns one character of LoginStartWith as a string, or null when the
        /// prefix is too short: "AB" gives "A", "B", null, null. They have no [DataMember], so a
        /// data-contract serializer leaves them out.
        /// </summary>
        public string? LoginStartWith1 { get => LoginStartWith is not null && LoginStartWith.Length >= 1 ? LoginStartWith[0].ToString() : null; }
        public string? LoginStartWith2 { get => LoginStartWith is not null && LoginStartWith.Length >= 2 ? LoginStartWith[1].ToString() : null; }
        public string? LoginStartWith3 { get => LoginStartWith is not null && LoginStartWith.Length >= 3 ? LoginStartWith[2].ToString() : null; }
        public string? LoginStartWith4 { get => LoginStartWith is not null && LoginStartWith.Length >= 4 ? LoginStartWith[3].ToString() : null; }
        [DataMember]
        public int? MaxStatus { get; set; }
        [DataMember]
        public bool WithoutTotals { get; set; }
        [DataMember]
        public string? Discount { get; set; }
        [DataMember]
        public string? AccountMode { get; set; }
        [DataMember]
        public string? CreditMode { get; set; }
        [DataMember]
        public bool? HasAdvertising { get; set; }
        [DataMember]
        public bool? HasOwnOutstanding { get; set; }

        /// <summary>
        /// String codes kept next to the Discount property. That property is a plain string, so
        /// nothing here limits it to these values.
        /// </summary>
        public const string DiscountNone = "NONE";
        public const string DiscountVip = "VIP";
        public const string DiscountAuto = "AUT";
        public const string DiscountOffer = "REM";
    }
}
