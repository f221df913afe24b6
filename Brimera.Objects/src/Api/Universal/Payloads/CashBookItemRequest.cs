using Brimera.ApplicationObjects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// A manual cash in or out : one cash book line taken on a drawer by a user. The amount is given as a
    /// magnitude and turned into a signed value, negative for an out. The identifier is the operation :
    /// applying the same request twice records one single line.
    /// </summary>
    [DataContract]
    public class CashBookItemRequest
    {
        /// <summary>Marker prefix identifying the lines of an operation inside the journal's extra field.</summary>
        public const string OperationMarkPrefix = "BO:";

        /// <summary>
        /// Together with the prefix, this forms the marker stored in ExtraS2. The same identifier
        /// means the same operation.
        /// </summary>
        [DataMember]
        public string OperationId { get; set; }

        /// <summary>Payment type code, such as "ESP" for cash.</summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// Chooses the CashOut or CashIn flag and the sign of Value.
        /// </summary>
        [DataMember]
        public bool IsOut { get; set; }

        /// <summary>Magnitude of the operation, always positive.</summary>
        [DataMember]
        public decimal Amount { get; set; }

        /// <summary>
        /// Required: a blank category is refused.
        /// </summary>
        [DataMember]
        public string Category { get; set; }

        /// <summary>
        /// Optional. Copied as given onto the journal line.
        /// </summary>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>Operation date. When omitted, the given current instant is taken.</summary>
        [DataMember]
        public DateTime? Date { get; set; }

        /// <summary>Marker that lets a retried operation find the line it has already recorded.</summary>
        public string OperationMark => OperationMarkPrefix + (OperationId ?? string.Empty).Trim();

        /// <summary>Reason of a refusal this request makes on its own, or null when nothing to refuse.</summary>
        public string GetRefusal()
        {
            // Checks run in this order, and the first failure is returned.
            if (string.IsNullOrWhiteSpace(OperationId)) return "OPÉRATION SANS IDENTIFIANT";
            // Amount is a magnitude: zero and negatives are both refused. The sign comes only from
            // IsOut.
            if (Amount <= 0) return "LE MONTANT NE PEUT PAS ÊTRE NUL";
            if (string.IsNullOrWhiteSpace(Category)) return "LA CATÉGORIE EST OBLIGATOIRE";
            // Case-sensitive comparison below: only the exact code "ESP" gets the ExtraS1 value.
            if (string.IsNullOrWhiteSpace(Type)) return "LE MODE EST OBLIGATOIRE";

            // Null means the request can be applied.
            return null;
        }

        /// <summary>Builds the journal line to record on the given drawer.</summary>
        public CashBookItem ToCashBookItem(string cashDrawerCode, string userLogin, string posMachineName, DateTime now)
        {
            // Each call creates a new Guid, so a retry can be recognised only through ExtraS2,
            // never through CashBookItemId. Both journal flags are always set. An out of 20 is
            // stored as -20.
            return new CashBookItem(
                   CashBookItem.JournalNumbers.CashBookJournal | CashBookItem.JournalNumbers.CashOutJournal,
                   IsOut ? ECashBookItemOperationFlag.CashOut : ECashBookItemOperationFlag.CashIn,
                   ECashBookItemScopeFlag.CashBook)
            {
                CashBookItemId = Guid.NewGuid(),
                CashDrawerCode = cashDrawerCode,
                CreateDate = Date ?? now,
                CreatePosMachineName = posMachineName,
                CreateUserLogin = userLogin,
                Type = Type,
                Category = Category,
                Comment = Comment,
                Value = IsOut ? -Amount : Amount,
                ExtraS1 = Type == "ESP" ? "COFFRE" : null,
                ExtraS2 = OperationMark,
                xModifiedDate = now
            };
        }
    }
}
