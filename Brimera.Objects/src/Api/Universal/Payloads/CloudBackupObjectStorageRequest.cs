/*
 * Shapes a backup object storage request (an on/off flag and a key) and the state reported back,
 * which exposes HasKey instead of the key itself.
 */
using System;

namespace Brimera.Objects.Api.Universal.Payloads
{
    public class CloudBackupObjectStorageRequest
    {
        public bool IsActive { get; set; }

        public string Key { get; set; }
    }

    public class CloudBackupObjectStorageState
    {
        public bool IsActive { get; set; }

        public string StoreName { get; set; }

        public string Admin { get; set; }

        public bool HasKey { get; set; }

        public bool IsDifferential { get; set; }

        public bool SwitchedToDifferential { get; set; }

        public string StorageTest { get; set; }

        /// <summary>
        /// Null stands for no recorded time.
        /// </summary>
        public DateTime? LastSuccessUtc { get; set; }

        public DateTime? LastFailureUtc { get; set; }

        public string LastFailure { get; set; }
    }
}
