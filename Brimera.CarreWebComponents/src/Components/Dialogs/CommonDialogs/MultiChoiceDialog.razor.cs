/*
 * Renders a modal multi-select dialog by building the render tree by hand, and keeps no state of
 * its own: the choices, the selection and the actions all live in the ViewModel parameter.
 * BuildRenderTree opens a full-screen overlay whose child content is a paper card, and the card's
 * content is split into header, body and footer. The close button calls ViewModel.Cancel, each
 * tile calls ViewModel.ToggleSelection and the footer button calls ViewModel.Valid. Each callback
 * is created with this component as receiver, so ComponentBase re-renders after the call and the
 * tiles redraw from ViewModel.SelectedChoices.
 */
using Brimera.CarreWebComponents.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;


namespace Brimera.CarreWebComponents.Components.Dialogs.CommonDialogs
{
    /// <summary>
    /// ViewModel is read on every render without a null check, so the parent must supply it before
    /// the first render.
    /// </summary>
    public class MultiChoiceDialog : ComponentBase
    {
        #region Parameters

        /// <summary>
        /// ViewModel contenant les choix et la logique de sélection multiple.
        /// </summary>
        [Parameter]
        public MultiChoiceDialogModel ViewModel { get; set; } = default!;

        #endregion

        #region Rendu

        /// <summary>
        /// The overlay is always visible, and AutoClose is false, so a backdrop click does nothing.
        /// The close button and the footer button are the only controls that act.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudOverlay>(0);
            builder.AddComponentParameter(1, "Visible", true);
            builder.AddComponentParameter(2, "DarkBackground", true);
            builder.AddComponentParameter(3, "AutoClose", false);
            builder.AddComponentParameter(4, "ZIndex", 9999);
            builder.AddComponentParameter(5, "Class", "d-flex align-center justify-center pa-4");
            builder.AddComponentParameter(6, "Style", "backdrop-filter: blur(4px);");
            // The card is passed as a RenderFragment, so RenderPaper runs with the overlay's own
            // builder and its sequence numbers start again at 0.
            builder.AddAttribute(7, "ChildContent", (RenderFragment)RenderPaper);
            builder.CloseComponent();
        }

        /// <summary>
        /// Carte centrale du dialogue.
        /// </summary>
        private void RenderPaper(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddComponentParameter(1, "Class", "pa-5 d-flex flex-column gap-4");
            builder.AddComponentParameter(2, "Width", "480px");
            // A MaxWidth of 95vw lets the fixed 480px width shrink on narrow viewports.
            builder.AddComponentParameter(3, "MaxWidth", "95vw");
            builder.AddComponentParameter(4, "Style", "max-height: 90vh; border-radius: 16px;");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Each region gives its helper a separate sequence-number space. This lets the header,
        /// body and footer all start at 0 without their frames being confused when renders are
        /// diffed.
        /// </summary>
        private void RenderContent(RenderTreeBuilder builder)
        {
            builder.OpenRegion(0);
            RenderHeader(builder);
            builder.CloseRegion();

            builder.OpenRegion(1);
            RenderBody(builder);
            builder.CloseRegion();

            builder.OpenRegion(2);
            RenderFooter(builder);
            builder.CloseRegion();
        }

        /// <summary>
        /// En-tête : bouton de fermeture et titre.
        /// </summary>
        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-center justify-space-between w-100 flex-shrink-0");
            builder.AddAttribute(2, "style", "width: 100%;");

            builder.OpenComponent<MudIconButton>(3);
            builder.AddComponentParameter(4, "Icon", Icons.Material.Filled.Close);
            builder.AddComponentParameter(5, "Size", Size.Medium);
            builder.AddComponentParameter(6, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Cancel()));
            builder.AddComponentParameter(7, "title", "Fermer");
            builder.CloseComponent();

            builder.OpenComponent<MudText>(8);
            builder.AddComponentParameter(9, "Typo", Typo.h6);
            // The right margin roughly balances the close button on the left, so the centred title
            // sits in the middle of the card.
            builder.AddComponentParameter(10, "Class", "font-weight-bold flex-1 text-center mr-8");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(content => content.AddContent(0, ViewModel.Title)));
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Corps : message facultatif et grille des choix.
        /// </summary>
        private void RenderBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column gap-3 overflow-y-auto pr-1");
            // flex: 1 with min-height: 0 lets the body shrink inside the card's 90vh limit and
            // scroll. The header and footer are flex-shrink-0 and stay visible.
            builder.AddAttribute(2, "style", "flex: 1; min-height: 0; overflow-y: auto;");

            // The message is emitted only when it is non-blank. Its sequence numbers 3 to 8 are
            // then skipped, which diffing accepts because the numbers stay fixed in the source.
            if (!string.IsNullOrWhiteSpace(ViewModel.Message))
            {
                builder.OpenComponent<MudText>(3);
                builder.AddComponentParameter(4, "Typo", Typo.body2);
                builder.AddComponentParameter(5, "Color", Color.Secondary);
                builder.AddComponentParameter(6, "Align", Align.Center);
                builder.AddComponentParameter(7, "Class", "px-2 mb-2");
                builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(0, ViewModel.Message)));
                builder.CloseComponent();
            }

            builder.OpenElement(9, "div");
            // ColumnCount goes straight into the CSS grid. For example, 3 gives repeat(3, 1fr),
            // three equal columns filled row by row in the order of Choices.
            builder.AddAttribute(10, "style",
                "display: grid; grid-template-columns: repeat(" + ViewModel.ColumnCount.ToString() + ", 1fr); gap: 8px;");

            // Every tile uses the same region sequence and no key, so diffing matches tiles by
            // position. Inserting or removing a choice shifts which earlier frames are reused.
            foreach (ChoiceItem choice in ViewModel.Choices)
            {
                builder.OpenRegion(11);
                RenderChoice(builder, choice);
                builder.CloseRegion();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Tuile d'un choix, cliquable pour basculer sa sélection.
        /// </summary>
        private void RenderChoice(RenderTreeBuilder builder, ChoiceItem choice)
        {
            // Selection is computed once per tile and drives the border, the background, the
            // checkbox and the label colour, so all four always agree.
            bool isSelected = ViewModel.SelectedChoices.Contains(choice);

            builder.OpenElement(0, "div");
            // The handler sits on the whole tile, so a click anywhere on it, the checkbox
            // included, toggles that choice.
            builder.AddAttribute(1, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ToggleSelection(choice)));
            builder.AddAttribute(2, "class", "pa-3 d-flex flex-column align-center justify-center rounded-lg");
            builder.AddAttribute(3, "style",
                "cursor: pointer; position: relative; min-height: 60px; transition: all .12s; border: 2px solid "
                + (isSelected ? "var(--mud-palette-primary)" : "var(--mud-palette-divider)")
                + "; background-color: "
                + (isSelected ? "rgba(var(--mud-palette-primary-rgb), 0.08)" : "var(--mud-palette-surface)")
                + ";");

            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "style", "position: absolute; top: 8px; right: 10px; color: var(--mud-palette-primary);");
            builder.OpenComponent<MudCheckBox<bool>>(6);
            builder.AddComponentParameter(7, "Value", isSelected);
            // The read-only checkbox only displays isSelected. Changing the selection is left to
            // the tile's click handler.
            builder.AddComponentParameter(8, "ReadOnly", true);
            builder.AddComponentParameter(9, "Dense", true);
            builder.AddComponentParameter(10, "Class", "ma-0 pa-0");
            builder.CloseComponent();
            builder.CloseElement();

            // The icon image is rendered only when IconUrl is non-blank. Its frames are otherwise
            // skipped, just as with the message.
            if (!string.IsNullOrWhiteSpace(choice.IconUrl))
            {
                builder.OpenElement(11, "img");
                builder.AddAttribute(12, "src", choice.IconUrl);
                builder.AddAttribute(13, "style", "width: 36px; height: 36px; object-fit: contain; border-radius: 6px; margin-bottom: 4px;");
                builder.AddAttribute(14, "alt", true);
                builder.CloseElement();
            }

            builder.OpenComponent<MudText>(15);
            builder.AddComponentParameter(16, "Typo", Typo.body2);
            builder.AddComponentParameter(17, "Class", "font-weight-bold text-center");
            // The label turns the primary colour when selected, matching the border.
            builder.AddComponentParameter(18, "Style",
                "color: " + (isSelected ? "var(--mud-palette-primary)" : "var(--mud-palette-text-primary)") + ";");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(0, choice.Label)));
            builder.CloseComponent();

            // The description is optional and shown beneath the label only when it has
            // non-whitespace text.
            if (!string.IsNullOrWhiteSpace(choice.Description))
            {
                builder.OpenComponent<MudText>(20);
                builder.AddComponentParameter(21, "Typo", Typo.button);
                builder.AddComponentParameter(22, "Color", Color.Secondary);
                builder.AddComponentParameter(23, "Class", "text-center mt-1");
                builder.AddAttribute(24, "ChildContent", (RenderFragment)(content => content.AddContent(0, choice.Description)));
                builder.CloseComponent();
            }

            // This closes the tile div opened at sequence 0, which holds the checkbox span, the
            // optional icon, the label and the optional description.
            builder.CloseElement();
        }

        /// <summary>
        /// Pied : bouton de validation.
        /// </summary>
        private void RenderFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-center flex-shrink-0 pt-2");
            builder.AddAttribute(2, "style", "width: 100%; border-top: 1px solid var(--mud-palette-divider);");

            builder.OpenComponent<MudButton>(3);
            builder.AddComponentParameter(4, "Variant", Variant.Filled);
            builder.AddComponentParameter(5, "Color", Color.Primary);
            builder.AddComponentParameter(6, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Valid()));
            builder.AddComponentParameter(7, "FullWidth", true);
            builder.AddComponentParameter(8, "Class", "py-3");
            builder.AddComponentParameter(9, "Style", "width: 100%; border-radius: 10px; font-weight: 600;");
            // The button label is fixed text, unlike the title and message, which come from the
            // ViewModel.
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Valider")));
            builder.CloseComponent();

            builder.CloseElement();
        }

        #endregion
    }
}
