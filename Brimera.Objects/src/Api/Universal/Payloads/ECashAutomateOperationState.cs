namespace Brimera.Objects.Api.Universal.Payloads
{
    public enum ECashAutomateOperationState
    {
        /// <summary>
        /// InProgress = 0, so an unset state reads as still running.
        /// </summary>
        InProgress = 0,
        Completed = 1,
        Cancelled = 2,
        Failed = 3,
        // The name the payment screen gives to a completed operation.
        Succeeded = Completed,
    }
}
