/*
 * Gives code typed, named access to values defined in the running app's resource dictionary. Each
 * nested static class groups one kind of value: styles, font sizes, font families, colors, brushes
 * and icon strings. Every property passes one fixed key string to Get, which indexes
 * Application.Current.Resources and casts the result to the property's type. Nothing is cached, so
 * each read does a fresh lookup and sees whatever the dictionary holds at that moment. Reading any
 * property before the application object exists and its resources are loaded throws instead of
 * returning a default.
 */
using System.Resources;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources
{
    /// <summary>
    /// The class has no fields and no constructor logic, so there is no state to initialise or
    /// reset. The price is one dictionary lookup per property read, so a caller that uses a value
    /// many times in a loop can read it once into a local.
    /// </summary>
    public static class AppResources
    {
        /// <summary>
        /// If Application.Current is null, this throws a NullReferenceException. A key absent from
        /// the dictionary makes the indexer throw rather than return null. If the stored object is
        /// not a T, the cast throws an InvalidCastException. For value types such as double this is
        /// an unboxing cast, so the stored object must be exactly that type: a boxed int 14 under a
        /// font size key fails instead of becoming 14.0.
        /// </summary>
        private static T Get<T> (string key) => (T)Application.Current.Resources[key];

        /// <summary>
        /// Each getter returns the Style object held in the dictionary, which is a reference type,
        /// so every view given that property shares the same instance. The key strings do not
        /// follow one pattern: most append "Style" to the property name, but some keys equal the
        /// bare name. Renaming a property here never changes the key it reads, and a key must match
        /// the dictionary entry exactly, including case.
        /// </summary>
        public static class Styles
        {
            /// <summary>
            /// The plain, Small and Large icon variants are three independent keys; this code does
            /// not derive one size from another.
            /// </summary>
            public static Style MaterialIcon => Get<Style> ("MaterialIconStyle");
            public static Style MaterialIconSmall => Get<Style> ("MaterialIconSmallStyle");
            public static Style MaterialIconLarge => Get<Style> ("MaterialIconLargeStyle");
            public static Style IconPath => Get<Style> ("IconPathStyle");
            public static Style IconPathLarge => Get<Style> ("IconPathLargeStyle");
            /// <summary>
            /// The IconPath properties are listed as Large then Small, but the order has no effect,
            /// since each property is a separate lookup.
            /// </summary>
            public static Style IconPathSmall => Get<Style> ("IconPathSmallStyle");

            public static Style TransparentBorder => Get<Style> ("TransparentBorderStyle");
            public static Style FormBorder => Get<Style> ("FormBorderStyle");
            public static Style LabelBorder => Get<Style> ("LabelBorderStyle");
            public static Style BoxViewLine => Get<Style> ("BoxViewLineStyle");
            public static Style LabelButton => Get<Style> ("LabelButtonStyle");
            public static Style LabelBoolButton => Get<Style> ("LabelBoolButtonStyle");
            public static Style BoolToggleButton => Get<Style> ("BoolToggleButtonStyle");
            /// <summary>
            /// From here to EditKioskButton the key is the property name with no "Style" suffix,
            /// unlike the neighbouring button entries.
            /// </summary>
            public static Style TransparentButton => Get<Style> ("TransparentButton");
            public static Style RoundedButton => Get<Style> ("RoundedButton");
            public static Style EditKioskButton => Get<Style> ("EditKioskButton");

            /// <summary>
            /// OkButton and ValidButton read two distinct keys, so changing one style in the
            /// dictionary leaves the other as it was.
            /// </summary>
            public static Style OkButton => Get<Style> ("OkButtonStyle");
            public static Style ValidButton => Get<Style> ("ValidButtonStyle");
            public static Style CancelButton => Get<Style> ("CancelButtonStyle");
            public static Style NumButton => Get<Style> ("NumButtonStyle");
            public static Style CalcButton => Get<Style> ("CalcButtonStyle");
            public static Style KeyboardButton => Get<Style> ("KeyboardButtonStyle");
            public static Style AdvancedButton => Get<Style> ("AdvancedButtonStyle");
            public static Style NumberButton => Get<Style> ("NumberButtonStyle");
            /// <summary>
            /// KioskButtonPMR's key is the property name itself, with no suffix.
            /// </summary>
            public static Style KioskButtonPMR => Get<Style> ("KioskButtonPMR");

            /// <summary>
            /// The Header* properties each read their own key; any style they share comes from the
            /// dictionary entries, not from this code.
            /// </summary>
            public static Style HeaderButton => Get<Style> ("HeaderButtonStyle");
            public static Style HeaderCloseButton => Get<Style> ("HeaderCloseButtonStyle");
            public static Style HeaderSunButton => Get<Style> ("HeaderSunButtonStyle");
            public static Style HeaderMoonButton => Get<Style> ("HeaderMoonButtonStyle");
            public static Style HeaderGoBackwardButton => Get<Style> ("HeaderGoBackwardButtonStyle");
            public static Style HeaderGoNextButton => Get<Style> ("HeaderGoNextButtonStyle");
            public static Style HeaderSettingsButton => Get<Style> ("HeaderSettingsButtonStyle");
            public static Style HeaderOptionsButton => Get<Style> ("HeaderOptionsButtonStyle");

            public static Style BackSpaceButton => Get<Style> ("BackSpaceButtonStyle");

            public static Style LabelField => Get<Style> ("LabelFieldStyle");
            /// <summary>
            /// LabelRequiredField is a separate entry from LabelField, so any shared setters must
            /// be kept in step in the dictionary itself.
            /// </summary>
            public static Style LabelRequiredField => Get<Style> ("LabelRequiredFieldStyle");
            public static Style LabelSmallField => Get<Style> ("LabelSmallFieldStyle");
            public static Style LabelFieldValue => Get<Style> ("LabelFieldValueStyle");
            public static Style LabelViewModelName => Get<Style> ("LabelViewModelNameStyle");
            public static Style LabelDialogTitle => Get<Style> ("LabelDialogTitleStyle");
            public static Style LabelTitle => Get<Style> ("LabelTitleStyle");
            public static Style LabelMessage => Get<Style> ("LabelMessageStyle");
            public static Style LabelApp => Get<Style> ("LabelAppStyle");
            public static Style LabelValue => Get<Style> ("LabelValueStyle");

            public static Style EntryField => Get<Style> ("EntryFieldStyle");
            /// <summary>
            /// IsReadOnlyEntryField is a separate style key; applying it does not itself set any
            /// read-only property on the entry.
            /// </summary>
            public static Style IsReadOnlyEntryField => Get<Style> ("IsReadOnlyEntryFieldStyle");
            public static Style EntryKeywordFilter => Get<Style> ("EntryKeywordFilterStyle");

            /// <summary>
            /// The three menu option keys and PopupLayout and TabBorder below also drop the "Style"
            /// suffix.
            /// </summary>
            public static Style ImageMenuOption => Get<Style> ("ImageMenuOption");
            public static Style LabelMenuOption => Get<Style> ("LabelMenuOption");
            public static Style CheckboxMenuOption => Get<Style> ("CheckboxMenuOption");

            public static Style PopupLayout => Get<Style> ("PopupLayout");

            public static Style TimePicker => Get<Style> ("TimePickerStyle");

            public static Style TabBorder => Get<Style> ("TabBorder");
        }

        /// <summary>
        /// Each value is unboxed to double, so the dictionary must store a double for every key.
        /// Title here reads "FontSizeTitle" and is unrelated to FontFamilies.Title, which reads
        /// "TitleFontFamily".
        /// </summary>
        public static class FontSizes
        {
            public static double Title => Get<double> ("FontSizeTitle");
            public static double Header => Get<double> ("FontSizeHeader");
            public static double Large => Get<double> ("FontSizeLarge");
            public static double Medium => Get<double> ("FontSizeMedium");
            public static double Normal => Get<double> ("FontSizeNormal");
            public static double Small => Get<double> ("FontSizeSmall");
            public static double Micro => Get<double> ("FontSizeMicro");
        }

        /// <summary>
        /// Default and Title come from the dictionary. MaterialIcons does not, so it is the only
        /// property in this class that cannot throw.
        /// </summary>
        public static class FontFamilies
        {
            public static string Default => Get<string> ("DefaultFontFamily");
            public static string Title => Get<string> ("TitleFontFamily");
            /// <summary>
            /// This returns the literal string directly. It therefore works before resources load,
            /// but it must equal the family name or alias under which the icon font is made
            /// available to the app.
            /// </summary>
            public static string MaterialIcons => "MaterialIcons"; // Pas besoin de chercher le Resource
        }

        /// <summary>
        /// Color keys are identical to the property names, with no prefix or suffix. The cast is to
        /// Microsoft.Maui.Graphics.Color, so a brush stored under one of these keys would throw.
        /// </summary>
        public static class Colors
        {
            public static Color Primary => Get<Color> ("Primary");
            public static Color Secondary => Get<Color> ("Secondary");
            public static Color Tertiary => Get<Color> ("Tertiary");
            public static Color Ripple => Get<Color> ("Ripple");

            public static Color White => Get<Color> ("White");
            public static Color Black => Get<Color> ("Black");

            /// <summary>
            /// The gray names run from Gray025 to Gray950, but only the eleven listed steps exist
            /// here. A missing step such as Gray700 has no property and must be added together with
            /// its dictionary key.
            /// </summary>
            public static Color Gray025 => Get<Color> ("Gray025");
            public static Color Gray050 => Get<Color> ("Gray050");
            public static Color Gray100 => Get<Color> ("Gray100");
            public static Color Gray200 => Get<Color> ("Gray200");
            public static Color Gray300 => Get<Color> ("Gray300");
            public static Color Gray400 => Get<Color> ("Gray400");
            public static Color Gray500 => Get<Color> ("Gray500");
            public static Color Gray600 => Get<Color> ("Gray600");
            public static Color Gray750 => Get<Color> ("Gray750");
            public static Color Gray900 => Get<Color> ("Gray900");
            public static Color Gray950 => Get<Color> ("Gray950");

            /// <summary>
            /// The plain green ramp (Green50 to Green900) and the GreenAccent keys are separate
            /// entries; nothing here computes one from the other.
            /// </summary>
            public static Color Green50 => Get<Color> ("Green50");
            public static Color Green100 => Get<Color> ("Green100");
            public static Color Green200 => Get<Color> ("Green200");
            public static Color Green300 => Get<Color> ("Green300");
            public static Color Green400 => Get<Color> ("Green400");
            public static Color Green500 => Get<Color> ("Green500");
            public static Color Green600 => Get<Color> ("Green600");
            public static Color Green700 => Get<Color> ("Green700");
            public static Color Green800 => Get<Color> ("Green800");
            public static Color Green900 => Get<Color> ("Green900");
            public static Color GreenAccent100 => Get<Color> ("GreenAccent100");
            public static Color GreenAccent200 => Get<Color> ("GreenAccent200");
            public static Color GreenAccent400 => Get<Color> ("GreenAccent400");
            public static Color GreenAccent700 => Get<Color> ("GreenAccent700");
            public static Color Lime => Get<Color> ("Lime");
            /// <summary>
            /// These accent keys put the number before "Accent" (Yellow100Accent), while the green
            /// ones put it after (GreenAccent100). Each property reads its key exactly as written.
            /// </summary>
            public static Color Yellow100Accent => Get<Color> ("Yellow100Accent");
            public static Color Yellow200Accent => Get<Color> ("Yellow200Accent");
            public static Color Yellow300Accent => Get<Color> ("Yellow300Accent");
            public static Color Cyan100Accent => Get<Color> ("Cyan100Accent");
            public static Color Cyan200Accent => Get<Color> ("Cyan200Accent");
            public static Color Cyan300Accent => Get<Color> ("Cyan300Accent");
            public static Color Blue100Accent => Get<Color> ("Blue100Accent");
            public static Color Blue200Accent => Get<Color> ("Blue200Accent");
            public static Color Blue300Accent => Get<Color> ("Blue300Accent");
            public static Color Blue600Accent => Get<Color> ("Blue600Accent");

            /// <summary>
            /// OpacityLight and OpacityDark are read and returned as Color values like the rest.
            /// Any transparency they carry comes from the dictionary entry.
            /// </summary>
            public static Color OpacityLight => Get<Color> ("OpacityLight");
            public static Color OpacityDark => Get<Color> ("OpacityDark");
        }

        /// <summary>
        /// Brush keys append "Brush" to the name, for example Primary reads "PrimaryBrush". These
        /// are separate resources, not built here from the matching Colors entries, so
        /// Brushes.Primary and Colors.Primary agree only if the dictionary defines them alike.
        /// Gray025, Gray050 and Gray750 have no brush counterpart.
        /// </summary>
        public static class Brushes
        {
            /// <summary>
            /// The returned brush is the dictionary's own instance, so changing its Color property
            /// would affect every element using that brush.
            /// </summary>
            public static SolidColorBrush Primary => Get<SolidColorBrush> ("PrimaryBrush");
            public static SolidColorBrush Secondary => Get<SolidColorBrush> ("SecondaryBrush");
            public static SolidColorBrush Tertiary => Get<SolidColorBrush> ("TertiaryBrush");

            public static SolidColorBrush White => Get<SolidColorBrush> ("WhiteBrush");
            public static SolidColorBrush Black => Get<SolidColorBrush> ("BlackBrush");

            public static SolidColorBrush Gray100 => Get<SolidColorBrush> ("Gray100Brush");
            public static SolidColorBrush Gray200 => Get<SolidColorBrush> ("Gray200Brush");
            public static SolidColorBrush Gray300 => Get<SolidColorBrush> ("Gray300Brush");
            public static SolidColorBrush Gray400 => Get<SolidColorBrush> ("Gray400Brush");
            public static SolidColorBrush Gray500 => Get<SolidColorBrush> ("Gray500Brush");
            public static SolidColorBrush Gray600 => Get<SolidColorBrush> ("Gray600Brush");
            public static SolidColorBrush Gray900 => Get<SolidColorBrush> ("Gray900Brush");
            public static SolidColorBrush Gray950 => Get<SolidColorBrush> ("Gray950Brush");
        }

        /// <summary>
        /// Each key is "Icon" followed by the property name, for example Home reads "IconHome". The
        /// returned text is exactly what the dictionary holds; this code neither checks nor changes
        /// it.
        /// </summary>
        public static class Icons
        {
            public static string Home => Get<string> ("IconHome");
            public static string Menu => Get<string> ("IconMenu");
            /// <summary>
            /// The arrow directions are four independent keys; no rotation or mirroring is applied
            /// in this code.
            /// </summary>
            public static string ArrowBack => Get<string> ("IconArrowBack");
            public static string ArrowForward => Get<string> ("IconArrowForward");
            public static string ArrowUpward => Get<string> ("IconArrowUpward");
            public static string ArrowDownward => Get<string> ("IconArrowDownward");
            public static string Close => Get<string> ("IconClose");
            public static string Cancel => Get<string> ("IconCancel");
            public static string Check => Get<string> ("IconCheck");
            public static string MoreVert => Get<string> ("IconMoreVert");
            public static string MoreHoriz => Get<string> ("IconMoreHoriz");
            public static string Add => Get<string> ("IconAdd");
            public static string Remove => Get<string> ("IconRemove");
            public static string Delete => Get<string> ("IconDelete");
            public static string BackSpace => Get<string> ("IconBackSpace");
            public static string Edit => Get<string> ("IconEdit");
            public static string Save => Get<string> ("IconSave");
            public static string Refresh => Get<string> ("IconRefresh");
            public static string Search => Get<string> ("IconSearch");
            public static string Settings => Get<string> ("IconSettings");
            public static string Done => Get<string> ("IconDone");
            public static string Clear => Get<string> ("IconClear");
            public static string Undo => Get<string> ("IconUndo");
            public static string Redo => Get<string> ("IconRedo");
            public static string Enter => Get<string> ("IconEnter");
            public static string Copy => Get<string> ("IconCopy");
            public static string Cut => Get<string> ("IconCut");
            public static string Paste => Get<string> ("IconPaste");
            public static string AttachFile => Get<string> ("IconAttachFile");
            public static string Download => Get<string> ("IconDownload");
            public static string Upload => Get<string> ("IconUpload");
            public static string Print => Get<string> ("IconPrint");
            public static string Email => Get<string> ("IconEmail");
            public static string Phone => Get<string> ("IconPhone");
            public static string Message => Get<string> ("IconMessage");
            public static string Chat => Get<string> ("IconChat");
            public static string Call => Get<string> ("IconCall");
            public static string Person => Get<string> ("IconPerson");
            public static string People => Get<string> ("IconPeople");
            public static string AccountCircle => Get<string> ("IconAccountCircle");
            public static string Login => Get<string> ("IconLogin");
            public static string Logout => Get<string> ("IconLogout");
            public static string Lock => Get<string> ("IconLock");
            public static string LockOpen => Get<string> ("IconLockOpen");
            public static string Info => Get<string> ("IconInfo");
            public static string Warning => Get<string> ("IconWarning");
            public static string Error => Get<string> ("IconError");
            public static string Help => Get<string> ("IconHelp");
            public static string Notifications => Get<string> ("IconNotifications");
            /// <summary>
            /// Visibility and VisibilityOff are separate entries, so code showing one or the other
            /// depending on a state reads a different property per state.
            /// </summary>
            public static string Visibility => Get<string> ("IconVisibility");
            public static string VisibilityOff => Get<string> ("IconVisibilityOff");
            public static string ShoppingCart => Get<string> ("IconShoppingCart");
            public static string Store => Get<string> ("IconStore");
            public static string Payment => Get<string> ("IconPayment");
            public static string Receipt => Get<string> ("IconReceipt");
            public static string LocalOffer => Get<string> ("IconLocalOffer");
            public static string Image => Get<string> ("IconImage");
            public static string Camera => Get<string> ("IconCamera");
            public static string VideoLibrary => Get<string> ("IconVideoLibrary");
            public static string Photo => Get<string> ("IconPhoto");
            public static string Calendar => Get<string> ("IconCalendar");
            public static string AccessTime => Get<string> ("IconAccessTime");
            public static string Schedule => Get<string> ("IconSchedule");
            public static string Today => Get<string> ("IconToday");
            public static string Place => Get<string> ("IconPlace");
            public static string Map => Get<string> ("IconMap");
            public static string MyLocation => Get<string> ("IconMyLocation");
            public static string Explore => Get<string> ("IconExplore");
            /// <summary>
            /// The plain and Border variants of Star and Favorite are likewise distinct keys, each
            /// read on its own.
            /// </summary>
            public static string Star => Get<string> ("IconStar");
            public static string StarBorder => Get<string> ("IconStarBorder");
            public static string Favorite => Get<string> ("IconFavorite");
            public static string FavoriteBorder => Get<string> ("IconFavoriteBorder");
            /// <summary>
            /// CheckBox reads "IconCheckBox"; like every entry in this class, it throws if that key
            /// is missing from the dictionary.
            /// </summary>
            public static string CheckBox => Get<string> ("IconCheckBox");
        }
    }
}
