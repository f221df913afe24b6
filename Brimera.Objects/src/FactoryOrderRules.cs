namespace Brimera.Objects;

/// <summary>Rules for factory-side order preparation: which detail lines reach the factory.</summary>
public static class FactoryOrderRules
{
    /// <summary>True for lines the factory must actually prepare — everything but declined ones.</summary>
    public static bool IsToPrepare(SalesOrderDetail detail)
    {
        // Compares against the Declined value of the SendStatus enum after casting it, since
        // SendStatus is stored as an int; every other status is sent for preparation.
        return detail.SendStatus != (int)ESendStatus.Declined;
    }
}
