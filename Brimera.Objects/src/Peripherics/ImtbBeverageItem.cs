/*
 * Converts a beverage order line of five integers to and from semicolon-separated text, with
 * Deserialize returning null rather than throwing when the text does not hold exactly five
 * integers.
 */
using System;
namespace Brimera.Objects.Peripherics {
    public class ImtbBeverageItem {
        public int UserId { get; set; }

        public int PLU { get; set; }

        public int Quantity { get; set; }

        public int TableNumber { get; set; }

        public int LocationNumber { get; set; }
    }
    public static class ImtbBeverageItemExtension {
        public static string Serialize(this ImtbBeverageItem item) {
            // Fields are written in a fixed order that Deserialize reads back by position.
            return $"{item.UserId};{item.PLU};{item.Quantity};{item.TableNumber};{item.LocationNumber}";
        }
        public static ImtbBeverageItem? Deserialize(this string source) {
            if (string.IsNullOrEmpty(source)) {
                return null;
            }
            // Empty entries are dropped, so "1;;2;3;4;5" still yields five values, with every
            // field after the gap shifted one place left.
            var values = source.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // Any other count rejects the whole record.
            if (values.Length != 5) {
                return null;
            }
            if (!int.TryParse(values[0], out int userId)) {
                return null;
            }
            if (!int.TryParse(values[1], out int plu)) {
                return null;
            }
            if (!int.TryParse(values[2], out int quantity)) {
                return null;
            }
            if (!int.TryParse(values[3], out int tablenumber)) {
                return null;
            }
            if (!int.TryParse(values[4], out int locationNumber)) {
                return null;
            }
            return new ImtbBeverageItem() {
                UserId = userId,
                PLU = plu,
                Quantity = quantity,
                TableNumber = tablenumber,
                LocationNumber = locationNumber
            };
        }
    }
}
