namespace Brimera.CarreWebComponents.BackOffice.Quotations
{
    /// <summary>Default host for contexts where quotations are not managed.</summary>
    public sealed class NoQuotationHost : IQuotationHost
    {
        /// <summary>
        /// Always false, with a no-op open, so callers can hide the open-order action.
        /// </summary>
        public bool CanOpenOrder => false;

        public Task OpenOrderAsync (Guid salesOrderId) => Task.CompletedTask;
    }
}
