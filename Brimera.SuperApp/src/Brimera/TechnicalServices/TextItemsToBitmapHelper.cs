/*
 * Holds static helpers for sizing rendered text items, and CustomDrawable uses GetHeight for its
 * per-line advance. ConvertTextItemToBitmap returns whatever ExportImage returns, and ExportImage
 * ignores the items.
 */
using Brimera.Objects;
using System.Runtime.InteropServices.WindowsRuntime;

namespace Brimera.TechnicalServices
{
    public static class TextItemsToBitmapHelper
    {

        private static String ExportImage(List<TextItem> textItems)
        {
            return String.Empty;
        }


        public static String ConvertTextItemToBitmap(List<TextItem> textItems)
        {
            return ExportImage(textItems);
        }

        /// <summary>
        /// Line heights per font size: Huge 35, Big 30, Condensed 15, VeryCondensed 10, and 25 for
        /// everything else.
        /// </summary>
        public static float GetHeight(TextItem textItem)
        {
            return textItem.FontSize switch
            {
                EFontSize.Huge => 35,
                EFontSize.Big => 30,
                EFontSize.VeryCondensed => 10,
                EFontSize.Condensed => 15,
                _ => 25
            };
        }

        /// <summary>
        /// Calcule la hauteur totale nécessaire pour les textItems
        /// </summary>
        public static double GetTotalHeight(List<TextItem> textItems)
        {
            // Sums GetHeight over the items. For example, one Huge and two Medium items give 35 +
            // 25 + 25 = 85, and an empty list gives 0.
            double totalHeight = 0;
            foreach (var item in textItems)
            {
                totalHeight += GetHeight(item);


            }
            return totalHeight;
        }

        /// <summary>
        /// Retourne des insets simulés de hauteur fixe
        /// </summary>
        private static Thickness GetSimulatedSafeAreaInsets()
        {
            // Thickness(0, 150) sets 0 on the left and right and 150 at the top and bottom.
            double virtualHeight = 150;

            return new Thickness(0, virtualHeight);
        }

    }
}
