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
    }
}
