/*
 * Configures the kiosk's item upsell pages, adding three panel borders (header, body and a center
 * product zone) to what KioskUpSellConfigBase provides. The panel fields are filled by their
 * factories at construction, and CreateDefault replaces them with fresh ones while setting the
 * base's columns, title, overlay, decline button, product item button, price text and spacing to
 * null. ApplyPalette runs the base first and then each panel that is set; ApplyFont only defers to
 * the base.
 */
using System.Runtime.Serialization;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk;

/// <summary>
/// Mise en page dédiée à l'app kiosk pour les pages d'upsell item ouvertes depuis OrderMainView.
/// La structure reprend celle de KioskUpSellConfig, mais le layout des produits suit les anciens boutons
/// produits de la fenêtre principale commande.
/// </summary>
[DataContract]
public class KioskItemUpSellConfig : KioskUpSellConfigBase
{
    /// <summary>
    /// Surcharge de l'enum qui référence la configuration dans les collections de KioskSetting
    /// </summary>
    public override EKioskSection KioskSection => EKioskSection.ItemUpSelling;

    /// <summary>
    /// The base members are nulled rather than given defaults, so code reading them must accept
    /// null; KioskItemLayoutMigration.Adopt, for one, clones its fallback when given a null button.
    /// </summary>
    public static KioskItemUpSellConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1) => new KioskItemUpSellConfig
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
        CenterPanel = CreateDefaultCenterPanel(appearanceMode)
    };

    /// <summary>
    /// The initializers build each panel with the default mode, so even a plain new instance has
    /// all three panels.
    /// </summary>
    private UIBorderConfig _HeaderPanel = CreateDefaultHeaderPanel();
    [DataMember]
    public UIBorderConfig HeaderPanel
    {
        get => _HeaderPanel;
        set
        {
            if (_HeaderPanel != value)
            {
                _HeaderPanel = value;
                NotifyPropertyChanged(nameof(HeaderPanel));
            }
        }
    }

    private UIBorderConfig _BodyPanel = CreateDefaultBodyPanel();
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

    private UIBorderConfig _CenterPanel = CreateDefaultCenterPanel();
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

    private static UIBorderConfig CreateDefaultHeaderPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
    {
        Role = UIBorderRole.Surface,
        ConfigName = "Panneau entête upsell article",
        Capacity = UIBorderCapacity.CanEditBackColor,

        BorderWidth = 0,
        BorderColor = "Transparent",
    };

    private static UIBorderConfig CreateDefaultBodyPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
    {
        Role = UIBorderRole.Background,
        ConfigName = "Panneau body upsell article",
        Capacity = UIBorderCapacity.CanEditBackColor,

        BorderWidth = 0,
        BorderColor = "Transparent",
    };

    /// <summary>
    /// Unlike header and body, the center zone fixes a WhiteSmoke back color, radius 10 and margin
    /// 4, and its capacity flags also allow editing the border width and color.
    /// </summary>
    private static UIBorderConfig CreateDefaultCenterPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
    {
        Role = UIBorderRole.Surface,
        ConfigName = "Zone produits upsell article",
        Capacity = UIBorderCapacity.CanEditBorderWidth | UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditBorderColor,

        BackColor = "WhiteSmoke",
        CornerRadius = "10",
        Margin = "4",
        BorderWidth = 0,
        BorderColor = "Transparent",
    };

    /// <summary>
    /// Base styles get the palette first, then the three panels; a null panel is skipped.
    /// </summary>
    public override void ApplyPalette(ColorPalette palette)
    {
        base.ApplyPalette(palette);

        HeaderPanel?.ApplyPalette(palette);
        BodyPanel?.ApplyPalette(palette);
        CenterPanel?.ApplyPalette(palette);
    }

    /// <summary>
    /// The panels are borders with no text settings, so only the base's elements receive the font
    /// family.
    /// </summary>
    public override void ApplyFont(string fontFamily)
    {
        base.ApplyFont(fontFamily);
    }
}
