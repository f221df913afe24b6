/*
 * Exposes app settings as typed properties, each backed by a preferences entry through the base
 * class helpers. Every getter passes its own property name as key plus a fallback, so an unset
 * key, or one whose read throws, yields that fallback, while each setter writes under the same
 * key. Renaming a property therefore changes its key, and values saved under the old name are no
 * longer read.
 */
using Brimera.TechnicalServices;

namespace SelvoLio.TechnicalServices
{
    public class CommonSettingsService : BaseSettingsService, ICommonSettingsService
    {
        public bool IsFullScreen
        {
            // The false fallback keeps this flag off until a value has been stored.
            get => GetValueOrDefaultInternal(nameof(IsFullScreen), false);
            set => AddOrUpdateValueInternal(nameof(IsFullScreen), value);
        }

        public bool IsDevMode
        {
            get => GetValueOrDefaultInternal(nameof(IsDevMode), false);
            set => AddOrUpdateValueInternal(nameof(IsDevMode), value);
        }

        public bool IsTraceMode
        {
            get => GetValueOrDefaultInternal(nameof(IsTraceMode), false);
            set => AddOrUpdateValueInternal(nameof(IsTraceMode), value);
        }

        public bool EnableAnimations
        {
            // Unlike the other flags, animations fall back to on when nothing has been stored.
            get => GetValueOrDefaultInternal(nameof(EnableAnimations), true);
            set => AddOrUpdateValueInternal(nameof(EnableAnimations), value);
        }

        public int CustomKeyboardHeight
        {
            // The type argument is inferred as int from the literal 380, matching the int the
            // setter stores.
            get => GetValueOrDefaultInternal(nameof(CustomKeyboardHeight), 380);
            set => AddOrUpdateValueInternal(nameof(CustomKeyboardHeight), value);
        }

        public bool IsDialogOnBottom
        {
            get => GetValueOrDefaultInternal(nameof(IsDialogOnBottom), false);
            set => AddOrUpdateValueInternal(nameof(IsDialogOnBottom), value);
        }

        public bool UseBiometry
        {
            get => GetValueOrDefaultInternal(nameof(UseBiometry), false);
            set => AddOrUpdateValueInternal(nameof(UseBiometry), value);
        }

        public int ThemeId
        {
            get => GetValueOrDefaultInternal(nameof(ThemeId), 1);
            set => AddOrUpdateValueInternal(nameof(ThemeId), value);
        }

        public string SelectedCulture
        {
            // Culture falls back to "fr-FR" when no culture has been saved.
            get => GetValueOrDefaultInternal(nameof(SelectedCulture), "fr-FR");
            set => AddOrUpdateValueInternal(nameof(SelectedCulture), value);
        }

        public string LastDeviceId
        {
            get => GetValueOrDefaultInternal(nameof(LastDeviceId), string.Empty);
            set => AddOrUpdateValueInternal(nameof(LastDeviceId), value);
        }

        /// <summary>
        /// Taille de police pour les grands titres
        /// </summary>
        public double TitleFontSize
        {
            // The d suffix makes the type argument double, so the read uses the same type the
            // setter writes; a plain 24 would make the getter read this key as an int instead.
            get => GetValueOrDefaultInternal(nameof(TitleFontSize), 24d);
            set => AddOrUpdateValueInternal(nameof(TitleFontSize), value);
        }

        /// <summary>
        /// Taille de police pour les textes un peu plus gros 
        /// </summary>
        public double NormalPlusFontSize
        {
            get => GetValueOrDefaultInternal(nameof(NormalPlusFontSize), 18d);
            set => AddOrUpdateValueInternal(nameof(NormalPlusFontSize), value);
        }

        /// <summary>
        /// Taille standard des textes
        /// </summary>
        public double NormalFontSize
        {
            get => GetValueOrDefaultInternal(nameof(NormalFontSize), 13d);
            set => AddOrUpdateValueInternal(nameof(NormalFontSize), value);
        }

        /// <summary>
        /// Taille des textes plus petits
        /// </summary>
        public double SmallFontSize
        {
            get => GetValueOrDefaultInternal(nameof(SmallFontSize), 10d);
            set => AddOrUpdateValueInternal(nameof(SmallFontSize), value);
        }
    }
}
