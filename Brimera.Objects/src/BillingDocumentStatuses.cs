/*
 * String codes for billing document statuses, from Pending through Processing to Completed, plus
 * Failed, Blocked and Unknown.
 */
namespace Brimera.Objects
{
    public static class BillingDocumentStatuses
    {
        public const string Pending = "Pending";
        public const string Processing = "Processing";
        public const string Completed = "Completed";
        public const string Failed = "Failed";
        public const string Blocked = "Blocked";
        public const string Unknown = "Unknown";
    }
}
