/*
 * Configures an upsell page variant that adds three bordered panels to what KioskUpSellConfigBase
 * holds: a header, a body and a central product area. The section it reports is always
 * ItemUpSelling. CreateDefault sets the inherited columns, title, overlay, decline button, item
 * button, price text and spacing to null and builds fresh panels. ApplyPalette lets the base class
 * colour its own members before colouring the three panels.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk
{
    [DataContract]
    public class KioskExternalUpSellProductPageNameConfig : KioskUpSellConfigBase
    {
        /// <summary>
        /// The field initializers call the same factories that CreateDefault uses, with the Layout1
        /// default, so even a plain new instance has all three panels.
        /// </summary>
        private UIBorderConfig _HeaderPanel = CreateDefaultHeaderPanel();
        private UIBorderConfig _BodyPanel = CreateDefaultBodyPanel();
        private UIBorderConfig _CenterPanel = CreateDefaultCenterPanel();
        public override EKioskSection KioskSection => EKioskSection.ItemUpSelling;
        public static KioskExternalUpSellProductPageNameConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
        {
            // Because the inherited members are set to null, code that reads them from a default
            // instance must allow for null. Each call builds new panel objects, so two defaults
            // never share a panel.
            return new KioskExternalUpSellProductPageNameConfig
            {
                ProductColumns = null,
                Title = null,
                OverlayBorder = null,
                DeclineButton = null,
                ProductItemButton = null,
                ProductItemPriceText = null,
                ItemSpacing = null,
                HeaderPanel = CreateDefaultHeaderPanel(appearanceMode),
                BodyPanel = CreateDefaultBodyPanel(appearanceMode),
                CenterPanel = CreateDefaultCenterPanel(appearanceMode),
            };
        }

        public override void ApplyPalette(ColorPalette palette)
        {
            // The base members are coloured first and the panels after them. A null panel is
            // skipped rather than throwing.
            base.ApplyPalette(palette);
            HeaderPanel?.ApplyPalette(palette);
            BodyPanel?.ApplyPalette(palette);
            CenterPanel?.ApplyPalette(palette);
        }

        [DataMember]
        public UIBorderConfig HeaderPanel
        {
            get => _HeaderPanel;
            set
            {
                // The change event is raised only when the new panel differs by != from the stored
                // one. BodyPanel and CenterPanel behave the same way.
                if (_HeaderPanel != value)
                {
                    _HeaderPanel = value;
                    NotifyPropertyChanged(nameof(HeaderPanel));
                }
            }
        }

        [DataMember]
        public UIBorderConfig BodyPanel
        {
            get => _BodyPanel;
            set
            {
                if (_BodyPanel != value)
                {
                    _BodyPanel = value;
                    NotifyPropertyChanged(nameof(BodyPanel));
                }
            }
        }

        [DataMember]
        public UIBorderConfig CenterPanel
        {
            get => _CenterPanel;
            set
            {
                if (_CenterPanel != value)
                {
                    _CenterPanel = value;
                    NotifyPropertyChanged(nameof(CenterPanel));
                }
            }
        }

        private static UIBorderConfig CreateDefaultHeaderPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            // The header and body panels differ only in name and role (Surface for the header,
            // Background for the body). Both draw no border line (width 0, transparent colour),
            // and their Capacity allows only the back colour to be edited.
            return new UIBorderConfig
            {
                Role = UIBorderRole.Surface,
                ConfigName = "Panneau entête upsell article externe",
                Capacity = UIBorderCapacity.CanEditBackColor,
                BorderWidth = 0,
                BorderColor = "Transparent",
            };
        }

        private static UIBorderConfig CreateDefaultBodyPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIBorderConfig
            {
                Role = UIBorderRole.Background,
                ConfigName = "Panneau body upsell article externe",
                Capacity = UIBorderCapacity.CanEditBackColor,
                BorderWidth = 0,
                BorderColor = "Transparent",
            };
        }

        private static UIBorderConfig CreateDefaultCenterPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            // This is the only panel whose Capacity also allows the border width and border colour
            // to be edited. It starts WhiteSmoke, with corner radius "10" and margin "4", and
            // still has no visible border line.
            return new UIBorderConfig
            {
                Role = UIBorderRole.Surface,
                ConfigName = "Zone produits upsell article externe",
                Capacity =
                    UIBorderCapacity.CanEditBorderWidth |
                    UIBorderCapacity.CanEditBackColor |
                    UIBorderCapacity.CanEditBorderColor,
                BackColor = "WhiteSmoke",
                CornerRadius = "10",
                Margin = "4",
                BorderWidth = 0,
                BorderColor = "Transparent",
            };
        }
    }
}
