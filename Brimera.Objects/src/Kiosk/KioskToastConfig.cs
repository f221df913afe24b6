/*
 * Holds the serializable toast settings of the kiosk: one KioskToastTypeConfig per toast kind, a
 * shared body panel, an enable flag and two shortcuts into the product-added entry. Field
 * initializers give a bare new instance Layout1 defaults, while CreateDefault builds a fresh set
 * for a chosen appearance mode and assigns it through the setters. At display time GetToastConfig
 * picks the entry for a toast kind, and ApplyPalette and ApplyFont push theme changes down to the
 * nested configs. Each setter calls NotifyPropertyChanged only when the new value compares unequal
 * to the stored one.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    [DataContract]
    public class KioskToastConfig : KioskConfigBase, IKioskAppearanceSection
    {
        /// <summary>
        /// Toasts are on unless set otherwise; writing the value already stored skips
        /// NotifyPropertyChanged.
        /// </summary>
        private bool _IsEnabled = true;
        /// <summary>
        /// Each entry gets a config name, the same message in French, English, Spanish and German,
        /// and a 2-second duration; CreateDefault repeats these exact arguments, so a default text
        /// changed here must also be changed there to keep both paths alike.
        /// </summary>
        private KioskToastTypeConfig _ProductAdded = KioskToastTypeConfig.CreateDefault("Produit ajouté", "Produit ajouté", "Product added", "Producto añadido", "Produkt hinzugefügt", 2, EKioskAppearanceMode.Layout1);
        private KioskToastTypeConfig _ProductUnavailable = KioskToastTypeConfig.CreateDefault("Produit indisponible", "Produit indisponible", "Product unavailable", "Producto no disponible", "Produkt nicht verfügbar", 2, EKioskAppearanceMode.Layout1);
        private KioskToastTypeConfig _StockInsufficient = KioskToastTypeConfig.CreateDefault("Stock insuffisant", "Stock insuffisant", "Insufficient stock", "Stock insuficiente", "Unzureichender Bestand", 2, EKioskAppearanceMode.Layout1);
        private KioskToastTypeConfig _CartEmpty = KioskToastTypeConfig.CreateDefault("Panier vide", "Votre panier est vide.", "Your cart is empty.", "Su carrito está vacío.", "Ihr Warenkorb ist leer.", 2, EKioskAppearanceMode.Layout1);
        private KioskToastTypeConfig _OrderError = KioskToastTypeConfig.CreateDefault("Erreur commande", "Une erreur est survenue", "An error occurred", "Se produjo un error", "Ein Fehler ist aufgetreten", 2, EKioskAppearanceMode.Layout1);
        /// <summary>
        /// Built by the same helper CreateDefault uses, so a plain new instance and a CreateDefault
        /// result start with the same panel values.
        /// </summary>
        private Brimera.Objects.UIConfig.UIBorderConfig _BodyPanel = CreateDefaultBodyPanel(EKioskAppearanceMode.Layout1);
        /// <summary>
        /// Tags this object as the Toast section among the kiosk config sections.
        /// </summary>
        public override EKioskSection KioskSection => EKioskSection.Toast;

        [DataMember]
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    NotifyPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        /// <summary>
        /// The object initializer runs after the field initializers, so the Layout1 entries created
        /// there are replaced by entries built for appearanceMode, each through its setter.
        /// </summary>
        public static KioskToastConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
        {
            return new KioskToastConfig
            {
                ProductAdded = KioskToastTypeConfig.CreateDefault("Produit ajouté", "Produit ajouté", "Product added", "Producto añadido", "Produkt hinzugefügt", 2, appearanceMode),
                ProductUnavailable = KioskToastTypeConfig.CreateDefault("Produit indisponible", "Produit indisponible", "Product unavailable", "Producto no disponible", "Produkt nicht verfügbar", 2, appearanceMode),
                StockInsufficient = KioskToastTypeConfig.CreateDefault("Stock insuffisant", "Stock insuffisant", "Insufficient stock", "Stock insuficiente", "Unzureichender Bestand", 2, appearanceMode),
                CartEmpty = KioskToastTypeConfig.CreateDefault("Panier vide", "Votre panier est vide.", "Your cart is empty.", "Su carrito está vacío.", "Ihr Warenkorb ist leer.", 2, appearanceMode),
                OrderError = KioskToastTypeConfig.CreateDefault("Erreur commande", "Une erreur est survenue", "An error occurred", "Se produjo un error", "Ein Fehler ist aufgetreten", 2, appearanceMode),
                BodyPanel = CreateDefaultBodyPanel(appearanceMode)
            };
        }

        /// <summary>
        /// Fond du panneau du toast.
        /// </summary>
        [DataMember]
        public Brimera.Objects.UIConfig.UIBorderConfig BodyPanel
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
        /// <summary>
        /// Builds a 400 x 80 primary panel with corner radius 10, no border and the default
        /// palette's Success colour as background; Capacity ORs four flags (back colour, height,
        /// width, corner radius), and the border width and colour are not among them.
        /// </summary>
        private static Brimera.Objects.UIConfig.UIBorderConfig CreateDefaultBodyPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new Brimera.Objects.UIConfig.UIBorderConfig
            {
                Role = Brimera.Objects.UIConfig.UIBorderRole.Primary,
                ConfigName = "Panneau toast",
                Width = 400,
                Height = 80,
                CornerRadius = "10",
                BackColor = KioskAppearanceConfig.DefaultPalette.Success,
                BorderWidth = 0,
                BorderColor = "Transparent",
                Capacity = Brimera.Objects.UIConfig.UIBorderCapacity.CanEditBackColor
                           | Brimera.Objects.UIConfig.UIBorderCapacity.CanEditHeight
                           | Brimera.Objects.UIConfig.UIBorderCapacity.CanEditWidth
                           | Brimera.Objects.UIConfig.UIBorderCapacity.CanEditCornerRadius
            };
        }

        /// <summary>
        /// Forwards the palette to each nested config that is not null, the panel included; Message
        /// resolves to ProductAdded.Message, the same object the ProductAdded call already reaches.
        /// </summary>
        public void ApplyPalette(Brimera.Objects.UIConfig.ColorPalette palette)
        {
            ProductAdded?.ApplyPalette(palette);
            ProductUnavailable?.ApplyPalette(palette);
            StockInsufficient?.ApplyPalette(palette);
            CartEmpty?.ApplyPalette(palette);
            OrderError?.ApplyPalette(palette);
            BodyPanel?.ApplyPalette(palette);
            Message?.ApplyPalette(palette);
        }

        /// <summary>
        /// Only the five toast entries get the font; BodyPanel is not part of this call.
        /// </summary>
        public void ApplyFont(string fontFamily)
        {
            ProductAdded?.ApplyFont(fontFamily);
            ProductUnavailable?.ApplyFont(fontFamily);
            StockInsufficient?.ApplyFont(fontFamily);
            CartEmpty?.ApplyFont(fontFamily);
            OrderError?.ApplyFont(fontFamily);
        }

        /// <summary>
        /// Maps a toast kind to its entry; only four kinds have their own case, so every other
        /// value, including the product-added kind, falls to default and gets ProductAdded.
        /// </summary>
        public KioskToastTypeConfig GetToastConfig(EKioskToastType toastType)
        {
            switch (toastType)
            {
                case EKioskToastType.ProductUnavailable:
                    return ProductUnavailable;
                case EKioskToastType.StockInsufficient:
                    return StockInsufficient;
                case EKioskToastType.CartEmpty:
                    return CartEmpty;
                case EKioskToastType.OrderError:
                    return OrderError;
                default:
                    return ProductAdded;
            }
        }

        /// <summary>
        /// Shortcut to the ProductAdded entry's duration; it has no DataMember, so it is not
        /// serialized on its own, and a write lands in ProductAdded, whose own setter makes the
        /// NotifyPropertyChanged call instead of this object.
        /// </summary>
        public int DurationSeconds
        {
            get => ProductAdded.DurationSeconds;
            set => ProductAdded.DurationSeconds = value;
        }

        /// <summary>
        /// Reads or replaces ProductAdded.Message only; the other four toast kinds keep their own
        /// messages, and like DurationSeconds it is not a DataMember.
        /// </summary>
        public Brimera.Objects.UIConfig.UITextConfig Message
        {
            get => ProductAdded.Message;
            set => ProductAdded.Message = value;
        }

        /// <summary>
        /// ProductAdded also backs DurationSeconds and Message, so replacing this entry changes
        /// what those two shortcuts return.
        /// </summary>
        [DataMember]
        public KioskToastTypeConfig ProductAdded
        {
            get => _ProductAdded;
            set
            {
                if (_ProductAdded != value)
                {
                    _ProductAdded = value;
                    NotifyPropertyChanged(nameof(ProductAdded));
                }
            }
        }

        [DataMember]
        public KioskToastTypeConfig ProductUnavailable
        {
            get => _ProductUnavailable;
            set
            {
                if (_ProductUnavailable != value)
                {
                    _ProductUnavailable = value;
                    NotifyPropertyChanged(nameof(ProductUnavailable));
                }
            }
        }

        [DataMember]
        public KioskToastTypeConfig StockInsufficient
        {
            get => _StockInsufficient;
            set
            {
                if (_StockInsufficient != value)
                {
                    _StockInsufficient = value;
                    NotifyPropertyChanged(nameof(StockInsufficient));
                }
            }
        }

        [DataMember]
        public KioskToastTypeConfig CartEmpty
        {
            get => _CartEmpty;
            set
            {
                if (_CartEmpty != value)
                {
                    _CartEmpty = value;
                    NotifyPropertyChanged(nameof(CartEmpty));
                }
            }
        }

        [DataMember]
        public KioskToastTypeConfig OrderError
        {
            get => _OrderError;
            set
            {
                if (_OrderError != value)
                {
                    _OrderError = value;
                    NotifyPropertyChanged(nameof(OrderError));
                }
            }
        }
    }
}
