/*
 * Supplies the text for a terms popup that closes when the backdrop is tapped. The terms text and
 * the meat-origin text are chosen by the current language from the app config. The legal lines are
 * built from the first business entity and the first header of the config object. Every property
 * is recomputed on each read, so a language change shows on the next render without rebuilding the
 * model. Tapping the backdrop and Cancel both complete the overlay with true.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using SelvoLio.Views.Kiosk;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de la popup CGV / mentions légales. Le texte affiché dépend de la langue
/// courante (<see cref="Brimera.ApplicationObjects.BusinessContext.Current.CurrentLanguage"/>),
/// recalculé à chaque lecture.
/// </summary>
public sealed class KioskCgvModel : KioskOverlayModel<bool>, ICancellableOverlay
{
	public KioskCgvModel(ConfigObject configObject, KioskAppConfig appConfig)
	{
		// If configObject or either list is null or empty, both values stay null, and LegalLines
		// then yields only what the other one provides.
		BusinessEntity = configObject?.BusinessEntities?.FirstOrDefault();
		BusinessEntityHeader = configObject?.BusinessEntityHeaders?.FirstOrDefault();
		AppConfig = appConfig;
	}

	/// <summary>Tap sur le fond (hors carte) = fermeture.</summary>
	public override bool ClosesOnBackdrop => true;

	public BusinessEntity? BusinessEntity { get; }

	public BusinessEntityHeader? BusinessEntityHeader { get; }

	public KioskAppConfig? AppConfig { get; }

	public int SelectedTab { get; private set; }

	public string CgvText
	{
		get
		{
			// Only English, Spanish and German have their own fields. Any other language, or one
			// of these three with an empty field, gives null here. For example, Spanish with
			// CGVTextES empty falls back to CGVText.
			var fromCfg = BusinessContext.Current.CurrentLanguage switch
			{
				EAppLanguage.Anglais when !string.IsNullOrEmpty(AppConfig?.CGVTextEN) => AppConfig!.CGVTextEN,
				EAppLanguage.Espagnol when !string.IsNullOrEmpty(AppConfig?.CGVTextES) => AppConfig!.CGVTextES,
				EAppLanguage.Allemand when !string.IsNullOrEmpty(AppConfig?.CGVTextDE) => AppConfig!.CGVTextDE,
				_ => null
			};
			// Never returns null: with no AppConfig, or no CGVText, the result is an empty string.
			return fromCfg ?? AppConfig?.CGVText ?? string.Empty;
		}
	}

	/// <summary>
	/// Follows the same fallback as CgvText, using the OriginMeet fields.
	/// </summary>
	public string MeatOriginText
	{
		get
		{
			var fromCfg = BusinessContext.Current.CurrentLanguage switch
			{
				EAppLanguage.Anglais when !string.IsNullOrEmpty(AppConfig?.OriginMeetEN) => AppConfig!.OriginMeetEN,
				EAppLanguage.Espagnol when !string.IsNullOrEmpty(AppConfig?.OriginMeetES) => AppConfig!.OriginMeetES,
				EAppLanguage.Allemand when !string.IsNullOrEmpty(AppConfig?.OriginMeetDE) => AppConfig!.OriginMeetDE,
				_ => null
			};
			return fromCfg ?? AppConfig?.OriginMeet ?? string.Empty;
		}
	}

	/// <summary>
	/// Lignes de mentions légales avec placeholders formatés, dans l'ordre
	/// d'affichage.
	/// </summary>
	public IEnumerable<string> LegalLines
	{
		get
		{
			// This is a lazy iterator, re-run on each enumeration, and each line is skipped when
			// its field is empty. The order is fixed by the code: Extra1, Extra4, Extra2, the
			// header address, AltId1, AltId2, AltId3, Phone, then Email1.
			var entity = BusinessEntity;
			if (!string.IsNullOrEmpty(entity?.Extra1))
				yield return KioskTranslation.Get("LegalFormFormat", entity.Extra1!);
			if (!string.IsNullOrEmpty(entity?.Extra4))
				yield return KioskTranslation.Get("ShareCapitalFormat", entity.Extra4!);
			if (!string.IsNullOrEmpty(entity?.Extra2))
				yield return KioskTranslation.Get("RcsFormat", entity.Extra2!);
			// The head office line is the only one taken from the header rather than the entity.
			if (!string.IsNullOrEmpty(BusinessEntityHeader?.AddressLine1))
				yield return KioskTranslation.Get("HeadOfficeFormat", BusinessEntityHeader!.AddressLine1!);
			if (!string.IsNullOrEmpty(entity?.AltId1))
				yield return KioskTranslation.Get("SiretFormat", entity.AltId1!);
			if (!string.IsNullOrEmpty(entity?.AltId2))
				yield return KioskTranslation.Get("NafCodeFormat", entity.AltId2!);
			if (!string.IsNullOrEmpty(entity?.AltId3))
				yield return KioskTranslation.Get("VatFormat", entity.AltId3!);
			if (!string.IsNullOrEmpty(entity?.Phone))
				yield return KioskTranslation.Get("PhoneFormat", entity.Phone!);
			if (!string.IsNullOrEmpty(entity?.Email1))
				yield return KioskTranslation.Get("EmailFormat", entity.Email1!);
		}
	}

	public void SelectTab(int tab)
	{
		// Stores any value without a range check; NotifyChanged lets the view re-render the chosen
		// tab.
		SelectedTab = tab;
		NotifyChanged();
	}

	public override void OnBackdropTapped() => Cancel();

	public void Cancel() => Complete(true);
}
