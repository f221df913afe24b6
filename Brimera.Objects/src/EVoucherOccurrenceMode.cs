namespace Brimera.Objects
{
    // Mode d'occurrence d'un produit avec Product.IsVoucher = true.
    // - OneVoucher : 1 cheque cadeau par 1 produit commande
    // - NVouchers  : N cheques (1 par unite commande)
    // - FromProduct: nombre de cheques par unite lu sur le produit (valeur 1 = OneVoucher)
    public enum EVoucherOccurrenceMode
    {
        OneVoucher = 0,
        /// <summary>
        /// NVouchers is negative so it cannot collide with a per-unit count read from the product;
        /// FromProduct = 1 matches a product count of 1 behaving like OneVoucher.
        /// </summary>
        NVouchers = -1,
        FromProduct = 1,
        OneForEach = NVouchers,
    }
}
