/*
 * Holds the Pos's global look as serializable properties that raise change notifications: palette,
 * order layout direction, product column count and close-button style. CreateDefault builds an
 * instance and sets a light or dark base palette through ApplyPalette. The close button's size is
 * a 34-unit base scaled by GetScaleFactor.
 */
using Brimera.Objects.Config;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Pos
{
    /// <summary>
    /// Configuration visuelle globale du Pos :
    /// palette, layout, nombre de colonnes, etc.
    /// </summary>
    [DataContract]
    public class PosGeneralAppearanceConfig : BaseObject
    {
        /// <summary>
        /// Starts from a clone of DefaultPalette rather than the shared DefaultPalette instance
        /// itself.
        /// </summary>
        private ColorPalette _Palette = ColorPalette.DefaultPalette.Clone();
        [DataMember]
        public ColorPalette Palette
        {
            get => _Palette;
            set
            {
                // The notification fires only when the value differs, so assigning the current
                // value again stays silent; the other setters follow the same rule.
                if (_Palette != value)
                {
                    _Palette = value;
                    NotifyPropertyChanged(nameof(Palette));
                }
            }
        }

        private bool _IsOrderLayoutVertical = true;
        [DataMember]
        public bool IsOrderLayoutVertical
        {
            get => _IsOrderLayoutVertical;
            set
            {
                if (_IsOrderLayoutVertical != value)
                {
                    _IsOrderLayoutVertical = value;
                    NotifyPropertyChanged(nameof(IsOrderLayoutVertical));
                }
            }
        }

        private int _ProductColumns = 3;
        [DataMember]
        public int ProductColumns
        {
            get => _ProductColumns;
            set
            {
                if (_ProductColumns != value)
                {
                    _ProductColumns = value;
                    NotifyPropertyChanged(nameof(ProductColumns));
                }
            }
        }

        /// <summary>
        /// Built with no mode argument, so the initial button uses Layout1 and a size of 34.
        /// </summary>
        private UIImageButtonConfig _CloseButton = CreateDefaultCloseButton();
        [DataMember]
        public UIImageButtonConfig CloseButton
        {
            get => _CloseButton;
            set
            {
                if (_CloseButton != value)
                {
                    _CloseButton = value;
                    NotifyPropertyChanged(nameof(CloseButton));
                }
            }
        }

        /// <summary>
        /// Stores the result of Clone rather than the given palette instance, going through the
        /// Palette setter so that listeners are notified when the value changes.
        /// </summary>
        public void ApplyPalette(ColorPalette colorPalette)
        {
            Palette = colorPalette.Clone();
        }

        private static UIImageButtonConfig CreateDefaultCloseButton(
            EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            double scaleFactor = GetScaleFactor(mode);

            // The int cast truncates the size: Layout2 gives 34 × 0.8 = 27.2, stored as 27, and
            // Layout3 gives 20.4, stored as 20. The color always comes from DefaultPalette,
            // whatever the theme.
            return new UIImageButtonConfig
            {
                ConfigName   = "Image fermeture produit",
                Capacity     = UIImageButtonCapacity.Default_All_Without_Margin,
                Size         = (int)(34 * scaleFactor),
                Margin       = "4",
                Color        = ColorPalette.DefaultPalette.OnSurface,
                Glyph        = "\uE5CD",
            };
        }

        public static PosGeneralAppearanceConfig CreateDefault(
            EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1,
            bool isDarkTheme = false)
        {
            var posGeneralAppearanceConfig = new PosGeneralAppearanceConfig();

            // The dark theme selects BlueDarkPalette; otherwise DefaultPalette is used, which the
            // new instance already holds as a clone.
            var basePalette = isDarkTheme ? ColorPalette.BlueDarkPalette : ColorPalette.DefaultPalette;
            posGeneralAppearanceConfig.ApplyPalette(basePalette);

            return posGeneralAppearanceConfig;
        }

        /// <summary>
        /// Layout1 and any unlisted mode keep full size.
        /// </summary>
        private static double GetScaleFactor(EKioskAppearanceMode mode) => mode switch
        {
            EKioskAppearanceMode.Layout3 => 0.6,
            EKioskAppearanceMode.Layout2 => 0.8,
            _ => 1.0,
        };
    }
}
