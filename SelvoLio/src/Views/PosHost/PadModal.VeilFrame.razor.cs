#nullable enable

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Cadre commun des fenêtres de la commande : un voile, et par-dessus un panneau qui reçoit le contenu.
/// Trois présentations :
/// <list type="bullet">
/// <item>Card : carte centrée, de la taille du contenu ;</item>
/// <item>Sheet : remplit le pad (marges 6 px) ;</item>
/// <item>Column : colonne centrée, pleine largeur sur un petit écran.</item>
/// </list>
/// Le composant ne pose ni contenu ni fermeture : un clic sur le voile est remis à l'appelant.
/// </summary>
public class PadModal : ComponentBase
{
    /// <summary>Présentation du cadre : Card, Sheet, Column.</summary>
    public enum EForm { Card, Sheet, Column }

    /// <summary>Présentation du cadre ; la carte centrée par défaut.</summary>
    [Parameter] public EForm Form { get; set; }

    /// <summary>Rang du voile, passé en style.</summary>
    [Parameter, EditorRequired] public int ZIndex { get; set; }

    /// <summary>Classe additionnelle du panneau, pour sa taille.</summary>
    [Parameter] public string? PanelClass { get; set; }

    /// <summary>Style additionnel du voile, par exemple sa position. Mis après le rang imposé par le
    /// cadre : il prime.</summary>
    [Parameter] public string? VeilStyle { get; set; }

    /// <summary>Classe supplémentaire du voile, en plus des classes de forme posées par le cadre.</summary>
    [Parameter] public string? VeilClass { get; set; }

    /// <summary>Clic sur le voile en dehors du panneau, typiquement la fermeture.</summary>
    [Parameter] public EventCallback OnVeilClick { get; set; }

    /// <summary>Contenu du cadre, posé dans le panneau.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Classe de forme posée sur le voile.</summary>
    private string FormClass => Form switch
    {
        EForm.Sheet => "pmo-sheet",
        EForm.Column => "pmo-column",
        _ => "pmo-card"
    };

    /// <summary>
    /// The veil carries the form class, so layout (centring, column, full sheet) is set on the veil
    /// and sizing on the panel.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // VeilClass may be null and then adds nothing after the trailing space.
        builder.AddAttribute(1, "class", "pmo-veil " + FormClass + " " + VeilClass);
        // VeilStyle comes after the z-index, so a z-index in VeilStyle overrides ZIndex. A
        // VeilStyle with no trailing semicolon is still valid, since nothing follows it.
        builder.AddAttribute(2, "style", "z-index:" + ZIndex.ToString() + ";" + VeilStyle);
        // Only touches that reach the veil itself call OnVeilClick; the panel below stops
        // propagation.
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnVeilClick));

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "pmo-panel " + PanelClass);
        // Keeps clicks inside the content from reaching the veil and triggering OnVeilClick.
        builder.AddEventStopPropagationAttribute(6, "onclick", true);
        builder.AddContent(7, ChildContent);
        builder.CloseElement();

        builder.CloseElement();

        builder.AddMarkupContent(8, Styles);
    }

    private const string Styles = """
        <style>
        .pmo-veil {
            position: fixed;
            top: 0;
            right: 0;
            bottom: 0;
            left: 0;
            background: rgba(0, 0, 0, 0.45);
        }

        .pmo-card {
            display: flex;
            align-items: center;
            justify-content: center;
        }

        .pmo-column {
            display: flex;
            justify-content: center;
        }

        .pmo-panel {
            box-sizing: border-box;
            display: flex;
            flex-direction: column;
            overflow: hidden;
        }

        @media (max-width: 600px) {
            /* Zone de sécurité haute : la fenêtre ne passe plus sous la barre d'état quand le clavier réduit la page. */
            .pmo-card { padding-top: max(env(safe-area-inset-top, 0px), 24px); box-sizing: border-box; }

            .pmo-card > .pmo-panel {
                width: calc(100% - 16px);
                max-width: none;
                max-height: calc(100% - 16px);
            }

            .pmo-column > .pmo-panel {
                width: 100%;
                max-width: none;
            }
        }

        .pmo-sheet > .pmo-panel {
            position: absolute;
            top: 6px;
            right: 6px;
            bottom: 6px;
            left: 6px;
        }
        </style>
        """;
}
