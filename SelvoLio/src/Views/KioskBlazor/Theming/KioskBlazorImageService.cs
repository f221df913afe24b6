using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Brimera.Objects;
using Brimera.ApplicationObjects;

namespace SelvoLio.Views.KioskBlazor.Theming
{
    /// <summary>
    /// Resolver of UIConfig <c>BlobCode</c> image references into embedded-WebView URLs.
    /// Files in the data directory are served through the blob asset route; missing files fall
    /// back to the images known to the host session and the bundled defaults.
    /// </summary>
    public sealed class KioskBlazorImageService
    {
        /// <summary>
        /// 1048576 bytes is 1 MiB, the size budget for a product's ImagePath file.
        /// </summary>
        private const long MaxFullImageLength = 1048576L;
        /// <summary>
        /// Keys compare with the default ordinal comparer, so references differing only in case are
        /// cached separately. Null results are cached too, so a miss stays null until Clear.
        /// </summary>
        private readonly Dictionary<string, string> _UrlCache = new();
        private readonly Lock _CacheLock = new();
        private static readonly HashSet<string> S_EmbeddedImages = new(StringComparer.OrdinalIgnoreCase)
        {
            "drapeau_allemand.png", "drapeau_angleterre.png", "drapeau_espagne.png", "drapeau_france.png",
            "emp05.png", "fond_kiosk.png", "kioskpayment05.png", "payment_card.gif", "pmr_kiosk.png",
            "pospayment05.png", "surplace05.png", "wallpaper01.png",
        };
        private static readonly HashSet<string> S_RclDefaultImages = new(StringComparer.OrdinalIgnoreCase)
        {
            "order_completed_gif_1.gif", "order_completed_gif_2.gif", "order_completed_gif_3.gif",
            "payment_gif_1.gif", "payment_gif_2.gif", "payment_gif_3.gif", "payment_gif_4.gif",
            "payment_gif_5.gif",
        };

        /// <summary>
        /// Resolves one stored blob reference into a browser-loadable URL and caches the result.
        /// Empty references and empty or unreadable blobs return <c>null</c> so the image
        /// renders nothing.
        /// </summary>
        public string Resolve(string blobCode)
        {
            if (string.IsNullOrWhiteSpace(blobCode))
            {
                return null;
            }

            // The lock is released while the URL is built. Two concurrent misses may both build,
            // and the last write wins with an equivalent value.
            lock (_CacheLock)
            {
                if (_UrlCache.TryGetValue(blobCode, out var url))
                {
                    return url;
                }
            }

            // long.MaxValue disables the size cap for plain references.
            var built = BuildUrl(blobCode, long.MaxValue);
            lock (_CacheLock)
            {
                _UrlCache[blobCode] = built;
            }
            return built;
        }

        /// <summary>
        /// Resolves product media: <c>ImagePath</c> wins when it fits the size budget, otherwise
        /// the full image is used.
        /// </summary>
        public string ResolveProduct(Product product, EKioskImageSize size)
        {
            // The bounded lookup is not cached. When ImagePath is missing, empty or larger than 1
            // MiB, the full ImageSource is used, and that result is cached.
            return ResolveBounded(product.ImagePath, MaxFullImageLength)
                   ?? Resolve(product.ImageSource);
        }

        /// <summary>Clears the resolved-URL cache.</summary>
        public void Clear()
        {
            lock (_CacheLock)
            {
                _UrlCache.Clear();
            }
        }

        private string ResolveBounded(string blobCode, long maxLength)
        {
            if (string.IsNullOrWhiteSpace(blobCode)) return null;
            return BuildUrl(blobCode, maxLength);
        }

        private static string ResolveEmbedded(string blobCode)
        {
            // Images known to the host session first; otherwise the bundled kiosk images
            // and the component library's defaults.
            var live = SelvoLio.Views.BlazorShared.BlazorHostSession.TouchImageUrl(blobCode);
            if (live != null) return live;

            // For example, "V4/pmr-kiosk" becomes "pmr_kiosk.png", which matches the bundled set.
            var key = blobCode.Replace("V4/", "", StringComparison.OrdinalIgnoreCase)
                              .Replace('-', '_');
            if (!Path.HasExtension(key)) key += ".png";
            if (S_EmbeddedImages.Contains(key))
                return "/img/kiosk/" + Uri.EscapeDataString(key);
            if (S_RclDefaultImages.Contains(key))
                return "/_content/Brimera.CarreWebComponents/defaults/" + Uri.EscapeDataString(key);
            return null;
        }

        private static string BuildUrl(string blobCode, long maxLength)
        {
            try
            {
                var dataDir = BusinessContext.Current?.GetDataDirPath();
                if (string.IsNullOrEmpty(dataDir)) return null;

                var segments = blobCode.Replace('\\', '/')
                                       .Split('/', StringSplitOptions.RemoveEmptyEntries);
                // Splitting on both slash kinds lets stored Windows-style paths map onto the data
                // directory on any platform.
                var info = new FileInfo(Path.Combine(dataDir, Path.Combine(segments)));
                if (!info.Exists)
                {
                    return ResolveEmbedded(blobCode);
                }
                // An existing file that is empty or over budget returns null without trying the
                // embedded fallbacks.
                if (info.Length <= 0 || info.Length > maxLength) return null;

                var route = string.Join('/', segments.Select(Uri.EscapeDataString));
                // The ticks query changes whenever the file is rewritten, so the WebView refetches
                // instead of serving a stale copy.
                return $"/blob/{route}?v={info.LastWriteTimeUtc.Ticks}";
            }
            catch
            {
                // Any failure, such as an I/O error or an invalid path, renders as no image rather
                // than throwing into rendering.
                return null;
            }
        }
    }
}
