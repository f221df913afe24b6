/*
 * Renders a modal text-entry dialog for an EditorInputDialogModel: a blurred, dimmed overlay holds
 * a paper with a caption and title, an optional message card, a five-line text field with a clear
 * button, and Annuler and Valider buttons. BuildRenderTree lays out the overlay and the paper and
 * leaves the inner content to BuildPaperContent. The text field is bound by hand to
 * ViewModel.Value. The close, clear, cancel and validate controls call the model's Cancel,
 * PressReset and Valid. Both the text being edited and the outcome therefore live in the shared
 * model, not in the component.
 */
using Brimera.CarreWebComponents.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;

namespace Brimera.CarreWebComponents.Components.Dialogs.CommonDialogs
{
    public class EditorInputDialog : ComponentBase
    {
        /// <summary>
        /// Required. BuildPaperContent dereferences it on every render, so leaving it unset makes
        /// rendering throw.
        /// </summary>
        [Parameter]
        public EditorInputDialogModel ViewModel { get; set; } = null!;

        /// <summary>
        /// Sequence numbers only need to be unique and stable within this component's own
        /// rendering, which is why they start again at 0 here. Keep them as literals and don't
        /// renumber them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudOverlay>(0);
            builder.AddComponentParameter(1, "Visible", true);
            builder.AddComponentParameter(2, "DarkBackground", true);
            // With AutoClose false, backdrop clicks are ignored, so clicking outside the paper
            // cannot dismiss the dialog and drop the typed text.
            builder.AddComponentParameter(3, "AutoClose", false);
            builder.AddComponentParameter(4, "ZIndex", 9999);
            builder.AddComponentParameter(5, "Class", "d-flex align-center justify-center pa-4");
            builder.AddComponentParameter(6, "Style", "backdrop-filter: blur(4px);");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(overlay =>
            {
                overlay.OpenComponent<MudPaper>(8);
                overlay.AddComponentParameter(9, "Class", "pa-5 d-flex flex-column gap-4");
                overlay.AddComponentParameter(10, "Width", "540px");
                // MaxWidth caps the 540px width. On a 500px-wide viewport, 95vw gives a paper
                // 475px wide.
                overlay.AddComponentParameter(11, "MaxWidth", "95vw");
                overlay.AddComponentParameter(12, "Style", "border-radius: 16px;");
                // The method group becomes the paper's child content. It runs whenever MudPaper
                // renders, so it always reads the current ViewModel values.
                overlay.AddAttribute(13, "ChildContent", (RenderFragment)BuildPaperContent);
                overlay.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildPaperContent(RenderTreeBuilder paper)
        {
            // Header: close button, caption and title
            paper.OpenElement(14, "div");
            paper.AddAttribute(15, "class", "d-flex align-center justify-space-between w-100");
            paper.AddAttribute(16, "style", "width: 100%;");
            paper.OpenComponent<MudIconButton>(17);
            paper.AddComponentParameter(18, "Icon", Icons.Material.Filled.Close);
            paper.AddComponentParameter(19, "Size", Size.Medium);
            // Passing this as the receiver makes the component re-render after the handler. This
            // icon and the Annuler button both call Cancel, and the component treats them the
            // same.
            paper.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Cancel()));
            paper.AddComponentParameter(21, "title", "Fermer");
            paper.CloseComponent();
            paper.AddMarkupContent(22, "\r\n            ");
            paper.OpenElement(23, "div");
            // The right margin roughly offsets the close button on the left. This lines up the
            // centered caption and title with the middle of the paper.
            paper.AddAttribute(24, "class", "flex-grow-1 text-center mr-8");
            paper.OpenComponent<MudText>(25);
            paper.AddComponentParameter(26, "Typo", Typo.button);
            paper.AddComponentParameter(27, "Color", Color.Secondary);
            paper.AddComponentParameter(28, "Class", "text-uppercase font-weight-bold");
            paper.AddComponentParameter(29, "Style", "letter-spacing: .1em;");
            // The caption is a fixed label and does not come from the model.
            paper.AddAttribute(30, "ChildContent", (RenderFragment)(text => text.AddContent(31, "Saisie texte")));
            paper.CloseComponent();
            paper.AddMarkupContent(32, "\r\n                ");
            paper.OpenComponent<MudText>(33);
            paper.AddComponentParameter(34, "Typo", Typo.h6);
            paper.AddComponentParameter(35, "Class", "font-weight-bold");
            paper.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, ViewModel.Title)));
            paper.CloseComponent();
            paper.CloseElement();
            paper.CloseElement();

            // The message card appears only for non-blank text. Null, empty or whitespace-only
            // messages skip it entirely.
            if (!string.IsNullOrWhiteSpace(ViewModel.Message))
            {
                paper.OpenComponent<MudCard>(38);
                paper.AddComponentParameter(39, "Outlined", true);
                paper.AddComponentParameter(40, "Class", "pa-4 d-flex flex-column align-center");
                paper.AddComponentParameter(41, "Style", "border-radius: 12px; background-color: var(--mud-palette-background-gray);");
                paper.AddAttribute(42, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudText>(43);
                    card.AddComponentParameter(44, "Typo", Typo.body2);
                    card.AddComponentParameter(45, "Align", Align.Center);
                    card.AddAttribute(46, "ChildContent", (RenderFragment)(text => text.AddContent(47, ViewModel.Message)));
                    card.CloseComponent();
                }));
                paper.CloseComponent();
            }

            // Text input and clear button
            paper.OpenElement(48, "div");
            // align-start keeps the clear button at the top of the row instead of stretching it to
            // the height of the five-line field.
            paper.AddAttribute(49, "class", "d-flex align-start gap-2 w-100");
            paper.AddAttribute(50, "style", "width: 100%;");
            paper.OpenComponent<MudTextField<string>>(51);
            paper.AddComponentParameter(52, "Lines", 5);
            paper.AddComponentParameter(53, "Variant", Variant.Outlined);
            paper.AddComponentParameter(54, "Placeholder", "Saisissez votre texte…");
            // Value and ValueChanged together form a manual two-way binding. The field shows
            // ViewModel.Value, and each change the field reports is written back to the model.
            // Because the callback's receiver is this, the component then re-renders with the
            // stored value.
            paper.AddComponentParameter(55, "Value", ViewModel.Value);
            paper.AddComponentParameter(56, "ValueChanged", EventCallback.Factory.Create<string>(this, val => ViewModel.Value = val));
            paper.AddComponentParameter(57, "Class", "flex-1");
            paper.CloseComponent();
            paper.AddMarkupContent(58, "\r\n            \r\n            ");
            paper.OpenComponent<MudIconButton>(59);
            paper.AddComponentParameter(60, "Icon", Icons.Material.Filled.Delete);
            // The clear button only calls PressReset. Whatever the model does to Value is shown on
            // the re-render that follows this callback.
            paper.AddComponentParameter(61, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.PressReset()));
            paper.AddComponentParameter(62, "Color", Color.Error);
            paper.AddComponentParameter(63, "Variant", Variant.Outlined);
            paper.AddComponentParameter(64, "Size", Size.Medium);
            paper.AddComponentParameter(65, "title", "Effacer");
            paper.AddComponentParameter(66, "Style", "height: 56px; border-radius: 8px; border: 1px solid var(--mud-palette-divider);");
            paper.CloseComponent();
            paper.CloseElement();
            paper.AddMarkupContent(67, "\r\n\r\n        \r\n        ");

            // Action buttons
            paper.OpenElement(68, "div");
            paper.AddAttribute(69, "class", "d-flex gap-3 w-100");
            paper.AddAttribute(70, "style", "width: 100%;");
            paper.OpenComponent<MudButton>(71);
            paper.AddComponentParameter(72, "Variant", Variant.Outlined);
            paper.AddComponentParameter(73, "Color", Color.Default);
            paper.AddComponentParameter(74, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Cancel()));
            paper.AddComponentParameter(75, "Class", "flex-1 py-3");
            paper.AddComponentParameter(76, "Style", "border-radius: 10px; font-weight: 600;");
            // The Annuler and Valider labels are fixed markup. Unlike the confirmation dialog,
            // this dialog does not read its button texts from the model.
            paper.AddAttribute(77, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(78, "\r\n                Annuler\r\n            ")));
            paper.CloseComponent();
            paper.AddMarkupContent(79, "\r\n            ");
            paper.OpenComponent<MudButton>(80);
            paper.AddComponentParameter(81, "Variant", Variant.Filled);
            paper.AddComponentParameter(82, "Color", Color.Primary);
            // Valid takes no argument. The model has to read the entered text from its own Value,
            // which the ValueChanged callback keeps up to date.
            paper.AddComponentParameter(83, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Valid()));
            paper.AddComponentParameter(84, "Class", "flex-1 py-3");
            paper.AddComponentParameter(85, "Style", "border-radius: 10px; font-weight: 600;");
            paper.AddAttribute(86, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(87, "\r\n                Valider\r\n            ")));
            paper.CloseComponent();
            paper.CloseElement();
        }
    }
}
