/*
 * Holds the product-page display settings of a POS section: a label text style, a page border and
 * a page image, each a serializable sub-config. CreateDefault builds one with preset values, while
 * the plain constructor leaves each sub-config as newly constructed. OverrideWith passes another
 * instance's sub-configs to the matching sub-config's own OverrideWith, gated by the inherited
 * IsOverridable flag. Each property setter raises a change notification only when the new value
 * compares unequal to the current one.
 */
using Brimera.Objects.UIConfig;

using System.Runtime.Serialization;

namespace Brimera.Objects.Pos
{
    [DataContract]
    public class PosProductPageConfig : PosConfigBase
    {
        public override EPosSection PosSection { get { return EPosSection.ProductPage; } }
        UITextConfig _Label = new UITextConfig();
        UIBorderConfig _PageBorder = new UIBorderConfig();
        UIImageConfig _PageImage = new UIImageConfig();

        public PosProductPageConfig()
        {
        }

        /// <summary>
        /// Returns without changes when IsOverridable is false; otherwise the argument must be
        /// non-null, since its properties are read directly.
        /// </summary>
        public void OverrideWith(PosProductPageConfig kioskProductPageConfig)
        {

            if (!IsOverridable)
            {
                return;
            }

            this.Label.OverrideWith(kioskProductPageConfig.Label);
            this.PageBorder.OverrideWith(kioskProductPageConfig.PageBorder);
            this.PageImage.OverrideWith(kioskProductPageConfig.PageImage);
        }

        public static PosProductPageConfig CreateDefault()
        {
            PosProductPageConfig kioskProductPageConfig = new PosProductPageConfig();
            kioskProductPageConfig.SetDefaultValues();
            return kioskProductPageConfig;
        }

        /// <summary>
        /// Private, so only CreateDefault applies these presets; border sizes are stored as
        /// strings, and the image is a 100 by 100 area with uniform stretching.
        /// </summary>
        private void SetDefaultValues()
        {
            this.PageBorder.CornerRadius = "10";
            this.PageBorder.Margin = "4";
            this.Label.FontSize = 24;
            this.Label.FontAttributes = EUIFontAttributes.Bold;

            this.PageImage.Height = 100;
            this.PageImage.Width = 100;
            this.PageImage.StretchMode = EStretchMode.Uniform;
        }

        [DataMember]
        public UITextConfig Label
        {
            get
            {
                return _Label;
            }

            set
            {
                // Assigning a value that compares equal raises no notification.
                if (_Label != value)
                {
                    _Label = value;
                    NotifyPropertyChanged(nameof(Label));
                }
            }
        }

        [DataMember]
        public UIBorderConfig PageBorder
        {
            get
            {
                return _PageBorder;
            }

            set
            {
                if (_PageBorder != value)
                {
                    _PageBorder = value;
                    NotifyPropertyChanged(nameof(PageBorder));
                }
            }
        }

        [DataMember]
        public UIImageConfig PageImage
        {
            get
            {
                return _PageImage;
            }

            set
            {
                if (_PageImage != value)
                {
                    _PageImage = value;
                    NotifyPropertyChanged(nameof(PageImage));
                }
            }
        }
    }
}
