namespace Brimera.Objects
{
    /// <summary>
    /// Explicit values keep the numbering stable if it is stored or serialised.
    /// </summary>
    public enum EMergeMode
    {
        New = 0,
        Merge = 1,
        Read = 2,
        /// <summary>
        /// A copy kept only to follow the server; it is sent without asking the server to merge it
        /// (SalesOrderMobileObject.IsMergeMode false).
        /// </summary>
        Sync = 3,
        // The pending orders' name for it: an order opened without merging into a server copy.
        Replace = Sync
    }
}
