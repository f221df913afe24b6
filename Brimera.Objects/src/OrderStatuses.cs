namespace Brimera.Objects
{
    /// <summary>
    /// Label and colour (CSS) of a stock document's status: supplier order, supplier receipt or
    /// inventory form. These documents are sales orders (DBA_SALESORDER), so their status takes the
    /// sales order numbers (ESalesStatus, QueryHelper.Status_*). A status not listed gets no label
    /// and no colour.
    /// </summary>
    public static class OrderStatuses
    {
        public static string GetLabel(int orderStatus)
        {
            switch ((ESalesStatus)orderStatus)
            {
                case ESalesStatus.New: return "Nouvelle";
                case ESalesStatus.Started: return "En cours";
                case ESalesStatus.Closed: return "Validée";
                case ESalesStatus.Archived: return "Archivée";
                case ESalesStatus.Canceled: return "Annulée";
                default: return string.Empty;
            }
        }

        public static string GetReceiptLabel(int orderStatus)
        {
            switch ((ESalesStatus)orderStatus)
            {
                case ESalesStatus.New: return "Nouvelle";
                case ESalesStatus.Started: return "En cours";
                case ESalesStatus.Closed: return "Réceptionnée";
                case ESalesStatus.Archived: return "Archivée";
                case ESalesStatus.Canceled: return "Annulée";
                default: return string.Empty;
            }
        }

        public static string GetInventoryFormLabel(int orderStatus)
        {
            switch ((ESalesStatus)orderStatus)
            {
                case ESalesStatus.New: return "Nouveau";
                case ESalesStatus.Started: return "En cours";
                case ESalesStatus.Closed: return "Clôturé";
                case ESalesStatus.Archived: return "Archivé";
                case ESalesStatus.Canceled: return "Annulé";
                default: return string.Empty;
            }
        }

        /// <summary>Orders: open orange, validated (awaiting receipt) blue.</summary>
        public static string GetColor(int orderStatus)
        {
            switch ((ESalesStatus)orderStatus)
            {
                case ESalesStatus.New:
                case ESalesStatus.Started: return "Orange";
                case ESalesStatus.Closed: return "DodgerBlue";
                case ESalesStatus.Archived: return "Gray";
                case ESalesStatus.Canceled: return "Red";
                default: return "Transparent";
            }
        }

        /// <summary>Receipts: open blue, received green.</summary>
        public static string GetReceiptColor(int orderStatus)
        {
            switch ((ESalesStatus)orderStatus)
            {
                case ESalesStatus.New:
                case ESalesStatus.Started: return "DodgerBlue";
                case ESalesStatus.Closed: return "Green";
                case ESalesStatus.Archived: return "Gray";
                case ESalesStatus.Canceled: return "Red";
                default: return "Transparent";
            }
        }
    }
}
