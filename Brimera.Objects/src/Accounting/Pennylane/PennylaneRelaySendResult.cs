using System.Collections.Generic;

namespace Brimera.Objects.Accounting.Pennylane
{
    /// <summary>
    /// The outcome of one relay send, carrying the linked company and the journal entry recorded
    /// for the run.
    /// </summary>
    public class PennylaneRelaySendResult
    {
        /// <summary>
        /// Ok is set on its own and is not derived from Status, so the two must be kept in step by
        /// whoever fills them.
        /// </summary>
        public string Status { get; set; }
        public bool Ok { get; set; }
        public string Message { get; set; }

        /// <summary>What was acted on, for display.</summary>
        public List<string> Details { get; set; } = new List<string>();

        /// <summary>The entry recorded in the send journal, or null when nothing was sent.</summary>
        public PennylaneSendRecord Record { get; set; }
        public string Company { get; set; }
    }
}
