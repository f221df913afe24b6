/*
 * Holds the kiosk product page's styling, made of a label text, a page border and a page image, as
 * data members that raise change notifications through the base class. The three sub-configs are
 * never null when read, because the fields start with instances and the getters recreate them if
 * null was stored. OverrideWith merges another page config into these same instances when
 * IsOverridable is true. CreateDefault is the way to get filled-in values.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    [DataContract]
    public class KioskProductPageConfig : KioskConfigBase
    {
        #region Properties

        /// <summary>
        /// Non-null from the start so defaults and overrides can write in place.
        /// </summary>
        private UITextConfig _Label = new();
        private UIBorderConfig _PageBorder = new();
        private UIImageConfig _PageImage = new();

        [DataMember]
        public UITextConfig Label
        {
            // A setter may store null, and DataContractSerializer skips field initializers when it
            // builds an object, so this lazy creation keeps reads from ever returning null.
            get { return _Label ??= new(); }
            set
            {
                // Raises PropertyChanged only when a different value is assigned, so reassigning
                // the current one is silent.
                if (_Label != value)
                {
                    _Label = value;
                    NotifyPropertyChanged("Label");
                }
            }
        }

        [DataMember]
        public UIBorderConfig PageBorder
        {
            get { return _PageBorder ??= new(); }
            set
            {
                if (_PageBorder != value)
                {
                    _PageBorder = value;
                    NotifyPropertyChanged("PageBorder");
                }
            }
        }

        [DataMember]
        public UIImageConfig PageImage
        {
            get { return _PageImage ??= new(); }
            set
            {
                if (_PageImage != value)
                {
                    _PageImage = value;
                    NotifyPropertyChanged("PageImage");
                }
            }
        }

        #endregion

        #region Base
        /// <summary>
        /// Tells the base class that this config belongs to the product page section.
        /// </summary>
        public override EKioskSection KioskSection => EKioskSection.ProductPage;
        #endregion

        /// <summary>
        /// A null argument throws once IsOverridable is true, because its Label is read. Since the
        /// merge happens inside the sub-configs, this class raises no Label, PageBorder or
        /// PageImage notification of its own.
        /// </summary>
        public void OverrideWith(KioskProductPageConfig kioskProductPageConfig)
        {
            // A non-overridable config ignores the incoming values.
            if (!IsOverridable) return;

            // Merges in place into the existing sub-configs.
            Label.OverrideWith(kioskProductPageConfig.Label);
            PageBorder.OverrideWith(kioskProductPageConfig.PageBorder);
            PageImage.OverrideWith(kioskProductPageConfig.PageImage);
        }

        /// <summary>
        /// Use this for defaults; the constructor alone sets none.
        /// </summary>
        public static KioskProductPageConfig CreateDefault()
        {
            // The constructor leaves the sub-configs empty, so the values are applied only
            // afterwards.
            var kioskProductPageConfig = new KioskProductPageConfig();
            kioskProductPageConfig.SetDefaultValues();
            return kioskProductPageConfig;
        }

        private void SetDefaultValues()
        {
            // Same border and label defaults as the product item tile.
            PageBorder.CornerRadius = "10";
            // CornerRadius and Margin are set as strings, while the font size and image size below
            // are numeric.
            PageBorder.Margin = "4";
            Label.FontSize = 24;
            Label.FontAttributes = EUIFontAttributes.Bold;
            PageImage.Height = 100;
            PageImage.Width = 100;
            PageImage.StretchMode = EStretchMode.Uniform;
        }
    }
}
