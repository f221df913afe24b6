using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;

namespace Brimera.CarreWebComponents.BackOffice.ZReports
{
    /// <summary>
    /// Saisie du nombre de couverts : une grille de boutons confortable (1 à 12,
    /// puis « Aucun » et « Autres »).
    /// </summary>
    [Authorize]
    public partial class ZGuestCountDialog : ComponentBase
    {
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; } = null!;

        /// <summary>Titre de la clôture, repris dans le titre du dialogue.</summary>
        [Parameter, EditorRequired]
        public string Title { get; set; } = string.Empty;

        /// <summary>Couverts déjà renseignés.</summary>
        [Parameter]
        public int Current { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; } = null!;

        [Inject]
        private IStringLocalizer<ZReportsText> L { get; set; } = null!;

        [Inject]
        private EstablishmentCurrency Currency { get; set; } = null!;

        /// <summary>
        /// Demande le nombre de couverts. Retourne null si l'utilisateur annule.
        /// 0 = aucun couvert.
        /// </summary>
        public static async Task<int?> AskAsync(IDialogService dialogService, string title, int current)
        {
            DialogParameters<ZGuestCountDialog> parameters = new()
            {
                { x => x.Title, title },
                { x => x.Current, current },
            };

            DialogOptions options = new()
            {
                MaxWidth = MaxWidth.Medium,
                CloseButton = true,
            };

            // The first await opens the dialog. The second waits for it to close.
            DialogResult? result = await (await dialogService.ShowAsync<ZGuestCountDialog>(
                string.Empty, parameters, options)).Result;

            // Cancel, closing with the close button, or data that is not an int all give null, so
            // callers can tell "no answer" from 0 guests.
            return result is not null && !result.Canceled && result.Data is int count ? count : null;
        }

        /// <summary>
        /// Place d'un bouton dans la grille : trois nombres par ligne sur les
        /// colonnes 1 à 3.
        /// </summary>
        private static string Position(int count)
        {
            // Counts run from 1 to 12 and fill columns 1 to 3. For example, 5 gives column 2, row
            // 2. Column 4 is kept for the side buttons.
            int column = (count - 1) % 3;
            int row = (count - 1) / 3;

            return $"grid-column: {column + 1}; grid-row: {row + 1};";
        }

        private void Choose(int count)
        {
            // The count is sent as the result data, which AskAsync only accepts as an int.
            MudDialog.Close(DialogResult.Ok(count));
        }

        private async Task OtherAsync()
        {
            decimal? count = await NumberPromptDialog.AskAsync(
                DialogService, L["GuestCountTitle", Title], allowDecimals: false, initial: Current);

            // A cancelled prompt or a negative number leaves this dialog open so another button
            // can be chosen.
            if (count is not null && count.Value >= 0)
            {
                // The cast truncates, so 2.7 becomes 2.
                Choose((int)count.Value);
            }
        }

    }
}
