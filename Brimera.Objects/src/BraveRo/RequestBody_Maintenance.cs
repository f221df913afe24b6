/*
 * Wraps maintenance entries under the maintenance key; the property is private, but its
 * JsonProperty attribute still makes Newtonsoft.Json serialize it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BraveRo
{
    public class RequestBody_Maintenance
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        [JsonProperty(PropertyName = "maintenance")]
        private List<Maintenance> Maintenance { get; set; }


        // Public Methods ----------------------------------------------------
        // =====================================================================

        // Constructor
        public RequestBody_Maintenance(List<Maintenance> maintenances)
        {
            // The list is always created, so null or empty input is sent as an empty array instead
            // of null.
            Maintenance = new List<Maintenance>();
            if (maintenances != null && maintenances.Count > 0)
            {
                Maintenance.AddRange(maintenances);
            }
        }

    }
}
