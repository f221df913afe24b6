/*
 * Describes the cancel-order confirmation dialog as five serializable parts: a title, a message,
 * the window border, and the no and yes buttons. Every instance starts with Layout1 parts from the
 * field initializers, and CreateDefault then replaces all five through the property setters.
 * ApplyPalette and ApplyFont push theme colors and a font family down into the parts and skip any
 * part that is null. OverrideWith merges another instance into the existing parts instead of
 * replacing them. Default colors come from KioskAppearanceConfig.DefaultPalette.
 */
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    [DataContract]
    public class KioskCancelConfirmationConfig : KioskConfigBase, IKioskAppearanceSection
    {
        public KioskCancelConfirmationConfig() { }
        public override EKioskSection KioskSection => EKioskSection.CancelConfirmation;

        /// <summary>
        /// The ?. calls turn a null part into a no-op instead of a NullReferenceException, so the
        /// other parts still receive the palette.
        /// </summary>
        public void ApplyPalette(Brimera.Objects.UIConfig.ColorPalette palette)
        {
            Title?.ApplyPalette(palette);
            Message?.ApplyPalette(palette);
            Border?.ApplyPalette(palette);
            CancelButton?.ApplyPalette(palette);
            ConfirmButton?.ApplyPalette(palette);
        }

        /// <summary>
        /// Border, a UIBorderConfig, is not given the font, so only the title, the message and the
        /// two buttons change family.
        /// </summary>
        public void ApplyFont(string fontFamily)
        {
            Title?.ApplyFont(fontFamily);
            Message?.ApplyFont(fontFamily);
            CancelButton?.ApplyFont(fontFamily);
            ConfirmButton?.ApplyFont(fontFamily);
        }

        /// <summary>
        /// Builds each part from its helper for the given mode and replaces the parts the field
        /// initializers already created. With the default Layout1, the new parts carry the same
        /// settings as the ones they replace.
        /// </summary>
        public static KioskCancelConfirmationConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
        {
            return new KioskCancelConfirmationConfig
            {
                Title = CreateDefaultTitle(appearanceMode),
                Message = CreateDefaultMessage(appearanceMode),
                Border = CreateDefaultBorder(appearanceMode),
                CancelButton = CreateDefaultCancelButton(appearanceMode),
                ConfirmButton = CreateDefaultConfirmButton(appearanceMode)
            };
        }

        /// <summary>
        /// There are no null checks here, unlike in ApplyPalette, so the argument and this
        /// instance's five parts must be non-null. Each part merges the incoming part into itself
        /// through its own OverrideWith, so the existing part objects stay in place.
        /// </summary>
        public void OverrideWith(KioskCancelConfirmationConfig kioskCancelConfirmationConfig)
        {
            Title.OverrideWith(kioskCancelConfirmationConfig.Title);
            Message.OverrideWith(kioskCancelConfirmationConfig.Message);
            Border.OverrideWith(kioskCancelConfirmationConfig.Border);
            CancelButton.OverrideWith(kioskCancelConfirmationConfig.CancelButton);
            ConfirmButton.OverrideWith(kioskCancelConfirmationConfig.ConfirmButton);
        }

        /// <summary>
        /// The title is drawn in the palette's OnSurface color over a transparent background, so it
        /// shows against the Surface color that CreateDefaultBorder gives the window.
        /// </summary>
        static UITextConfig CreateDefaultTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UITextConfig
            {
                Role = UITextRole.Surface,

                ConfigName = "Titre de la fenêtre",
                TextFR = "Confirmation",
                TextEN = "Confirmation",
                TextES = "Confirmación",
                TextDE = "Bestätigung",
                FontSize = 28,
                Height = 80,
                BackColor = "Transparent",
                ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
                VerticalTextAlignment = EVerticalAlignment.Center,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                FontAttributes = EUIFontAttributes.Bold
            };
        }

        /// <summary>
        /// Unlike the title, the message sets no ForeColor, so it keeps UITextConfig's own default.
        /// Its Margin is given as the string "20".
        /// </summary>
        static UITextConfig CreateDefaultMessage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {

            return new UITextConfig
            {
                Role = UITextRole.Surface,

                ConfigName = "Message de confirmation d'annulation",
                TextFR = "Êtes-vous sûr de vouloir annuler votre commande ?",
                TextEN = "Are you sure you want to cancel your order?",
                TextES = "¿Está seguro de que desea cancelar su pedido?",
                TextDE = "Sind Sie sicher, dass Sie Ihre Bestellung stornieren möchten?",
                FontSize = 20,
                Height = 100,
                BackColor = "Transparent",
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                Margin = "20"
            };
        }

        /// <summary>
        /// The window is 500 wide and 300 tall, with radius-10 corners and a zero-width transparent
        /// outline. Capacity combines three flags, marking back color, height and width as the
        /// editable aspects of this border.
        /// </summary>
        static UIBorderConfig CreateDefaultBorder(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIBorderConfig
            {
                Role = UIBorderRole.Surface,

                ConfigName = "Taille de la fenêtre",
                Capacity = UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditHeight | UIBorderCapacity.CanEditWidth,
                Height = 300,
                Width = 500,
                CornerRadius = "10",
                BorderWidth = 0,
                BorderColor = "Transparent",
                BackColor = KioskAppearanceConfig.DefaultPalette.Surface,

            };
        }

        /// <summary>
        /// The secondary "no" button is 150 by 50 with radius-8 corners. It has a transparent fill
        /// and OnSurface text, so it reads as text on the window's Surface color.
        /// </summary>
        static UIButtonConfig CreateDefaultCancelButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIButtonConfig
            {
                ConfigName = "Bouton non",
                Capacity = UIButtonCapacity.TextOnly,
                Role = UIButtonRole.Secondary,
                Border = new UIBorderConfig
                {
                    Height = 50,
                    CornerRadius = "8",
                    BackColor = "Transparent",
                    BorderWidth = 0,
                    Width = 150,
                },
                Text = new UITextConfig
                {
                    TextFR = "Non",
                    TextEN = "No",
                    TextES = "No",
                    TextDE = "Nein",
                    FontSize = 18,
                    ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    VerticalTextAlignment = EVerticalAlignment.Center
                }
            };
        }

        /// <summary>
        /// The primary "yes" button has the same 150 by 50 size and radius 8 as the cancel button.
        /// It is filled with the palette's Primary color and labeled in OnPrimary, so the two
        /// choices differ in fill and text color.
        /// </summary>
        static UIButtonConfig CreateDefaultConfirmButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
        {
            return new UIButtonConfig
            {
                ConfigName = "Bouton oui",
                Capacity = UIButtonCapacity.TextOnly,
                Role = UIButtonRole.Primary,
                Border = new UIBorderConfig
                {
                    Height = 50,
                    CornerRadius = "8",
                    BackColor = KioskAppearanceConfig.DefaultPalette.Primary,
                    BorderWidth = 0,
                    Width = 150
                },
                Text = new UITextConfig
                {
                    TextFR = "Oui",
                    TextEN = "Yes",
                    TextES = "Sí",
                    TextDE = "Ja",
                    FontSize = 18,
                    ForeColor = KioskAppearanceConfig.DefaultPalette.OnPrimary,
                    HorizontalTextAlignment = EHorizontalAlignment.Center,
                    VerticalTextAlignment = EVerticalAlignment.Center
                }
            };
        }

        [DataMember]
        public UITextConfig Title
        {
            get => _Title;
            // Reassigning the same part object raises no notification, because the setter only
            // fires when != reports a change. The other four properties follow the same pattern.
            set { if (_Title != value) { _Title = value; NotifyPropertyChanged(nameof(Title)); } }
        }

        [DataMember]
        public UITextConfig Message
        {
            get => _Message;
            set { if (_Message != value) { _Message = value; NotifyPropertyChanged(nameof(Message)); } }
        }

        [DataMember]
        public UIBorderConfig Border
        {
            get => _Border;
            set { if (_Border != value) { _Border = value; NotifyPropertyChanged(nameof(Border)); } }
        }

        [DataMember]
        public UIButtonConfig CancelButton
        {
            get => _CancelButton;
            set { if (_CancelButton != value) { _CancelButton = value; NotifyPropertyChanged(nameof(CancelButton)); } }
        }

        [DataMember]
        public UIButtonConfig ConfirmButton
        {
            get => _ConfirmButton;
            set { if (_ConfirmButton != value) { _ConfirmButton = value; NotifyPropertyChanged(nameof(ConfirmButton)); } }
        }

        /// <summary>
        /// These initializers give every instance, including one built by the parameterless
        /// constructor, non-null Layout1 parts. That is what lets OverrideWith run on a plain new
        /// object.
        /// </summary>
        UITextConfig _Title = CreateDefaultTitle(EKioskAppearanceMode.Layout1);
        UITextConfig _Message = CreateDefaultMessage(EKioskAppearanceMode.Layout1);
        UIBorderConfig _Border = CreateDefaultBorder(EKioskAppearanceMode.Layout1);
        UIButtonConfig _CancelButton = CreateDefaultCancelButton(EKioskAppearanceMode.Layout1);
        UIButtonConfig _ConfirmButton = CreateDefaultConfirmButton(EKioskAppearanceMode.Layout1);
    }
}
