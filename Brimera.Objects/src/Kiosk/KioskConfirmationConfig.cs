/*
 * Defines the kiosk's five dialog configurations: cancel order, cancel input, print, payment error
 * and information. Each dialog is built by a private factory from a window border, a title, a
 * message, a primary button and an optional secondary button, coloured from
 * KioskAppearanceConfig.DefaultPalette. The fields are filled from these factories at
 * construction, and CreateDefault fills them again. ApplyPalette hands three dialogs to their own
 * recolouring. It recolours print and payment error here, so that their primary button takes an
 * accent colour. GetConfig maps a scenario to one dialog and falls back to cancel order.
 */
using Brimera.Objects.UIConfig;
using System.Runtime.Serialization;

namespace Brimera.Objects.Kiosk
{
	[DataContract]
	public class KioskConfirmationConfig : KioskConfigBase, IKioskAppearanceSection
	{
		public override EKioskSection KioskSection => EKioskSection.Confirmation;

		/// <summary>
		/// Create with default values
		/// </summary>
		public static KioskConfirmationConfig CreateDefault(EKioskAppearanceMode appearanceMode = EKioskAppearanceMode.Layout1) => new KioskConfirmationConfig
		{
			CancelOrder = CreateDefaultCancelOrder(appearanceMode),
			CancelInput = CreateDefaultCancelInput(appearanceMode),
			Print = CreateDefaultPrint(appearanceMode),
			PaymentError = CreateDefaultPaymentError(appearanceMode),
			Info = CreateDefaultInfo(appearanceMode),
		};

		/// <summary>
		/// The five parts are passed positionally: border, title, message, primary button,
		/// secondary button. Reordering the arguments changes which slot each part lands in. The
		/// primary button uses the palette's Primary/OnPrimary pair. The secondary button has a
		/// transparent background and OnSurface text, so it reads as a plain text action on the
		/// window surface.
		/// </summary>
		private static KioskConfirmationTypeConfig CreateDefaultCancelOrder(EKioskAppearanceMode mode) => KioskConfirmationTypeConfig.CreateDefault(
			new UIBorderConfig
			{
				Role = UIBorderRole.Surface,
				ConfigName = "Fenêtre - Annuler commande",
				Capacity = UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditHeight | UIBorderCapacity.CanEditWidth | UIBorderCapacity.CanEditCornerRadius,
				Height = 300, Width = 500, CornerRadius = "16",
				BorderWidth = 0, BorderColor = "Transparent",
				BackColor = KioskAppearanceConfig.DefaultPalette.Surface
			},
			new UITextConfig
			{
				ConfigName = "Titre - Annuler commande",
				Role = UITextRole.Surface,
				FontSize = 28, Height = 60,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				TextFR = "Confirmation",
				TextEN = "Confirmation",
				TextES = "Confirmación",
				TextDE = "Bestätigung",
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
				FontAttributes = EUIFontAttributes.Bold,
				BackColor = "Transparent"
			},
			new UITextConfig
			{
				ConfigName = "Message - Annuler commande",
				Role = UITextRole.Surface,
				FontSize = 18, Height = 80,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				TextFR = "Êtes-vous sûr de vouloir annuler votre commande ?",
				TextEN = "Are you sure you want to cancel your order?",
				TextES = "¿Está seguro de que desea cancelar su pedido?",
				TextDE = "Sind Sie sicher, dass Sie Ihre Bestellung stornieren möchten?",
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
				BackColor = "Transparent",
				Margin = "16"
			},
			new UIButtonConfig
			{
				ConfigName = "Bouton principal - Annuler commande",
				Role = UIButtonRole.Primary,
				Border = new UIBorderConfig
				{
					Height = 50, CornerRadius = "10",
					BackColor = KioskAppearanceConfig.DefaultPalette.Primary, BorderWidth = 0, Width = 140
				},
				Text = new UITextConfig
				{
					ConfigName = "Texte bouton principal - Annuler commande",
					TextFR = "Oui",
					TextEN = "Yes",
					TextES = "Sí",
					TextDE = "Ja",
					FontSize = 16,
					ForeColor = KioskAppearanceConfig.DefaultPalette.OnPrimary,
					HorizontalTextAlignment = EHorizontalAlignment.Center,
					VerticalTextAlignment = EVerticalAlignment.Center
				}
			},
			new UIButtonConfig
			{
				ConfigName = "Bouton secondaire - Annuler commande",
				Role = UIButtonRole.Secondary,
				Border = new UIBorderConfig
				{
					Height = 50, CornerRadius = "10",
					BackColor = "Transparent", BorderWidth = 0, Width = 140
				},
				Text = new UITextConfig
				{
					ConfigName = "Texte bouton secondaire - Annuler commande",
					TextFR = "Non",
					TextEN = "No",
					TextES = "No",
					TextDE = "Nein",
					FontSize = 16,
					ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
					HorizontalTextAlignment = EHorizontalAlignment.Center,
					VerticalTextAlignment = EVerticalAlignment.Center
				}
			});

		/// <summary>
		/// Has the same shape and sizes as the cancel-order dialog: a 500 by 300 window, a 60-high
		/// title, an 80-high message, and 140 by 50 buttons. Only the texts and config names
		/// differ.
		/// </summary>
		private static KioskConfirmationTypeConfig CreateDefaultCancelInput(EKioskAppearanceMode mode) => KioskConfirmationTypeConfig.CreateDefault(
			new UIBorderConfig
			{
				Role = UIBorderRole.Surface,
				ConfigName = "Fenêtre - Annuler saisie",
				Capacity = UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditHeight | UIBorderCapacity.CanEditWidth | UIBorderCapacity.CanEditCornerRadius,
				Height = 300, Width = 500, CornerRadius = "16",
				BorderWidth = 0, BorderColor = "Transparent",
				BackColor = KioskAppearanceConfig.DefaultPalette.Surface
			},
			new UITextConfig
			{
				ConfigName = "Titre - Annuler saisie",
				Role = UITextRole.Surface,
				FontSize = 28, Height = 60,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				TextFR = "Annuler ?",
				TextEN = "Cancel?",
				TextES = "¿Cancelar?",
				TextDE = "Abbrechen?",
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
				FontAttributes = EUIFontAttributes.Bold,
				BackColor = "Transparent"
			},
			new UITextConfig
			{
				ConfigName = "Message - Annuler saisie",
				Role = UITextRole.Surface,
				FontSize = 18, Height = 80,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				TextFR = "Voulez-vous annuler la saisie en cours ?",
				TextEN = "Do you want to cancel the current input?",
				TextES = "¿Desea cancelar la entrada actual?",
				TextDE = "Möchten Sie die aktuelle Eingabe abbrechen?",
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
				BackColor = "Transparent",
				Margin = "16"
			},
			new UIButtonConfig
			{
				ConfigName = "Bouton principal - Annuler saisie",
				Role = UIButtonRole.Primary,
				Border = new UIBorderConfig
				{
					Height = 50, CornerRadius = "10",
					BackColor = KioskAppearanceConfig.DefaultPalette.Primary, BorderWidth = 0, Width = 140
				},
				Text = new UITextConfig
				{
					ConfigName = "Texte bouton principal - Annuler saisie",
					TextFR = "Oui",
					TextEN = "Yes",
					TextES = "Sí",
					TextDE = "Ja",
					FontSize = 16,
					ForeColor = KioskAppearanceConfig.DefaultPalette.OnPrimary,
					HorizontalTextAlignment = EHorizontalAlignment.Center,
					VerticalTextAlignment = EVerticalAlignment.Center
				}
			},
			new UIButtonConfig
			{
				ConfigName = "Bouton secondaire - Annuler saisie",
				Role = UIButtonRole.Secondary,
				Border = new UIBorderConfig
				{
					Height = 50, CornerRadius = "10",
					BackColor = "Transparent", BorderWidth = 0, Width = 140
				},
				Text = new UITextConfig
				{
					ConfigName = "Texte bouton secondaire - Annuler saisie",
					TextFR = "Non",
					TextEN = "No",
					TextES = "No",
					TextDE = "Nein",
					FontSize = 16,
					ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
					HorizontalTextAlignment = EHorizontalAlignment.Center,
					VerticalTextAlignment = EVerticalAlignment.Center
				}
			});

		/// <summary>
		/// The defaults give the primary button DefaultPalette.Primary. After ApplyPalette runs,
		/// this dialog's primary button takes palette.Success through ApplyAccentPalette instead.
		/// So the default colour and the palette-applied colour of this button can differ.
		/// </summary>
		private static KioskConfirmationTypeConfig CreateDefaultPrint(EKioskAppearanceMode mode) => KioskConfirmationTypeConfig.CreateDefault(
			new UIBorderConfig
			{
				Role = UIBorderRole.Surface,
				ConfigName = "Fenêtre - Impression ticket",
				Capacity = UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditHeight | UIBorderCapacity.CanEditWidth | UIBorderCapacity.CanEditCornerRadius,
				Height = 300, Width = 500, CornerRadius = "16",
				BorderWidth = 0, BorderColor = "Transparent",
				BackColor = KioskAppearanceConfig.DefaultPalette.Surface
			},
			new UITextConfig
			{
				ConfigName = "Titre - Impression ticket",
				Role = UITextRole.Surface,
				FontSize = 28, Height = 60,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				TextFR = "Imprimer ?",
				TextEN = "Print?",
				TextES = "¿Imprimir?",
				TextDE = "Drucken?",
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
				FontAttributes = EUIFontAttributes.Bold,
				BackColor = "Transparent"
			},
			new UITextConfig
			{
				ConfigName = "Message - Impression ticket",
				Role = UITextRole.Surface,
				FontSize = 18, Height = 80,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				TextFR = "Voulez-vous imprimer le ticket ?",
				TextEN = "Do you want to print the receipt?",
				TextES = "¿Desea imprimir el ticket?",
				TextDE = "Möchten Sie den Beleg drucken?",
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
				BackColor = "Transparent",
				Margin = "16"
			},
			new UIButtonConfig
			{
				ConfigName = "Bouton principal - Impression ticket",
				Role = UIButtonRole.Primary,
				Border = new UIBorderConfig
				{
					Height = 50, CornerRadius = "10",
					BackColor = KioskAppearanceConfig.DefaultPalette.Primary, BorderWidth = 0, Width = 140
				},
				Text = new UITextConfig
				{
					ConfigName = "Texte bouton principal - Impression ticket",
					TextFR = "Imprimer",
					TextEN = "Print",
					TextES = "Imprimir",
					TextDE = "Drucken",
					FontSize = 16,
					ForeColor = KioskAppearanceConfig.DefaultPalette.OnPrimary,
					HorizontalTextAlignment = EHorizontalAlignment.Center,
					VerticalTextAlignment = EVerticalAlignment.Center
				}
			},
			new UIButtonConfig
			{
				ConfigName = "Bouton secondaire - Impression ticket",
				Role = UIButtonRole.Secondary,
				Border = new UIBorderConfig
				{
					Height = 50, CornerRadius = "10",
					BackColor = "Transparent", BorderWidth = 0, Width = 140
				},
				Text = new UITextConfig
				{
					ConfigName = "Texte bouton secondaire - Impression ticket",
					TextFR = "Non",
					TextEN = "No",
					TextES = "No",
					TextDE = "Nein",
					FontSize = 16,
					ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
					HorizontalTextAlignment = EHorizontalAlignment.Center,
					VerticalTextAlignment = EVerticalAlignment.Center
				}
			});

		/// <summary>
		/// Null is passed for the secondary button, so this dialog has a single OK button.
		/// ApplyAccentPalette's guard on SecondaryButton?.Text lets recolouring pass over the
		/// missing button. Its primary button takes palette.Danger when a palette is applied.
		/// </summary>
		private static KioskConfirmationTypeConfig CreateDefaultPaymentError(EKioskAppearanceMode mode) => KioskConfirmationTypeConfig.CreateDefault(
			new UIBorderConfig
			{
				Role = UIBorderRole.Surface,
				ConfigName = "Fenêtre - Erreur paiement",
				Capacity = UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditHeight | UIBorderCapacity.CanEditWidth | UIBorderCapacity.CanEditCornerRadius,
				Height = 300, Width = 500, CornerRadius = "16",
				BorderWidth = 0, BorderColor = "Transparent",
				BackColor = KioskAppearanceConfig.DefaultPalette.Surface
			},
			new UITextConfig
			{
				ConfigName = "Titre - Erreur paiement",
				Role = UITextRole.Surface,
				FontSize = 28, Height = 60,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				TextFR = "Echec paiement",
				TextEN = "Payment Error",
				TextES = "Error de pago",
				TextDE = "Zahlungsfehler",
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
				FontAttributes = EUIFontAttributes.Bold,
				BackColor = "Transparent"
			},
			new UITextConfig
			{
				ConfigName = "Message - Erreur paiement",
				Role = UITextRole.Surface,
				FontSize = 18, Height = 80,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				TextFR = "Une erreur est survenue lors du paiement.",
				TextEN = "An error occurred during payment.",
				TextES = "Se produjo un error durante el pago.",
				TextDE = "Bei der Zahlung ist ein Fehler aufgetreten.",
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
				BackColor = "Transparent",
				Margin = "16"
			},
			new UIButtonConfig
			{
				ConfigName = "Bouton principal - Erreur paiement",
				Role = UIButtonRole.Primary,
				Border = new UIBorderConfig
				{
					Height = 50, CornerRadius = "10",
					BackColor = KioskAppearanceConfig.DefaultPalette.Primary, BorderWidth = 0, Width = 140
				},
				Text = new UITextConfig
				{
					ConfigName = "Texte bouton principal - Erreur paiement",
					TextFR = "OK",
					TextEN = "OK",
					TextES = "OK",
					TextDE = "OK",
					FontSize = 16,
					ForeColor = KioskAppearanceConfig.DefaultPalette.OnPrimary,
					HorizontalTextAlignment = EHorizontalAlignment.Center,
					VerticalTextAlignment = EVerticalAlignment.Center
				}
			},
			null);

		/// <summary>
		/// Like the payment error dialog, this passes null for the secondary button and shows a
		/// single OK button. Unlike that dialog, it is recoloured by its own ApplyPalette, not by
		/// the accent path.
		/// </summary>
		private static KioskConfirmationTypeConfig CreateDefaultInfo(EKioskAppearanceMode mode) => KioskConfirmationTypeConfig.CreateDefault(
			new UIBorderConfig
			{
				Role = UIBorderRole.Surface,
				ConfigName = "Fenêtre - Information",
				Capacity = UIBorderCapacity.CanEditBackColor | UIBorderCapacity.CanEditHeight | UIBorderCapacity.CanEditWidth | UIBorderCapacity.CanEditCornerRadius,
				Height = 300, Width = 500, CornerRadius = "16",
				BorderWidth = 0, BorderColor = "Transparent",
				BackColor = KioskAppearanceConfig.DefaultPalette.Surface
			},
			new UITextConfig
			{
				ConfigName = "Titre - Information",
				Role = UITextRole.Surface,
				FontSize = 28, Height = 60,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				TextFR = "Information",
				TextEN = "Information",
				TextES = "Información",
				TextDE = "Information",
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
				FontAttributes = EUIFontAttributes.Bold,
				BackColor = "Transparent"
			},
			new UITextConfig
			{
				ConfigName = "Message - Information",
				Role = UITextRole.Surface,
				FontSize = 18, Height = 80,
				HorizontalTextAlignment = EHorizontalAlignment.Center,
				VerticalTextAlignment = EVerticalAlignment.Center,
				TextFR = "Veuillez vérifier les informations saisies.",
				TextEN = "Please check the entered information.",
				TextES = "Por favor, revise la información introducida.",
				TextDE = "Bitte überprüfen Sie die eingegebenen Informationen.",
				ForeColor = KioskAppearanceConfig.DefaultPalette.OnSurface,
				BackColor = "Transparent",
				Margin = "16"
			},
			new UIButtonConfig
			{
				ConfigName = "Bouton principal - Information",
				Role = UIButtonRole.Primary,
				Border = new UIBorderConfig
				{
					Height = 50, CornerRadius = "10",
					BackColor = KioskAppearanceConfig.DefaultPalette.Primary, BorderWidth = 0, Width = 140
				},
				Text = new UITextConfig
				{
					ConfigName = "Texte bouton principal - Information",
					TextFR = "OK",
					TextEN = "OK",
					TextES = "OK",
					TextDE = "OK",
					FontSize = 16,
					ForeColor = KioskAppearanceConfig.DefaultPalette.OnPrimary,
					HorizontalTextAlignment = EHorizontalAlignment.Center,
					VerticalTextAlignment = EVerticalAlignment.Center
				}
			},
			null);


		/// <inheritdoc/>
		public void ApplyPalette(ColorPalette palette)
		{
			// These three dialogs are recoloured by KioskConfirmationTypeConfig's own
			// ApplyPalette. Their primary buttons get no accent override here.
			CancelOrder?.ApplyPalette(palette);
			CancelInput?.ApplyPalette(palette);
			Info?.ApplyPalette(palette);
			// The palette must not be null, because reading palette.Success and palette.Danger
			// dereferences it. Print and payment error are recoloured here instead of by their own
			// ApplyPalette, so that their primary button takes the success or danger colour.
			ApplyAccentPalette(Print, palette.Success, palette);
			ApplyAccentPalette(PaymentError, palette.Danger, palette);
		}

		/// <summary>
		/// Each part is null-checked on its own, so a partly configured dialog is recoloured as far
		/// as its parts exist, and a null dialog is left alone. Only six colours are set. The
		/// secondary button's border is never touched, so it keeps whatever background it had,
		/// Transparent by default. For example, Print with a palette whose Success is S ends up
		/// with a Surface window, OnSurface title and message, and a primary button with background
		/// S and OnPrimary text.
		/// </summary>
		private static void ApplyAccentPalette(KioskConfirmationTypeConfig type, string accentColor, ColorPalette palette)
		{
			if (type == null)
				return;

			if (type.Border != null)
				type.Border.BackColor = palette.Surface;

			if (type.Title != null)
				type.Title.ForeColor = palette.OnSurface;

			if (type.Message != null)
				type.Message.ForeColor = palette.OnSurface;

			if (type.PrimaryButton?.Border != null)
				type.PrimaryButton.Border.BackColor = accentColor;

			if (type.PrimaryButton?.Text != null)
				type.PrimaryButton.Text.ForeColor = palette.OnPrimary;

			if (type.SecondaryButton?.Text != null)
				type.SecondaryButton.Text.ForeColor = palette.OnSurface;
		}

		/// <summary>
		/// All five dialogs, including print and payment error, go through their own ApplyFont.
		/// Fonts have no accent special case like the one ApplyPalette uses.
		/// </summary>
		public void ApplyFont(string fontFamily)
		{
			CancelOrder?.ApplyFont(fontFamily);
			CancelInput?.ApplyFont(fontFamily);
			Info?.ApplyFont(fontFamily);
			Print?.ApplyFont(fontFamily);
			PaymentError?.ApplyFont(fontFamily);
		}

		/// <summary>
		/// Get config by scenario type
		/// </summary>
		public KioskConfirmationTypeConfig GetConfig(EConfirmationScenario scenario)
		{
			// Any value without a case, such as an integer cast to the enum, falls to the default
			// branch and gets the cancel-order dialog. The result can still be null if the chosen
			// property was set to null.
			switch (scenario)
			{
				case EConfirmationScenario.CancelOrder: return CancelOrder;
				case EConfirmationScenario.CancelInput: return CancelInput;
				case EConfirmationScenario.Print: return Print;
				case EConfirmationScenario.PaymentError: return PaymentError;
				case EConfirmationScenario.Info: return Info;
				default: return CancelOrder;
			}
		}

		/// <summary>
		/// Each backing field is built by its factory with Layout1 whenever an instance is
		/// constructed. CreateDefault then assigns fresh instances through the setters, so each
		/// factory runs twice per CreateDefault call.
		/// </summary>
		private KioskConfirmationTypeConfig _CancelOrder = CreateDefaultCancelOrder(EKioskAppearanceMode.Layout1);

		[DataMember]
		public KioskConfirmationTypeConfig CancelOrder
		{
			get => _CancelOrder;
			// The setters store the value and call NotifyPropertyChanged only when it differs from
			// the current one. They accept null, which the null-conditional calls in ApplyPalette
			// and ApplyFont tolerate.
			set { if (_CancelOrder != value) { _CancelOrder = value; NotifyPropertyChanged(nameof(CancelOrder)); } }
		}

		private KioskConfirmationTypeConfig _CancelInput = CreateDefaultCancelInput(EKioskAppearanceMode.Layout1);

		[DataMember]
		public KioskConfirmationTypeConfig CancelInput
		{
			get => _CancelInput;
			set { if (_CancelInput != value) { _CancelInput = value; NotifyPropertyChanged(nameof(CancelInput)); } }
		}

		private KioskConfirmationTypeConfig _Print = CreateDefaultPrint(EKioskAppearanceMode.Layout1);

		[DataMember]
		public KioskConfirmationTypeConfig Print
		{
			get => _Print;
			set { if (_Print != value) { _Print = value; NotifyPropertyChanged(nameof(Print)); } }
		}

		private KioskConfirmationTypeConfig _PaymentError = CreateDefaultPaymentError(EKioskAppearanceMode.Layout1);

		[DataMember]
		public KioskConfirmationTypeConfig PaymentError
		{
			get => _PaymentError;
			set { if (_PaymentError != value) { _PaymentError = value; NotifyPropertyChanged(nameof(PaymentError)); } }
		}

		/// <summary>
		/// The information dialog is declared last, but CreateDefault and GetConfig refer to it by
		/// name. Its position among the fields affects only the order in which the initializers
		/// run.
		/// </summary>
		private KioskConfirmationTypeConfig _Info = CreateDefaultInfo(EKioskAppearanceMode.Layout1);

		[DataMember]
		public KioskConfirmationTypeConfig Info
		{
			get => _Info;
			set { if (_Info != value) { _Info = value; NotifyPropertyChanged(nameof(Info)); } }
		}
	}
}
