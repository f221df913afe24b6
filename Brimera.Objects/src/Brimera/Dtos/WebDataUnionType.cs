/*
 * Static holders of integer codes: a union type value and the web data result codes.
 */
namespace Brimera.Dtos
{
    public static class WebDataUnionType
    {
        public static int Transactions => 1;
    }

    public static class WebDataResultCode
    {
        /// <summary>
        /// These are static readonly fields, not const, so other assemblies read the values at run
        /// time instead of baking them in.
        /// </summary>
        public static readonly int OK = 0;
        public static readonly int UrlError = 96;
        public static readonly int HttpError = 97;
        public static readonly int NoData = 98;
        public static readonly int UnknownError = 99;
    }
}
