#pragma warning disable IDE0130 // Namespace non aligné sur la structure du dossier : cohérence avec le reste du namespace Brimera.Blazor.Core

using Brimera.Blazor.Core.Numeric;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Clavier virtuel tactile.
/// La disposition numérique obéit aux mêmes contraintes d'édition que les saisies liées à l'automate.
/// </summary>
public class VirtualKeyboard : ComponentBase, IDisposable
{
    /// <summary>
    /// Valeur courante affichée.
    /// </summary>
    [Parameter]
    public string Value { get; set; } = string.Empty;

    /// <summary>
    /// Notifiée après l'édition de la valeur.
    /// </summary>
    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    /// <summary>
    /// Disposition du clavier.
    /// </summary>
    [Parameter]
    public EVirtualKeyboardLayout Layout { get; set; } = EVirtualKeyboardLayout.Azerty;

    /// <summary>
    /// Longueur maximale après édition.
    /// </summary>
    [Parameter]
    public int MaxLength { get; set; }

    /// <summary>
    /// Délai, en millisecondes, avant le début de la répétition d'appui maintenu.
    /// </summary>
    [Parameter]
    public int RepeatDelayMs { get; set; } = 450;

    /// <summary>
    /// Intervalle, en millisecondes, entre deux appuis consécutifs pendant une répétition.
    /// </summary>
    [Parameter]
    public int RepeatIntervalMs { get; set; } = 70;

    /// <summary>
    /// Autorise la touche de nouvelle ligne, qui insère un retour ('\n').
    /// </summary>
    [Parameter]
    public bool AllowNewLine { get; set; }

    /// <summary>
    /// Classes CSS additionnelles, fusionnées avec les classes du clavier.
    /// </summary>
    [Parameter]
    public string Class { get; set; } = string.Empty;

    /// <summary>
    /// Styles CSS additionnels, ajoutés après la déclaration du nombre de colonnes.
    /// </summary>
    [Parameter]
    public string Style { get; set; } = string.Empty;

    /// <summary>
    /// Notifiée de chaque frappe, avec sa sémantique : un hôte met en relief Backspace par exemple.
    /// </summary>
    [Parameter]
    public EventCallback<VirtualKeyPress> OnKeyPressed { get; set; }

    private Key[] _Keys = [];
    private bool _IsUpper;
    private bool _IsSymbols;
    private CancellationTokenSource? _RepeatCts;

    /// <summary>
    /// Interrompt la séquence en cours. Appelée à la fin de l'appui, quelle qu'en soit la cause.
    /// </summary>
    private void StopRepeat() => _RepeatCts?.Cancel();

    private bool _SuppressClick;
    private int _Columns;
    private (EVirtualKeyboardLayout Layout, bool AllowNewLine)? _BuiltFor;

    /// <summary>
    /// Search and Azerty append freely within MaxLength. The other layouts go through NumericEntry.
    /// </summary>
    private bool IsAlphabetic => Layout is EVirtualKeyboardLayout.Azerty or EVirtualKeyboardLayout.Search;

    private const string KeyboardStyle = """
        <style>
            .vk {
                display: grid;
                grid-template-columns: repeat(var(--vk-columns), minmax(0, 1fr));
                width: 100%;
                box-sizing: border-box;

                /* Jetons de style du clavier. Chacun reprend la valeur du thème MudBlazor si l'hôte en
                   pose une, sinon une valeur neutre — c'est une simple résolution de variable CSS, aucune
                   dépendance à MudBlazor. Un hôte peut redéfinir n'importe lequel sur un ancêtre.

                   Le clavier garde ses propres jetons plutôt que d'hériter de ceux de TouchDialog : il
                   s'emploie aussi hors dialogue, dans le corps d'un écran. */
                --vk-key-height: min(50px, calc((var(--keyboard-viewport-height, 100vh) * .45 - 30px) / 5));
                --vk-key-bg: var(--mud-palette-surface, #ffffff);
                --vk-key-fg: var(--mud-palette-text-primary, #111111);
                --vk-key-border: var(--mud-palette-lines-default, #d4d4d8);
                --vk-key-active-bg: var(--mud-palette-background-gray, #e4e4e7);
            }

            /* Sans thème MudBlazor, le repli suivrait le clair quoi qu'il arrive : des touches blanches
               sur un hôte sombre. Le thème, quand il existe, garde la main — c'est lui la première
               valeur de chaque var(). */
            @media (prefers-color-scheme: dark) {
                .vk {
                    --vk-key-bg: var(--mud-palette-surface, #18181b);
                    --vk-key-fg: var(--mud-palette-text-primary, #fafafa);
                    --vk-key-border: var(--mud-palette-lines-default, #3f3f46);
                    --vk-key-active-bg: var(--mud-palette-background-gray, #27272a);
                }
            }

            .vk .vk-key {
                position: relative;
                height: var(--vk-key-height);
                min-width: 0;
                box-sizing: border-box;
                margin: 0;
                padding: 0;
                /* L'espacement visuel est dans le bouton : aucun trou dans la cible tactile. */
                border: 1px solid transparent;
                border-radius: var(--vk-key-radius, 4px);
                background-color: var(--vk-key-bg);
                background-clip: padding-box;
                box-shadow: inset 0 0 0 1px var(--vk-key-border);
                color: var(--vk-key-fg);
                font-family: inherit;
                font-size: calc(var(--vk-key-height) * 0.42);
                font-weight: 600;
                line-height: 1;
                cursor: pointer;
                user-select: none;
                -webkit-user-select: none;
                /* Supprime le délai de 300 ms du double-tap : la frappe doit répondre au doigt. */
                touch-action: manipulation;
            }

            .vk .vk-key:active {
                background-color: var(--vk-key-active-bg);
            }

            /* Retour à l'appui : la touche s'enfonce brièvement. Pas de bulle d'aperçu au-dessus d'elle (décision du 06/10/2026). */
            .vk .vk-key {
                transition: transform 80ms ease-out, background-color 80ms ease-out;
            }

            .vk .vk-key:active {
                transform: scale(0.94);
            }
        </style>
        """;

    protected override void OnParametersSet()
    {
        // Parameters are set again on every parent render. Rebuilding only when the layout or the
        // new-line option changes keeps the case and symbol modes that the user toggled, which
        // would otherwise reset on each render.
        if (_BuiltFor == (Layout, AllowNewLine))
            return;

        _BuiltFor = (Layout, AllowNewLine);
        // Letter layouts use ten columns and the number pads three, so the twelve numeric keys
        // form four rows of three.
        _Columns = Layout is EVirtualKeyboardLayout.Azerty or EVirtualKeyboardLayout.Search ? 10 : 3;
        _Keys = Layout switch
        {
            EVirtualKeyboardLayout.Azerty => BuildAzerty(),
            EVirtualKeyboardLayout.Search => BuildSearch(),
            _ => BuildNumeric()
        };

        // A new layout always starts in lower case with letters showing.
        _IsUpper = false;
        _IsSymbols = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Null interpolations render as empty text, so unused modifiers leave only extra spaces in
        // the class list.
        builder.AddAttribute(1, "class", $"vk {(IsAlphabetic ? "vk-alpha" : null)} {(Layout == EVirtualKeyboardLayout.Search ? "vk-search" : null)} {(AllowNewLine ? "vk-newline" : null)} {Class}");
        builder.AddAttribute(2, "role", "group");
        builder.AddAttribute(3, "aria-label", "Clavier virtuel / Virtual keyboard");
        // The host style comes after the column count, so a host declaration of --vk-columns takes
        // precedence.
        builder.AddAttribute(4, "style", $"--vk-columns: {_Columns}; {Style}");

        foreach (Key key in _Keys)
        {
            // A null value removes aria-pressed, so only real toggles announce a state. In symbols
            // mode Shift types a character and is no toggle.
            string? pressed = key.Action == EVirtualKey.Shift && !_IsSymbols
                ? (_IsUpper ? "true" : "false")
                : key.Action == EVirtualKey.Symbols
                    ? (_IsSymbols ? "true" : "false")
                    : null;

            builder.OpenElement(5, "button");
            builder.AddAttribute(6, "type", "button");
            builder.AddAttribute(7, "class", $"vk-key {(key.Action == EVirtualKey.Space ? "vk-space" : null)}");
            builder.AddAttribute(8, "style", $"grid-column: span {key.Span};");
            builder.AddAttribute(9, "aria-label", AccessibleLabel(key));
            builder.AddAttribute(10, "aria-pressed", pressed);
            // The key is captured per iteration, so each button presses its own key.
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClickAsync(key)));
            builder.AddAttribute(12, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, () => PointerDownAsync(key)));
            // Lifting the finger, sliding off the key, or having the browser cancel the pointer
            // all end the repeat.
            builder.AddAttribute(13, "onpointerup", EventCallback.Factory.Create<PointerEventArgs>(this, StopRepeat));
            builder.AddAttribute(14, "onpointerleave", EventCallback.Factory.Create<PointerEventArgs>(this, StopRepeat));
            builder.AddAttribute(15, "onpointercancel", EventCallback.Factory.Create<PointerEventArgs>(this, StopRepeat));
            builder.AddContent(16, Label(key));
            builder.CloseElement();
        }

        builder.CloseElement();
        // The style block is emitted after the keyboard element, outside it.
        builder.AddMarkupContent(17, "\r\n\r\n");
        builder.AddMarkupContent(18, KeyboardStyle);
    }

    private Key[] BuildNumeric()
    {
        // The decimal pad swaps Clear for the separator key, so it has no clear key of its own.
        Key thirdKey = Layout == EVirtualKeyboardLayout.Decimal
            ? new Key(EVirtualKey.Char, ",")
            : new Key(EVirtualKey.Clear, "C");

        return
        [
            new Key(EVirtualKey.Char, "1"),
            new Key(EVirtualKey.Char, "2"),
            new Key(EVirtualKey.Char, "3"),
            new Key(EVirtualKey.Char, "4"),
            new Key(EVirtualKey.Char, "5"),
            new Key(EVirtualKey.Char, "6"),
            new Key(EVirtualKey.Char, "7"),
            new Key(EVirtualKey.Char, "8"),
            new Key(EVirtualKey.Char, "9"),
            thirdKey,
            new Key(EVirtualKey.Char, "0"),
            new Key(EVirtualKey.Backspace, "⌫")
        ];
    }

    /// <summary>
    /// Clavier de recherche alphanumérique, sans nouvelle ligne.
    /// </summary>
    private Key[] BuildSearch()
    {
        var keys = new List<Key>();

        // Dix colonnes : le chiffre surmonteur de chaque lettre y est donc à sa place.
        keys.AddRange("1234567890".Select(c => new Key(EVirtualKey.Char, c.ToString())));
        keys.AddRange("AZERTYUIOP".Select(c => new Key(EVirtualKey.Char, c.ToString())));
        keys.AddRange("QSDFGHJKLM".Select(c => new Key(EVirtualKey.Char, c.ToString())));
        keys.AddRange("_.WXCVBN,'".Select(c => new Key(EVirtualKey.Char, c.ToString())));
        keys.AddRange("@-/:".Select(c => new Key(EVirtualKey.Char, c.ToString())));

        // The last search row is four characters, a four-column space and a two-column Backspace:
        // ten columns.
        keys.Add(new Key(EVirtualKey.Space, " ", Span: 4));
        keys.Add(new Key(EVirtualKey.Backspace, "⌫", Span: 2));

        return [.. keys];
    }

    private Key[] BuildAzerty()
    {
        var keys = new List<Key>();

        // Chiffres de la ligne du haut, identiques dans tous les modes.
        keys.Add(new Key(EVirtualKey.Char, "1", "1", "1"));
        keys.Add(new Key(EVirtualKey.Char, "2", "2", "2"));
        keys.Add(new Key(EVirtualKey.Char, "3", "3", "3"));
        keys.Add(new Key(EVirtualKey.Char, "4", "4", "4"));
        keys.Add(new Key(EVirtualKey.Char, "5", "5", "5"));
        keys.Add(new Key(EVirtualKey.Char, "6", "6", "6"));
        keys.Add(new Key(EVirtualKey.Char, "7", "7", "7"));
        keys.Add(new Key(EVirtualKey.Char, "8", "8", "8"));
        keys.Add(new Key(EVirtualKey.Char, "9", "9", "9"));
        keys.Add(new Key(EVirtualKey.Char, "0", "0", "0"));

        keys.Add(new Key(EVirtualKey.Char, "a", "A", "$"));
        keys.Add(new Key(EVirtualKey.Char, "z", "Z", "€"));
        keys.Add(new Key(EVirtualKey.Char, "e", "E", "%"));
        keys.Add(new Key(EVirtualKey.Char, "r", "R", "#"));
        keys.Add(new Key(EVirtualKey.Char, "t", "T", "&"));
        keys.Add(new Key(EVirtualKey.Char, "y", "Y", "*"));
        keys.Add(new Key(EVirtualKey.Char, "u", "U", "("));
        keys.Add(new Key(EVirtualKey.Char, "i", "I", ")"));
        keys.Add(new Key(EVirtualKey.Char, "o", "O", "!"));
        keys.Add(new Key(EVirtualKey.Char, "p", "P", "?"));

        keys.Add(new Key(EVirtualKey.Char, "q", "Q", "-"));
        keys.Add(new Key(EVirtualKey.Char, "s", "S", "+"));
        keys.Add(new Key(EVirtualKey.Char, "d", "D", "="));
        keys.Add(new Key(EVirtualKey.Char, "f", "F", "é"));
        keys.Add(new Key(EVirtualKey.Char, "g", "G", "à"));
        keys.Add(new Key(EVirtualKey.Char, "h", "H", "ô"));
        keys.Add(new Key(EVirtualKey.Char, "j", "J", "ê"));
        keys.Add(new Key(EVirtualKey.Char, "k", "K", "à"));
        keys.Add(new Key(EVirtualKey.Char, "l", "L", "["));
        keys.Add(new Key(EVirtualKey.Char, "m", "M", "]"));

        keys.Add(new Key(EVirtualKey.Shift, "⇧", "⇧", "/"));
        keys.Add(new Key(EVirtualKey.Char, "w", "W", "|"));
        keys.Add(new Key(EVirtualKey.Char, "x", "X", ":"));
        keys.Add(new Key(EVirtualKey.Char, "c", "C", ";"));
        keys.Add(new Key(EVirtualKey.Char, "v", "V", ","));
        keys.Add(new Key(EVirtualKey.Char, "b", "B", "."));
        keys.Add(new Key(EVirtualKey.Char, "n", "N", "\\"));
        keys.Add(new Key(EVirtualKey.Char, "'", "'", "<"));
        keys.Add(new Key(EVirtualKey.Char, ".", ".", ">"));
        keys.Add(new Key(EVirtualKey.Char, "@", "@", "ù"));
        // The symbols toggle spans two columns.
        keys.Add(new Key(EVirtualKey.Symbols, "?=/<", Span: 2));

        // The space key narrows by one column when the new-line key is added, so the bottom row
        // keeps the same total width.
        keys.Add(new Key(EVirtualKey.Space, " ", Span: AllowNewLine ? 5 : 6));
        keys.AddRange(AllowNewLine
            ? [new Key(EVirtualKey.NewLine, "⏎")]
            : []);
        keys.Add(new Key(EVirtualKey.Char, ",", ",", "@"));
        keys.Add(new Key(EVirtualKey.Backspace, "⌫"));

        return [.. keys];
    }

    /// <summary>
    /// Étiquette affichée pour une touche selon la casse et le jeu de symboles actifs.
    /// Les touches de fonction conservent leur symbole.
    /// </summary>
    private string Label(Key key) => key.Action switch
    {
        EVirtualKey.Char => _IsSymbols ? key.Symbol : _IsUpper ? key.Upper : key.Lower,
        EVirtualKey.Shift => _IsSymbols ? key.Symbol : key.Lower,
        EVirtualKey.Symbols => _IsSymbols ? "ABC" : key.Lower,
        _ => key.Lower
    };

    /// <summary>
    /// Étiquette lue par les technologies d'assistance : bilingue pour les touches de fonction
    /// dont le symbole seul est ambigu (⇧, C, ⌫), bascule en majuscules comprise.
    /// Les touches de caractère gardent leur forme affichée : « A », pas « Majuscules ».
    /// </summary>
    private string AccessibleLabel(Key key) => key.Action switch
    {
        EVirtualKey.Space => "Espace / Space",
        EVirtualKey.Backspace => "Effacer le dernier caractère / Backspace",
        EVirtualKey.Clear => "Effacer / Clear",
        EVirtualKey.Shift when !_IsSymbols => "Majuscules / Uppercase",
        EVirtualKey.Symbols => _IsSymbols ? "Lettres / Letters" : "Symboles / Symbols",
        EVirtualKey.NewLine => "Nouvelle ligne / New line",
        _ => Label(key)
    };

    private async Task PointerDownAsync(Key key)
    {
        // Backspace répète à l'appui maintenu : Backspace est la seule touche qui supprime,
        // elle suppose donc l'intention de corriger en série.
        _SuppressClick = key.Action == EVirtualKey.Backspace;

        if (_SuppressClick)
            await RepeatBackspaceAsync(key);
    }

    private Task ClickAsync(Key key)
    {
        // The flag is consumed here, so only the one click that follows the pointer down is
        // ignored.
        if (_SuppressClick)
        {
            _SuppressClick = false;
            return Task.CompletedTask;
        }

        return PressAsync(key);
    }

    /// <summary>
    /// Appuis répétés de <see cref="EVirtualKey.Backspace"/> tant que la touche reste enfoncée.
    /// La séquence est stoppée net dès que la valeur est vide : sans cela, chaque appui suivant
    /// déclencherait une notification identique, à l'affichage et en automate pour rien.
    /// </summary>
    private async Task RepeatBackspaceAsync(Key key)
    {
        // Cancels any sequence still running, so two held presses can never erase in parallel.
        _RepeatCts?.Cancel();
        var cts = new CancellationTokenSource();
        _RepeatCts = cts;

        try
        {
            await PressAsync(key);

            // Délai initial plus long que l'intervalle : un appui isolé ne doit jamais se confondre
            // avec le début d'une répétition.
            await Task.Delay(RepeatDelayMs, cts.Token);

            // With the defaults, the first repeat comes 450 ms after the press and then one every
            // 70 ms. For example, "abc" held long enough is empty after about 450 + 2 × 70 ms, and
            // the loop ends.
            while (Value.Length > 0)
            {
                await PressAsync(key);
                // The loop keeps running after the event handler's first await, so nothing else
                // re-renders between repeated presses. Each erase has to be drawn here.
                StateHasChanged();
                await Task.Delay(RepeatIntervalMs, cts.Token);
            }
        }
        catch (OperationCanceledException)
        {
            // Fin normale du geste.
        }
        finally
        {
            // A newer sequence may already have replaced the field. Clearing it only when it still
            // holds this source keeps the newer one cancellable by StopRepeat and Dispose.
            if (ReferenceEquals(_RepeatCts, cts))
                _RepeatCts = null;

            // Dispose and StopRepeat only cancel. This block is the only place where each source
            // is disposed.
            cts.Dispose();
        }
    }

    private async Task PressAsync(Key key)
    {
        // The press is built before the switch changes any state. This way Label reads the case
        // that was showing when the key was touched, not the one after Shift toggles.
        VirtualKeyPress press = key.Action switch
        {
            EVirtualKey.Char => new VirtualKeyPress(EVirtualKey.Char, Label(key)),
            EVirtualKey.Shift when _IsSymbols => new VirtualKeyPress(EVirtualKey.Char, key.Symbol),
            EVirtualKey.Space => new VirtualKeyPress(EVirtualKey.Space, " "),
            EVirtualKey.NewLine => new VirtualKeyPress(EVirtualKey.NewLine, "\n"),
            _ => new VirtualKeyPress(key.Action, string.Empty)
        };

        switch (key.Action)
        {
            case EVirtualKey.Shift:
                if (_IsSymbols)
                    await AppendAsync(press.Text);
                else
                    _IsUpper = !_IsUpper;
                break;
            case EVirtualKey.Char or EVirtualKey.Space or EVirtualKey.NewLine:
                await AppendAsync(press.Text);
                break;
            case EVirtualKey.Symbols:
                _IsSymbols = !_IsSymbols;
                break;
            case EVirtualKey.Backspace:
                // Backspace on an empty value changes nothing and raises no ValueChanged. It is
                // still reported through OnKeyPressed.
                if (Value.Length > 0)
                    await SetAsync(Value[..^1]);
                break;
            case EVirtualKey.Clear:
                await SetAsync(string.Empty);
                break;
        }

        // Every key is reported, including mode toggles and characters refused by the length
        // limit, so a host sees the gesture even when the value did not change.
        await OnKeyPressed.InvokeAsync(press);
    }

    private Task AppendAsync(string text)
    {
        if (!IsAlphabetic)
        {
            // The separator follows the current value: "3.5" keeps '.', while an empty value or
            // "3,5" uses ','. This matches the ',' key of the decimal pad.
            NumericEntry entry = new( Layout == EVirtualKeyboardLayout.Decimal
                                    ? ENumericEntryKind.Decimal
                                    : ENumericEntryKind.Integer,
                                    Value.Contains('.') ? '.' : ',',
                                    MaxLength,
                                    string.Empty,
                                    '×',
                                    false );

            // The entry starts from the current value, so the length and format rules apply to the
            // result of the press, not to the key alone.
            entry.Set( Value );
            entry.Press( text );

            return SetAsync( entry.Text );
        }

        // MaxLength 0 or less means no limit. With MaxLength 5 and "abcd", "e" is accepted and a
        // following "f" is refused as a whole, never cut short.
        if (MaxLength > 0 && Value.Length + text.Length > MaxLength)
            return Task.CompletedTask;

        return SetAsync(Value + text);
    }

    private Task SetAsync(string value)
    {
        // Value is updated locally before the callback. Repeated presses in the erase loop read
        // the new length without waiting for the parent to pass it back.
        Value = value;
        return ValueChanged.InvokeAsync(value);
    }

    /// <summary>
    /// La répétition d'effacement est le seul temporisateur du clavier : le composant peut être retiré
    /// avant la fin de l'appui maintenu.
    /// </summary>
    public void Dispose() => _RepeatCts?.Cancel();

    /// <summary>
    /// Touche du clavier : action, étiquettes minuscule, majuscule et symbole, nombre de colonnes occupées.
    /// </summary>
    private sealed record Key(EVirtualKey Action, string Lower, string Upper = "", string Symbol = "", int Span = 1);
}
