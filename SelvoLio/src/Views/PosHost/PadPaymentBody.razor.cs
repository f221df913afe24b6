/*
 * Lays out the Pad's payment area as one bottom-anchored row: an amount keypad with its display on
 * the left and a column of payment tiles on the right. Key presses go straight to the parent
 * through OnKey. Each tile reports its choice through OnMethod as a code string: "ESP" for cash,
 * or the payment type's Type for a ticket slot. The optional "other" tile uses its own callback.
 * Null entries in Slots are kept as empty spaces, so each tile stays at its slot's position. A
 * style block renders after the body on every render.
 */
using SelvoLio.Views.PosHost.Theming;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Corps de l'encaissement du Pad : le pavé du montant (<see cref="PadKeypad"/>) avec son affichage (<see cref="Display"/>), et la colonne des moyens de
/// paiement : la tuile espèces, les moyens au ticket (<see cref="Slots"/>, chacun avec son image et ses couleurs) et la tuile autre. Le corps est ancré en bas ;
/// le pavé garde la hauteur de ses touches.
/// </summary>
public class PadPaymentBody : ComponentBase
{
    /// <summary>Touches du pavé et affichage du montant.</summary>
    [Parameter, EditorRequired]
    public IReadOnlyList<PadKey> Keys { get; set; } = Array.Empty<PadKey>();

    /// <summary>
    /// Text shown as-is in the keypad's display cell. Any formatting of the amount is left to the
    /// caller.
    /// </summary>
    [Parameter]
    public string Display { get; set; } = string.Empty;

    /// <summary>Les moyens de paiement au ticket, slots pleins et vides intercalés ; un slot vide laisse une place vide dans la colonne.</summary>
    [Parameter, EditorRequired]
    public IReadOnlyList<PaymentType> Slots { get; set; } = Array.Empty<PaymentType>();

    /// <summary>
    /// Passed on to the keypad, so every key press reaches the parent without being handled here.
    /// </summary>
    [Parameter]
    public EventCallback<PadKey> OnKey { get; set; }

    /// <summary>Lancement d'un moyen de paiement : ESP pour les espèces, sinon le code du moyen.</summary>
    [Parameter]
    public EventCallback<string> OnMethod { get; set; }

    /// <summary>Tuile AUTRE. Absente, la tuile n'apparaît pas.</summary>
    [Parameter]
    public EventCallback OnOther { get; set; }

    /// <summary>Libellés de la tuile espèces et de la tuile autre, traduits par l'appelant.</summary>
    [Parameter]
    public string CashLabel { get; set; } = "ESPÈCES";

    /// <summary>
    /// Only shown when OnOther has a delegate, like the tile itself.
    /// </summary>
    [Parameter]
    public string OtherLabel { get; set; } = "AUTRE";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pay-body");

        // The keypad takes the pay-pad class, whose CSS variables set its grid: a 38 px display
        // row and five 52 px key rows, 38 + 5 × 52 = 298 px before any gaps.
        builder.OpenComponent<PadKeypad>(2);
        builder.AddComponentParameter(3, "Class", "pay-pad");
        builder.AddComponentParameter(4, "Keys", Keys);
        builder.AddComponentParameter(5, "OnKey", EventCallback.Factory.Create<PadKey>(this, OnKey));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(7, "div");
            content.AddAttribute(8, "class", "pay-display");
            content.AddAttribute(9, "style", "grid-column:1/3");
            content.AddContent(10, Display);
            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "pay-methods");

        builder.OpenElement(14, "button");
        builder.AddAttribute(15, "type", "button");
        builder.AddAttribute(16, "class", "pay-cash");
        // Cash is always offered and always sends the fixed code "ESP", whatever Slots contains.
        builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnMethod.InvokeAsync("ESP")));
        builder.OpenElement(18, "img");
        builder.AddAttribute(19, "src", PadPaymentIcons.Url("espb32"));
        // With no value given, alt is added without text. The tile's visible label follows as
        // plain content.
        builder.AddAttribute(20, "alt");
        builder.CloseElement();
        builder.AddContent(21, CashLabel);
        builder.CloseElement();

        // Slots is walked in order, so tile order and empty gaps follow the list exactly.
        foreach (var type in Slots)
        {
            if (type is null)
            {
                // An empty span with the 48 px pay-empty height, so later tiles keep their
                // positions in the column.
                builder.AddMarkupContent(22, "<span class=\"pay-empty\"></span>");
                continue;
            }

            builder.OpenElement(23, "button");
            builder.AddAttribute(24, "type", "button");
            // Each colour goes through PadStyle.Color, with a fallback when it returns null. With
            // both unresolved the style reads background:#2f6fed;color:#ffffff.
            builder.AddAttribute(25, "style",
                "background:" + (PadStyle.Color(type.BackColor) ?? "#2f6fed") + ";color:" + (PadStyle.Color(type.ForeColor) ?? "#ffffff"));
            // Each foreach pass has its own type variable, so each button's lambda sends its own
            // slot's Type, not the last one's.
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnMethod.InvokeAsync(type.Type)));
            builder.OpenElement(27, "img");
            // When the type's image gives no URL, the tile uses the same icon as the "other" tile.
            builder.AddAttribute(28, "src", PadPaymentIcons.Url(type.ImageSource) ?? PadPaymentIcons.Url("divb32"));
            builder.AddAttribute(29, "alt");
            builder.CloseElement();
            // The label is the type code itself, the same string sent through OnMethod.
            builder.AddContent(30, type.Type);
            builder.CloseElement();
        }

        // Tests whether the parent bound a handler. An unbound OnOther drops the tile entirely
        // instead of rendering a button that does nothing.
        if (OnOther.HasDelegate)
        {
            builder.OpenElement(31, "button");
            builder.AddAttribute(32, "type", "button");
            builder.AddAttribute(33, "class", "pay-other");
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOther.InvokeAsync()));
            builder.OpenElement(35, "img");
            builder.AddAttribute(36, "src", PadPaymentIcons.Url("divb32"));
            builder.AddAttribute(37, "alt");
            builder.CloseElement();
            builder.AddContent(38, OtherLabel);
            builder.CloseElement();
        }

        // Closes the methods column, then the pay-body row opened first.
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(40, Styles);
    }

    /// <summary>
    /// At 900 px wide and above, the keypad is capped at 420 px and centred, and the tile column
    /// grows from 100 to 140 px. Tile height stays 48 px at every width.
    /// </summary>
    private const string Styles = """
<style>
/* Ancré en bas par sa marge auto : l'écran qui a une liste (l'encaissement) la fait grandir, celui qui n'en a pas (la part) garde le vide au-dessus. */
.pay-body {
    flex: 0 0 auto;
    display: flex;
    margin-top: auto;
    padding: 6px;
}

/* Le pavé garde la hauteur de ses touches (52 px, comme les autres claviers du Pad) : il ne s'étire plus avec la fenêtre, qui donnait des touches de
   140 px sur un Pixel. Ancré en bas ; le vide éventuel va entre le reste à payer et le pavé. */
.pay-pad {
    flex: 1;
    min-width: 0;
    align-self: flex-end;
    --kp-rows: 38px repeat(5, 52px);
    --kp-font: 26px;
    --kp-cols: repeat(4, minmax(0, 1fr));
}

/* Les chiffres remplissent la touche sans la faire grossir : 26 px partout, 10/20/50/100 compris (0,875 em par défaut), le = un peu plus petit que son 1,375 em. */
.pay-pad .kp-amount { font-size: 1em; }

.pay-pad .kp-validate { font-size: 28px; }

/* CALC est un mot, pas un chiffre : à 26 px il déborde sa colonne et se coupe. */
.pay-pad .pay-calc { font-size: 17px; }

.pay-display {
    grid-row: 1;
    overflow: hidden;
    padding: 0 8px;
    box-sizing: border-box;
    border: 1px solid var(--p-divider, #e0e0e0);
    border-radius: 6px;
    background: var(--p-surface, #ffffff);
    color: var(--p-on-surface, #1e1e2e);
    font-size: 32px;
    font-weight: 700;
    line-height: 36px;
    text-align: right;
    white-space: nowrap;
}

/* Moyens de paiement : tuiles de hauteur FIXE (48 px : les six tiennent à côté du pavé) quel que soit leur nombre, empilées du haut ; la colonne défile s'il y en a plus qu'il n'en tient
   et ne s'étire pas avec les règlements reçus. */
.pay-methods {
    flex: 0 0 auto;
    align-self: stretch;
    min-height: 0;
    display: flex;
    flex-direction: column;
    width: 100px;
    margin-left: 6px;
    overflow-y: auto;
    /* Indice de défilement : une ombre au bord qui cache d'autres moyens (« ombres qui défilent » : les caches suivent le contenu, les ombres restent). */
    background:
        linear-gradient(var(--p-surface, #ffffff) 30%, transparent) center top,
        linear-gradient(transparent, var(--p-surface, #ffffff) 70%) center bottom,
        radial-gradient(farthest-side at 50% 0, rgba(0, 0, 0, .3), transparent) center top,
        radial-gradient(farthest-side at 50% 100%, rgba(0, 0, 0, .3), transparent) center bottom;
    background-repeat: no-repeat;
    background-size: 100% 28px, 100% 28px, 100% 10px, 100% 10px;
    background-attachment: local, local, scroll, scroll;
}

.pay-methods button {
    flex: 0 0 48px;
    margin-bottom: 4px;
    padding: 0;
    border: none;
    border-radius: 6px;
    color: #ffffff;
    font-family: inherit;
    /* 13 px : à 10 px, ESPÈCES, CB, AVOIR se lisaient mal à bout de bras sur A920Pro (inventaire du 01/10). */
    font-size: 12px;
    font-weight: 700;
    line-height: 14px;
    cursor: pointer;
    touch-action: manipulation;
}

.pay-methods .pay-empty {
    flex: 0 0 48px;
    margin-bottom: 4px;
}

.pay-methods button:last-child {
    margin-bottom: 0;
}

.pay-cash {
    background: #2e9e5b;
}

.pay-methods img {
    display: block;
    width: 22px;
    height: 22px;
    margin: 0 auto;
}

.pay-other {
    background: #212121;
}

/* Tablette : les moyens de paiement gardaient les 10 px et les 100 px du téléphone sur un écran de 2000 px ; colonne, texte et icônes passent à une taille lisible. */
@media (min-width: 900px) {
    /* Le pavé ne devient pas minuscule ni géant : largeur plafonnée, centré. */
    .pay-pad { max-width: 420px; margin-right: auto; margin-left: auto; }
    .pay-methods { width: 140px; }
    .pay-methods button { font-size: 15px; }
    .pay-methods img { width: 30px; height: 30px; }
}
</style>
""";
}
