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
    }
}
