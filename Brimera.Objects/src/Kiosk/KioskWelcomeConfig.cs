/*
 * Holds the editable settings of the kiosk welcome screen: wallpaper, image carousel, web link,
 * logo, title, footer message and the order-start button. Each member starts from a static factory
 * default, and CreateDefault builds a fresh instance through the public setters. Every setter
 * raises PropertyChanged only when the value actually changes. The derived flags IsWebView,
 * IsCarousel and IsImage are re-announced whenever UrlLink, IsWebViewEnabled, Carousel or the
 * carousel's own IsEnabled changes, so bound views switch display mode without polling.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Brimera.Objects.UIConfig;

namespace Brimera.Objects.Kiosk
{
	/// <summary>
	/// Only members marked DataMember are serialized; KioskSection and the computed display flags
	/// are rebuilt from them rather than stored.
	/// </summary>
	[DataContract]
	public class KioskWelcomeConfig : KioskConfigBase, IKioskAppearanceSection
	{
		// Champs privés
		private bool _IsWebViewEnabled = false;

		/// <summary>Masque tous les éléments d'accueil (welcome, header, footer) — pour ecran-client</summary>
		private bool _IsOverlayHidden = false;

		/// <summary>Mode d'affichage de l'arrière-plan</summary>
		private KioskBackgroundMode _BackgroundMode;
		
		/// <summary>
		/// Ties this config to the Welcome section, so code that handles sections through the base
		/// class can tell which screen it configures.
		/// </summary>
		public override EKioskSection KioskSection => EKioskSection.Welcome;

		/// <summary>
		/// Field initializers run before the constructor body, so _Carousel already exists when the
		/// constructor subscribes to it.
		/// </summary>
		private UIImageConfig _WallPaper = CreateDefaultWallPaper();
		private UICarouselConfig _Carousel = CreateDefaultCarousel();
		private string _UrlLink = string.Empty;
		private string _UrlCarreConnect = string.Empty;
		private UIImageConfig _Logo = CreateDefaultLogo();

		private UIButtonConfig _OrderButton = CreateDefaultOrderButton();
		private UITextConfig _Message = CreateDefaultMessage();
		private UITextConfig _Title = CreateDefaultTitle();

		// Constructeur
		public KioskWelcomeConfig()
		{
			// Écouter les changements du carousel pour notifier IsCarousel
			if (_Carousel != null)
			{
				// Without this subscription, toggling Carousel.IsEnabled would change IsCarousel
				// and IsImage without any notification, and bound views would keep the old display
				// mode.
				_Carousel.PropertyChanged += Carousel_PropertyChanged;
			}
		}

		/// <summary>
		/// Only IsEnabled feeds the display-mode flags; other carousel changes such as the timer or
		/// the images are left to the carousel's own listeners.
		/// </summary>
		private void Carousel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Propager les changements du carousel
			if (e.PropertyName == "IsEnabled")
			{
				NotifyPropertyChanged(nameof(IsWebView));
				NotifyPropertyChanged(nameof(IsCarousel));
				NotifyPropertyChanged(nameof(IsImage));
			}
		}

		/// <summary>
		/// The initializer goes through the setters, so assigning Carousel detaches the handler
		/// from the field-created carousel and attaches it to the new one. Title is not assigned
		/// here and keeps its field default.
		/// </summary>
		public static KioskWelcomeConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1)
		{
			return new KioskWelcomeConfig
			{
				WallPaper = CreateDefaultWallPaper(appearanceMode),
				Carousel = CreateDefaultCarousel(),
				Logo = CreateDefaultLogo(appearanceMode),
				Message = CreateDefaultMessage(appearanceMode),
				OrderButton = CreateDefaultOrderButton(appearanceMode)
			};
		}
		/// <summary>
		/// The carousel starts disabled, so a new config shows the wallpaper image until someone
		/// enables the carousel or the web view.
		/// </summary>
		private static UICarouselConfig CreateDefaultCarousel()
		{
			return new UICarouselConfig()
			{
				IsEnabled = false,
				TimerSeconds = 5,
				Image1 = new UIImageConfig()
				{
					ImageKey = KioskImageKey.WelcomeCarousel1,
					ConfigName = "Image carrousel 1",
					Capacity = UIImageCapacity.CanEditImage | UIImageCapacity.CanEditStretchMode,
					StretchMode = EStretchMode.Fill
				},
				Image2 = new UIImageConfig()
				{
					ImageKey = KioskImageKey.WelcomeCarousel2,
					ConfigName = "Image carrousel 2",
					Capacity = UIImageCapacity.CanEditImage | UIImageCapacity.CanEditStretchMode,
					StretchMode = EStretchMode.Fill
				},
				Image3 = new UIImageConfig()
				{
					ImageKey = KioskImageKey.WelcomeCarousel3,
					ConfigName = "Image carrousel 3",
					Capacity = UIImageCapacity.CanEditImage | UIImageCapacity.CanEditStretchMode,
					StretchMode = EStretchMode.Fill
				}
			};
		}

		/// <summary>
		/// The wallpaper's back color comes from the default palette's Surface, the same slot
		/// ApplyPalette later writes, so a palette change recolors it consistently.
		/// </summary>
		private static UIImageConfig CreateDefaultWallPaper(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
		{
			return new UIImageConfig()
			{
				ImageKey = KioskImageKey.WelcomeWallPaper,
				Capacity = UIImageCapacity.Default_Min,
				ConfigName = "Arrière plan de l'écran d'attente",
				StretchMode = EStretchMode.Fill,
				BackColor = KioskAppearanceConfig.DefaultPalette.Surface
			};
		}

		/// <summary>
		/// The logo uses a transparent back color and centered stretch, and ApplyPalette leaves it
		/// alone, so these defaults persist across palette changes.
		/// </summary>
		private static UIImageConfig CreateDefaultLogo(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
		{
			return new UIImageConfig()
			{
				ImageKey = KioskImageKey.WelcomeLogo,
				ConfigName = "Logo de l'écran d'attente",
				Height = 400,
				Width = 400,
				StretchMode = EStretchMode.Center,
				BackColor = "Transparent"
			};
		}

		/// <summary>
		/// The texts are given in four languages (FR, EN, DE, ES).
		/// </summary>
		private static UITextConfig CreateDefaultMessage(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
		{
			return new UITextConfig
			{
				Role = UITextRole.Background,
				ConfigName = "Message pied de page",
				TextFR = "Touchez l'écran pour commencer",
				TextEN = "Touch the screen to continue",
				TextDE = "Berühren Sie den Bildschirm, um fortzufahren",
				TextES = "Toque la pantalla para continuar",
				FontSize = 18,
				FontAttributes = EUIFontAttributes.Bold,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
				CornerRadius = "20",
				Width = 500,
				Height = 80,
				Margin = "40"
			};
		}

		/// <summary>
		/// The button is assembled from three parts (image, border shape and text), each with its
		/// own ConfigName, so each can be edited separately.
		/// </summary>
		private static UIButtonConfig CreateDefaultOrderButton(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
		{
			return new UIButtonConfig()
			{
				ConfigName = "Bouton de démarrage de commande",
				Role = UIButtonRole.Primary,

				Image = new UIImageConfig()
				{
					ImageKey = KioskImageKey.WelcomeOrderButton,
					ConfigName = "Image du bouton de démarrage de commande"
				},

				Border = new UIBorderConfig()
				{
					ConfigName = "Forme du bouton de démarrage de commande",
					BackColor = KioskAppearanceConfig.DefaultPalette.Primary,
					Height = 100,
					CornerRadius = "20",
					Width = 500,
					BorderWidth = 0,
					Margin = "40"

				},
				Text = new UITextConfig
				{
					ConfigName = "Texte du bouton de démarrage de commande",
					TextFR = "Cliquer pour commander",
					TextEN = "Click to order",
					TextDE = "Klicken Sie hier, um zu bestellen",
					TextES = "Haga clic para ordenar",
					ForeColor = KioskAppearanceConfig.DefaultPalette.OnPrimary,
					FontSize = 36,
					VerticalTextAlignment = EVerticalAlignment.Center,
					HorizontalTextAlignment = EHorizontalAlignment.Center,
					Capacity = UITextCapacity.Default_NormalWithoutSize
				}
			};
		}

		/// <summary>
		/// Unlike Message, no text strings are set, so the title is empty until configured.
		/// </summary>
		private static UITextConfig CreateDefaultTitle(EKioskAppearanceMode mode = EKioskAppearanceMode.Layout1)
		{
			return new UITextConfig
			{
				ConfigName = "Titre de l'écran d'attente",
				Role = UITextRole.Background,
				Height = 120,
				Width = 400,
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnBackground,
				FontSize = 48
			};
		}

		/// <summary>
		/// Applique une palette de couleurs à tous les sous-composants
		/// </summary>
		public void ApplyPalette(UIConfig.ColorPalette palette)
		{
			// The wallpaper is an image, not a text or button, so its back color is set directly
			// rather than through an ApplyPalette call of its own.
			if (WallPaper != null)
				WallPaper.BackColor = palette.Surface;

			// Ne pas appliquer la palette au logo pour préserver son identité visuelle
			Message?.ApplyPalette(palette);
			OrderButton?.ApplyPalette(palette);
			Title?.ApplyPalette(palette);
		}

		/// <summary>
		/// Applique une police de caractères à tous les sous-composants
		/// </summary>
		public void ApplyFont(string fontFamily)
		{
			// Only text-bearing parts receive the font; the wallpaper and logo are images and are
			// skipped.
			Message?.ApplyFont(fontFamily);
			OrderButton?.ApplyFont(fontFamily);
			Title?.ApplyFont(fontFamily);
		}

		// ==========================================
		// Propriétés publiques
		// ==========================================

		[DataMember]
 public UIImageConfig WallPaper
		{
			get => _WallPaper;
			set
			{
				// Equal values return early without notifying, so assigning the same value again
				// does not trigger a redundant refresh.
				if (_WallPaper != value)
				{
					_WallPaper = value;
					NotifyPropertyChanged(nameof(WallPaper));
				}
			}
		}

		[DataMember]
		public UICarouselConfig Carousel
		{
			get => _Carousel;
			set
			{
				if (_Carousel != value)
				{
					// Unhooking the old carousel first stops a replaced carousel from still
					// raising display-mode notifications on this config.
					if (_Carousel != null)
						_Carousel.PropertyChanged -= Carousel_PropertyChanged;
					
					_Carousel = value;
					
					if (_Carousel != null)
						_Carousel.PropertyChanged += Carousel_PropertyChanged;
					
					// The replacement may differ in IsEnabled, or be null, which makes IsCarousel
					// false, so all three derived flags are re-announced along with Carousel.
					NotifyPropertyChanged(nameof(Carousel));
					NotifyPropertyChanged(nameof(IsWebView));
					NotifyPropertyChanged(nameof(IsCarousel));
					NotifyPropertyChanged(nameof(IsImage));
				}
			}
		}

		[DataMember]
		public string UrlLink
		{
			get => _UrlLink;
			set
			{
				if (_UrlLink != value)
				{
					_UrlLink = value;
					NotifyPropertyChanged(nameof(UrlLink));
					// IsWebView depends on UrlLink being non-empty, and the other two flags depend
					// on IsWebView, so all three are re-announced.
					NotifyPropertyChanged(nameof(IsWebView));
					NotifyPropertyChanged(nameof(IsCarousel));
					NotifyPropertyChanged(nameof(IsImage));
				}
			}
		}

		[DataMember]
		public string UrlCarreConnect
		{
			get => _UrlCarreConnect;
			set
			{
				if (_UrlCarreConnect != value)
				{
					_UrlCarreConnect = value;
					// UrlCarreConnect feeds none of the display-mode flags, so only its own change
					// is announced.
					NotifyPropertyChanged(nameof(UrlCarreConnect));
				}
			}
		}

		/// <summary>
		/// Activer/désactiver la WebView
		/// Si activé ET UrlLink non vide → affiche WebView
		/// Si activé ET UrlLink vide → affichage normal (image/carrousel selon Carousel.IsEnabled)
		/// </summary>
		[DataMember]
		public bool IsWebViewEnabled
		{
			get => _IsWebViewEnabled;
			set
			{
				if (_IsWebViewEnabled != value)
				{
					_IsWebViewEnabled = value;
					NotifyPropertyChanged(nameof(IsWebViewEnabled));
					NotifyPropertyChanged(nameof(IsWebView));
					NotifyPropertyChanged(nameof(IsCarousel));
					NotifyPropertyChanged(nameof(IsImage));
				}
			}
		}

		/// <summary>
		/// Propriété calculée : dans la webview?
		/// WebView ⟺ IsWebViewEnabled = true ET UrlLink non vide
		/// </summary>
		public bool IsWebView => IsWebViewEnabled && !string.IsNullOrEmpty(UrlLink);
		/// <summary>
		/// Precedence is web view, then carousel, then image. For example, with IsWebViewEnabled
		/// true and UrlLink empty, IsWebView is false; if Carousel.IsEnabled is true, IsCarousel is
		/// true.
		/// </summary>
		public bool IsCarousel => Carousel != null && Carousel.IsEnabled && !IsWebView;
		/// <summary>
		/// Defined as the negation of the other two, so exactly one of the three flags is true at
		/// any time. With the defaults (web view off, carousel disabled) this is the one that
		/// holds.
		/// </summary>
		public bool IsImage => !IsWebView && !IsCarousel;

		[DataMember]
		public UIImageConfig Logo
		{
			get => _Logo;
			set
			{
				if (_Logo != value)
				{
					_Logo = value;
					NotifyPropertyChanged(nameof(Logo));
				}
			}
		}

		[DataMember]
		public UIButtonConfig OrderButton
		{
			get => _OrderButton;
			set
			{
				if (_OrderButton != value)
				{
					_OrderButton = value;
					NotifyPropertyChanged(nameof(OrderButton));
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

		/// <summary>Masque tous les éléments d'accueil (welcome overlay, header, footer) — pour ecran-client</summary>
		[DataMember]
		public bool IsOverlayHidden
		{
			get => _IsOverlayHidden;
			set
			{
				if (_IsOverlayHidden != value)
				{
					_IsOverlayHidden = value;
					NotifyPropertyChanged(nameof(IsOverlayHidden));
				}
			}
		}

		/// <summary>Mode d'affichage de l'arrière-plan</summary>
		[DataMember]
		public KioskBackgroundMode BackgroundMode
		{
			// The backing field has no initializer, so the mode starts at the enum's zero value
			// until it is set.
			get => _BackgroundMode;
			set
			{
				if (_BackgroundMode != value)
				{
					_BackgroundMode = value;
					NotifyPropertyChanged(nameof(BackgroundMode));
				}
			}
		}
	}
}
