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
        // Names the kiosk screens give: leaving a product's choices, printing the receipt, a card terminal error.
        Cancel = CancelInput,
        SetProductStep = CancelInput,
        PrintReceiptOrder = Print,
        TPEError = PaymentError,
    }
}
