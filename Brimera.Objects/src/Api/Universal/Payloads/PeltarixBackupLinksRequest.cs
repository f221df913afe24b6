/*
 * Shapes backup lookups: a folder listing, the last receipt of a device, and links for a batch of
 * paths, each link returned with its path, URL and expiry.
 */
using System;

namespace Brimera.Objects.Api.Universal.Payloads
{
    public class PeltarixBackupObjectsRequest
    {
        public string Folder { get; set; }
    }

    public class PeltarixBackupLastReceiptRequest
    {
        public string Device { get; set; }
    }

    public class PeltarixBackupLastReceipt
    {
        public string ReceiptNumber { get; set; }

        public string DigitalSignature { get; set; }

        /// <summary>
        /// Nullable, so a receipt can have no closing date.
        /// </summary>
        public DateTime? ClosedDate { get; set; }
    }

    public class PeltarixBackupLinksRequest
    {
        public string[] Paths { get; set; }
    }

    public class PeltarixBackupLink
    {
        public string Path { get; set; }

        public string Url { get; set; }

        public DateTime ExpiresAt { get; set; }
    }
}
