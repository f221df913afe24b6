/*
 * Backs the editor for sales terms and meat-origin texts in four languages plus a director name.
 * The constructor turns each null argument into an empty string. Cancel and Valid both request the
 * close first, then pass the outcome to the optional callback: false with null, or true with the
 * edited result.
 */
using Brimera.CarreWebComponents.Models;

namespace Brimera.CarreWebComponents.KioskManager.Models
{
	public class CGVEditorDialogModel : BlazorDialogModelBase
	{
		/// <summary>
		/// Instruction texts asking for a translation of the sales terms (keeping articles and
		/// bullets) and of the meat-origin text.
		/// </summary>
		public const string CgvAIInstructions = "Traduis le texte suivant, qui sont les conditions générales de vente d'une borne de commande pour restaurant/commerce. Garde la structure en articles et les puces.";
		public const string OriginMeetAIInstructions = "Traduis le texte suivant, qui décrit l'origine des viandes d'un restaurant/commerce.";

		public string DirectorName { get; set; }
		public string CGVTextFR { get; set; }
		public string CGVTextEN { get; set; }
		public string CGVTextES { get; set; }
		public string CGVTextDE { get; set; }
		public string OriginMeetFR { get; set; }
		public string OriginMeetEN { get; set; }
		public string OriginMeetES { get; set; }
		public string OriginMeetDE { get; set; }

		/// <summary>
		/// Null when no callback was given, in which case Cancel and Valid only close.
		/// </summary>
		public Action<bool?, CGVEditorResult> Callback { get; private set; }

		public CGVEditorDialogModel(string directorName, string cgvTextFR, string cgvTextEN, string cgvTextES, string cgvTextDE, string originMeetFR, string originMeetEN, string originMeetES, string originMeetDE, Action<bool?, CGVEditorResult> callback = null)
		{
			Title = "CGV & Mentions légales";
			DirectorName = directorName ?? string.Empty;
			CGVTextFR = cgvTextFR ?? string.Empty;
			CGVTextEN = cgvTextEN ?? string.Empty;
			CGVTextES = cgvTextES ?? string.Empty;
			CGVTextDE = cgvTextDE ?? string.Empty;
			OriginMeetFR = originMeetFR ?? string.Empty;
			OriginMeetEN = originMeetEN ?? string.Empty;
			OriginMeetES = originMeetES ?? string.Empty;
			OriginMeetDE = originMeetDE ?? string.Empty;
			Callback = callback;
		}

		public void Cancel()
		{
			var cb = Callback;
			RequestClose();
			cb?.Invoke(false, null);
		}

		public void Valid(CGVEditorResult result)
		{
			var cb = Callback;
			RequestClose();
			cb?.Invoke(true, result);
		}
	}
}
