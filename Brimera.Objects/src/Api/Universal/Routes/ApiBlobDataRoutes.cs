/*
 * Route constants under "/BlobData/"; every value here ends with a slash, e.g. Thumbnail is
 * "/BlobData/Thumbnail/", unlike most route classes.
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiBlobDataRoutes
    {
        public const string Scope = "/BlobData/";
        public const string BlobData = Scope + "BlobData/";
        public const string BlobDatas = Scope + "BlobDatas/";
        public const string BlobDataLines = Scope + "BlobDataLines/";
        public const string Thumbnail = Scope + "Thumbnail/";
        public const string Thumbnails = Scope + "Thumbnails/";
        public const string KioskConfigBlobData = Scope + "KioskConfigBlobData/";
    }
}
