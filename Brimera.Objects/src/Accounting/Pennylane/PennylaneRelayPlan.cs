using System.Collections.Generic;

namespace Brimera.Objects.Accounting.Pennylane
{
    /// <summary>
    /// What there is to be done for a Pennylane relay, computed from what we hold ourselves and handed to the caller.
    /// </summary>
    public class PennylaneRelayPlan
    {
        /// <summary>The relay can run as it stands.</summary>
        public const string Ready = "READY";

        /// <summary>The company is not linked to Pennylane yet.</summary>
        public const string NotLinked = "NOT_LINKED";

        /// <summary>Access to Pennylane has lapsed.</summary>
        public const string AccessToRenew = "ACCESS_TO_RENEW";

        /// <summary>The plan could not be computed.</summary>
        public const string Failed = "FAILED";

        /// <summary>
        /// One of the constants above; Ok depends on it being exactly Ready.
        /// </summary>
        public string Status { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Lines for display, filled alongside Message; never null unless a caller sets it so.
        /// </summary>
        public List<string> Details { get; set; } = new List<string>();
        /// <summary>
        /// What blocks the relay; empty when nothing is missing.
        /// </summary>
        public List<PennylaneMissing> Missing { get; set; } = new List<PennylaneMissing>();

        /// <summary>The linked Pennylane company.</summary>
        public string Company { get; set; }

        /// <summary>Pieces the relay would send.</summary>
        public int SendableCount { get; set; }

        /// <summary>Pieces the relay refuses, with a reason.</summary>
        public int RefusedCount { get; set; }

        /// <summary>True when the plan is ready and has something to send.</summary>
        public bool Ok => Status == Ready && SendableCount > 0;
    }
}
