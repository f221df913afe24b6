using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    // Entrées de déplacement composantes du journal
    public static class CashBookMovements
    {
        // Nombre maximal de jours d'un mois sur le calendrier grégorien
        public const int MaxDays = 31;

        // Espèces : prélèvements de clôture de Z + transferts vers le coffre (distingués par ExtraS1).
        // Autres modes : déplacements du type demandé (tous si aucun type).
        public static IEnumerable<CashBookItem> Compose(string type, IEnumerable<CashBookItem> bookItems, IEnumerable<CashFundItem> fundItems)
        {
            // A null list of book items is treated as empty.
            bookItems = bookItems ?? Enumerable.Empty<CashBookItem>();
            // For any type other than cash, only book items are used and fund items are ignored.
            if (type != "ESP")
            {
                // A null type keeps every book item.
                return bookItems.Where(item => type == null || item.Type == type);
            }
            // Only closing withdrawals taken from the fund are shown as cash movements, and they
            // are always positive. A null Value becomes 0.
            var cashoutTransfers = (fundItems ?? Enumerable.Empty<CashFundItem>())
                .Where(item => item.Type == "PRELEVEMENT" && item.Category == "CLOTURE")
                .Select(item => new CashBookItem
                {
                    CreateDate = item.Date,
                    CreateUserLogin = item.CreateUserLogin,
                    Type = "ESP",
                    Category = ("PRÉLÈVEMENT DU Z " + item.ReportNumber).Trim(),
                    Comment = item.Comment,
                    Value = Math.Abs(item.Value.GetValueOrDefault())
                });
            // Transferts vers/depuis le coffre
            var vaultTransfers = bookItems
                .Where(item => item.Type == "ESP" && item.ExtraS1 == "COFFRE")
                .Select(item => { var copy = CopyOf(item); copy.Category = "COFFRE : " + item.Category; return copy; });
            // Closing withdrawals come before vault transfers. Nothing else sorts them here.
            return cashoutTransfers.Concat(vaultTransfers);
        }

        // Copie superficielle des propriétés publiques d'une entrée du journal
        private static CashBookItem CopyOf(CashBookItem item)
        {
            var copy = new CashBookItem();
            foreach (var property in typeof(CashBookItem).GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(copy, property.GetValue(item, null), null);
                }
            }
            return copy;
        }
    }
}
