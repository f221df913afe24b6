/*
 * Lets the user pick one or more time-tracking summaries in a multi-choice dialog, then asks for
 * confirmation before returning them. Cancelling the picker or picking nothing returns null.
 * Declining the confirmation loops back to the picker, with the declined picks passed in as the
 * preselection.
 */
using MudBlazor;
using System;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;

namespace Brimera.CarreWebComponents.BackOffice.TimeTracking;

/// <summary>Détermination du/des enregistrement(s) à fermer depuis la page des pointages.</summary>
internal static class SummarySelection {

	/// <summary>
	/// Présente la liste des pointages candidats et n'en retourne que les choix explicitement validés par l'utilisateur.
	/// </summary>
	public static async Task<List<UserTaskSummary>?> PickConfirmedAsync(IDialogService dialogService,
			IReadOnlyList<UserTaskSummary> candidates, Func<UserTaskSummary, string> describe, string title,
			string message, string confirmTitle, Func<List<UserTaskSummary>, string> confirmMessage, string yesText,
			string cancelText) {
		// Each choice's value is the candidate's index as text, so a pick maps back by position;
		// for example, value "2" is candidates[2].
		List<ChoiceDialog.Choice> choices = candidates
				.Select((multiline, index) => new ChoiceDialog.Choice(multiline.Name, index.ToString(), null,
						describe(multiline)))
				.ToList();
		IReadOnlyCollection<string> preselection = [];
		while (true) {
			List<ChoiceDialog.Choice>? picked = await ChoiceDialog.AskManyAsync(dialogService, title, choices, 1,
					message, preselection
			);
			if (picked is null or { Count: 0 }) {
				return null;
			}
			List<UserTaskSummary> selected = picked
					.Select(choice => candidates[int.Parse(choice.Value, System.Globalization.CultureInfo.InvariantCulture)])
					.ToList();
			if (await dialogService.ShowMessageBoxAsync(confirmTitle, confirmMessage(selected), yesText,
					cancelText: cancelText) == true) {
				return selected;
			}
			// Keep the declined picks' values so the next pass through the loop hands them to the
			// dialog as its preselection.
			preselection = picked.Select(choice => choice.Value).ToList();
		}
	}

}
