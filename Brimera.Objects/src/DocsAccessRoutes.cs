namespace Brimera.Objects
{
    /// <summary>
    /// The hub action that asks for access to the documentary archive.
    /// </summary>
    public static class DocsAccessRoutes
    {
        public const string HubMethod = "RequestDocsAccess";
    }
}
