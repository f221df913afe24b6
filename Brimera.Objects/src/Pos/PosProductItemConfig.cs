/*
 * Holds the look of one product tile in the point-of-sale screen: its border, info logo, price
 * text, label text and image, each kept as a nested UI config object. CreateDefault builds an
 * instance and fills in preset values. OverrideWith copies another instance's settings into the
 * nested objects in place, and does nothing when IsOverridable is false.
 */
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Pos;

[DataContract]
public class PosProductItemConfig : PosConfigBase
{
    private UIBorderConfig _ProductBorder = new();
    [DataMember]
    public UIBorderConfig ProductBorder
    {
        get { return _ProductBorder; }
        // Change notification fires only when a different value is assigned, so assigning the
        // current value again raises nothing.
        set { if (_ProductBorder != value) { _ProductBorder = value; NotifyPropertyChanged(); } }
    }

    private UITextConfig _InfoLogo = new();
    [DataMember]
    public UITextConfig InfoLogo
    {
        get { return _InfoLogo; }
        set { if (_InfoLogo != value) { _InfoLogo = value; NotifyPropertyChanged(); } }
    }

    private UITextConfig _ProductPrice = new();
    [DataMember]
    public UITextConfig ProductPrice
    {
        get { return _ProductPrice; }
        set { if (_ProductPrice != value) { _ProductPrice = value; NotifyPropertyChanged(); } }
    }

    private UITextConfig _Label = new();
    [DataMember]
    public UITextConfig Label
    {
        get { return _Label; }
        set { if (_Label != value) { _Label = value; NotifyPropertyChanged(); } }
    }

    private UIImageConfig _ProductImage = new();
    [DataMember]
    public UIImageConfig ProductImage
    {
        get { return _ProductImage; }
        set { if (_ProductImage != value) { _ProductImage = value; NotifyPropertyChanged(); } }
    }

    public override EPosSection PosSection => EPosSection.ProductItem;

    /// <summary>
    /// The nested objects are changed in place rather than replaced, so no property setter runs and
    /// no notification comes from this class. A null argument throws at the first nested call,
    /// unless IsOverridable has already made the method return.
    /// </summary>
    public void OverrideWith(PosProductItemConfig posProductItemConfig)
    {
        if(!IsOverridable)
        {
            return;
        }

        ProductImage.OverrideWith(posProductItemConfig.ProductImage);
        Label.OverrideWith(posProductItemConfig.Label);
        ProductPrice.OverrideWith(posProductItemConfig.ProductPrice);
        InfoLogo.OverrideWith(posProductItemConfig.InfoLogo);
        ProductBorder.OverrideWith(posProductItemConfig.ProductBorder);
    }

    public static PosProductItemConfig CreateDefault()
    {
        PosProductItemConfig posProductItemConfig = new PosProductItemConfig();
        // The field initializers have already created every nested config, so SetDefaultValues can
        // set their members directly.
        posProductItemConfig.SetDefaultValues();
        return posProductItemConfig;
    }

    private void SetDefaultValues()
    {
        // Only the members listed here change. Every other member keeps the value its nested
        // config starts with.
        ProductBorder.CornerRadius = "10";
        ProductBorder.Margin = "4";
        ProductPrice.FontSize = 18;
        InfoLogo.ForeColor = "Blue";
        Label.FontSize = 24;
        Label.FontAttributes = EUIFontAttributes.Bold;
        ProductImage.Height = 100;
        ProductImage.Width = 100;
        ProductImage.StretchMode = EStretchMode.Uniform;
    }
}
