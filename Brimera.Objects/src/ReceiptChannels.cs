namespace Brimera.Objects
{
    /// <summary>Deposit and order cancellation receipt edition channels.</summary>
    public static class ReceiptChannels
    {
        /// <summary>
        /// Same strings as QuotationChannels.Pdf and Mail.
        /// </summary>
        public const string Pdf = "PDF";
        public const string Mail = "MAIL";
    }
}
