/*
 * Path constants for the cloud administration endpoints, each "/CloudAdmin/" plus the constant's
 * name, alongside one header-name constant that is not built from Scope. Similar names such as
 * Orphans, OrphansScan and OrphanAttach give distinct full strings, so paths must be compared
 * whole.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCloudAdminRoutes
    {
        /// <summary>
        /// Editing Scope moves every path constant below but leaves AdminKeyHeader unchanged, since
        /// that value is a header name and not a path.
        /// </summary>
        public const string Scope = "/CloudAdmin/";

        /// The admin-key header the cloud routes read.
        public const string AdminKeyHeader = "X-Admin-Key";

        /// <summary>
        /// From here on each value is Scope plus a suffix equal to the constant's name, e.g.
        /// JobRelaunch is "/CloudAdmin/JobRelaunch".
        /// </summary>
        public const string Status = Scope + "Status";

        public const string CloudUsers = Scope + "CloudUsers";

        public const string Jobs = Scope + "Jobs";

        public const string Stock = Scope + "Stock";

        public const string Allocate = Scope + "Allocate";

        public const string Groups = Scope + "Groups";

        public const string CloudUser = Scope + "CloudUser";

        public const string CloudUserCreate = Scope + "CloudUserCreate";

        public const string CloudUserDelete = Scope + "CloudUserDelete";

        public const string Night = Scope + "Night";

        public const string Stop = Scope + "Stop";

        public const string Scan = Scope + "Scan";

        public const string BackupObjects = Scope + "BackupObjects";

        public const string BackupObjectUrl = Scope + "BackupObjectUrl";

        public const string ObjectStorage = Scope + "ObjectStorage";

        public const string Settings = Scope + "Settings";

        public const string History = Scope + "History";

        public const string FtpAccount = Scope + "FtpAccount";

        public const string Disk = Scope + "Disk";

        public const string Orphans = Scope + "Orphans";

        public const string OrphansScan = Scope + "OrphansScan";

        public const string OrphanAttach = Scope + "OrphanAttach";

        public const string OrphanErase = Scope + "OrphanErase";

        public const string SendCredentials = Scope + "SendCredentials";

        public const string ServerBackups = Scope + "ServerBackups";

        public const string PosBackups = Scope + "PosBackups";

        public const string JobCancel = Scope + "JobCancel";

        public const string JobRelaunch = Scope + "JobRelaunch";

        public const string NightHistory = Scope + "NightHistory";

        public const string AlertTest = Scope + "AlertTest";

        public const string Pairing = Scope + "Pairing";

        public const string Activate = Scope + "Activate";

        public const string VerifyDevice = Scope + "VerifyDevice";
    }
}
