/*
 * Groups the appearance settings of one kiosk layout: a colour palette, a scale factor and five
 * sub-configs. CreateDefault builds the sub-configs for the requested layout, pushes the palette
 * down through ApplyPalette, then calls Scale for Layout2 and Layout3. Scale walks the public
 * properties of General and Order by reflection, lets each border, text, image, button or
 * image-button config scale itself, and multiplies ScaleFactor so it records the total factor
 * applied.
 */
using System.Runtime.Serialization;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Promotions;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Pos;

[DataContract]
public class PosAppearanceConfig : BaseObject
{
    /// <summary>
    /// These initializers build Layout1 sub-configs for every new instance; BuildDefault then
    /// replaces General through ProductAdjective with objects for the requested layout, so the ones
    /// made here are discarded there.
    /// </summary>
    private ColorPalette _Palette = ColorPalette.DefaultPalette.Clone();
    /// <summary>
    /// Total scale applied so far: 1.0 means unscaled, and CreateDefault leaves 0.8 for Layout2 and
    /// 0.6 for Layout3.
    /// </summary>
    private double _ScaleFactor = 1.0;
    private PosGeneralAppearanceConfig _General = PosGeneralAppearanceConfig.CreateDefault(EKioskAppearanceMode.Layout1, false);
    private PosOrderConfig _Order = PosOrderConfig.CreateDefault(EKioskAppearanceMode.Layout1);
    private PosProductModifierConfig _ProductModifier = PosProductModifierConfig.CreateDefault(EKioskAppearanceMode.Layout1);
    private PosProductSetConfig _ProductSet = PosProductSetConfig.CreateDefault(EKioskAppearanceMode.Layout1);
    private PosProductAdjectiveConfig _ProductAdjective = PosProductAdjectiveConfig.CreateDefault(EKioskAppearanceMode.Layout1);

    [DataMember]
    public ColorPalette Palette
    {
        get => _Palette;
        set
        {
            if (_Palette != value)
            {
                _Palette = value;
                NotifyPropertyChanged(nameof(Palette));
            }
        }
    }
    [DataMember]
    public double ScaleFactor
    {
        get => _ScaleFactor;
        set { if (_ScaleFactor != value) { _ScaleFactor = value; NotifyPropertyChanged(nameof(ScaleFactor)); } }
    }

    [DataMember]
    public PosGeneralAppearanceConfig General
    {
        get => _General;
        set { if (_General != value) { _General = value; NotifyPropertyChanged(nameof(General)); } }
    }

    [DataMember]
    public PosOrderConfig Order
    {
        get => _Order;
        set { if (_Order != value) { _Order = value; NotifyPropertyChanged(nameof(Order)); } }
    }

    [DataMember]
    public PosProductModifierConfig ProductModifier
    {
        get => _ProductModifier;
        set { if (_ProductModifier != value) { _ProductModifier = value; NotifyPropertyChanged(nameof(ProductModifier)); } }
    }

    [DataMember]
    public PosProductSetConfig ProductSet
    {
        get => _ProductSet;
        set { if (_ProductSet != value) { _ProductSet = value; NotifyPropertyChanged(nameof(ProductSet)); } }
    }

    [DataMember]
    public PosProductAdjectiveConfig ProductAdjective
    {
        get => _ProductAdjective;
        set { if (_ProductAdjective != value) { _ProductAdjective = value; NotifyPropertyChanged(nameof(ProductAdjective)); } }
    }

    public static PosAppearanceConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
    {
        var config = BuildDefault(appearanceMode);
        var factor = GetScaleFactor(appearanceMode);
        // Example: Layout3 maps to 0.6, so Scale(0.6) shrinks General and Order and ScaleFactor
        // becomes 1.0 × 0.6 = 0.6; Layout1 or any other mode maps to 1.0 and skips scaling.
        if (factor != 1.0)
            config.Scale(factor);
        else
            config.ScaleFactor = 1.0;
        return config;
    }

    private static double GetScaleFactor(EKioskAppearanceMode mode) => mode switch
    {
        EKioskAppearanceMode.Layout3 => 0.6,
        EKioskAppearanceMode.Layout2 => 0.8,
        _ => 1.0
    };

    private static PosAppearanceConfig BuildDefault(EKioskAppearanceMode appearanceMode)
    {
        var config = new PosAppearanceConfig
        {
            General = PosGeneralAppearanceConfig.CreateDefault(appearanceMode, false),
            Order = PosOrderConfig.CreateDefault(appearanceMode),
            ProductModifier = PosProductModifierConfig.CreateDefault(appearanceMode),
            ProductSet = PosProductSetConfig.CreateDefault(appearanceMode),
            ProductAdjective = PosProductAdjectiveConfig.CreateDefault(appearanceMode),
        };
        // Passing the config's own palette stores a Clone of it in Palette and pushes it into the
        // sub-configs just built.
        config.ApplyPalette(config.Palette);
        return config;
    }

    /// <summary>
    /// Only General and Order are scaled; ProductModifier, ProductSet and ProductAdjective keep
    /// their sizes. Calls compound: Scale(0.8) then Scale(0.5) leaves ScaleFactor at 0.4 with sizes
    /// scaled twice. The factor is applied as given, 0 or negative included.
    /// </summary>
    public void Scale(double factor)
    {
        ScalePosConfig(General, factor);
        ScalePosConfig(Order, factor);
        ScaleFactor *= factor;
    }

    private static void ScalePosConfig(object? config, double factor)
    {
        if (config == null) return;
        // Only direct public instance properties are visited; a value of any other type, null
        // included, matches no pattern and is skipped, and nested objects are not searched. Each
        // match scales itself in place, and continue stops after the first type matched.
        foreach (var prop in config.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
        {
            if (!prop.CanRead) continue;
            var val = prop.GetValue(config);
            if (val is UIBorderConfig b) { b.Scale(factor); continue; }
            if (val is UITextConfig t) { t.Scale(factor); continue; }
            if (val is UIImageConfig i) { i.Scale(factor); continue; }
            if (val is UIButtonConfig btn)
            {
                btn.Scale(factor);
                continue;
            }
            if (val is UIImageButtonConfig imBtn)
            {
                imBtn.Scale(factor);
                continue;
            }
        }
    }

    public void ApplyPalette(ColorPalette colorPalette)
    {
        Palette = colorPalette.Clone();

        // With no General the method stops after storing Palette, leaving the other sub-configs on
        // their old colours.
        if (General == null)
            return;

        General.ApplyPalette(colorPalette);
        // The other sub-configs take General's palette, read after General has applied the new
        // one, not the argument itself.
        var generalPalette = General.Palette;
        Order?.ApplyPalette(generalPalette);
        ProductModifier?.ApplyPalette(generalPalette);
        ProductSet?.ApplyPalette(generalPalette);
        ProductAdjective?.ApplyPalette(generalPalette);
    }
}
