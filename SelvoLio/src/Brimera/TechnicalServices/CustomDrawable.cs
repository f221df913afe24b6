using Brimera.Objects;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Text;

namespace Brimera.TechnicalServices;

/// <summary>
/// Draws text items on a fixed-width character grid. Items stack downward, each advancing by
/// TextItemsToBitmapHelper.GetHeight.
/// </summary>
public class CustomDrawable : IDrawable
{
    private readonly List<TextItem> _TextItems;

    public CustomDrawable(List<TextItem> textItems)
    {
        _TextItems = textItems;
    }

    public void Draw(ICanvas canvas, RectF dirtyRect)
    {
        // Ajout d'un fond blanc (à la place de la transparence par défaut)
        canvas.FillColor = Colors.White;
        canvas.FillRectangle(dirtyRect);
        // Marge de 10 pixels de chaque côté du papier
        float lineMargin = 10;

        // Marge de 10 pixels au dessus de la première ligne (sera déplacée au fur et à mesure, y correspond au y du haut de la ligne à dessiner")
        float lineUpMargin = 10;

        float top = 150;

        float x = lineMargin;

        canvas.FontColor = Colors.Black;

        Microsoft.Maui.Graphics.Font font = new Microsoft.Maui.Graphics.Font("VeraMono", 400, FontStyleType.Normal);

        float maxWidth = (dirtyRect.Width) - lineMargin - 10;


        foreach (var textItem in _TextItems)
        {
            int fontSize = GetFontSize(textItem.FontSize);
            canvas.FontSize = fontSize;
            float height = TextItemsToBitmapHelper.GetHeight(textItem);
            // Cell width is the usable width divided by the per-line count. A 400 px rect leaves
            // 380 px, so Normal (42 cells) gives about 9.05 px per cell.
            float charWith = maxWidth / GetCharactersPerLine(textItem.FontSize);

            // Centered items start so that their cells sit in the middle of the usable width.
            if (textItem.TextAlignment == ETextAlignment.Center)
            {
                x += Math.Max(0, (maxWidth - textItem.Text.Length * charWith) / 2);
            }
                for (int i = 0; i < textItem.Text.Length; i++)
                {
                    var character = textItem.Text[i];
                    //Dessine chaque lettre une par une afin d'assurer une largeur fixe

                    float measuredCharWidth = GetMeasuredChar(charWith, character);
                    // GetMeasuredChar is always charWith - 4, so every character starts 2 px into
                    // its cell.
                    float margincharacter = (charWith - measuredCharWidth) / 2;
                    float charX = x + margincharacter;
                    canvas.DrawString(character.ToString(), charX, top, HorizontalAlignment.Left);
                    x += charWith;
                }

            x = lineMargin;
            top += height;
        }
    }

    /// <summary>
    /// Sizes without a case, including Big3X2Y and Big3X3Y, use 7.
    /// </summary>
    private int GetFontSize(EFontSize fontSize)
    {

        switch (fontSize)
        {
            case EFontSize.Big2X1Y:
                return 20;
            case EFontSize.Big:
                return 10;
            case EFontSize.Big2X:
                return 10;
            case EFontSize.Big3X1Y:
                return 10;
            case EFontSize.Normal:
                return 7;
            case EFontSize.Small:
                return 7;
            default:
                return 7;
        }
    }

    /// <summary>
    /// Sizes without a case use 30 cells per line.
    /// </summary>
    private int GetCharactersPerLine(EFontSize fontSize)
    {
        switch (fontSize)
        {
            case EFontSize.Big2X1Y:
                return 21;
            case EFontSize.Big:
                return 28;
            case EFontSize.Small:
                return 52;
            case EFontSize.Normal:
                return 42;
            default:
                return 30;
        }
    }

    private float GetMeasuredChar(float charWith, char character)
    {
        return charWith - 4;
    }
}
