/*
 * Draws a list of text items onto a white canvas as fixed-width lines, one item per line, starting
 * 150 units down and 10 in from the left. Each font size maps to three values: a canvas font size,
 * a number of character cells per line, and a line height from TextItemsToBitmapHelper.GetHeight.
 * Every character is drawn on its own in its own cell, so spacing stays even whatever the glyph
 * widths.
 */
using Brimera.Objects;

namespace Brimera.TechnicalServices
{

    public class CustomDrawable : IDrawable
    {
        /// <summary>
        /// Only the reference is stored, so changes the caller makes to the list show up on the
        /// next Draw.
        /// </summary>
        private readonly List<TextItem> _textItems;

        public CustomDrawable(List<TextItem> textItems)
        {
            _textItems = textItems;
        }

        public void Draw(ICanvas canvas, RectF dirtyRect)
        {
            // Configuration
            canvas.FillColor = Colors.White;
            canvas.FillRectangle(dirtyRect);

            float marginLeft = 10;
            float marginRight = 10;
            float currentY = 150; // Départ
            var currentX = marginLeft;

            canvas.FontColor = Colors.Black;
            var monoFont = new Font("VeraMono", 400);

            var textWidth = dirtyRect.Width - marginLeft - marginRight;

            foreach (var item in _textItems)
            {
                var fz = GetFontSize(item.FontSize);

                canvas.FontSize = fz;

                float lineHeight = TextItemsToBitmapHelper.GetHeight(item);

                // Cell width is the usable width divided by the cells per line. For example, a
                // 400-wide rect leaves 380 usable, and Big text with 28 cells gets 380 / 28 ≈
                // 13.57 per character.
                var charWidth = textWidth / GetCharactersPerLine(item.FontSize); // Ajustez selon taille

                // Centered items start so that their cells sit in the middle of the usable width.
                if (item.TextAlignment == ETextAlignment.Center)
                {
                    // Example: 10 Big characters fill about 135.7 of 380, so the line starts (380
                    // - 135.7) / 2 ≈ 122.1 further right. Math.Max clamps the offset to 0 when the
                    // text is wider than the row, so such text starts at the left margin.
                    currentX += Math.Max(0, (textWidth - item.Text.Length * charWidth) / 2);
                }
                    for (int i = 0; i < item.Text.Length; i++)
                    {
                        char c = item.Text[i];
                        var moyenneCharWith = GetMeasuredChar(charWidth, c);

                        // GetMeasuredChar returns charWidth - 4, so this offset is always 2 and
                        // every glyph is shifted 2 units into its cell.
                        var decalage = (charWidth - moyenneCharWith) / 2f;

                        float charX = currentX + decalage;

                        canvas.DrawString(c.ToString(), charX, currentY, HorizontalAlignment.Left);

                        currentX += charWidth;
                    }

                // X goes back to the left margin so that a centring offset never carries into the
                // next item.
                currentX = marginLeft;
                currentY += lineHeight;
            }
        }

        /// <summary>
        /// Big, Medium and Small share size 10, while Condensed, VeryCondensed and any unlisted
        /// value get 7.
        /// </summary>
        private int GetFontSize(EFontSize fontSize) => fontSize switch
        {
            EFontSize.Huge => 20,
            EFontSize.Big => 10,
            EFontSize.Medium => 10,
            EFontSize.Small => 10,
            EFontSize.VeryCondensed => 7,
            EFontSize.Condensed => 7,
            _ => 7
        };

        /// <summary>
        /// Medium, Small and any other unlisted size fall back to 30 cells per line.
        /// </summary>
        private int GetCharactersPerLine(EFontSize fontSize) => fontSize switch
        {
            EFontSize.Huge => 21,
            EFontSize.Big => 28,
            EFontSize.VeryCondensed => 52,
            EFontSize.Condensed => 42,
            _ => 30
        };


        /// <summary>
        /// Ignores the character and returns the cell width minus 4.
        /// </summary>
        private float GetMeasuredChar(float charWith, char character)
        {
            return charWith - 4;
        }
    }

}
