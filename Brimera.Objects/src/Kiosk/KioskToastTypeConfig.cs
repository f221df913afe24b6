/*
 * Describes one kind of kiosk toast: how many seconds it stays visible and the text config that
 * renders its message. CreateDefault fills both from a name, four translations and a duration, and
 * ApplyPalette and ApplyFont forward theme changes to the message.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    [DataContract]
    public class KioskToastTypeConfig : BaseObject
    {
        /// <summary>
        /// Two seconds by default; the setter stores any int as given, zero or negative included,
        /// and notifies only when the value changes.
        /// </summary>
        private int _DurationSeconds = 2;
        /// <summary>
        /// Starts as a new object so a bare instance already has a message for ApplyPalette and
        /// ApplyFont to reach; CreateDefault replaces it.
        /// </summary>
        private Brimera.Objects.UIConfig.UITextConfig _Message = new();

        [DataMember]
        public int DurationSeconds
        {
            get { return _DurationSeconds; }
            set
            {
                if (_DurationSeconds != value)
                {
                    _DurationSeconds = value;
                    NotifyPropertyChanged(nameof(DurationSeconds));
                }
            }
        }

        [DataMember]
        public Brimera.Objects.UIConfig.UITextConfig Message
        {
            get { return _Message; }
            set
            {
                if (_Message != value)
                {
                    _Message = value;
                    NotifyPropertyChanged(nameof(Message));
                }
            }
        }

        public static KioskToastTypeConfig CreateDefault(string configName, string textFr, string textEn, string textEs, string textDe, int durationSeconds, EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
        {
            return new KioskToastTypeConfig
            {
                DurationSeconds = durationSeconds,
                Message = CreateDefaultMessage(configName, textFr, textEn, textEs, textDe, appearanceMode)
            };
        }

        /// <summary>
        /// Every default toast text shares this layout: size 24, height 80 like the toast panel's
        /// default height, centred both ways and white; only the config name and the four
        /// translations vary.
        /// </summary>
        private static Brimera.Objects.UIConfig.UITextConfig CreateDefaultMessage(string configName, string textFr, string textEn, string textEs, string textDe, EKioskAppearanceMode mode)
        {
            return new Brimera.Objects.UIConfig.UITextConfig
            {
                ConfigName = configName,
                Role = Brimera.Objects.UIConfig.UITextRole.Primary,
                FontSize = 24,
                Height = 80,
                HorizontalTextAlignment = EHorizontalAlignment.Center,
                VerticalTextAlignment = EVerticalAlignment.Center,
                TextFR = textFr,
                TextEN = textEn,
                TextES = textEs,
                TextDE = textDe,
                ForeColor = "White"
            };
        }

        /// <summary>
        /// A null Message is skipped, so no call is made instead of failing.
        /// </summary>
        public void ApplyPalette(Brimera.Objects.UIConfig.ColorPalette palette)
        {
            Message?.ApplyPalette(palette);
        }

        public void ApplyFont(string fontFamily)
        {
            Message?.ApplyFont(fontFamily);
        }
    }
}
