/*
 * Renders a modal confirmation card for a MessageDialogModel: a dimmed, blurred full-screen
 * overlay holds a paper with a title bar, a check-mark avatar, optional message and detail lines,
 * and cancel and confirm buttons. BuildRenderTree builds the overlay and the paper, then passes
 * the paper's inner content to BuildPaperContent as a RenderFragment. Every control calls back
 * into the shared ViewModel through Cancel or Valid. The component keeps no state of its own and
 * does not decide when it closes; the caller's model does.
 */
using Brimera.CarreWebComponents.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;

namespace Brimera.CarreWebComponents.Components.Dialogs.CommonDialogs
{
    public class ConfirmInputDialog : ComponentBase
    {
        /// <summary>
        /// The parent must set this. BuildPaperContent reads it on every render, so leaving it
        /// unset makes rendering throw a NullReferenceException. The null! initializer only
        /// silences nullable warnings.
        /// </summary>
        [Parameter]
        public MessageDialogModel ViewModel { get; set; } = null!;

        /// <summary>
        /// The sequence numbers are fixed literals so that Blazor's diff can match frames between
        /// renders. Keep each one stable at its call site: never compute them or renumber existing
        /// calls while editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudOverlay>(0);
            builder.AddComponentParameter(1, "Visible", true);
            builder.AddComponentParameter(2, "DarkBackground", true);
            // With AutoClose false, clicks on the backdrop do nothing. The dialog can only be left
            // through the controls that call Cancel or Valid.
            builder.AddComponentParameter(3, "AutoClose", false);
            builder.AddComponentParameter(4, "ZIndex", 9999);
            builder.AddComponentParameter(5, "Class", "d-flex align-center justify-center pa-4");
            builder.AddComponentParameter(6, "Style", "backdrop-filter: blur(4px);");
            // Visible is always true, so the overlay shows whenever this component is in the
            // render tree.
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(overlay =>
            {
                overlay.OpenComponent<MudPaper>(8);
                overlay.AddComponentParameter(9, "Class", "pa-5 d-flex flex-column align-center gap-4");
                overlay.AddComponentParameter(10, "Width", "380px");
                // MaxWidth caps Width. On a 360px-wide viewport, 95vw is 342px, so the paper
                // shrinks from 380px to 342px.
                overlay.AddComponentParameter(11, "MaxWidth", "95vw");
                overlay.AddComponentParameter(12, "Elevation", 8);
                overlay.AddComponentParameter(13, "Style", "border-radius: 16px;");
                // The method group converts to RenderFragment because BuildPaperContent takes a
                // single RenderTreeBuilder. It runs when MudPaper renders its child content and
                // reads ViewModel at that moment.
                overlay.AddAttribute(14, "ChildContent", (RenderFragment)BuildPaperContent);
                overlay.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildPaperContent(RenderTreeBuilder paper)
        {
            // Header: close button and title
            paper.OpenElement(15, "div");
            paper.AddAttribute(16, "class", "d-flex align-center justify-space-between w-100");
            paper.AddAttribute(17, "style", "width: 100%;");
            paper.OpenComponent<MudIconButton>(18);
            paper.AddComponentParameter(19, "Icon", Icons.Material.Filled.Close);
            paper.AddComponentParameter(20, "Size", Size.Medium);
            // Passing this as the receiver makes Blazor re-render this component after the handler
            // returns, so changes the model makes are shown. This close icon and the Annuler
            // button both call Cancel and behave the same.
            paper.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Cancel()));
            paper.AddComponentParameter(22, "title", "Fermer");
            paper.CloseComponent();
            paper.AddMarkupContent(23, "\r\n            ");
            paper.OpenComponent<MudText>(24);
            paper.AddComponentParameter(25, "Typo", Typo.h6);
            // The right margin roughly offsets the close button on the left. This places the
            // centered title near the middle of the paper rather than the middle of the space left
            // over.
            paper.AddComponentParameter(26, "Class", "font-weight-bold flex-1 text-center mr-8");
            paper.AddAttribute(27, "ChildContent", (RenderFragment)(text => text.AddContent(28, ViewModel.Title)));
            paper.CloseComponent();
            paper.CloseElement();
            paper.AddMarkupContent(29, "\r\n\r\n        ");

            // The avatar always shows a green success check, whatever the message says.
            paper.OpenComponent<MudAvatar>(30);
            paper.AddComponentParameter(31, "Color", Color.Success);
            paper.AddComponentParameter(32, "Variant", Variant.Filled);
            paper.AddComponentParameter(33, "Style", "width: 64px; height: 64px;");
            paper.AddAttribute(34, "ChildContent", (RenderFragment)(avatar =>
            {
                avatar.OpenComponent<MudIcon>(35);
                avatar.AddComponentParameter(36, "Icon", Icons.Material.Filled.Check);
                avatar.AddComponentParameter(37, "Size", Size.Large);
                avatar.CloseComponent();
            }));
            paper.CloseComponent();

            // IsNullOrWhiteSpace skips the block for null, empty or blank text. This leaves no
            // empty line in the flex column.
            if (!string.IsNullOrWhiteSpace(ViewModel.Message))
            {
                paper.OpenComponent<MudText>(38);
                paper.AddComponentParameter(39, "Typo", Typo.body1);
                paper.AddComponentParameter(40, "Align", Align.Center);
                paper.AddComponentParameter(41, "Class", "font-weight-semibold px-2");
                paper.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, ViewModel.Message)));
                paper.CloseComponent();
            }

            // Detail follows the same rule as Message and is drawn smaller, in the secondary
            // color, below it.
            if (!string.IsNullOrWhiteSpace(ViewModel.Detail))
            {
                paper.OpenComponent<MudText>(44);
                paper.AddComponentParameter(45, "Typo", Typo.body2);
                paper.AddComponentParameter(46, "Align", Align.Center);
                paper.AddComponentParameter(47, "Color", Color.Secondary);
                paper.AddComponentParameter(48, "Class", "px-2");
                paper.AddAttribute(49, "ChildContent", (RenderFragment)(text => text.AddContent(50, ViewModel.Detail)));
                paper.CloseComponent();
            }

            // Action buttons
            paper.OpenElement(51, "div");
            paper.AddAttribute(52, "class", "d-flex gap-3 mt-2 w-100");
            paper.AddAttribute(53, "style", "width: 100%;");
            paper.OpenComponent<MudButton>(54);
            paper.AddComponentParameter(55, "Variant", Variant.Outlined);
            paper.AddComponentParameter(56, "Color", Color.Default);
            paper.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Cancel()));
            paper.AddComponentParameter(58, "Class", "flex-1 py-3");
            paper.AddComponentParameter(59, "Style", "border-radius: 10px; font-weight: 600;");
            // The ?? operator replaces only null. A blank but non-null TextCancel gives a button
            // with no visible label.
            paper.AddAttribute(60, "ChildContent", (RenderFragment)(button => button.AddContent(61, ViewModel.TextCancel ?? "Annuler")));
            paper.CloseComponent();
            paper.AddMarkupContent(62, "\r\n            ");
            paper.OpenComponent<MudButton>(63);
            paper.AddComponentParameter(64, "Variant", Variant.Filled);
            paper.AddComponentParameter(65, "Color", Color.Primary);
            // This is the only control in the dialog that calls Valid.
            paper.AddComponentParameter(66, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Valid()));
            paper.AddComponentParameter(67, "Class", "flex-1 py-3");
            paper.AddComponentParameter(68, "Style", "border-radius: 10px; font-weight: 600;");
            paper.AddAttribute(69, "ChildContent", (RenderFragment)(button => button.AddContent(70, ViewModel.TextValid ?? "Confirmer")));
            paper.CloseComponent();
            paper.CloseElement();
        }
    }
}
