/*
 * Renders the search keypad of the table selection and sends each key to the view-model's
 * commands. CharCommand takes a letter or digit, ResetCharCommand clears the entry and
 * DeleteCharCommand works as backspace. The typed text lives in Vm.Value and is shown back on the
 * OK key, whose click is forwarded to the parent through OnValidate. Columns chooses between a
 * three-column grid and a letters / digits / OK layout. When Collapsible is set, a fold button
 * hides the keys; the folded state is stored in device preferences and reported through
 * OnFoldChanged.
 */
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.Storage;

namespace SelvoLio.Views.PosHost.Components.Pending;

// Le pavé de recherche de la sélection des tables : une colonne de lettres, les chiffres 1 à 9
// puis Effacer / 0 / Supprimer, et la validation.
public class PadPendingKeypad : ComponentBase
{
    // L'état replié est conservé par appareil.
    private const string FoldKey = "pad.pending.keypad.folded";

    /// <summary>
    /// Required. Every key and the OK label read from it or call into it.
    /// </summary>
    [Parameter, EditorRequired] public PendingSalesOrdersViewModel Vm         { get; set; } = null!;
    /// <summary>
    /// Required. It is invoked when OK is pressed, whatever Vm.Value holds, including an empty
    /// value.
    /// </summary>
    [Parameter, EditorRequired] public EventCallback               OnValidate { get; set; }

    // 3 : grille de trois colonnes pour une colonne étroite ; toute autre valeur donne la grille
    // lettres / chiffres / validation.
    [Parameter] public int Columns { get; set; }

    // Le pavé se replie en un seul bouton.
    [Parameter] public bool Collapsible { get; set; }

    /// <summary>
    /// Stored fold flag. It only takes effect through IsFolded, and OnInitialized loads it only
    /// when Collapsible is set at that moment.
    /// </summary>
    private bool _Folded;

    /// <summary>
    /// A keypad that is not collapsible is never folded, whatever _Folded holds.
    /// </summary>
    private bool IsFolded => Collapsible && _Folded;

    /// <summary>
    /// Runs once per component instance, so the preference is read only if Collapsible is already
    /// true at first initialisation. A missing key means unfolded.
    /// </summary>
    protected override void OnInitialized()
    {
        if (Collapsible)
        {
            _Folded = Preferences.Default.Get(FoldKey, false);
        }
    }

    /// <summary>
    /// Reachable only from the fold button, which is drawn only when Collapsible is set. The new
    /// state is saved before the parent is notified, so a keypad created again afterwards starts in
    /// that state.
    /// </summary>
    private async Task ToggleFold()
    {
        _Folded = !_Folded;
        Preferences.Default.Set(FoldKey, _Folded);
        await OnFoldChanged.InvokeAsync(_Folded);
    }

    /// <summary>
    /// Receives the new folded value after each toggle.
    /// </summary>
    [Parameter] public EventCallback<bool> OnFoldChanged { get; set; }

    /// <summary>
    /// True as soon as Vm.Value holds at least one character.
    /// </summary>
    private bool HasValue => !string.IsNullOrEmpty(Vm.Value);

    // Ce qui est tapé s'affiche sur le bouton OK : vide, il montre son libellé ; rempli, la valeur en gros.
    private string Validation => HasValue ? Vm.Value : Vm.OKText;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "section");
        // A null in the concatenation becomes empty text. Columns 3 and folded gives 'pend-pad
        // pend-pad-3 pend-pad-folded'; any other Columns while unfolded gives 'pend-pad' followed
        // by two spaces, which the class list ignores.
        __builder.AddAttribute(1, "class", "pend-pad " + (Columns == 3 ? "pend-pad-3" : null) + " " + (IsFolded ? "pend-pad-folded" : null));
        if (Collapsible)
        {
            __builder.OpenElement(2, "button");
            __builder.AddAttribute(3, "type", "button");
            __builder.AddAttribute(4, "class", "pend-fold");
            // aria-expanded gives the current state, while aria-label names the action a tap will
            // perform.
            __builder.AddAttribute(5, "aria-expanded", !IsFolded ? "true" : "false");
            __builder.AddAttribute(6, "aria-label", IsFolded ? "Afficher le pavé" : "Replier le pavé");
            __builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleFold));
            __builder.AddContent(8, IsFolded ? "⌨" : "⌨ ▾");
            __builder.CloseElement();
        }
        // When folded, only the fold button is drawn: the keys and OK leave the render tree rather
        // than being hidden by CSS.
        if (!IsFolded)
        {
            // In the three-column order, digits 1 to 9 come first, then clear, 0 and backspace,
            // then the five letters and OK. That makes 9 + 3 + 5 + 1 = 18 keys, filling the six
            // rows of three that .pend-grid3 reserves.
            if (Columns == 3)
            {
                __builder.OpenElement(9, "div");
                __builder.AddAttribute(10, "class", "pend-grid3");
                // Each closure captures its own digit string, so key 7 sends "7" to CharCommand.
                foreach (var digit in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" })
                {
                    __builder.OpenElement(11, "button");
                    __builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CharCommand.Execute(digit)));
                    __builder.AddContent(13, digit);
                    __builder.CloseElement();
                }
                __builder.OpenElement(14, "button");
                __builder.AddAttribute(15, "class", "pend-alt");
                __builder.AddAttribute(16, "aria-label", "Effacer tout");
                // Clears the whole entry. The command takes no argument, so null is passed.
                __builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ResetCharCommand.Execute(null)));
                __builder.AddContent(18, "✕");
                __builder.CloseElement();
                __builder.AddMarkupContent(19, "\n            ");
                __builder.OpenElement(20, "button");
                __builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CharCommand.Execute("0")));
                __builder.AddContent(22, "0");
                __builder.CloseElement();
                __builder.AddMarkupContent(23, "\n            ");
                __builder.OpenElement(24, "button");
                __builder.AddAttribute(25, "class", "pend-alt");
                __builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.DeleteCharCommand.Execute(null)));
                __builder.AddContent(27, "⌫");
                __builder.CloseElement();
                // Letters are read from Vm.Letter1 to Letter5 at render time. An empty one gives a
                // blank, disabled key that still fills its slot, so the grid keeps its shape with
                // fewer than five letters.
                foreach (var letter in new[] { Vm.Letter1, Vm.Letter2, Vm.Letter3, Vm.Letter4, Vm.Letter5 })
                {
                    __builder.OpenElement(28, "button");
                    // When the value is false the disabled attribute is left out of the markup, so
                    // only empty letters are disabled.
                    __builder.AddAttribute(29, "disabled", string.IsNullOrEmpty(letter));
                    __builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CharCommand.Execute(letter)));
                    __builder.AddContent(31, letter);
                    __builder.CloseElement();
                }
                __builder.OpenElement(32, "button");
                __builder.AddAttribute(33, "class", "pend-ok " + (HasValue ? "pend-ok-value" : null));
                // Wraps the parent's OnValidate so the click reaches it. With no handler bound,
                // invoking it does nothing.
                __builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnValidate));
                // Shows Vm.Value when something is typed and Vm.OKText otherwise. The
                // pend-ok-value class enlarges the text only in the first case.
                __builder.AddContent(35, Validation);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else
            {
                // Wide layout with three grid columns set by .pend-keys: 60px of letters, flexible
                // digits and 100px for OK.
                __builder.OpenElement(36, "div");
                __builder.AddAttribute(37, "class", "pend-keys");
                __builder.OpenElement(38, "div");
                __builder.AddAttribute(39, "class", "pend-letters");
                foreach (var letter in new[] { Vm.Letter1, Vm.Letter2, Vm.Letter3, Vm.Letter4, Vm.Letter5 })
                {
                    __builder.OpenElement(40, "button");
                    __builder.AddAttribute(41, "disabled", string.IsNullOrEmpty(letter));
                    __builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CharCommand.Execute(letter)));
                    __builder.AddContent(43, letter);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(44, "\n\n        ");
                __builder.OpenElement(45, "div");
                __builder.AddAttribute(46, "class", "pend-digits");
                // Nine digits plus clear, 0 and backspace make the twelve keys that fill the four
                // rows of three set by .pend-digits.
                foreach (var digit in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" })
                {
                    __builder.OpenElement(47, "button");
                    __builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CharCommand.Execute(digit)));
                    __builder.AddContent(49, digit);
                    __builder.CloseElement();
                }
                __builder.OpenElement(50, "button");
                __builder.AddAttribute(51, "class", "pend-alt");
                __builder.AddAttribute(52, "aria-label", "Effacer tout");
                __builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ResetCharCommand.Execute(null)));
                __builder.AddContent(54, "✕");
                __builder.CloseElement();
                __builder.AddMarkupContent(55, "\n            ");
                __builder.OpenElement(56, "button");
                __builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CharCommand.Execute("0")));
                __builder.AddContent(58, "0");
                __builder.CloseElement();
                __builder.AddMarkupContent(59, "\n            ");
                __builder.OpenElement(60, "button");
                __builder.AddAttribute(61, "class", "pend-alt");
                __builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.DeleteCharCommand.Execute(null)));
                __builder.AddContent(63, "⌫");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(64, "\n\n        ");
                // OK is the only child of .pend-actions and spans its full height.
                __builder.OpenElement(65, "div");
                __builder.AddAttribute(66, "class", "pend-actions");
                __builder.OpenElement(67, "button");
                __builder.AddAttribute(68, "class", "pend-ok " + (HasValue ? "pend-ok-value" : null));
                __builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnValidate));
                __builder.AddContent(70, Validation);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(71, "\n");
        // On a landscape screen at least 900px wide, the keys take fixed sizes. Three digit
        // columns of 68px make the 204px middle column, and four rows of 68px make the 272px
        // height of the OK column.
        __builder.AddMarkupContent(72, "<style>\n/* ── Pave de recherche ── */\n.pend-pad {\n    display: grid;\n    min-height: 0;\n    padding: 8px;\n}\n\n.pend-keys {\n    display: grid;\n    grid-template-columns: 60px 1fr 100px;\n    min-height: 0;\n}\n\n.pend-letters, .pend-digits, .pend-actions {\n    display: grid;\n    min-height: 0;\n}\n\n.pend-letters { grid-template-rows: repeat(5, 1fr); }\n\n.pend-digits {\n    grid-template-columns: repeat(3, 1fr);\n    grid-template-rows: repeat(4, 1fr);\n    margin: 0 4px;\n}\n\n.pend-actions { grid-template-rows: 1fr; }\n\n.pend-keys button {\n    margin: 1px;\n    border: 1px solid var(--p-divider, #e5e5ea);\n    border-radius: var(--pad-radius, 12px);\n    background: var(--p-surface, #fff);\n    color: var(--p-on-surface, #1c1c1e);\n    font-size: 18px;\n    font-weight: bold;\n    cursor: pointer;\n}\n\n/* Type de vente a moins de cinq lettres : la touche reste, vide et inerte, pour que la\n   colonne garde ses cinq rangees. Le XAML affichait le meme bouton au texte vide. */\n.pend-keys button[disabled] {\n    border-color: transparent;\n    background: none;\n    cursor: default;\n}\n\n.pend-keys .pend-alt {\n    background: var(--p-control, #e5e5ea);\n    font-size: 12px;\n}\n\n/* OK : le libelle porte un saut de ligne, il doit etre rendu. */\n.pend-ok {\n    border-color: var(--p-primary, #1a1a2e);\n    background: var(--p-primary, #1a1a2e);\n    color: var(--p-on-primary, #fff);\n    font-size: 15px;\n    white-space: pre-line;\n}\n\n/*  Ce qui est tape s'affiche ici, a la place du libelle : gros, sur le fond plein de la touche.\n    C'est la surbrillance — elle ne coute aucune ligne, le pave n'a plus de champ de saisie. */\n.pend-ok-value {\n    font-size: 30px;\n    letter-spacing: 1px;\n}\n\n/* OK est seul dans la colonne et la remplit. */\n.pend-actions .pend-ok { grid-row: 1 / -1; }\n\n/* Trois colonnes, pour une colonne étroite de ~320 px : six lignes de trois touches, même hauteur de touche que le patron. */\n.pend-grid3 {\n    display: grid;\n    grid-template-columns: repeat(3, 1fr);\n    grid-template-rows: repeat(6, 54px);\n    min-height: 0;\n}\n\n.pend-grid3 button {\n    margin: 1px;\n    border: 1px solid var(--p-divider, #e5e5ea);\n    border-radius: var(--pad-radius, 12px);\n    background: var(--p-surface, #fff);\n    color: var(--p-on-surface, #1c1c1e);\n    font-size: 18px;\n    font-weight: bold;\n    cursor: pointer;\n}\n\n.pend-grid3 button[disabled] { border-color: transparent; background: none; cursor: default; }\n\n.pend-grid3 .pend-alt { background: var(--p-control, #e5e5ea); }\n\n.pend-grid3 .pend-ok { border-color: var(--p-primary, #1a1a2e); background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #fff); font-size: 15px; white-space: pre-line; }\n\n/* Bouton d'affichage du pavé, le même geste que la barre de quantité : petit, à gauche, au-dessus du pavé. */\n.pend-fold {\n    justify-self: start;\n    min-height: 36px;\n    margin: 0 0 4px;\n    padding: 0 12px;\n    border: 1px solid var(--p-divider, #e5e5ea);\n    border-radius: var(--pad-radius, 12px);\n    background: var(--p-control, #e5e5ea);\n    color: var(--p-on-surface, #1c1c1e);\n    font-size: 15px;\n    cursor: pointer;\n}\n\n/* Tablette : cases carrées de 68 px, groupées en haut de la colonne, au lieu de cases de 73 × 150 px étirées sur toute la hauteur ;\n   les cinq lettres et OK suivent la hauteur des quatre rangées de chiffres (272 px). */\n@media (min-width: 900px) and (orientation: landscape) {\n    .pend-pad { align-content: start; }\n    .pend-keys { grid-template-columns: 60px 204px 100px; justify-content: center; align-content: start; }\n    .pend-letters { grid-template-rows: repeat(5, 54px); }\n    .pend-digits { grid-template-columns: repeat(3, 68px); grid-template-rows: repeat(4, 68px); }\n    .pend-actions { grid-template-rows: 272px; }\n}\n</style>");
    }
}
