namespace Brimera.Objects.Kiosk
{
    public enum EConfirmationScenario
    {
        /// <summary>
        /// Implicit values 0..4, so inserting a member renumbers the ones after it.
        /// </summary>
        CancelOrder,
        CancelInput,
        Print,
        Info,
        PaymentError,
    }
}
