/*
 * Shows a full-height product search sheet that filters the products of a PosOrderViewModel as the
 * user types on the pad keyboard. The first render lists everything by searching an empty term.
 * Each later keystroke replaces the shared cancellation source and waits 250 ms, and only a search
 * whose token was not cancelled meanwhile publishes its results. A search runs the filter on the
 * thread pool, shows the list, then asks the view model to apply stock availability to that same
 * list and renders again. Tapping a row closes the sheet before handing the product to OnPick or
 * to the view model's touch command.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost
{
    public class PadSearchModal : ComponentBase, IDisposable
    {
        /// <summary>
        /// Not passed to the search; it only sets the truncation flag and the note under the list,
        /// which appears once a search returns this many items or more.
        /// </summary>
        private const int MaxResults = 200;
        /// <summary>
        /// Passed to the keyboard input as its maximum text length.
        /// </summary>
        private const int MaxQueryLength = 40;
        /// <summary>
        /// Quiet time after a keystroke before searching; typing faster than this keeps cancelling
        /// the pending wait, so only the last keystroke searches.
        /// </summary>
        private const int DebounceMs = 250;

        /// <summary>
        /// .psr-panel reaches PadModal through its PanelClass parameter and .psr-kb reaches the
        /// keyboard through KeyboardClass, so these rules apply inside those components.
        /// </summary>
        private const string Styles = """
            <style>
            .psr-panel {
                border-radius: 14px;
                background: var(--p-surface, #ffffff);
                height: calc(var(--keyboard-viewport-height, 100vh) - 12px);
                bottom: auto !important;
            }

            .psr-head {
                flex-shrink: 0;
                display: flex;
                align-items: center;
                padding: 4px;
                background: #1c1c1e;
            }

            .psr-head > strong { flex: 1; min-width: 0; color: #ffffff; margin-right: 8px; font-size: 13px; }
            .psr-input { flex: 1; min-height: 0; }
            /* Le champ passe au-dessus de la liste : le panneau est ancré en haut, le champ reste visible même quand le clavier d'Android recouvre le bas sans redimensionner la fenêtre */
            .psr-input > .ki-field { margin: 4px; order: -1; }

            .psr-close {
                flex-shrink: 0;
                width: 44px;
                height: 44px;
                margin-left: 8px;
                border: 0;
                border-radius: 20px;
                background: #3a3a3e;
                color: #ffffff;
                font: inherit;
                font-size: 15px;
                font-weight: 700;
                cursor: pointer;
                touch-action: manipulation;
            }

            .psr-results {
                flex: 1;
                min-height: 0;
                overflow-y: auto;
                padding: 4px;
                background: var(--p-background, #f2f2f7);
            }

            .psr-empty {
                margin: 16px 0;
                color: var(--p-muted, #888888);
                font-size: 13px;
                text-align: center;
            }

            .psr-row {
                display: flex;
                align-items: center;
                width: 100%;
                min-height: 46px;
                margin-bottom: 3px;
                padding: 0 10px;
                border: 0;
                border-radius: 6px;
                background: var(--p-surface, #ffffff);
                font: inherit;
                text-align: left;
                cursor: pointer;
                touch-action: manipulation;
            }

            .psr-row:active { background: var(--pad-paper-3, #dfe4ea); }

            /* Un produit épuisé reste visible et reste tapable : ProductItemModelTouch lève le même toast
               « indisponible » que dans la grille. Le masquer laisserait croire qu'il n'existe pas. */
            .psr-row-off { opacity: .5; }

            .psr-name {
                flex: 1;
                min-width: 0;
                overflow: hidden;
                font-size: 14px;
                font-weight: 700;
                text-overflow: ellipsis;
                white-space: nowrap;
            }

            .psr-cat {
                flex-shrink: 0;
                max-width: 35%;
                overflow: hidden;
                margin: 0 8px;
                color: var(--p-muted, #888888);
                font-size: 11px;
                text-overflow: ellipsis;
                white-space: nowrap;
            }

            .psr-price {
                flex-shrink: 0;
                font-size: 14px;
                font-weight: 700;
                text-align: right;
            }

            .psr-kb {
                flex-shrink: 0;
                padding: 0 4px;
                background: var(--p-control, #e4e4ea);
                margin-top: 0;
            }
            </style>
            """;

        /// <summary>
        /// Holds the latest text from the input; the debounced search reads this field after its
        /// wait rather than the value that started it.
        /// </summary>
        private string _Query = string.Empty;

        /// <summary>
        /// Starts empty so the list shows the searching placeholder until the first search
        /// completes.
        /// </summary>
        private IReadOnlyList<PosProductItemModel> _Results = Array.Empty<PosProductItemModel>();

        /// <summary>
        /// Chooses between the searching and no-results messages when the list is empty; a
        /// non-empty earlier list stays on screen while a new search runs.
        /// </summary>
        private bool _IsSearching;

        private bool _IsTruncated;

        /// <summary>
        /// Source for the current debounce and search; each keystroke cancels and disposes the
        /// previous one before storing its own, and Dispose does the same for the last.
        /// </summary>
        private CancellationTokenSource _DebounceCts;

        /// <summary>
        /// Read on each render, so every label follows the language current at that moment.
        /// </summary>
        private bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

        [Parameter, EditorRequired] public PosOrderViewModel Vm { get; set; }

        /// <summary>
        /// Raised by the close button and before each pick.
        /// </summary>
        [Parameter] public EventCallback OnClose { get; set; }

        /// <summary>
        /// Titre affiché en tête du modal quand `OnPick` est raccordé. Sinon, le libellé par défaut
        /// « Rechercher un produit à ajouter » est affiché.
        /// </summary>
        [Parameter] public string Title { get; set; }

        /// <summary>
        /// Rappel à la sélection d'un produit. Sans délégué, la sélection passe par
        /// `ProductItemModelTouchCommand` de la VM.
        /// </summary>
        [Parameter] public EventCallback<PosProductItemModel> OnPick { get; set; }

        /// <summary>
        /// Recherche débouncée sur la saisie. Liste complète à l'ouverture (`term` vide).
        /// </summary>
        private async Task OnQueryChangedAsync(string value)
        {
            _Query = value;

            // Cancelling the previous source ends its pending delay, or, if that call already
            // reached SearchAsync, makes the search drop its results.
            _DebounceCts?.Cancel();
            _DebounceCts?.Dispose();
            CancellationTokenSource cts = new();

            _DebounceCts = cts;
            // Set before the wait so an empty list shows the searching text during the debounce.
            _IsSearching = true;
            try
            {
                await Task.Delay(DebounceMs, cts.Token);
            }
            catch (TaskCanceledException)
            {
                // A newer keystroke or disposal cancelled this wait, so this call stops without
                // searching.
                return;
            }
            // Example: typing "co" then "l" within 250 ms cancels the first wait, and only the
            // second call searches, with _Query "col".
            await SearchAsync(_Query, cts.Token);
        }

        protected override async Task OnInitializedAsync()
        {
            // The initial empty-term search registers its source in the same field, so a keystroke
            // or Dispose during it cancels it too.
            _IsSearching = true;
            CancellationTokenSource cts = new();
            _DebounceCts = cts;
            await SearchAsync(string.Empty, cts.Token);
        }

        private async Task SearchAsync(string term, CancellationToken cancellationToken)
        {
            // Le filtrage tourne hors du thread de rendu.
            IReadOnlyList<PosProductItemModel> results = await Task.Run(
                () => Vm.SearchProductItemModels(term),
                cancellationToken);

            // A newer query or disposal cancelled this search while it ran; its results are stale
            // and are dropped without touching the displayed list.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            _Results = results;
            // Example: 200 results set the flag and show the note; 199 do not.
            _IsTruncated = results.Count >= MaxResults;
            _IsSearching = false;
            // Renders the list before the stock lookup so the rows appear without waiting for it.
            StateHasChanged();

            // Disponibilité du stock sur le seul lot affiché.
            await Vm.ApplySearchStockAvailabilityAsync(results);
            // Renders again to show whatever stock state the availability call left on the
            // displayed items.
            StateHasChanged();
        }

        /// <summary>
        /// Sélection produit depuis la liste : ferme le modal, puis passe le produit à `OnPick`
        /// s'il est raccordé, sinon à `ProductItemModelTouchCommand` de la VM.
        /// </summary>
        private async Task PickAsync(PosProductItemModel result)
        {
            // The modal is closed first, so it is dismissed before the selected product is handed
            // on.
            await OnClose.InvokeAsync();

            if (OnPick.HasDelegate)
            {
                await OnPick.InvokeAsync(result);
            }
            else
            {
                await Vm.ProductItemModelTouchCommand.ExecuteAsync(result);
            }
        }

        /// <summary>
        /// Stops any pending debounce or running search from publishing results after the component
        /// is removed.
        /// </summary>
        public void Dispose()
        {
            _DebounceCts?.Cancel();
            _DebounceCts?.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sheet form at z-index 8000; the content is passed as a method-group fragment, so it
            // reads the component's current fields each time PadModal renders it.
            builder.OpenComponent<PadModal>(0);
            builder.AddComponentParameter(1, "Form", PadModal.EForm.Sheet);
            builder.AddComponentParameter(2, "ZIndex", 8000);
            builder.AddComponentParameter(3, "PanelClass", "psr-panel");
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)RenderContent);
            builder.CloseComponent();

            builder.AddMarkupContent(5, Styles);
        }

        private void RenderContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "psr-head");
            builder.OpenElement(2, "strong");
            // The caller's Title is used only when OnPick is wired; otherwise the localized
            // default label is shown, even if a Title was given.
            builder.AddContent(3, OnPick.HasDelegate ? Title : (French ? "Rechercher un produit à ajouter" : "Find a product to add"));
            builder.CloseElement();
            builder.OpenElement(4, "button");
            builder.AddAttribute(5, "type", "button");
            builder.AddAttribute(6, "class", "psr-close");
            builder.AddAttribute(7, "aria-label", French ? "Fermer" : "Close");
            // The close button forwards straight to OnClose without changing any state here.
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
            builder.AddContent(9, "✕");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<KeyboardInput>(10);
            builder.AddComponentParameter(11, "Class", "psr-input");
            builder.AddComponentParameter(12, "ExpandedClass", "psr-keyboard-open");
            builder.AddComponentParameter(13, "KeyboardClass", "psr-kb");
            builder.AddComponentParameter(14, "AutoFocus", true);
            // Value and ValueChanged form a binding: the input shows _Query, and each edit goes to
            // OnQueryChangedAsync.
            builder.AddComponentParameter(15, "Value", _Query);
            builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, OnQueryChangedAsync));
            builder.AddComponentParameter(17, "MaxLength", MaxQueryLength);
            builder.AddComponentParameter(18, "Label", French ? "Filtrer la liste…" : "Filter the list…");
            // The results are the keyboard input's child content, which the stylesheet orders
            // below the field.
            builder.AddComponentParameter(19, "ChildContent", (RenderFragment)RenderResults);
            builder.CloseComponent();
        }

        private void RenderResults(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "psr-results");

            // When the list is empty the text depends on _IsSearching: the searching text while a
            // query is pending or running, otherwise the no-products message.
            if (_Results.Count == 0)
            {
                builder.OpenElement(2, "p");
                builder.AddAttribute(3, "class", "psr-empty");
                builder.AddContent(4, _IsSearching ? (French ? "Recherche…" : "Searching…") : (French ? "Aucun produit trouvé." : "No products found."));
                builder.CloseElement();
            }
            else
            {
                // Rows reuse the same sequence numbers on each pass and have no key, so the diff
                // matches them by position.
                foreach (PosProductItemModel result in _Results)
                {
                    builder.OpenElement(5, "button");
                    builder.AddAttribute(6, "type", "button");
                    // Unavailable products stay listed and tappable; they are only dimmed.
                    builder.AddAttribute(7, "class", "psr-row " + (result.IsUnavailable ? "psr-row-off" : null));
                    // A foreach variable is fresh on each pass, so each row's lambda picks its own
                    // product.
                    builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PickAsync(result)));

                    builder.OpenElement(9, "span");
                    builder.AddAttribute(10, "class", "psr-name");
                    builder.AddContent(11, result.Name);
                    builder.CloseElement();

                    builder.OpenElement(12, "span");
                    builder.AddAttribute(13, "class", "psr-cat");
                    // The category may be missing; a null name renders an empty span.
                    builder.AddContent(14, result.ProductPageModel?.Name);
                    builder.CloseElement();

                    builder.OpenElement(15, "span");
                    builder.AddAttribute(16, "class", "psr-price");
                    builder.AddContent(17, result.UnitPriceString);
                    builder.CloseElement();

                    // The stock pill appears only when the item has stock text, and it gets
                    // stk-out when the item is out of stock.
                    if (result.StockText is string stock)
                    {
                        builder.OpenElement(18, "i");
                        builder.AddAttribute(19, "class", "stk stk-row " + (result.IsOutOfStock ? "stk-out" : null));
                        builder.AddContent(20, stock);
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }

                // Shown under the rows once the count reached MaxResults, asking for more text to
                // narrow the list.
                if (_IsTruncated)
                {
                    builder.OpenElement(21, "p");
                    builder.AddAttribute(22, "class", "psr-empty");
                    builder.AddContent(23, French ? $"Liste limitée à {MaxResults} produits — tapez pour préciser." : $"Showing up to {MaxResults} products — type to narrow the list.");
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }
    }
}
