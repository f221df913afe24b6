/*
 * Gives up-sell sections a common set of serializable layout values and nested UI configs: column
 * count, item spacing, title, overlay border, decline and product buttons, price text and an image
 * info button. No field has an initializer, so every member stays null until a derived class or
 * deserialization assigns it. ApplyPalette and ApplyFont are virtual, walk only the nested configs
 * that are set, and can be extended by a derived class for its own members.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    [DataContract]
    public abstract class KioskUpSellConfigBase : KioskConfigBase, IKioskAppearanceSection
    {
        /// <summary>
        /// Nullable so an unset value stays distinct from 0; the lifted != in the setter treats
        /// null to 0 as a change, so that write notifies.
        /// </summary>
        private int? _ProductColumns;
        private int? _ItemSpacing;
        /// <summary>
        /// Left null until assigned, which is why both Apply methods reach these configs through ?.
        /// and skip the unset ones.
        /// </summary>
        private Brimera.Objects.UIConfig.UITextConfig _Title;
        private Brimera.Objects.UIConfig.UIBorderConfig _OverlayBorder;
        private Brimera.Objects.UIConfig.UIButtonConfig _DeclineButton;
        private Brimera.Objects.UIConfig.UIButtonConfig _ProductItemButton;
        private Brimera.Objects.UIConfig.UITextConfig _ProductItemPriceText;
        private Brimera.Objects.UIConfig.UIImageButtonConfig _OverrideInfoButton;

        [DataMember]
        public int? ProductColumns
        {
            get { return _ProductColumns; }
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
        /// Same nullable pattern as ProductColumns: null and any int, negatives included, are
        /// stored as given.
        /// </summary>
        [DataMember]
        public int? ItemSpacing
        {
            get { return _ItemSpacing; }
            set
            {
                if (_ItemSpacing != value)
                {
                    _ItemSpacing = value;
                    NotifyPropertyChanged(nameof(ItemSpacing));
                }
            }
        }

        [DataMember]
        public Brimera.Objects.UIConfig.UITextConfig Title
        {
            get { return _Title; }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    NotifyPropertyChanged(nameof(Title));
                }
            }
        }

        [DataMember]
        public Brimera.Objects.UIConfig.UIBorderConfig OverlayBorder
        {
            get { return _OverlayBorder; }
            set
            {
                if (_OverlayBorder != value)
                {
                    _OverlayBorder = value;
                    NotifyPropertyChanged(nameof(OverlayBorder));
                }
            }
        }

        [DataMember]
        public Brimera.Objects.UIConfig.UIButtonConfig DeclineButton
        {
            get { return _DeclineButton; }
            set
            {
                if (_DeclineButton != value)
                {
                    _DeclineButton = value;
                    NotifyPropertyChanged(nameof(DeclineButton));
                }
            }
        }

        [DataMember]
        public Brimera.Objects.UIConfig.UIButtonConfig ProductItemButton
        {
            get { return _ProductItemButton; }
            set
            {
                if (_ProductItemButton != value)
                {
                    _ProductItemButton = value;
                    NotifyPropertyChanged(nameof(ProductItemButton));
                }
            }
        }

        [DataMember]
        public Brimera.Objects.UIConfig.UITextConfig ProductItemPriceText
        {
            get { return _ProductItemPriceText; }
            set
            {
                if (_ProductItemPriceText != value)
                {
                    _ProductItemPriceText = value;
                    NotifyPropertyChanged(nameof(ProductItemPriceText));
                }
            }
        }

        [DataMember]
        public Brimera.Objects.UIConfig.UIImageButtonConfig OverrideInfoButton
        {
            get { return _OverrideInfoButton; }
            set
            {
                if (_OverrideInfoButton != value)
                {
                    _OverrideInfoButton = value;
                    NotifyPropertyChanged(nameof(OverrideInfoButton));
                }
            }
        }

        /// <summary>
        /// Sends the palette to all six nested configs that are not null; an override that does not
        /// call this base method leaves them untouched.
        /// </summary>
        public virtual void ApplyPalette(Brimera.Objects.UIConfig.ColorPalette palette)
        {
            Title?.ApplyPalette(palette);
            OverlayBorder?.ApplyPalette(palette);
            DeclineButton?.ApplyPalette(palette);
            ProductItemButton?.ApplyPalette(palette);
            ProductItemPriceText?.ApplyPalette(palette);
            OverrideInfoButton?.ApplyPalette(palette);
        }

        /// <summary>
        /// Only four configs get the font: OverlayBorder and OverrideInfoButton are left out of
        /// this walk, and null ones are skipped.
        /// </summary>
        public virtual void ApplyFont(string fontFamily)
        {
            Title?.ApplyFont(fontFamily);
            DeclineButton?.ApplyFont(fontFamily);
            ProductItemButton?.ApplyFont(fontFamily);
            ProductItemPriceText?.ApplyFont(fontFamily);
        }
    }
}
