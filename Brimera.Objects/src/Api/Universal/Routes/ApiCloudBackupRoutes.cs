/*
 * One route constant, ObjectStorage, at "/CloudBackup/ObjectStorage".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiCloudBackupRoutes
    {
        public const string Scope = "/CloudBackup/";
        public const string ObjectStorage = Scope + "ObjectStorage";
    }
}
