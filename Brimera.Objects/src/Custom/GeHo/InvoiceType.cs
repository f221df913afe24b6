namespace Brimera.Objects.Custom.GeHo
{
    /// <summary>Invoice type of an order. See § 5.3.</summary>
    public enum InvoiceType
    {
        /// <summary>0 = main invoice.</summary>
        Master = 0,

        /// <summary>1 = extraction 1 invoice.</summary>
        Extra1 = 1,

        /// <summary>2 = extraction 2 invoice.</summary>
        Extra2 = 2,

        /// <summary>3 = Salle invoice.</summary>
        Salle = 3
    }
}
