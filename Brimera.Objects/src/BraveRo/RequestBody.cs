/*
 * Wraps an Operation under the operation key, either as given or as a new, otherwise empty
 * Operation holding only the supplied denominations.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BraveRo
{
    public class RequestBody
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        [JsonProperty(PropertyName = "operation")]
        public Operation Operation { get; set; }


        // Public Methods ----------------------------------------------------
        // =====================================================================

        // Constructor
        public RequestBody(Operation operation)
        {
            Operation = operation;
        }

        // Constructor
        public RequestBody(DenominationReq denominationReq)
        {
            // Every other field of the new Operation keeps its default.
            Operation = new Operation();
            Operation.Denominations = new List<DenominationReq>();
            Operation.Denominations.Add(denominationReq);
        }

        // Constructor
        public RequestBody(List<DenominationReq> denominationReq)
        {
            Operation = new Operation();
            Operation.Denominations = new List<DenominationReq>();
            // The references are copied into a new list, so later adds to the caller's list are
            // not seen; a null list throws ArgumentNullException.
            Operation.Denominations.AddRange(denominationReq);
        }
    }

}
