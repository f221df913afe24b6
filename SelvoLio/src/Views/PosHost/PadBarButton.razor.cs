/*
 * Renders one button of the bottom bar: an inline SVG icon followed by the caller's label, with
 * clicks forwarded to the caller's OnClick. The Kind parameter picks both the icon path and a
 * lowercase tone class, which the embedded style block maps to a background colour. Every instance
 * emits that same style block after its button.
 */
using System;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

public class PadBarButton : ComponentBase
{
    /// <summary>
    /// Les quatre boutons de la barre inférieure. Le libellé et le geste sont fournis par l'appelant ; l'icône et la couleur sont propres au bouton.
    /// </summary>
    public enum EKind
    {
        Back,
        Note,
        Settle,
        Send,
    }

    [Parameter, EditorRequired]
    public EKind Kind { get; set; }

    [Parameter, EditorRequired]
    public string Label { get; set; } = string.Empty;

    [Parameter]
    public EventCallback OnClick { get; set; }

    /// <summary>
    /// Lowercased enum name: for example, Settle gives "settle", so the class becomes "pb
    /// pb-settle" and matches the .pb-settle.pb rule. Renaming an enum member loses its colour
    /// unless the CSS is renamed too.
    /// </summary>
    string Tone => Kind.ToString().ToLowerInvariant();

    /// <summary>
    /// The discard arm serves Send and any other value, so a Kind added without its own arm gets
    /// that icon.
    /// </summary>
    string Path => Kind switch
    {
        EKind.Back => "M21 11H6.83l3.58-3.59L9 6l-6 6 6 6 1.41-1.41L6.83 13H21z",
        EKind.Note => "M19 8H5c-1.66 0-3 1.34-3 3v6h4v4h12v-4h4v-6c0-1.66-1.34-3-3-3zm-3 11H8v-5h8v5zm3-7c-.55 0-1-.45-1-1s.45-1 1-1 1 .45 1 1-.45 1-1 1zm-1-9H6v4h12V3z",
        EKind.Settle => "M20 4H4c-1.11 0-1.99.89-1.99 2L2 18c0 1.11.89 2 2 2h16c1.11 0 2-.89 2-2V6c0-1.11-.89-2-2-2zm0 14H4v-6h16v6zm0-10H4V6h16v2z",
        _ => "M2 21 23 12 2 3v7l15 2-15 2z",
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "pb pb-" + Tone);
        // Wrapping OnClick with this component as receiver runs the parent's handler on click. An
        // unset OnClick makes the click a no-op.
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));

        builder.OpenElement(4, "svg");
        builder.AddAttribute(5, "viewBox", "0 0 24 24");
        // aria-hidden keeps screen readers on the label text only.
        builder.AddAttribute(6, "aria-hidden", "true");
        builder.OpenElement(7, "path");
        builder.AddAttribute(8, "d", Path);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(9, "\r\n    ");
        builder.AddContent(10, Label);
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n\r\n");
        // The doubled .pb.pb selector gives higher specificity than a single-class rule. Below
        // 400px wide, the icon moves above the label and is centred.
        builder.AddMarkupContent(12, """
            <style>
                .pb.pb {
                    border: 0;
                    border-radius: 12px;
                    color: #ffffff;
                    font: inherit;
                    font-size: 13px;
                    font-weight: 700;
                    white-space: nowrap;
                    overflow: hidden;
                    text-overflow: ellipsis;
                    touch-action: manipulation;
                }

                /* L'appui se voit à l'instant, avant tout travail côté .NET : un geste qui prend un tour réseau ne doit pas sembler ignoré. */
                .pb.pb:active { filter: brightness(.8); }

                .pb-back.pb { background: #8e8e93; }

                .pb-note.pb { background: #f39c12; }

                .pb-settle.pb { background: #146c43; }

                .pb-send.pb { background: #1565c0; }

                .pb svg { width: 18px; height: 18px; margin-right: 6px; vertical-align: middle; fill: currentColor; }

                @media (max-width: 400px) {
                    .pb.pb { font-size: 12px; line-height: 1.1; }
                    .pb svg { display: block; margin: 0 auto 1px; }
                }
            </style>
            """);
    }
}
