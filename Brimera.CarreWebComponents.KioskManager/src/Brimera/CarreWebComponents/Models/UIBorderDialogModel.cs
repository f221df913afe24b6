/*
 * Backs a dialog that edits one UIBorderConfig in place, covering colors, border width, corner
 * radius, size and margin through sub-dialogs opened from the BlazorDialogService. Each Select
 * method opens a sub-dialog seeded with the current value and, when confirmed, writes the result
 * into the matching Override property. The Reset methods clear those overrides again. Which
 * editors are offered is fixed once, in the constructor, from the config's capacity bit flags.
 * Size can also be edited as a percentage clamped to 10–100, and GoBackward reports false through
 * Callback before closing.
 */
namespace Brimera.CarreWebComponents.Models
{
    using Brimera.CarreWebComponents.Services;
    using Brimera.Objects.UIConfig;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    ///     Modele de dialogue d'edition d'un cadre.
    /// </summary>
    public class UIBorderDialogModel : BlazorDialogModelBase
    {
        private readonly BlazorDialogService _DialogService;
        /// <summary>
        /// The palette and the two used-color collections are passed on unchanged to each color
        /// selection dialog, and all three may be null.
        /// </summary>
        private readonly ColorPalette? _ColorPalette;
        private readonly IReadOnlyList<string>? _UsedColors;
        private readonly IReadOnlyDictionary<string, string>? _UsedColorPaths;

        /// <summary>
        /// Every edit mutates this object directly, so the caller that owns it sees each change as
        /// soon as a sub-dialog confirms, with no separate commit step.
        /// </summary>
        public UIBorderConfig BorderConfig { get; }
        public ColorPalette? Palette => _ColorPalette;

        // Flags de capacité (derived from UIBorderCapacity)
        public bool CanEditBackColor { get; private set; }
        public bool CanEditBorderColor { get; private set; }
        public bool CanEditBorderWidth { get; private set; }
        public bool CanEditCornerRadius { get; private set; }
        public bool CanEditHeight { get; private set; }
        public bool CanEditWidth { get; private set; }
        public bool CanEditMargin { get; private set; }
        public bool SizeAsPercent { get; }

        /// <summary>
        ///     True quand en mode avancé.
        /// </summary>
        public bool IsAdvancedMode { get; set; }

        /// <summary>
        ///     Callback appele avec false lors du retour en arriere.
        /// </summary>
        public Action<bool?>? Callback { get; set; }

        /// <summary>
        /// A null borderConfig is replaced by a new UIBorderConfig, so BorderConfig is never null
        /// afterwards.
        /// </summary>
        public UIBorderDialogModel(BlazorDialogService dialogService,
                                   string title,
                                   UIBorderConfig? borderConfig = null,
                                   bool sizeAsPercent = false,
                                   ColorPalette? colorPalette = null,
                                   IReadOnlyList<string>? usedColors = null,
                                   IReadOnlyDictionary<string, string>? usedColorPaths = null,
                                   bool isAdvanced = false)
        {
            _DialogService = dialogService;
            _ColorPalette = colorPalette;
            _UsedColors = usedColors;
            _UsedColorPaths = usedColorPaths;
            Title = title;
            BorderConfig = borderConfig ?? new UIBorderConfig();
            SizeAsPercent = sizeAsPercent;
            IsAdvancedMode = isAdvanced;

            // Capacity is read only here, so the CanEdit flags are a snapshot and later changes to
            // Capacity do not update them. Each flag tests one bit of the mask: a mask holding
            // only CanEditHeight enables just the height editor.
            var cap = BorderConfig.Capacity;
            CanEditBackColor = (cap & UIBorderCapacity.CanEditBackColor) != 0;
            CanEditBorderColor = (cap & UIBorderCapacity.CanEditBorderColor) != 0;
            CanEditBorderWidth = (cap & UIBorderCapacity.CanEditBorderWidth) != 0;
            CanEditCornerRadius = (cap & UIBorderCapacity.CanEditCornerRadius) != 0;
            CanEditHeight = (cap & UIBorderCapacity.CanEditHeight) != 0;
            CanEditWidth = (cap & UIBorderCapacity.CanEditWidth) != 0;
            CanEditMargin = (cap & UIBorderCapacity.CanEditMargin) != 0;
        }

        /// <summary>
        /// The callback runs before RequestClose, so the caller receives false while the dialog is
        /// still open. With no callback set, the dialog simply closes.
        /// </summary>
        public void GoBackward()
        {
            Callback?.Invoke(false);
            RequestClose();
        }

        public void SelectBackColor()
        {
            // The picker starts on the override when one exists and on the base color otherwise.
            // Cancelling leaves the override untouched.
            _DialogService.ShowColorSelectDialog("Couleur de fond", BorderConfig.OverrideBackColor ?? BorderConfig.BackColor,
                (ok, color) => { if (ok) BorderConfig.OverrideBackColor = color; }, _ColorPalette, _UsedColors, _UsedColorPaths);
        }

        public void SelectBorderColor()
        {
            _DialogService.ShowColorSelectDialog("Couleur bordure", BorderConfig.OverrideBorderColor ?? BorderConfig.BorderColor,
                (ok, color) => { if (ok) BorderConfig.OverrideBorderColor = color; }, _ColorPalette, _UsedColors, _UsedColorPaths);
        }

        public void SelectBorderWidth()
        {
            // Confirming with no value sets the override to null, which has the same effect as
            // ResetBorderWidth. The double result is cast to int, so a fractional value is
            // truncated: 3.9 becomes 3.
            _DialogService.ShowNumberDialog("Épaisseur bordure", null, BorderConfig.BorderWidth, 0, 50, 1, 0, false, "px",
                (ok, val) => { if (ok == true) BorderConfig.OverrideBorderWidth = val.HasValue ? (int)val.Value : null; });
        }

        public void SelectCornerRadius()
        {
            // The corner radius is a string, so only its first number seeds the dialog. The result
            // is written back as a whole-number string rather than an int.
            _DialogService.ShowNumberDialog("Arrondi", null, ParseFirst(BorderConfig.CornerRadius), 0, 100, 1, 0, false, "px",
                (ok, val) => { if (ok == true) BorderConfig.OverrideCornerRadius = val.HasValue ? val.Value.ToString("0") : null; });
        }

        public void SelectHeight()
        {
            _DialogService.ShowNumberDialog("Hauteur", null, BorderConfig.Height, 0, 2000, 1, 0, false, "px",
                (ok, val) => { if (ok == true) BorderConfig.OverrideHeight = val.HasValue ? (int)val.Value : null; });
        }

        public void SelectWidth()
        {
            _DialogService.ShowNumberDialog("Largeur", null, BorderConfig.Width, 0, 2000, 1, 0, false, "px",
                (ok, val) => { if (ok == true) BorderConfig.OverrideWidth = val.HasValue ? (int)val.Value : null; });
        }

        public void SelectMargin()
        {
            // The margin string is passed in and stored back as is, with no parsing or checking
            // here.
            _DialogService.ShowMarginDialog("Marges (Gauche,Haut,Droite,Bas)", BorderConfig.Margin,
                (ok, val) => { if (ok == true) BorderConfig.OverrideMargin = val; });
        }

        public void ResetBackColor() => BorderConfig.OverrideBackColor = null;
        public void ResetBorderColor() => BorderConfig.OverrideBorderColor = null;
        public void ResetBorderWidth() => BorderConfig.OverrideBorderWidth = null;
        public void ResetCornerRadius() => BorderConfig.OverrideCornerRadius = null;
        public void ResetHeight() => BorderConfig.OverrideHeight = null;
        public void ResetWidth() => BorderConfig.OverrideWidth = null;
        public void ResetMargin() => BorderConfig.OverrideMargin = null;
        /// <summary>
        /// Unlike the other resets, these two clear the percent value itself rather than an
        /// override.
        /// </summary>
        public void ResetHeightPercent() => BorderConfig.HeightPercent = null;
        public void ResetWidthPercent() => BorderConfig.WidthPercent = null;

        /// <summary>
        ///     Pourcentage de hauteur du cadre (10-100%).
        /// </summary>
        public int HeightPct
        {
            // Falls back to 100 when no percent is set and rounds to the nearest integer, so 33.6
            // gives 34.
            get => (int)Math.Round(BorderConfig.HeightPercentOrDefault ?? 100.0);
        }

        public int WidthPct
        {
            get => (int)Math.Round(BorderConfig.WidthPercentOrDefault ?? 100.0);
        }

        public void SetHeightPct(int value)
        {
            // Clamping keeps the stored value within MinSizePercent..MaxSizePercent, so 5 becomes
            // 10 and 150 becomes 100.
            BorderConfig.HeightPercent = Math.Clamp(value, MinSizePercent, MaxSizePercent);
        }

        public void SetWidthPct(int value)
        {
            BorderConfig.WidthPercent = Math.Clamp(value, MinSizePercent, MaxSizePercent);
        }

        /// <summary>
        /// Each step moves one from the rounded current value. At a limit the clamp absorbs the
        /// step, so incrementing at 100 stores 100 again.
        /// </summary>
        public void IncrementHeightPct() => SetHeightPct(HeightPct + 1);
        public void DecrementHeightPct() => SetHeightPct(HeightPct - 1);
        public void IncrementWidthPct() => SetWidthPct(WidthPct + 1);
        public void DecrementWidthPct() => SetWidthPct(WidthPct - 1);

        public void SelectHeightPct()
        {
            // The dialog uses the same limits, and its result still goes through SetHeightPct.
            // Confirming with no value leaves the percent unchanged, unlike the pixel dialogs,
            // which clear their override in that case.
            _DialogService.ShowNumberDialog(
                "Hauteur",
                null,
                HeightPct,
                MinSizePercent,
                MaxSizePercent,
                1,
                0,
                false,
                "%",
                (ok, val) => { if (ok == true && val.HasValue) SetHeightPct((int)val.Value); });
        }

        public void SelectWidthPct()
        {
            _DialogService.ShowNumberDialog(
                "Largeur",
                null,
                WidthPct,
                MinSizePercent,
                MaxSizePercent,
                1,
                0,
                false,
                "%",
                (ok, val) => { if (ok == true && val.HasValue) SetWidthPct((int)val.Value); });
        }

        /// <summary>
        /// These bounds are shared by the percent setters and the percent dialogs.
        /// </summary>
        public const int MinSizePercent = 10;
        public const int MaxSizePercent = 100;

        /// <summary>
        /// Splits the string on commas and spaces and parses the first token with the invariant
        /// culture, so "8, 4 4 8" gives 8. Null, blank or unparsable input gives 0.
        /// </summary>
        private static double ParseFirst(string? value)
        {
            if (string.IsNullOrWhiteSpace(value)) return 0;
            return double.TryParse(value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0;
        }
    }
}
