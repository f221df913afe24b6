namespace SelvoLio.Controls
{
    internal class ControlHelper
    {
        /// <summary>
        /// Steps the font down by one point from 28 until the unconstrained width fits targetWidth.
        /// </summary>
        public static void AdjustFontSizeToFit(Label label, double targetWidth)
        {
            double minFontSize = 14;
            double maxFontSize = 28; // Taille initiale
            double decrement = 1; // Décrémenter la taille de police

            // The loop stops at 14, so text that still overflows is left at 15, not 14, since 14
            // is never measured.
            while (maxFontSize > minFontSize)
            {
                // Essayez de mesurer la taille du texte
                label.FontSize = maxFontSize;
                var size = label.Measure(double.PositiveInfinity, double.PositiveInfinity);

                // Si la largeur du texte est inférieure ou égale à la largeur cible, arrêtez la réduction
                if (size.Width <= targetWidth)
                {
                    break;
                }

                maxFontSize -= decrement; // Diminuez la taille de la police progressivement
            }
        }
    }
}
