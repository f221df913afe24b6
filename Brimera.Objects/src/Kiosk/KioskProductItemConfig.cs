/*
 * Holds a kiosk product tile's visual settings (border, image, label, price and info logo), each
 * kept in its own sub-config whose setter raises a change notification. CreateDefault fills these
 * sub-configs with default sizes and styles. OverrideWith copies another instance's settings into
 * the existing sub-configs, but only when this instance can be overridden.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    [DataContract]
    public class KioskProductItemConfig : KioskConfigBase
    {
        #region Properties

        /// <summary>
        /// These are created along with the object because SetDefaultValues and OverrideWith write
        /// into them instead of replacing them; a null here would make either method throw.
        /// </summary>
        private UIBorderConfig _ProductBorder = new();
        private UITextConfig _InfoLogo = new();
        private UITextConfig _ProductPrice = new();
        private UITextConfig _Label = new();
        private UIImageConfig _ProductImage = new();

        [DataMember]
        public UIBorderConfig ProductBorder
        {
            get { return _ProductBorder; }
            // Raises a notification only when the new value differs by !=, so assigning the same
            // value again raises nothing.
            set
            {
                if (_ProductBorder != value)
                {
                    _ProductBorder = value;
                    NotifyPropertyChanged("ProductBorder");
                }
            }
        }

        [DataMember]
        public UITextConfig InfoLogo
        {
            get { return _InfoLogo; }
            set
            {
                if (_InfoLogo != value)
                {
                    _InfoLogo = value;
                    NotifyPropertyChanged("InfoLogo");
                }
            }
        }

        [DataMember]
        public UITextConfig ProductPrice
        {
            get { return _ProductPrice; }
            set
            {
                if (_ProductPrice != value)
                {
                    _ProductPrice = value;
                    NotifyPropertyChanged("ProductPrice");
                }
            }
        }

        [DataMember]
        public UITextConfig Label
        {
            get { return _Label; }
            set
            {
                if (_Label != value)
                {
                    _Label = value;
                    NotifyPropertyChanged("Label");
                }
            }
        }

        [DataMember]
        public UIImageConfig ProductImage
        {
            get { return _ProductImage; }
            set
            {
                if (_ProductImage != value)
                {
                    _ProductImage = value;
                    NotifyPropertyChanged("ProductImage");
                }
            }

        }
        #endregion

        #region Base
        /// <summary>
        /// Marks this config as the product item section of the kiosk.
        /// </summary>
        public override EKioskSection KioskSection => EKioskSection.ProductItem;
        #endregion

        /// <summary>
        /// Merges into the current sub-configs one by one instead of replacing them, so the objects
        /// already held here are kept. The argument and each of its sub-configs must be non-null,
        /// because each one is dereferenced.
        /// </summary>
        public void OverrideWith(KioskProductItemConfig kioskProductItemConfig)
        {
            // When the base class reports that this config cannot be overridden, nothing is
            // copied.
            if (!IsOverridable) return;

            ProductImage.OverrideWith(kioskProductItemConfig.ProductImage);
            Label.OverrideWith(kioskProductItemConfig.Label);
            ProductPrice.OverrideWith(kioskProductItemConfig.ProductPrice);
            InfoLogo.OverrideWith(kioskProductItemConfig.InfoLogo);
            ProductBorder.OverrideWith(kioskProductItemConfig.ProductBorder);
        }

        public static KioskProductItemConfig CreateDefault()
        {
            var kioskProductItemConfig = new KioskProductItemConfig();
            kioskProductItemConfig.SetDefaultValues();
            return kioskProductItemConfig;
        }

        /// <summary>
        /// Changes only the listed settings of the sub-configs; every other setting keeps its
        /// constructor default. For example, ProductPrice gets a font size of 18 and nothing else.
        /// </summary>
        private void SetDefaultValues()
        {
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
}
