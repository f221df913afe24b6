using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Images;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs
{
    /// <summary>
    /// Dialogue du sélecteur visuel d'images : affiche les BlobDataLines de la catégorie sous forme
    /// de miniatures (chaîne Base64), permet de filtrer par mot-clé sur Name/Description, et renvoie
    /// le code de l'image choisie par un clic sur sa miniature.
    /// </summary>
    [Authorize]
    public partial class ImagePickerDialog : ComponentBase
    {
        [Parameter]
        public string Category { get; set; } = "ProductMin";

        [CascadingParameter]
        private IMudDialogInstance? MudDialog { get; set; }

        /// <summary>Code actuellement sélectionné (utilisé pour la mise en évidence).</summary>
        [Parameter]
        public string? SelectedCode { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Inject]
        private IDialogService DialogService { get; set; } = null!;

        [Inject]
        private BlobDataApiService BlobDataApiService { get; set; } = null!;

        [Inject]
        private IStringLocalizer<ProductsText> L { get; set; } = null!;

        [Inject]
        private EstablishmentCurrency Currency { get; set; } = null!;

        // Code d'image -> chaîne Data URL de la miniature.
        private readonly Dictionary<string, string> _Images = new(StringComparer.OrdinalIgnoreCase);

        private List<BlobDataLine> _Lines = new();

        // La totalité des lignes (y compris celles sans image) est affichée d'emblée ; seules les
        // miniatures se remplissent au fil du chargement. La ligne courante est mise en évidence.
        private string _SearchText = string.Empty;

        private bool _Loading = true;
        private bool _ThumbnailsLoaded;

        // Lignes de la recherche appliquées au jeu affiché, y compris celles sans image.
        private List<BlobDataLine> FilteredLines
        {
            get
            {
                // A blank or whitespace-only keyword shows every line unfiltered.
                if (!string.IsNullOrWhiteSpace(_SearchText))
                {
                    return _Lines
                        .Where(l => (l.Name?.Contains(_SearchText, StringComparison.CurrentCultureIgnoreCase) ?? false)
                            || (l.Description?.Contains(_SearchText, StringComparison.CurrentCultureIgnoreCase) ?? false))
                        .ToList();
                }

                return _Lines;
            }
        }

        protected override Task OnInitializedAsync()
            => LoadImagesAsync();

        private async Task LoadImagesAsync()
        {
            _Loading = true;
            _ThumbnailsLoaded = false;
            _Images.Clear();

            var _SearchFilter = new BlobDataFilter
            {
                Category = Category,
            };
            // The search is filtered only by Category, so every slot of that category comes back,
            // including slots that have no image yet.
            var _SearchResult = await BlobDataApiService.SearchBlobDataApiAsync(_SearchFilter);

            _Loading = false;

            // Aucun résultat (404) : état valide, pas une erreur.
            if (!_SearchResult.IsSuccess && ApiMessages.ForDisplay(_SearchResult.ErrorMessage) != "404")
            {
                Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(_SearchResult.ErrorMessage)}", Severity.Error);
                return;
            }

            _Lines = (_SearchResult.Data?.BlobDataLines ?? Array.Empty<BlobDataLine>())
                .OrderBy(l => l.Code, StringComparer.OrdinalIgnoreCase)
                .ToList();

            // La totalité des noms est affichée d'emblée ; seules les miniatures se remplissent au
            // fil du chargement (les cases ne montrent un visuel qu'au fur et à mesure qu'arrive
            // chaque ligne).
            StateHasChanged();

            // The callback goes through InvokeAsync so each thumbnail can re-render as it fills
            // _Images. This holds even when the loader continues off the render context.
            var _ThumbnailError = await BlobThumbnails.LoadAsync(BlobDataApiService, Category, _Lines, _Images, () => InvokeAsync(StateHasChanged));

            // This flag is set only after loading ends, so a slot is never shown as free while its
            // thumbnail may still be coming.
            _ThumbnailsLoaded = true;

            if (_ThumbnailError != null)
            {
                Snackbar.Add($"{L["Error"]} : {_ThumbnailError}", Severity.Error);
            }
        }

        private bool IsFree(BlobDataLine line)
            => _ThumbnailsLoaded && !_Images.ContainsKey(line.Code);

        private async Task Choose(BlobDataLine line)
        {
            // Only a slot with a loaded image closes the dialog with its code. An empty slot, or
            // one still loading, opens the form instead.
            if (_Images.ContainsKey(line.Code))
            {
                MudDialog!.Close(DialogResult.Ok(line.Code));
            }
            else
            {
                await OpenForm(line);
            }
        }

        // Ouvre le formulaire d'image (dialogue partagé tablette/magasin) pour la ligne ciblée.
        // Utilisé aussi bien par l'icône dédiée (toutes les lignes) que par un clic sur une case
        // libre (raccourci confort).
        private async Task OpenForm(BlobDataLine line)
        {
            // The list reloads only when the form reports a save. The reload clears _Images and
            // refetches, so an edited or newly filled slot shows its new thumbnail.
            if (await BlobDataFormDialog.OpenAsync(DialogService, line))
            {
                await LoadImagesAsync();
            }
        }
    }
}
