namespace SelvoLio.Services;

/// <summary>
/// The result codes the server answers in SalesOrderMobileObject.Result for a sale sent from the
/// queue (an int there, so they are int constants): 0 done, 1 already handled by the till, 7 the
/// order was already closed and the changes were dropped.
/// </summary>
public static class EResultApi
{
    public const int Ok = 0;
    public const int Error = 1;
    public const int ParseOrder = 7;
}
