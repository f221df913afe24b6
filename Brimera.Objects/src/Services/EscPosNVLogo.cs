using System;

namespace Brimera.Objects.Services
{
    public static class EscPosNvLogo
    {
        // Largeur imprimable en points pour du papier 58 mm et 80 mm.
        public const int Dots58mm = 384;
        public const int Dots80mm = 576;
        // Hauteur max de l'image, en points.
        private const int MaxHeightDots = 2304;

        /// <summary>
        /// Builds a FS q command that stores the image as logo 1 in printer memory. Pixels are
        /// expected as BGRA, 4 bytes each, in rows. An image wider than maxDots or taller than
        /// MaxHeightDots is shrunk, keeping its proportions, and never enlarged. For example,
        /// 800x600 at 576 dots gives a factor of 0.72 and a 576x432 result. That makes stride 72,
        /// bands 54, and 7 + 72*8*54 = 31111 bytes.
        /// </summary>
        public static byte[] Define(byte[] bgra, int width, int height, int maxDots)
        {
            if (bgra == null || width <= 0 || height <= 0 || bgra.Length < width * height * 4)
                throw new ArgumentException("Image vide ou incomplète.", nameof(bgra));

            // Réduction proportionnelle, sans agrandissement.
            var factor = Math.Min(1d, Math.Min((double)maxDots / width, (double)MaxHeightDots / height));
            // The width is truncated so it never exceeds maxDots. The height is rounded. Both are
            // kept at least 1.
            var outW = Math.Max(1, (int)(width * factor));
            var outH = Math.Max(1, (int)Math.Round(height * factor));
            var stride = (outW + 7) / 8; // octets par ligne
            var bands = (outH + 7) / 8; // octets par colonne

            var cmd = new byte[7 + stride * 8 * bands];
            cmd[0] = 0x1C; cmd[1] = 0x71; cmd[2] = 0x01; // FS q : logo NV n°1
            // Each size is written as a little-endian low and high byte pair.
            cmd[3] = (byte)(stride % 256); cmd[4] = (byte)(stride / 256);
            cmd[5] = (byte)(bands % 256); cmd[6] = (byte)(bands / 256);

            var p = 7;
            // The loop variable y walks columns, padded up to stride*8. For each column, one byte
            // is written per 8-row band.
            for (var y = 0; y < stride * 8; y++)
            {
                for (var b = 0; b < bands; b++)
                {
                    int bits = 0;
                    for (var i = 0; i < 8; i++)
                    {
                        var row = b * 8 + i;
                        // Stride plus large que l'image : les bits en trop restent à 0 (blanc).
                        if (y < outW && row < outH && IsBlack(bgra, width, height,
                                y * width / outW, (y + 1) * width / outW,
                                row * height / outH, (row + 1) * height / outH))
                            bits |= 0x80 >> i; // bit de poids fort = point du haut
                    }
                    cmd[p++] = (byte)bits;
                }
            }
            return cmd;
        }

        // Luminosité pondérée par l'alpha : un PNG transparent reste du papier (255).
        private static bool IsBlack(byte[] bgra, int width, int height, int x0, int x1, int y0, int y1)
        {
            // The block is widened to at least one pixel and clamped to the image, so that
            // rounding never yields an empty or out-of-range area.
            x1 = Math.Min(width, Math.Max(x0 + 1, x1));
            y1 = Math.Min(height, Math.Max(y0 + 1, y1));
            long coverage = 0;
            var n = 0;
            for (var y = y0; y < y1; y++)
                for (var x = x0; x < x1; x++)
                {
                    var o = (y * width + x) * 4;
                    // The weights 114/587/299 are the BT.601 luma factors applied in B, G, R
                    // order.
                    var luma = (bgra[o] * 114 + bgra[o + 1] * 587 + bgra[o + 2] * 299) / 1000;
                    var alpha = bgra[o + 3];
                    // Alpha 0 counts as 255 (paper), and alpha 255 keeps the pixel's own luma.
                    coverage += 255 - alpha * (255 - luma) / 255; // 255 = blanc
                    n++;
                }
            return coverage < 128L * n; // noir si la luminosité moyenne est sous la moitié
        }
    }
}
