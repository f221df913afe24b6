namespace Brimera.Objects.Kiosk
{
    public enum EOrderCompletedScenario
    {
        /// <summary>
        /// PaymentSuccessfull is spelled this way in the code; the spelling is part of the member
        /// name.
        /// </summary>
        PaymentSuccessfull,
        PayAtPOS,
        PaymentSucceeded = PaymentSuccessfull,
        PayAtPos = PayAtPOS,
        // The kiosk's cash-in validated is its payment success.
        // The till's own ends: an order paid and closed (the end screen opens on it), a receipt awaited.
        ValidationCaissierSortieCaisse = PaymentSuccessfull,
        PayCash = 2,
        WaitSalesOrder = 3,
        EndOfOrder = PayCash,
    }
}
