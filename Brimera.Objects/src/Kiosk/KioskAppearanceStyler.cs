/*
 * Restyles a kiosk appearance config in place from a handful of preset options: it swaps in a
 * brand palette, scales font sizes and button dimensions, sets corner radii, scales margins, sets
 * the product column count and rescales to a target screen size. Two reflection walks cover the
 * config's object graph, and each descends only into values whose types live in the same assembly
 * as KioskAppearanceConfig. Each walk keeps its own visited set, so any one object is adjusted at
 * most once per walk. The final screen scaling runs after both walks and goes through
 * config.Scale, relative to config.ScaleFactor.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk
{
    public static class KioskAppearanceStyler
    {
        public static void ApplyStyle(
            KioskAppearanceConfig config,
            Brimera.Objects.UIConfig.ColorPalette brandPalette,
            string fontSize,
            string buttonShape,
            string margin,
            int productColumns,
            int targetWidth = 0,
            int targetHeight = 0)
        {
            // A null config makes the whole call a silent no-op.
            if (config == null) return;

            // 2. Palette
            if (brandPalette != null)
            {
                config.Palette = brandPalette.Clone();
                config.ApplyPalette(config.Palette);
            }

            // Unrecognised or null size names give 1.0, which leaves integer font sizes unchanged.
            double fMult = GetFontMultiplier(fontSize);
            var visited = new HashSet<object>();

            // 3. Propagate Scaling and Styling to all levels
            AdjustFontSizesRecursive(config, fMult, visited);
            
            // This needs a fresh set, because reusing the font walk's set would make this walk
            // stop at the root and set no radius or margin.
            AdjustBordersRecursive(config, buttonShape, margin, new HashSet<object>());

            if (config.General != null)
            {
                // The column count is overwritten unconditionally; it is skipped only when General
                // is null.
                config.General.ProductColumns = productColumns;
            }

            // 4. Fine-Grained Scale
            if (targetWidth > 0 && targetHeight > 0)
            {
                // Landscape or square targets use a 1920 reference and portrait targets use 1080:
                // for example, 1280x720 gives 1280/1920 ≈ 0.667, and 1080x1920 gives 1.0.
                double refWidth = (targetWidth >= targetHeight) ? 1920 : 1080;
                double factor = (double)targetWidth / refWidth;
                
                // Apply ONLY difference from CurrentScaleFactor to prevent double-scaling 
                // and avoid re-applying scale for every visual edit.
                double current = config.ScaleFactor;
                // A non-positive ScaleFactor is treated as 1.0 so that the division below stays
                // meaningful.
                if (current <= 0) current = 1.0;
                
                double diff = factor / current;
                // Differences within 1% are ignored: a current 0.667 and a factor of 0.667 give no
                // rescale, while a current 1.0 and a factor of 0.5 call Scale(0.5).
                if (Math.Abs(diff - 1.0) > 0.01)
                {
                    config.Scale(diff);
                }
            }
        }

        /// <summary>
        /// UITextConfig and UIButtonConfig values are scaled as leaves and never descended into.
        /// Values of types from other assemblies, including framework collections and their
        /// elements, are not visited.
        /// </summary>
        private static void AdjustFontSizesRecursive(object obj, double multiplier, HashSet<object> visited)
        {
            if (obj == null) return;
            // Add returns false for an object already seen, which stops cycles and keeps shared
            // instances from being scaled twice.
            if (!visited.Add(obj)) return;

            Type type = obj.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return;

            foreach (var prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead) continue;
                // Properties named Parent or Capacity are never read, whatever their type.
                if (prop.Name == "Parent" || prop.Name == "Capacity") continue; 

                object val = prop.GetValue(obj);
                if (val == null) continue;

                if (val is UITextConfig tc)
                {
                    // Sizes are rounded to whole numbers: 14 with "Petit" becomes 11.9, then 12.
                    if (tc.FontSize.HasValue) 
                        tc.FontSize = (int)Math.Round((double)tc.FontSize.Value * multiplier);
                }
                else if (val is UIButtonConfig bc)
                {
                    if (bc.Text?.FontSize.HasValue == true) 
                        bc.Text.FontSize = (int)Math.Round((double)bc.Text.FontSize.Value * multiplier);
                    
                    // Also scale button dimensions (e.g. Sidebar Width)
                    if (bc.Border != null)
                    {
                        // Button height and width use the font multiplier, so a width of 200
                        // becomes 240 with "Grand".
                        if (bc.Border.Height.HasValue) bc.Border.Height = (int)Math.Round((double)bc.Border.Height.Value * multiplier);
                        if (bc.Border.Width.HasValue) bc.Border.Width = (int)Math.Round((double)bc.Border.Width.Value * multiplier);
                    }
                }
                else if (val.GetType().Assembly == typeof(KioskAppearanceConfig).Assembly)
                {
                    AdjustFontSizesRecursive(val, multiplier, visited);
                }
            }
        }

        private static void AdjustBordersRecursive(object obj, string buttonShape, string marginOption, HashSet<object> visited)
        {
            if (obj == null) return;
            if (!visited.Add(obj)) return;

            Type type = obj.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return;

            // This result is the same at every level of the recursion, since the option string
            // never changes.
            double mMult = GetMarginMultiplier(marginOption);

            foreach (var prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!prop.CanRead) continue;
                if (prop.Name == "Parent" || prop.Name == "Capacity") continue;

                object val = prop.GetValue(obj);
                if (val == null) continue;

                if (val is UIButtonConfig bc)
                {
                    if (bc.Border != null)
                    {
                        // Any existing radius is replaced, and "Pilule" gives buttons 999 but
                        // plain borders 16.
                        bc.Border.CornerRadius = GetButtonCornerRadius(buttonShape);
                        // A multiplier of 1.0 leaves margin strings byte-for-byte untouched.
                        if (mMult != 1.0 && !string.IsNullOrEmpty(bc.Border.Margin))
                            bc.Border.Margin = ScaleMargin(bc.Border.Margin, mMult);
                    }
                }
                else if (val is UIBorderConfig bdc)
                {
                    bdc.CornerRadius = GetBorderCornerRadius(buttonShape);
                    if (mMult != 1.0 && !string.IsNullOrEmpty(bdc.Margin))
                        bdc.Margin = ScaleMargin(bdc.Margin, mMult);
                }
                else if (val.GetType().Assembly == typeof(KioskAppearanceConfig).Assembly)
                {
                    AdjustBordersRecursive(val, buttonShape, marginOption, visited);
                }
            }
        }

        /// <summary>
        /// Every lookup falls back to a neutral default for unknown input: 1.0 for the multipliers
        /// and "12" for the radii.
        /// </summary>
        private static double GetFontMultiplier(string size) => size switch { "Petit" => 0.85, "Grand" => 1.2, _ => 1.0 };
        private static double GetMarginMultiplier(string option) => option switch { "Étroites" => 0.5, "Généreuses" => 1.5, _ => 1.0 };
        private static string GetButtonCornerRadius(string shape) => shape switch { "Carrés" => "0", "Pilule" => "999", _ => "12" };
        private static string GetBorderCornerRadius(string shape) => shape switch { "Carrés" => "0", "Pilule" => "16", _ => "12" };
        
        /// <summary>
        /// Each comma-separated part that parses as a number is scaled and rounded, and the other
        /// parts are kept verbatim. For example, "10, 20" with 1.5 gives "15,30", because the space
        /// is lost when numeric parts are rewritten trimmed.
        /// </summary>
        private static string ScaleMargin(string value, double multiplier)
        {
            if (string.IsNullOrWhiteSpace(value)) return value;
            var parts = value.Split(',');
            return string.Join(",", parts.Select(p => 
                double.TryParse(p.Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double d) 
                    ? ((int)Math.Round(d * multiplier)).ToString() 
                    : p
            ));
        }
    }
}
