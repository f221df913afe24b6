/*
 * Wraps a scanned barcode string in a CommunityToolkit messenger value message, with a settable
 * handled flag.
 */
namespace SelvoLio.Services
{
    public class BarcodeScannedMessage : CommunityToolkit.Mvvm.Messaging.Messages.ValueChangedMessage<string>
    {
        /// <summary>
        /// Starts false; nothing here sets or reads it.
        /// </summary>
        public bool IsHandled { get; set; }

        public BarcodeScannedMessage(string value) : base(value)
        {
        }
    }
}
