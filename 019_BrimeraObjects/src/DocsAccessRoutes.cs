namespace Brimera.Objects
{
    /// <summary>
    /// The hub action that asks for access to the documentary archive.
    /// </summary>
    public static class DocsAccessRoutes
    {
        /// <summary>
        /// nameof keeps this string in step with the hub method's name when it is renamed.
        /// </summary>
        public const string HubMethod = nameof(ICloudApiHub.RequestDocsAccess);
    }
}
