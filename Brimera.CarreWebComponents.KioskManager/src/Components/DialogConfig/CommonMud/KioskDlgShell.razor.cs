/*
 * Renders the common kiosk dialog frame: an overlay div holding a MudPaper box with a header, a
 * body and an optional footer, all filled from the parameters. The header is a three-part row,
 * with the close or back button on the left, a centered stack of kicker, title and subtitle, and
 * header actions on the right. A 44px spacer div takes the place of a missing button or missing
 * actions so the center block stays centered. Content comes from the parent through
 * RenderFragments, and the shell keeps no state of its own. It only reports a button press through
 * OnClose, so the parent has to handle that callback to actually remove the dialog.
 */
namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud
{
    public class KioskDlgShell : Microsoft.AspNetCore.Components.ComponentBase
    {
        [Microsoft.AspNetCore.Components.Parameter] public string Title { get; set;}
        /// <summary>
        /// Used as a CSS value inside the inline style, so any CSS length or expression works; the
        /// default gives "max-width:min(540px, 95vw);", that is 540px on wide screens and 95% of
        /// the viewport width on narrow ones.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public string MaxWidth { get; set;} = "min(540px, 95vw)";
        /// <summary>
        /// When false, no button is drawn and the shell cannot raise OnClose at all, because the
        /// overlay div has no click handler of its own.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public bool ShowClose { get; set;} = true;
        /// <summary>Libellé eyebrow affiché au-dessus du titre (ex. "PAY TO ACCOUNT").</summary>
        [Microsoft.AspNetCore.Components.Parameter] public string? Kicker { get; set; }
        /// <summary>Texte affiché sous le titre, atténué (ex. "Enter the amount to pay to this account.").</summary>
        [Microsoft.AspNetCore.Components.Parameter] public string? Subtitle { get; set; }
        /// <summary>Si true, l'icône du bouton de fermeture devient une flèche gauche (sous-dialogue imbriqué).</summary>
        [Microsoft.AspNetCore.Components.Parameter] public bool BackButton { get; set; }
        /// <summary>
        /// Raised by the header button in both its close and back forms; if no delegate is set, the
        /// button still shows but its click invokes no handler.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.EventCallback OnClose { get; set;}
        /// <summary>
        /// Optional content for the right-hand header slot; when null, a 44px spacer takes its
        /// place to balance the left side.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.RenderFragment? HeaderActions { get; set;}
        [Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.RenderFragment? ChildContent { get; set;}
        [Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.RenderFragment? Footer { get; set;}
    
        /// <summary>
        /// Each integer passed to the builder is a sequence number Blazor uses to match nodes
        /// between renders, so each source position keeps its own fixed number and new nodes need
        /// new numbers rather than reused ones.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "kdlg-overlay");
            __builder.OpenComponent<MudBlazor.MudPaper>(2);
            __builder.AddComponentParameter(3, "Elevation", 8);
            __builder.AddComponentParameter(4, "Class", "kdlg-box");
            // The value is concatenated with no check: a MaxWidth of "600px" yields
            // "max-width:600px;", while a null MaxWidth yields "max-width:;", which the browser
            // ignores.
            __builder.AddComponentParameter(5, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("max-width:" + MaxWidth + ";"));
            __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.OpenElement(7, "div");
                __builder2.AddAttribute(8, "class", "kdlg-header");
                if (ShowClose)
                {
                    __builder2.OpenComponent<MudBlazor.MudIconButton>(9);
                    // BackButton chooses between two SVG path strings, the nested sub-dialog form
                    // and the default close form, and it also switches the aria-label below, so
                    // both stay tied to the same flag.
                    __builder2.AddComponentParameter(10, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(BackButton ? "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>" : "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>"));
                    __builder2.AddComponentParameter(11, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Size>(MudBlazor.Size.Medium));
                    __builder2.AddComponentParameter(12, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Default));
                    __builder2.AddComponentParameter(13, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnClose)));
                    __builder2.AddComponentParameter(14, "aria-label", BackButton ? "Retour" : "Fermer");
                    __builder2.CloseComponent();
                }
                else
                {
                    // A 44px spacer, the same width the right-hand slot reserves, keeps the title
                    // block centered when ShowClose is false.
                    __builder2.AddMarkupContent(15, "<div style=\"width:44px;\"></div>");
                }
                __builder2.OpenElement(16, "div");
                __builder2.AddAttribute(17, "class", "kdlg-header-center");
                // A whitespace-only Kicker or Subtitle counts as absent, whereas Title is always
                // rendered, even when it is null or empty.
                if (!string.IsNullOrWhiteSpace(Kicker))
                {
                    __builder2.OpenComponent<MudBlazor.MudText>(18);
                    __builder2.AddComponentParameter(19, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Typo>(MudBlazor.Typo.caption));
                    __builder2.AddComponentParameter(20, "Class", "kdlg-kicker");
                    __builder2.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                    {
                        __builder3.AddContent(22, Kicker);
                    }));
                    __builder2.CloseComponent();
                }
                __builder2.OpenComponent<MudBlazor.MudText>(23);
                __builder2.AddComponentParameter(24, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Typo>(MudBlazor.Typo.h6));
                __builder2.AddComponentParameter(25, "Align", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Align>(MudBlazor.Align.Center));
                __builder2.AddComponentParameter(26, "Class", "kdlg-title");
                __builder2.AddAttribute(27, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(28, Title);
                }));
                __builder2.CloseComponent();
                if (!string.IsNullOrWhiteSpace(Subtitle))
                {
                    __builder2.OpenComponent<MudBlazor.MudText>(29);
                    __builder2.AddComponentParameter(30, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Typo>(MudBlazor.Typo.button));
                    __builder2.AddComponentParameter(31, "Align", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Align>(MudBlazor.Align.Center));
                    __builder2.AddComponentParameter(32, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Secondary));
                    __builder2.AddAttribute(33, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                    {
                        __builder3.AddContent(34, Subtitle);
                    }));
                    __builder2.CloseComponent();
                }
                __builder2.CloseElement();
                if (HeaderActions != null)
                {
                    __builder2.OpenElement(35, "div");
                    // The actions container keeps a 44px minimum and right-aligns its content,
                    // which matches the spacer width used on the left.
                    __builder2.AddAttribute(36, "style", "min-width:44px;display:flex;justify-content:flex-end;align-items:center;");
                    __builder2.AddContent(37, HeaderActions);
                    __builder2.CloseElement();
                }
                else
                {
                    __builder2.AddMarkupContent(38, "<div style=\"width:44px;\"></div>");
                }
                __builder2.CloseElement();
                __builder2.AddMarkupContent(39, "\r\n\r\n        ");
                __builder2.OpenElement(40, "div");
                __builder2.AddAttribute(41, "class", "kdlg-body");
                // The body div is always emitted, even when ChildContent is null, while the footer
                // div appears only when Footer is set.
                __builder2.AddContent(42, ChildContent);
                __builder2.CloseElement();
                if (Footer != null)
                {
                    __builder2.OpenElement(43, "div");
                    __builder2.AddAttribute(44, "class", "kdlg-footer");
                    __builder2.AddContent(45, Footer);
                    __builder2.CloseElement();
                }
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
