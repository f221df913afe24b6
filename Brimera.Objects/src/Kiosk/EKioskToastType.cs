namespace Brimera.Objects.Kiosk
{
    public enum EKioskToastType
    {
        /// <summary>
        /// Implicit values from 0; appending keeps existing values stable.
        /// </summary>
        ProductAdded,
        ProductUnavailable,
        StockInsufficient,
        CartEmpty,
        OrderError,
        /// <summary>
        /// Toasts that carry their own message; they take the ProductAdded look.
        /// </summary>
        Info,
        Message,
        // Names the cart and order screens give: a quantity over stock, an empty cart, a failed add.
        Warning = StockInsufficient,
        Error = CartEmpty,
        GenericError = OrderError,
    }
}
