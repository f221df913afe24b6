/*
 * Holds the warning popup's styling: four text configs, an OK button config and a body colour
 * string, each a data member that raises change notifications. The getters return the fields as
 * they are, so the text configs and the colour stay null until set. The OK button starts with an
 * image keyed to the warning popup. OverrideWith copies each non-null value from another config
 * through the setters, but only when IsOverridable is true.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
    public class KioskWarningPopupConfig : KioskConfigBase
    {
        #region Properties
        /// <summary>
        /// The text configs start null, unlike the OK button, so null means unset for them.
        /// </summary>
        private UITextConfig _TitleDialog;
        private UITextConfig _TitleKioskMessagePopUp;
        private UITextConfig _MessagePopUp;
        private UITextConfig _DetailPopUp;
        /// <summary>
        /// The colour has no default either, so it reads as null until it is set or overridden.
        /// </summary>
        private string _BodyColor;

        [DataMember]
        public UITextConfig TitleDialog
        {
            // Unlike the product page config, no instance is created on read, so callers must
            // handle null here.
            get { return _TitleDialog; }
            set
            {
                // OverrideWith goes through this setter, so each replaced value raises its own
                // PropertyChanged event.
                if (_TitleDialog != value)
                {
                    _TitleDialog = value;
                    NotifyPropertyChanged("TitleDialog");
                }
            }
        }

        [DataMember]
        public UITextConfig TitleKioskMessagePopUp
        {
            get { return _TitleKioskMessagePopUp; }
            set
            {
                if (_TitleKioskMessagePopUp != value)
                {
                    _TitleKioskMessagePopUp = value;
                    NotifyPropertyChanged("TitleKioskMessagePopUp");
                }
            }
        }

        [DataMember]
        public UITextConfig MessagePopUp
        {
            get { return _MessagePopUp; }
            set
            {
                if (_MessagePopUp != value)
                {
                    _MessagePopUp = value;
                    NotifyPropertyChanged("MessagePopUp");
                }
            }
        }

        [DataMember]
        public UITextConfig DetailPopUp
        {
            get { return _DetailPopUp; }
            set
            {
                if (_DetailPopUp != value)
                {
                    _DetailPopUp = value;
                    NotifyPropertyChanged("DetailPopUp");
                }
            }
        }

        [DataMember]
        public UIButtonConfig OKButton
        {
            // _OKButton is declared further down, but its initializer still runs before any
            // constructor body, so the default is in place from construction.
            get { return _OKButton; }
            set
            {
                // Assigning null is accepted and removes the default button config.
                if (_OKButton != value)
                {
                    _OKButton = value;
                    NotifyPropertyChanged("OKButton");
                }
            }
        }

        [DataMember]
        public string BodyColor
        {
            get
            {
                // The colour string is returned as stored, with no check of its format.
                return _BodyColor;
            }
            set
            {
                if (_BodyColor != value)
                {
                    _BodyColor = value;
                    NotifyPropertyChanged("BodyColor");
                }
            }
        }
        #endregion

        #region Base

        /// <summary>
        /// Tells the base class that this config belongs to the warning popup section.
        /// </summary>
        public override EKioskSection KioskSection => EKioskSection.WarningPopup;

        /// <summary>
        /// The only member with a default: the OK button image uses the warning popup key.
        /// </summary>
        private UIButtonConfig _OKButton = new UIButtonConfig
        {
            Image = new UIImageConfig
            {
                ImageKey = KioskImageKey.WarningPopupOKButton
            }
        };

        #endregion

        /// <summary>
        /// Replaces whole objects instead of merging, and shares the source's instances.
        /// </summary>
        public void OverrideWith(KioskWarningPopupConfig kioskWarningPopupConfig)
        {
            // A non-overridable config keeps its values.
            if (!IsOverridable) return;

            // A null source value keeps the current one, so partial overrides are possible.
            if (kioskWarningPopupConfig.TitleDialog != null)
                TitleDialog = kioskWarningPopupConfig.TitleDialog;

            // Each value is handled on its own. For example, a source with only MessagePopUp set
            // replaces only MessagePopUp and raises one notification. A null argument throws once
            // IsOverridable is true.
            if (kioskWarningPopupConfig.TitleKioskMessagePopUp != null)
                TitleKioskMessagePopUp = kioskWarningPopupConfig.TitleKioskMessagePopUp;

            if (kioskWarningPopupConfig.MessagePopUp != null)
                MessagePopUp = kioskWarningPopupConfig.MessagePopUp;

            if (kioskWarningPopupConfig.DetailPopUp != null)
                DetailPopUp = kioskWarningPopupConfig.DetailPopUp;

            // Replacing the button drops the default image key unless the source sets it.
            if (kioskWarningPopupConfig.OKButton != null)
                OKButton = kioskWarningPopupConfig.OKButton;

            // Only null is skipped, so an empty string from the source replaces the current
            // colour.
            if (kioskWarningPopupConfig.BodyColor != null)
                BodyColor = kioskWarningPopupConfig.BodyColor;
        }
    }
}
