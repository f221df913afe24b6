/*
 * Keeps three independent PadAppearanceConfig instances, one per layout, and routes reads and
 * writes to them by either a kiosk or a pad appearance mode. Both mode enums map Layout2 and
 * Layout3 to their matching slot and send any other value, including undefined ones, to Layout1.
 * The layout properties raise change notifications by name, and SetAppearance assigns through
 * those properties so it notifies as well.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Brimera.Objects.Kiosk;
using Newtonsoft.Json;

namespace Brimera.Objects.Pad
{
	[DataContract]
	public class PadAppearancesConfig : BaseObject
	{
		/// <summary>
		/// Each slot starts as its own default instance, so a fresh object returns non-null
		/// appearances; the properties themselves still accept null.
		/// </summary>
		private PadAppearanceConfig _Layout1Appearance = PadAppearanceConfig.CreateDefault();
		private PadAppearanceConfig _Layout2Appearance = PadAppearanceConfig.CreateDefault();
		private PadAppearanceConfig _Layout3Appearance = PadAppearanceConfig.CreateDefault();

		public static PadAppearancesConfig CreateDefault()
		{
			return new PadAppearancesConfig();
		}

        [DataMember]
		public PadAppearanceConfig Layout1Appearance
		{
			get { return _Layout1Appearance; }
			set
			{
				// Compared by reference: replacing a layout with a different instance holding
				// identical settings still raises a notification.
				if (_Layout1Appearance != value)
				{
					_Layout1Appearance = value;
					NotifyPropertyChanged("Layout1Appearance");
				}
			}
		}

        [DataMember]
		public PadAppearanceConfig Layout2Appearance
		{
			get { return _Layout2Appearance; }
			set
			{
				if (_Layout2Appearance != value)
				{
					_Layout2Appearance = value;
					NotifyPropertyChanged("Layout2Appearance");
				}
			}
		}

        [DataMember]
		public PadAppearanceConfig Layout3Appearance
		{
			get { return _Layout3Appearance; }
			set
			{
				if (_Layout3Appearance != value)
				{
					_Layout3Appearance = value;
					NotifyPropertyChanged("Layout3Appearance");
				}
			}
		}

		public PadAppearanceConfig GetAppearance(EKioskAppearanceMode appearanceMode)
		{
			switch (appearanceMode)
			{
				case EKioskAppearanceMode.Layout3:
					return Layout3Appearance;
				case EKioskAppearanceMode.Layout2:
					return Layout2Appearance;
				default:
					return Layout1Appearance;
			}
		}

		public void SetAppearance(PadAppearanceConfig appearanceConfig, EKioskAppearanceMode appearanceMode)
		{
			// A null argument is ignored and the current appearance for that layout is kept,
			// unlike assigning null through a property.
			if (appearanceConfig == null)
			{
				return;
			}

			switch (appearanceMode)
			{
				case EKioskAppearanceMode.Layout2:
					Layout2Appearance = appearanceConfig;
					break;
				case EKioskAppearanceMode.Layout3:
					Layout3Appearance = appearanceConfig;
					break;
				// Any mode other than Layout2 or Layout3 overwrites Layout1, so an unexpected mode
				// replaces the Layout1 settings without any error.
				default:
					Layout1Appearance = appearanceConfig;
					break;
			}
		}

		/// <summary>
		/// Resolves the appearance matching the pad appearance mode; falls back on Layout1 by default.
		/// </summary>
		public PadAppearanceConfig GetAppearance(EPadAppearanceMode appearanceMode)
		{
			switch (appearanceMode)
			{
				case EPadAppearanceMode.Layout2:
					return Layout2Appearance;
				case EPadAppearanceMode.Layout3:
					return Layout3Appearance;
				default:
					return Layout1Appearance;
			}
		}

		public void SetAppearance(PadAppearanceConfig appearanceConfig, EPadAppearanceMode appearanceMode)
		{
			if (appearanceConfig == null)
			{
				return;
			}

			switch (appearanceMode)
			{
				case EPadAppearanceMode.Layout2:
					Layout2Appearance = appearanceConfig;
					break;
				case EPadAppearanceMode.Layout3:
					Layout3Appearance = appearanceConfig;
					break;
				default:
					Layout1Appearance = appearanceConfig;
					break;
			}
		}

		public override string ToString()
		{
			return ObjectHelper.SerializeObject(this);
		}
    }
}
