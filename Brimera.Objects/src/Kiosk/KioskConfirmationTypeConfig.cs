/*
 * Groups five display parts (a border, a title text, a message text and two buttons) so that one
 * palette or one font family can be pushed down to all of them at once. A new instance starts with
 * a fresh object for each part. CreateDefault swaps in parts supplied by the caller. ApplyPalette
 * and ApplyFont forward only to parts that are not null.
 */
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk
{
    [DataContract]
    public class KioskConfirmationTypeConfig : BaseObject
    {
        /// <summary>
        /// Each part starts as a new instance, so a plainly constructed object can take a palette
        /// or font straight away. The setters still accept null, which is why the Apply methods use
        /// ?. on every part.
        /// </summary>
        private UIBorderConfig _Border = new UIBorderConfig();
        private UITextConfig _Title = new UITextConfig();
        private UITextConfig _Message = new UITextConfig();
        private UIButtonConfig _PrimaryButton = new UIButtonConfig();
        private UIButtonConfig _SecondaryButton = new UIButtonConfig();

        public static KioskConfirmationTypeConfig CreateDefault(UIBorderConfig border, UITextConfig title, UITextConfig message, UIButtonConfig primaryButton, UIButtonConfig secondaryButton)
        {
            // The object initializer runs after the field initializers, so the five default parts
            // are built first and then replaced. The passed objects are stored by reference, so a
            // later edit through the caller's reference shows here too.
            return new KioskConfirmationTypeConfig
            {
                Border = border,
                Title = title,
                Message = message,
                PrimaryButton = primaryButton,
                SecondaryButton = secondaryButton,
            };
        }

        public void ApplyPalette(ColorPalette palette)
        {
            Border?.ApplyPalette(palette);
            Title?.ApplyPalette(palette);
            Message?.ApplyPalette(palette);
            PrimaryButton?.ApplyPalette(palette);
            SecondaryButton?.ApplyPalette(palette);
        }

        /// <summary>
        /// Border is left out here: only the two text parts and the two buttons receive the font
        /// family.
        /// </summary>
        public void ApplyFont(string fontFamily)
        {
            Title?.ApplyFont(fontFamily);
            Message?.ApplyFont(fontFamily);
            PrimaryButton?.ApplyFont(fontFamily);
            SecondaryButton?.ApplyFont(fontFamily);
        }

        [DataMember]
        public UIBorderConfig Border
        {
            get => _Border;
            set
            {
                // Only a value that differs by != reaches NotifyPropertyChanged, so assigning the
                // same object again raises no event. The other four setters follow the same rule.
                if (_Border != value)
                {
                    _Border = value;
                    NotifyPropertyChanged(nameof(Border));
                }
            }
        }

        [DataMember]
        public UITextConfig Title
        {
            get => _Title;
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
        public UITextConfig Message
        {
            get => _Message;
            set
            {
                if (_Message != value)
                {
                    _Message = value;
                    NotifyPropertyChanged(nameof(Message));
                }
            }
        }

        [DataMember]
        public UIButtonConfig PrimaryButton
        {
            get => _PrimaryButton;
            set
            {
                if (_PrimaryButton != value)
                {
                    _PrimaryButton = value;
                    NotifyPropertyChanged(nameof(PrimaryButton));
                }
            }
        }

        [DataMember]
        public UIButtonConfig SecondaryButton
        {
            get => _SecondaryButton;
            set
            {
                if (_SecondaryButton != value)
                {
                    _SecondaryButton = value;
                    NotifyPropertyChanged(nameof(SecondaryButton));
                }
            }
        }
    }
}
