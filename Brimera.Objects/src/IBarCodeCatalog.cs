namespace Brimera.Objects
{
    /// <summary>
    /// Abstract catalog used by <see cref="BarCodeManager"/> to resolve barcodes in any
    /// process (POS, Kiosk, Pad...) without depending on a concrete context.
    /// Concrete implementations live in the executing process (e.g. in Brimera.Common.Service).
    /// </summary>
    public interface IBarCodeCatalog
    {
        /// <summary>Looks up a product by its exact barcode.</summary>
        Product FindByBarCode(string barCode);

        /// <summary>Looks up a product by its UPC code.</summary>
        Product FindByUpcCode(string upcCode);

        /// <summary>Looks up a product by its internal code.</summary>
        Product FindByInternalCode(string code);

        /// <summary>Looks up a variant by one of its BarCodeVariant barcodes.</summary>
        BarCodeVariant FindByVariantBarCode(string barCode);
    }
}
