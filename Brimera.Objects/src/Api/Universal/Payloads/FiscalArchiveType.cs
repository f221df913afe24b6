namespace Brimera.Objects.Api.Universal.Payloads
{
    public enum FiscalArchiveType
    {
        /// <summary>
        /// All = 0 is the default and selects every archive type.
        /// </summary>
        All = 0,
        Daily = 1,
        Service = 2,
        Monthly = 3,
        // A Z report closes a service.
        ZReport = Service,
    }
}
