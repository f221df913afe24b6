/*
 * Shows a dialog with a task's check-in and check-out proof images. OpenAsync opens it with the
 * task as Item and waits for it to close. On initialization the check-in proof loads first and the
 * view re-renders before any check-out work. A task without an EndDate gets a fixed message
 * instead of a check-out load. Each load turns blob bytes into a PNG data URL, or else into a
 * missing or error message, and Proofs pairs each localized label with its result.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects;
using Brimera.TechnicalServices;
using Brimera.CarreWebComponents.BackOffice.TimeTracking.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.TimeTracking
{
    /// <summary>Pop-up affichant les preuves d'entrée et de sortie d'une tâche.</summary>
    [Authorize]
    public partial class UserTaskProofDialog
    {
        [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

        [Parameter, EditorRequired] public UserTask Item { get; set; } = null!;

        [Inject] private BlobDataApiService BlobDataApiService { get; set; } = null!;

        [Inject] private IStringLocalizer<TimeTrackingText> L { get; set; } = null!;

        [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

        /// <summary>Image (chargée) ou texte (missing / error).</summary>
        private sealed record Proof(string? Url, string? Missing, string? Error = null);

        /// <summary>
        /// Both fields are null until OnInitializedAsync assigns them, so Proofs yields null
        /// entries before then.
        /// </summary>
        private Proof _CheckIn, _CheckOut;

        private IEnumerable<(string Label, Proof Proof)> Proofs =>
        [
            (L["ProofCheckIn"], _CheckIn),
            (L["ProofCheckOut"], _CheckOut),
        ];

        protected override async Task OnInitializedAsync()
        {
            _CheckIn = await LoadAsync("CheckIn", L["NoProofCheckIn"]);
            StateHasChanged();   // affiche l'entrée sans attendre la sortie
            // An unfinished task makes no blob request for check-out and shows the localized "not
            // ended" text.
            if (!Item.EndDate.HasValue)
                _CheckOut = new Proof(null, L["NotEndedNoProof"]);
            else
                _CheckOut = await LoadAsync("CheckOut", L["NoProofCheckOut"]);
        }

        /// <summary>Charge le blob "{UserTaskId}{category}" ; 404 = pas de preuve (pas une erreur),
        /// toute autre erreur est affichée avec son message.</summary>
        private async Task<Proof> LoadAsync(string category, string missing)
        {
            // The key is the task id with the category appended directly, so id 42 gives
            // "42CheckIn".
            var r = await BlobDataApiService.GetBlobDataApiAsync(Item.UserTaskId + category);
            // A success with null or empty data falls through to the no-proof case below.
            if (r.IsSuccess && r.Data?.Data is { Length: > 0 } bytes)
                return new Proof("data:image/png;base64," + Convert.ToBase64String(bytes), missing);
            // An error message of exactly "404" is treated like an empty success. Any other
            // failure keeps the missing text and adds the localized error label with the message.
            return r.IsSuccess || r.ErrorMessage == "404"
                ? new Proof(null, missing)
                : new Proof(null, missing, L["Error"] + " : " + r.ErrorMessage);
        }

        /// <summary>Ouvre la pop-up pour la tâche et attend sa fermeture.</summary>
        public static async Task OpenAsync(IDialogService dialogService, UserTask task, string title)
        {
            var dialog = await dialogService.ShowAsync<UserTaskProofDialog>(title,
                new DialogParameters<UserTaskProofDialog> { { x => x.Item, task } },
                new DialogOptions { MaxWidth = MaxWidth.Medium, FullWidth = true });
            // Awaiting Result means the caller resumes only after the dialog closes.
            await dialog.Result;
        }
    }
}
