namespace Brimera.Objects
{
    /// <summary>
    /// SendStatus thresholds of a preparation line (SalesOrderDetail.SendStatus, an int): below
    /// CancelPrintingOrderPrinted a cancelled line has not had its cancellation printed yet, below
    /// NormalDetailPrintingOrderPrinted a line has not been printed yet.
    /// </summary>
    public static class SalesOrderDetailSendStatus
    {
        public const int CancelPrintingOrderPrinted = 1;
        public const int NormalDetailPrintingOrderPrinted = 2;
    }
}
