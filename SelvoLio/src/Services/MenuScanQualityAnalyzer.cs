using System;
using System.Collections.Generic;
using SkiaSharp;

namespace SelvoLio.Services
{
    /// <summary>
    /// Geometric preflight of the menu scan capture. It only judges the *view* — sharpness
    /// (Laplacian variance), light level, glare and card/image ratio — and never reads the
    /// card's text content.
    ///
    /// The live-preview thresholds are relaxed: a moving preview frame is motion-blurred by
    /// nature, so blocking on photo sharpness would punish every still frame and the operator
    /// would never get a usable capture.
    /// </summary>
    public static class MenuScanQualityAnalyzer
    {
        // Below this width and height a photo cannot resolve enough detail: catches a thumbnail capture.
        private const int MinPhotoWidth = 1000;

        // Sharpness floors — Laplacian variance on grayscale, width scaled to at most 640 px.
        private const double SharpnessBadPhoto = 45;
        private const double SharpnessWarnPhoto = 110;
        private const double SharpnessBadPreview = 12;
        private const double SharpnessWarnPreview = 30;

        // Light level, mean luminance 0..255.
        private const double BrightnessDark = 60;
        private const double BrightnessVeryDark = 38;
        private const double BrightnessBright = 225;

        // Glare = share of near-white pixels in the image.
        private const double GlareWarn = 0.04;
        private const double GlareBad = 0.10;

        // Card/image ratio = share of the image occupied by the card.
        private const double FillWarn = 0.30;
        private const double FillBad = 0.15;

        // Analysis width: large enough for a stable Laplacian, small enough to stay cheap.
        private const int AnalysisWidth = 640;

        /// <summary>Analyzes encoded image bytes (JPEG/PNG).</summary>
        /// <param name="imageBytes">Encoded image, as captured by the host.</param>
        /// <param name="isPreview">True for a live-preview frame: relaxes sharpness thresholds.</param>
        public static MenuScanQuality Analyze(byte[] imageBytes, bool isPreview)
        {
            if (imageBytes == null || imageBytes.Length == 0)
            {
                return Unreadable();
            }

            try
            {
                using var decoded = SKBitmap.Decode(imageBytes);
                // A zero-sized decode would make the scale and the ratios meaningless.
                if (decoded == null || decoded.Width == 0 || decoded.Height == 0)
                {
                    return Unreadable();
                }

                // The decoded bitmap is disposed when this returns, so the analysis must not hold
                // on to it.
                return Analyze(decoded, isPreview);
            }
            catch
            {
                return Unreadable();
            }
        }

        private static MenuScanQuality Analyze(SKBitmap original, bool isPreview)
        {
            int sourceWidth = original.Width;
            int sourceHeight = original.Height;

            using var gray = ToGrayscale(original);
            int width = gray.Width;
            int height = gray.Height;
            byte[] luminance = gray.Bytes;
            int rowBytes = gray.RowBytes;

            // Unpack the (possibly row-padded) grayscale pixels into tight rows.
            var pixels = new byte[width * height];
            double sum = 0;
            int bright = 0;
            int mid = 0;

            for (int y = 0; y < height; y++)
            {
                // Rows may be padded, so a row starts at y × rowBytes while pixel x sits at offset
                // x. Indexing by width here would drift on padded bitmaps.
                int source = y * rowBytes;
                int destination = y * width;
                for (int x = 0; x < width; x++)
                {
                    byte value = luminance[source + x];
                    pixels[destination + x] = value;
                    sum += value;
                    // Near-white pixels feed the glare ratio.
                    if (value >= 250) bright++;
                    if (value >= 140) mid++;
                }
            }

            // pixelCount is at least 9 because of the floor in ToGrayscale, so none of these
            // divisions is by zero.
            double pixelCount = width * height;
            double brightness = sum / pixelCount;
            double glareRatio = bright / pixelCount;
            double fillRatio = mid / pixelCount;
            double sharpness = LaplacianVariance(pixels, width, height);

            // The original dimensions are passed on, not the analysis size. The resolution check
            // therefore judges the captured photo and not the 640 px copy.
            return Judge(sharpness, brightness, glareRatio, fillRatio, sourceWidth, sourceHeight, isPreview);
        }

        private static MenuScanQuality Judge(
            double sharpness,
            double brightness,
            double glareRatio,
            double fillRatio,
            int width,
            int height,
            bool isPreview)
        {
            var issues = new List<string>();
            EMenuScanVerdict verdict = EMenuScanVerdict.Good;
            string hint = null;

            void Raise(EMenuScanVerdict level, string issue, string tip)
            {
                issues.Add(issue);
                // The verdict only ever escalates and is never lowered by a later milder issue.
                // This relies on the numeric order of the enum values, with Good below Warning
                // below Bad.
                if (level > verdict)
                {
                    verdict = level;
                }
                // Only the first raised issue sets the hint, so the order of the checks below
                // decides which tip the operator sees. Light is checked first, then sharpness,
                // glare, fill and resolution.
                hint ??= tip;
            }

            double sharpnessBad = isPreview ? SharpnessBadPreview : SharpnessBadPhoto;
            double sharpnessWarn = isPreview ? SharpnessWarnPreview : SharpnessWarnPhoto;

            // Light first: a dark or blown-out frame carries no usable sharpness signal either.
            if (brightness <= BrightnessVeryDark)
            {
                Raise(EMenuScanVerdict.Bad, "Photo trop sombre", "Trop sombre : allumez la lumière");
            }
            else if (brightness <= BrightnessDark)
            {
                Raise(EMenuScanVerdict.Warning, "Éclairage faible", "Éclairage faible : rapprochez une lampe");
            }
            else if (brightness >= BrightnessBright)
            {
                Raise(EMenuScanVerdict.Warning, "Photo surexposée", "Trop de lumière : écartez la source");
            }

            // With isPreview set, the floors drop from 45/110 to 12/30.
            if (sharpness <= sharpnessBad)
            {
                Raise(EMenuScanVerdict.Bad, "Photo floue", "Flou : stabilisez l'appareil");
            }
            else if (sharpness <= sharpnessWarn)
            {
                Raise(EMenuScanVerdict.Warning, "Netteté limite", "Peu net : tenez l'appareil immobile");
            }

            if (glareRatio >= GlareBad)
            {
                Raise(EMenuScanVerdict.Bad, "Reflet important", "Reflet : inclinez la carte ou l'appareil");
            }
            else if (glareRatio >= GlareWarn)
            {
                Raise(EMenuScanVerdict.Warning, "Reflet détecté", "Reflet : changez légèrement d'angle");
            }

            if (fillRatio <= FillBad)
            {
                Raise(EMenuScanVerdict.Bad, "Carte trop petite dans l'image", "Rapprochez-vous de la carte");
            }
            else if (fillRatio <= FillWarn)
            {
                Raise(EMenuScanVerdict.Warning, "Carte petite dans l'image", "Rapprochez-vous, la carte doit remplir le cadre");
            }

            // A photo that resolves too little cannot be read even when perfectly framed. The
            // preview is a display-sized stream, so this never applies to it.
            if (!isPreview && width < MinPhotoWidth && height < MinPhotoWidth)
            {
                // Both sides must fall short for this to fire. For example, 1200×800 passes and
                // only something like 900×700 is rejected.
                Raise(EMenuScanVerdict.Bad, "Définition insuffisante", "Définition trop faible pour lire le texte");
            }

            return new MenuScanQuality(
                verdict,
                hint ?? "Cadrage correct",
                issues,
                sharpness,
                brightness,
                glareRatio,
                fillRatio,
                width,
                height);
        }

        /// <summary>Variance of the 4-neighbour Laplacian: standard sharpness metric.</summary>
        private static double LaplacianVariance(byte[] luminance, int width, int height)
        {
            // This is unreachable from ToGrayscale's output, but it keeps the indexing below in
            // range for any caller.
            if (width < 3 || height < 3)
            {
                return 0;
            }

            double total = 0;
            double totalSquared = 0;
            int count = 0;

            // The border rows and columns are skipped because their neighbours fall outside the
            // image.
            for (int y = 1; y < height - 1; y++)
            {
                int row = y * width;
                int above = row - width;
                int below = row + width;

                for (int x = 1; x < width - 1; x++)
                {
                    int response = luminance[above + x]
                        + luminance[below + x]
                        + luminance[row + x - 1]
                        + luminance[row + x + 1]
                        - (4 * luminance[row + x]);

                    total += response;
                    // The response lies in −1020..1020. The square is accumulated in double so
                    // that the sum over some 300 000 pixels cannot overflow.
                    totalSquared += (double)response * response;
                    count++;
                }
            }

            if (count == 0)
            {
                return 0;
            }

            double mean = total / count;
            // Variance is E[r²] − mean². A flat image gives 0, which falls below every sharpness
            // floor and is judged blurred.
            return (totalSquared / count) - (mean * mean);
        }

        /// <summary>
        /// Renders a bounded grayscale copy. A fresh bitmap (rather than an intermediate
        /// surface) keeps row padding explicit, so the analysis can index rows blindly.
        /// </summary>
        private static SKBitmap ToGrayscale(SKBitmap source)
        {
            // Only width is bounded, and the height follows the same factor to keep the aspect
            // ratio. Images narrower than 640 px are kept at their size.
            double scale = source.Width > AnalysisWidth
                ? (double)AnalysisWidth / source.Width
                : 1d;
            // The floor of 3 guarantees at least one interior pixel for the Laplacian. For
            // example, 4000×3000 scales by 0.16 to 640×480, and 2000×10 gives 640×3 instead of
            // 640×3.2 truncated to below 3.
            int width = Math.Max(3, (int)(source.Width * scale));
            int height = Math.Max(3, (int)(source.Height * scale));

            var destination = new SKBitmap(new SKImageInfo(width, height, SKColorType.Gray8, SKAlphaType.Opaque));
            using var canvas = new SKCanvas(destination);
            canvas.DrawBitmap(
                source,
                new SKRect(0, 0, width, height),
                new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None),
                null);
            // The canvas is flushed so that destination holds the drawn pixels before it is
            // returned and read.
            canvas.Flush();
            return destination;
        }

        /// <summary>
        /// All metrics and dimensions are 0, so callers cannot tell an unreadable image from a
        /// measured one by metrics alone. They must rely on the Bad verdict and the issue text.
        /// </summary>
        private static MenuScanQuality Unreadable() => new(
            EMenuScanVerdict.Bad,
            "Image illisible",
            new[] { "Image illisible" },
            0,
            0,
            0,
            0,
            0,
            0);
    }
}
