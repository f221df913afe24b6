/*
 * Configures the kiosk's checkout up-sell screen. It holds a maximum display count and three
 * bordered panels: header, body and product area. Each panel is a UIBorderConfig with a fixed
 * config name and a capacity mask that limits what can be edited. New instances take their panels
 * from the private factories. CreateDefault also clears several inherited settings to null and
 * rebuilds the panels. ApplyPalette recolours the base settings first and then each panel that is
 * not null.
 */
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
	[DataContract]
	public class KioskCheckoutUpSellConfig : KioskUpSellConfigBase
	{
		private int _MaxDisplayCount;
		/// <summary>
		/// Field initializers run for every new instance. So CreateDefault builds each panel twice:
		/// once here, and again in its object initializer, whose instance replaces this one through
		/// the setter.
		/// </summary>
		private UIBorderConfig _HeaderPanel = CreateDefaultHeaderPanel();
		private UIBorderConfig _BodyPanel = CreateDefaultBodyPanel();
		private UIBorderConfig _CenterPanel = CreateDefaultCenterPanel();

		public override EKioskSection KioskSection => EKioskSection.CheckoutUpSelling;

		[DataMember]
		public int MaxDisplayCount
		{
			get => _MaxDisplayCount;
			set
			{
				// The notification is raised only when the stored value actually changes, so
				// assigning the current value does nothing.
				if (_MaxDisplayCount != value)
				{ _MaxDisplayCount = value; NotifyPropertyChanged(nameof(MaxDisplayCount)); }
			}
		}

		/// <summary>
		/// Configuration by default
		/// </summary>
		public static KioskCheckoutUpSellConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1) => new KioskCheckoutUpSellConfig
		{
			ProductColumns = null,
			Title = null,
			OverlayBorder = null,
			DeclineButton = null,
			ProductItemButton = null,
			ProductItemPriceText = null,
			ItemSpacing = null,
			HeaderPanel = CreateDefaultHeaderPanel(appearanceMode),
			BodyPanel = CreateDefaultBodyPanel(appearanceMode),
			CenterPanel = CreateDefaultCenterPanel(appearanceMode),
		};


		/// <inheritdoc/>
		public override void ApplyPalette(ColorPalette palette)
		{
			base.ApplyPalette(palette);
			// The null-conditional calls skip a panel that was set to null. They also skip a panel
			// that stayed null because DataContractSerializer created the object without running
			// field initializers and the member was absent.
			HeaderPanel?.ApplyPalette(palette);
			BodyPanel?.ApplyPalette(palette);
			CenterPanel?.ApplyPalette(palette);
		}

		public override void ApplyFont(string fontFamily)
		{
			base.ApplyFont(fontFamily);
		}



		[DataMember]
		public UIBorderConfig HeaderPanel
		{
			get => _HeaderPanel;
			set { if (_HeaderPanel != value) { _HeaderPanel = value; NotifyPropertyChanged(nameof(HeaderPanel)); } }
		}

		[DataMember]
		public UIBorderConfig BodyPanel
		{
			get => _BodyPanel;
			set { if (_BodyPanel != value) { _BodyPanel = value; NotifyPropertyChanged(nameof(BodyPanel)); } }
		}

		[DataMember]
		public UIBorderConfig CenterPanel
		{
			get => _CenterPanel;
			set { if (_CenterPanel != value) { _CenterPanel = value; NotifyPropertyChanged(nameof(CenterPanel)); } }
		}

		private static UIBorderConfig CreateDefaultHeaderPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
		{
			Role = UIBorderRole.Surface,
			ConfigName = "Panneau entête upsell",
			Capacity = UIBorderCapacity.CanEditBackColor,
			BorderWidth = 0,
			BorderColor = "Transparent",
		};

		private static UIBorderConfig CreateDefaultBodyPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
		{
			Role = UIBorderRole.Background,
			ConfigName = "Panneau body upsell",
			Capacity = UIBorderCapacity.CanEditBackColor,
			BorderWidth = 0,
			BorderColor = "Transparent",
		};

		/// <summary>
		/// The product area is the only panel whose mask also allows editing border width and
		/// border colour. The header and body panels allow back colour only.
		/// </summary>
		private static UIBorderConfig CreateDefaultCenterPanel(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1) => new UIBorderConfig
		{
			Role = UIBorderRole.Surface,
			ConfigName = "Zone produits upsell",
			Capacity = UIBorderCapacity.CanEditBorderWidth | UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditBorderColor,
			BackColor = "WhiteSmoke",
			CornerRadius = "10",
			Margin = "4",
			BorderWidth = 0,
			BorderColor = "Transparent",
		};
	}
}
