/*
 * Holds one appearance configuration for each of the three kiosk layout modes, and each field
 * starts as KioskAppearanceConfig.CreateDefault for its matching mode. GetAppearance and
 * SetAppearance map an EKioskAppearanceMode to one of the three properties, and OverrideWith
 * copies all three from another instance. Each property setter raises NotifyPropertyChanged only
 * when != reports a different value.
 */
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    [DataContract]
    public class KioskAppearancesConfig : BaseObject
    {
        public KioskAppearancesConfig() { }
        /// <summary>
        /// Part of the data contract, but OverrideWith does not copy it, so an override keeps this
        /// instance's own value. It stays 0 unless it is set.
        /// </summary>
        [DataMember] public int SchemaVersion { get; set; }

        [DataMember]
        public KioskAppearanceConfig Layout2Appearance
        {
            get => _Layout2Appearance;
            set { if (_Layout2Appearance != value) { _Layout2Appearance = value; NotifyPropertyChanged(nameof(Layout2Appearance)); } }
        }

        [DataMember]
        public KioskAppearanceConfig Layout3Appearance
        {
            get => _Layout3Appearance;
            set { if (_Layout3Appearance != value) { _Layout3Appearance = value; NotifyPropertyChanged(nameof(Layout3Appearance)); } }
        }

        [DataMember]
        public KioskAppearanceConfig Layout1Appearance
        {
            get => _Layout1Appearance;
            set { if (_Layout1Appearance != value) { _Layout1Appearance = value; NotifyPropertyChanged(nameof(Layout1Appearance)); } }
        }

        /// <summary>
        /// The new instance already holds the per-mode defaults for all three layouts, because the
        /// field initializers at the end of the class create them.
        /// </summary>
        public static KioskAppearancesConfig CreateDefault()
        {
            return new KioskAppearancesConfig();
        }

        static KioskAppearanceConfig CreateDefaultLayout2Appearance() => KioskAppearanceConfig.CreateDefault(EKioskAppearanceMode.Layout2);
        static KioskAppearanceConfig CreateDefaultLayout3Appearance() => KioskAppearanceConfig.CreateDefault(EKioskAppearanceMode.Layout3);
        static KioskAppearanceConfig CreateDefaultLayout1Appearance() => KioskAppearanceConfig.CreateDefault(EKioskAppearanceMode.Layout1);

        public KioskAppearanceConfig GetAppearance(EKioskAppearanceMode appearanceMode)
        {
            // An undefined mode, such as an integer cast to the enum, also yields
            // Layout1Appearance. That value can be null if a null was copied in through
            // OverrideWith.
            switch (appearanceMode)
            {
                case EKioskAppearanceMode.Layout2:
                    return Layout2Appearance;
                case EKioskAppearanceMode.Layout3:
                    return Layout3Appearance;
                case EKioskAppearanceMode.Layout1:
                    return Layout1Appearance;
                default: // Default style is Layout1
                    return Layout1Appearance;
            }
        }

        /// <summary>
        /// Copies the source's three references as they are, so both instances then share the same
        /// KioskAppearanceConfig objects. Null entries in the source are copied too, and the
        /// argument itself must be non-null.
        /// </summary>
        public void OverrideWith(KioskAppearancesConfig kioskAppearancesConfig)
        {
            Layout2Appearance = kioskAppearancesConfig.Layout2Appearance;
            Layout3Appearance = kioskAppearancesConfig.Layout3Appearance;
            Layout1Appearance = kioskAppearancesConfig.Layout1Appearance;
        }

        public void SetAppearance(KioskAppearanceConfig kioskAppearanceConfig, EKioskAppearanceMode appearanceMode)
        {
            // A null config is ignored, so a slot cannot be cleared this way. A mode outside the
            // three cases falls through the switch and changes nothing.
            if (kioskAppearanceConfig == null)
                return;
            switch (appearanceMode)
            {
                case EKioskAppearanceMode.Layout2:
                    Layout2Appearance = kioskAppearanceConfig;
                    break;
                case EKioskAppearanceMode.Layout3:
                    Layout3Appearance = kioskAppearanceConfig;
                    break;
                case EKioskAppearanceMode.Layout1:
                    Layout1Appearance = kioskAppearanceConfig;
                    break;
            }
        }

        KioskAppearanceConfig _Layout2Appearance = CreateDefaultLayout2Appearance();
        KioskAppearanceConfig _Layout3Appearance = CreateDefaultLayout3Appearance();
        KioskAppearanceConfig _Layout1Appearance = CreateDefaultLayout1Appearance();
    }
}
