/*
 * Store status for a user: id, active, online and offline flags, a version and the last time seen.
 */
using System;

namespace Brimera.Objects.api.DTO
{
    public class UserStore
    {
        public string PosId { get; set; }
        public bool Active { get; set; }
        public bool Online { get; set; }
        public bool AvailableOffline { get; set; }
        public string Version { get; set; }
        public DateTime? LastSeen { get; set; }

        /// <summary>
        /// Starts as a new instance, so it is non-null unless it is set to null explicitly.
        /// </summary>
        public UserStoreInfos Info { get; set; } = new UserStoreInfos();
    }
}
