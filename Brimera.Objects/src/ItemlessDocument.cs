namespace Brimera.Objects
{
    /// <summary>Quick quotation commercial documents.</summary>
    public enum ItemlessDocument
    {
        /// <summary>
        /// Values are stored; add new kinds at the end.
        /// </summary>
        Quotation = 0,
        QuotationAcceptance = 1,
        Bill = 2,
    }
}
