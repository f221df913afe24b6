/*
 * Objects, DownloadUrls and LastReceipt are each Scope plus their own name, e.g.
 * "/PeltarixBackup/LastReceipt".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiPeltarixBackupRoutes
    {
        /// <summary>
        /// Three paths under "/PeltarixBackup/".
        /// </summary>
        public const string Scope = "/PeltarixBackup/";
        public const string Objects = Scope + "Objects";
        public const string DownloadUrls = Scope + "DownloadUrls";
        public const string LastReceipt = Scope + "LastReceipt";
    }
}
