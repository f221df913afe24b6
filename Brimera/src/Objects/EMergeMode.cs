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
        // Names the till's screens and workflows give: an order opened from the server to edit it
        // (the only kind the till cancels whole), a copy taken whole from the server or built
        // offline and not merged, and an order new on the till.
        MergeAll = Merge,
        Normal = Merge,
        SharedLock = Merge,
        Lost_Focus = Merge,
        Overwritten = Merge,
        CopyIntoNewVersionIfClosed = Merge,
        Clear = Merge,
        Modified = Merge,
        DetailCart = Merge,
        SalesOrder = Merge,
        Replace = Sync,
        Product = New,
    }
}
