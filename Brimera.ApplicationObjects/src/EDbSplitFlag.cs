namespace Brimera.ApplicationObjects
{
    /// <summary>
    /// Flag a database split sets on the sales orders of the months it moves out
    /// (SetxFlagToSalesOrdersRequest.FlagToSet): they wait for the end of the split, when the
    /// CheckPurge task purges them. It is the sales order's CheckPurge bit (DBA_SALESORDER.Flags,
    /// QueryHelper.SalesOrderFlags_CheckPurge).
    /// </summary>
    public enum EDbSplitFlag
    {
        ToWaitEndOfSplit = Brimera.Objects.ESalesOrderFlags.CheckPurge,
    }
}
