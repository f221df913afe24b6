/*
 * Hosts a kiosk configuration dialog that edits a publication director name and two texts, the
 * sale conditions and the meat origins, each in four languages (FR, EN, ES, DE). Each time
 * parameters are set, the component copies the view model's values into private fields. All
 * editing happens on those copies. The Valider button hands every copy back through
 * ViewModel.Valid, while closing the shell calls ViewModel.Cancel. The render tree is built by
 * hand: all three tab sections are always emitted and hidden with a CSS class, the language
 * buttons pick which field the CurrentCgvText and CurrentOriginMeet accessors read and write, and
 * an on-screen keyboard appends to the director name or to the current origin text. For non-French
 * languages, a prompt built from the French text can be copied to the clipboard for an external
 * translator, and the copy button shows a "copied" label for two seconds.
 */
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;
using Brimera.CarreWebComponents.KioskManager.KioskManager;
using Brimera.CarreWebComponents.KioskManager.Models;
using Brimera.CarreWebComponents.KioskManager.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid
{
    public class CGVEditorDialog : ComponentBase
    {
        /// <summary>
        /// Supplies the starting values, the title and the Valid/Cancel callbacks. It is read on
        /// every OnParametersSet and on every render without a null check, so it must be set before
        /// the first render.
        /// </summary>
        [Parameter]
        public CGVEditorDialogModel ViewModel { get; set; } = default!;

        // ── Onglets ──────────────────────────────────────────────────────────
        private int    _ActiveTab   = 0;   // 0 = Directeur, 1 = CGV, 2 = Origines

        // ── Langue CGV (0=FR, 1=EN, 2=ES, 3=DE) ─────────────────────────────
        private int    _CgvLang     = 0;
        /// <summary>
        /// Edited director name. The text input and the virtual keyboard both write here, and the
        /// value reaches the view model only through OnValid.
        /// </summary>
        private string _DirectorName = string.Empty;

        // ── Textes CGV multilingues ──────────────────────────────────────────
        private string _CgvTextFR   = string.Empty;
        private string _CgvTextEN   = string.Empty;
        private string _CgvTextES   = string.Empty;
        private string _CgvTextDE   = string.Empty;

        // ── Langue Origine des viandes (0=FR, 1=EN, 2=ES, 3=DE) ────────────
        private int    _OriginLang  = 0;

        // ── Textes Origines des viandes multilingues ─────────────────────────
        private string _OriginMeetFR = string.Empty;
        private string _OriginMeetEN = string.Empty;
        private string _OriginMeetES = string.Empty;
        private string _OriginMeetDE = string.Empty;

        // Texte de la langue sélectionnée (accesseur R/W générique)
        private string CurrentCgvText
        {
            // Any language code other than 1, 2 or 3 falls through to French. For example,
            // _CgvLang = 2 reads _CgvTextES. The textarea, its binder and the clear button all go
            // through this accessor, so switching language changes which field is edited.
            get => _CgvLang switch { 1 => _CgvTextEN, 2 => _CgvTextES, 3 => _CgvTextDE, _ => _CgvTextFR };
            // The setter uses the same mapping as the getter, so a value written under one
            // language code is read back under that same code.
            set { switch (_CgvLang) { case 1: _CgvTextEN = value; break; case 2: _CgvTextES = value; break; case 3: _CgvTextDE = value; break; default: _CgvTextFR = value; break; } }
        }

        /// <summary>
        /// Same pattern as CurrentCgvText, driven by _OriginLang. The origin textarea, the virtual
        /// keyboard keys, the newline key and the clear key all read and write through it.
        /// </summary>
        private string CurrentOriginMeet
        {
            get => _OriginLang switch { 1 => _OriginMeetEN, 2 => _OriginMeetES, 3 => _OriginMeetDE, _ => _OriginMeetFR };
            set { switch (_OriginLang) { case 1: _OriginMeetEN = value; break; case 2: _OriginMeetES = value; break; case 3: _OriginMeetDE = value; break; default: _OriginMeetFR = value; break; } }
        }

        // ── Générateur de prompt de traduction (copier-coller dans une IA) ──
        private string? _CgvPrompt;
        /// <summary>
        /// A Copied flag switches its copy button's label to "Copié !". CopyPrompt sets one of them
        /// and clears both after two seconds. A null prompt hides that section's prompt panel.
        /// </summary>
        private bool _CgvCopied;
        private string? _OriginPrompt;
        private bool _OriginCopied;

        /// <summary>
        /// Runs whenever the parent supplies parameters. It resets the tab, the languages and the
        /// prompt state, so the dialog opens on the director tab in French with no prompt shown. It
        /// then overwrites every edited field with the view model's value, so any unsaved edits are
        /// replaced each time this runs.
        /// </summary>
        protected override void OnParametersSet()
        {
            _ActiveTab   = 0;
            _CgvLang     = 0;
            _OriginLang  = 0;
            _CgvPrompt   = null;
            _CgvCopied   = false;
            _OriginPrompt = null;
            _OriginCopied = false;

            _DirectorName  = ViewModel.DirectorName;
            _CgvTextFR     = ViewModel.CGVTextFR;
            _CgvTextEN     = ViewModel.CGVTextEN;
            _CgvTextES     = ViewModel.CGVTextES;
            _CgvTextDE     = ViewModel.CGVTextDE;
            _OriginMeetFR  = ViewModel.OriginMeetFR;
            _OriginMeetEN  = ViewModel.OriginMeetEN;
            _OriginMeetES  = ViewModel.OriginMeetES;
            _OriginMeetDE  = ViewModel.OriginMeetDE;
        }

        /// <summary>
        /// Code/label pairs drive the language button rows of both sections. Each code matches the
        /// switch values used in CurrentCgvText and CurrentOriginMeet.
        /// </summary>
        private static readonly (int Code, string Label)[] Languages =
        [
            (0, "FR"), (1, "EN"), (2, "ES"), (3, "DE")
        ];

        /// <summary>
        /// Builds a French instruction text for an external translator. It contains the caller's
        /// context sentence, the request for EN, ES and DE, the French text inserted unchanged
        /// between double quotes, and a fixed EN:/ES:/DE: answer layout. Lines are joined with
        /// CRLF.
        /// </summary>
        private static string BuildPrompt(string frText, string instructions) =>
            $"{instructions}\r\n" +
            "Traduis-le en anglais (EN), espagnol (ES) et allemand (DE).\r\n\r\n" +
            $"Texte français :\r\n\"{frText}\"\r\n\r\n" +
            "Réponds uniquement au format suivant (sans autre texte) :\r\n\r\n" +
            "EN:\r\n[traduction anglaise]\r\n\r\n" +
            "ES:\r\n[traduction espagnole]\r\n\r\n" +
            "DE:\r\n[traduction allemande]";

        /// <summary>
        /// Copies the prompt, then shows the copied label for two seconds. A non-null
        /// CopyToClipboardAsync delegate on the config service is used in preference to the JS
        /// interop call. Any exception from either is logged at debug level and otherwise ignored,
        /// so onCopied still runs after a failed copy.
        /// </summary>
        private async Task CopyPrompt(string? prompt, Action onCopied)
        {
            try
            {
                // The `is { } copy` pattern both tests the delegate for null and captures it in a
                // local before it is awaited.
                if (ConfigService.CopyToClipboardAsync is { } copy)
                    await copy(prompt);
                else
                    await WpJsInterop.CopyToClipboardAsync(prompt);
            }
            catch (Exception ex) { Logger.LogDebug(ex, "Copie dans le presse-papiers ignorée"); }
            // Explicit StateHasChanged calls are needed around the delay in this async handler.
            // The first shows "Copié !" right away, and the second restores "Copier le prompt"
            // once both flags are cleared.
            onCopied();
            StateHasChanged();
            await Task.Delay(2000);
            // Both flags are cleared whichever button started the copy. As a result, a copy
            // started during another copy's two-second wait loses its label when the earlier delay
            // ends.
            _CgvCopied = false;
            _OriginCopied = false;
            StateHasChanged();
        }

        /// <summary>
        /// Clipboard path used by CopyPrompt when the config service provides no delegate.
        /// </summary>
        [Inject]
        private WebPublishJsInterop WpJsInterop { get; set; } = default!;

        /// <summary>
        /// Only its CopyToClipboardAsync delegate is read here, in CopyPrompt.
        /// </summary>
        [Inject]
        private KioskConfigStateService ConfigService { get; set; } = default!;

        [Inject]
        private ILogger<CGVEditorDialog> Logger { get; set; } = default!;

        // ── Clavier virtuel ──────────────────────────────────────────────────
        private bool _DirCaps;

        /// <summary>
        /// Three rows of ten keys in AZERTY order, with punctuation on the last row. Keys are
        /// stored lowercase and are upper-cased when caps is on. The director keyboard and the
        /// origin keyboard both use these rows and share the single _DirCaps flag.
        /// </summary>
        private static readonly string[][] DirectorRows =
        [
            ["a","z","e","r","t","y","u","i","o","p"],
            ["q","s","d","f","g","h","j","k","l","m"],
            ["w","x","c","v","b","n",",",".","!","?"]
        ];

        /// <summary>
        /// Appends one key to the field named by parameterName. Only "DirectorName" and
        /// "OriginMeet" are recognised, and origin text goes to the currently selected origin
        /// language. Caps is one-shot: with _DirCaps on, "a" appends "A" and the flag turns off,
        /// even when the name matched no field.
        /// </summary>
        private void Append(string c, string parameterName)
        {
            if (parameterName == "DirectorName")
                _DirectorName += _DirCaps ? c.ToUpperInvariant() : c;
            else if (string.Equals(parameterName, "OriginMeet", StringComparison.Ordinal))
                CurrentOriginMeet = CurrentOriginMeet + (_DirCaps ? c.ToUpperInvariant() : c);
            if (_DirCaps) _DirCaps = false;
        }
        /// <summary>
        /// Removes the last UTF-16 char of the named field with a [..^1] range. An empty field is
        /// left as it is, and any other name is ignored.
        /// </summary>
        private void Backspace(string parameterName)
        {
            if (parameterName == "DirectorName")
            {
                if (_DirectorName.Length > 0)
                    _DirectorName = _DirectorName[..^1];
            }
            else if (string.Equals(parameterName, "OriginMeet", StringComparison.Ordinal))
            {
                // The current origin text is read once, so the length check and the slice act on
                // the same string.
                var t = CurrentOriginMeet;
                if (t.Length > 0) CurrentOriginMeet = t[..^1];
            }
        }

        /// <summary>
        /// Sends all nine values, every language of both texts, to ViewModel.Valid, whatever tab or
        /// language is showing. This is the only path by which edits leave the component.
        /// </summary>
        private void OnValid()
            => ViewModel.Valid(new CGVEditorResult
            {
                DirectorName  = _DirectorName,
                CGVTextFR     = _CgvTextFR,
                CGVTextEN     = _CgvTextEN,
                CGVTextES     = _CgvTextES,
                CGVTextDE     = _CgvTextDE,
                OriginMeetFR  = _OriginMeetFR,
                OriginMeetEN  = _OriginMeetEN,
                OriginMeetES  = _OriginMeetES,
                OriginMeetDE  = _OriginMeetDE
            });

        // ── Rendu ────────────────────────────────────────────────────────────
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each call site must keep the same sequence number across renders so Blazor can diff
            // the tree. The body fragment uses 6 to 239, the footer 241 to 247 and the style block
            // 249, so the ranges never overlap.
            builder.OpenComponent<KioskDlgShell>(0);
            builder.AddComponentParameter(1, "Title", ViewModel.Title);
            builder.AddComponentParameter(2, "Kicker", "Configuration");
            builder.AddComponentParameter(3, "MaxWidth", "min(700px, 97vw)");
            // Closing the shell calls ViewModel.Cancel directly, without collecting the edited
            // fields.
            builder.AddComponentParameter(4, "OnClose", EventCallback.Factory.Create(this, ViewModel.Cancel));
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)RenderBody);
            builder.AddComponentParameter(240, "Footer", (RenderFragment)RenderFooter);
            builder.CloseComponent();
            // The style block is emitted as raw markup after the shell component on every render.
            builder.AddMarkupContent(249, Styles);
        }

        /// <summary>
        /// Renders the tab strip and then all three sections. Every section is always built, and
        /// inactive ones only get the cgved-hidden class, so switching tabs changes classes rather
        /// than adding or removing elements.
        /// </summary>
        private void RenderBody(RenderTreeBuilder b)
        {
            b.OpenElement(6, "div");
            b.AddAttribute(7, "class", "cgved-tabs");
            // Each RenderButton call takes five sequence numbers, so the tabs start at 8, 14 and
            // 20 to leave room (8 to 12, 14 to 18, 20 to 24).
            RenderButton(b, 8, "cgved-tab " + (_ActiveTab == 0 ? "active" : ""), "Directeur de publication", () => _ActiveTab = 0);
            RenderButton(b, 14, "cgved-tab " + (_ActiveTab == 1 ? "active" : ""), "Texte CGV", () => _ActiveTab = 1);
            RenderButton(b, 20, "cgved-tab " + (_ActiveTab == 2 ? "active" : ""), "Origines des viandes", () => _ActiveTab = 2);
            b.CloseElement();

            b.OpenElement(26, "div");
            b.AddAttribute(27, "class", "cgved-body");
            RenderDirectorSection(b);
            RenderCgvSection(b);
            RenderOriginSection(b);
            b.CloseElement();
        }

        /// <summary>
        /// Builds the director tab: a bound text input and a virtual keyboard, both writing
        /// _DirectorName.
        /// </summary>
        private void RenderDirectorSection(RenderTreeBuilder b)
        {
            b.OpenElement(28, "div");
            b.AddAttribute(29, "class", "cgved-section " + (_ActiveTab == 0 ? "" : "cgved-hidden"));
            b.AddMarkupContent(30, "<div class=\"cgved-label\">Nom affiché dans les mentions légales</div>");

            b.OpenElement(31, "input");
            b.AddAttribute(32, "type", "text");
            b.AddAttribute(33, "class", "cgved-input-field");
            b.AddAttribute(34, "placeholder", "Ex: Jean Dupont");
            b.AddAttribute(35, "value", BindConverter.FormatValue(_DirectorName));
            // The binder stores each keystroke in _DirectorName. SetUpdatesAttributeName tells the
            // renderer that this event updates value, so the input's value is tracked correctly
            // when the virtual keyboard also changes the field.
            b.AddAttribute(36, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => _DirectorName = value, _DirectorName));
            b.SetUpdatesAttributeName("value");
            b.CloseElement();

            b.OpenElement(38, "div");
            b.AddAttribute(39, "class", "cgved-keyboard");
            // The letter rows take sequence numbers 40 to 46, so the bottom row starts at 47.
            RenderLetterRows(b, 40, "DirectorName");
            b.OpenElement(47, "div");
            b.AddAttribute(48, "class", "cgved-kb-row");
            // MAJ toggles the shared caps flag, and the on class shows its state.
            RenderButton(b, 49, "cgved-key cgved-key-caps " + (_DirCaps ? "on" : ""), "MAJ", () => _DirCaps = !_DirCaps);
            RenderButton(b, 55, "cgved-key cgved-key-space", "Espace", () => Append(" ", "DirectorName"));
            RenderButton(b, 61, "cgved-key cgved-key-secondary", "⌫", () => Backspace("DirectorName"));
            // Effacer empties the whole name, unlike ⌫, which removes one character.
            RenderButton(b, 67, "cgved-key cgved-key-secondary", "Effacer", () => _DirectorName = string.Empty);
            b.CloseElement();
            b.CloseElement();

            b.CloseElement();
        }

        /// <summary>
        /// Builds the sale-conditions tab. This tab has no virtual keyboard, so French shows a
        /// notice to use a physical keyboard or remote access. The other languages show the
        /// translation tools, fed from the French text.
        /// </summary>
        private void RenderCgvSection(RenderTreeBuilder b)
        {
            b.OpenElement(73, "div");
            b.AddAttribute(74, "class", "cgved-section cgved-section-cgv " + (_ActiveTab == 1 ? "" : "cgved-hidden"));
            b.AddMarkupContent(75, "<div class=\"cgved-label\">Texte des conditions générales de vente</div>");

            b.OpenElement(76, "div");
            b.AddAttribute(77, "class", "cgved-lang-row");
            // The deconstructed code is a fresh variable on each iteration, so each lambda sets
            // its own button's language. Reusing sequence 78 inside the loop is allowed because
            // every iteration emits the same shape.
            foreach (var (code, label) in Languages)
                RenderButton(b, 78, "cgved-lang-btn " + (_CgvLang == code ? "active" : ""), label, () => _CgvLang = code);
            b.CloseElement();

            // Code 0 is French, so only French gets the notice and only EN, ES and DE get the
            // tools.
            if (_CgvLang == 0)
            {
                b.OpenComponent<MudAlert>(83);
                b.AddComponentParameter(84, "Severity", Severity.Info);
                b.AddComponentParameter(85, "Variant", Variant.Outlined);
                b.AddComponentParameter(86, "Dense", true);
                b.AddComponentParameter(87, "Class", "cgved-info-alert");
                b.AddComponentParameter(88, "ChildContent", (RenderFragment)(c =>
                    c.AddContent(89, "Connectez un clavier physique ou utilisez TeamViewer pour saisir ce texte")));
                b.CloseComponent();
            }
            else
            {
                // The tools take sequence numbers 90 to 127, which is why the textarea starts at
                // 128. The prompt is built from _CgvTextFR at click time, so later French edits
                // appear in it only after another click.
                RenderTranslationTools(b, 90, _CgvTextFR, _CgvPrompt, _CgvCopied,
                    () => _CgvPrompt = BuildPrompt(_CgvTextFR, "Traduis le texte suivant, qui sont les conditions générales de vente d'une borne de commande pour restaurant/commerce. Garde la structure en articles et les puces."),
                    () => _CgvPrompt = null,
                    () => CopyPrompt(_CgvPrompt, () => _CgvCopied = true));
            }

            b.OpenElement(128, "textarea");
            b.AddAttribute(129, "class", "cgved-textarea");
            b.AddAttribute(130, "placeholder", "Conditions générales de vente…");
            b.AddAttribute(131, "spellcheck", "false");
            b.AddAttribute(132, "autocomplete", "off");
            b.AddAttribute(133, "value", BindConverter.FormatValue(CurrentCgvText));
            // Bound through CurrentCgvText, so the same textarea edits whichever language is
            // selected.
            b.AddAttribute(134, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => CurrentCgvText = value, CurrentCgvText));
            b.SetUpdatesAttributeName("value");
            b.CloseElement();

            b.OpenElement(136, "div");
            b.AddAttribute(137, "class", "cgved-toolbar");
            // Effacer tout clears only the selected language's text.
            RenderButton(b, 138, "cgved-tool-btn cgved-tool-danger", "Effacer tout", () => CurrentCgvText = string.Empty);
            b.CloseElement();

            b.CloseElement();
        }

        /// <summary>
        /// Builds the meat-origins tab: the language row, translation tools for EN/ES/DE, a
        /// textarea bound through CurrentOriginMeet, and a virtual keyboard with a newline key.
        /// French gets no notice here because the keyboard is shown for every language.
        /// </summary>
        private void RenderOriginSection(RenderTreeBuilder b)
        {
            b.OpenElement(144, "div");
            b.AddAttribute(145, "class", "cgved-section " + (_ActiveTab == 2 ? "" : "cgved-hidden"));
            b.AddMarkupContent(146, "<div class=\"cgved-label\">Origines des viandes</div>");

            b.OpenElement(147, "div");
            b.AddAttribute(148, "class", "cgved-lang-row");
            foreach (var (code, label) in Languages)
                RenderButton(b, 149, "cgved-lang-btn " + (_OriginLang == code ? "active" : ""), label, () => _OriginLang = code);
            b.CloseElement();

            if (_OriginLang != 0)
            {
                // An offset of 154 gives the tools 154 to 191, just below the textarea's 192.
                RenderTranslationTools(b, 154, _OriginMeetFR, _OriginPrompt, _OriginCopied,
                    () => _OriginPrompt = BuildPrompt(_OriginMeetFR, "Traduis le texte suivant, qui décrit l'origine des viandes d'un restaurant/commerce."),
                    () => _OriginPrompt = null,
                    () => CopyPrompt(_OriginPrompt, () => _OriginCopied = true));
            }

            b.OpenElement(192, "textarea");
            b.AddAttribute(193, "class", "cgved-textarea");
            b.AddAttribute(194, "placeholder", "Origines des viandes…");
            b.AddAttribute(195, "spellcheck", "false");
            b.AddAttribute(196, "autocomplete", "off");
            b.AddAttribute(197, "value", BindConverter.FormatValue(CurrentOriginMeet));
            b.AddAttribute(198, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => CurrentOriginMeet = value, CurrentOriginMeet));
            b.SetUpdatesAttributeName("value");
            b.CloseElement();

            b.OpenElement(200, "div");
            b.AddAttribute(201, "class", "cgved-keyboard");
            // The key rows use 202 to 208, and the bottom row starts at 209.
            RenderLetterRows(b, 202, "OriginMeet");
            b.OpenElement(209, "div");
            b.AddAttribute(210, "class", "cgved-kb-row");
            // This MAJ key toggles the same _DirCaps flag as the director tab, so caps left on in
            // one tab is still on in the other.
            RenderButton(b, 211, "cgved-key cgved-key-caps " + (_DirCaps ? "on" : ""), "MAJ", () => _DirCaps = !_DirCaps);
            RenderButton(b, 217, "cgved-key cgved-key-space", "Espace", () => Append(" ", "OriginMeet"));
            // The newline key appends directly instead of calling Append, so it leaves a pending
            // caps state in place.
            RenderButton(b, 223, "cgved-key cgved-key-newline", "↵", () => CurrentOriginMeet += "\n");
            RenderButton(b, 229, "cgved-key cgved-key-secondary", "⌫", () => Backspace("OriginMeet"));
            RenderButton(b, 235, "cgved-key cgved-key-secondary", "Effacer", () => CurrentOriginMeet = string.Empty);
            b.CloseElement();
            b.CloseElement();

            b.CloseElement();
        }

        /// <summary>
        /// Renders the generate button, a hint when the French text is empty and, while a prompt
        /// exists, the prompt text with Fermer and copy buttons. Each caller passes its own prompt,
        /// copied state and callbacks, so both sections share this layout. It occupies sequence
        /// numbers seq to seq + 37.
        /// </summary>
        private void RenderTranslationTools(RenderTreeBuilder b, int seq, string frText, string? prompt, bool copied,
            Action generate, Action closePrompt, Func<Task> copy)
        {
            b.OpenElement(seq, "div");
            b.AddAttribute(seq + 1, "class", "cgved-toolbar");
            b.OpenElement(seq + 2, "button");
            b.AddAttribute(seq + 3, "type", "button");
            b.AddAttribute(seq + 4, "class", "cgved-tool-btn");
            // A false bool makes Blazor omit the disabled attribute, so the button becomes enabled
            // once the French text has any non-whitespace content.
            b.AddAttribute(seq + 5, "disabled", string.IsNullOrWhiteSpace(frText));
            b.AddAttribute(seq + 6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, generate));
            b.AddContent(seq + 7, "Générer le prompt de traduction (EN/ES/DE)");
            b.CloseElement();
            b.CloseElement();

            // Uses the same test as the disabled attribute, so the hint appears exactly when
            // generation is blocked.
            if (string.IsNullOrWhiteSpace(frText))
            {
                b.OpenComponent<MudText>(seq + 8);
                b.AddComponentParameter(seq + 9, "Typo", Typo.caption);
                b.AddComponentParameter(seq + 10, "Align", Align.Center);
                b.AddComponentParameter(seq + 11, "Color", Color.Secondary);
                b.AddComponentParameter(seq + 12, "ChildContent", (RenderFragment)(c =>
                    c.AddContent(seq + 13, "Saisissez d'abord le texte en français.")));
                b.CloseComponent();
            }

            // The panel depends only on the stored prompt, so it stays open if the French text is
            // cleared afterwards.
            if (prompt != null)
            {
                b.OpenComponent<MudText>(seq + 14);
                b.AddComponentParameter(seq + 15, "Typo", Typo.caption);
                b.AddComponentParameter(seq + 16, "Color", Color.Secondary);
                b.AddComponentParameter(seq + 17, "ChildContent", (RenderFragment)(c =>
                    c.AddContent(seq + 18, "Copiez ce prompt dans ChatGPT, Copilot, Claude ou une autre IA, puis collez la traduction obtenue dans le champ ci-dessous.")));
                b.CloseComponent();

                b.OpenElement(seq + 20, "textarea");
                b.AddAttribute(seq + 21, "class", "cgved-prompt");
                // Added without a value, so readonly appears as a bare attribute and the prompt
                // can be selected but not edited.
                b.AddAttribute(seq + 22, "readonly");
                b.AddContent(seq + 23, prompt);
                b.CloseElement();

                b.OpenElement(seq + 25, "div");
                b.AddAttribute(seq + 26, "class", "cgved-toolbar cgved-toolbar-split");
                RenderButton(b, seq + 27, "cgved-tool-btn", "Fermer", closePrompt);
                b.OpenElement(seq + 33, "button");
                b.AddAttribute(seq + 34, "type", "button");
                b.AddAttribute(seq + 35, "class", "cgved-tool-btn");
                // copy is a Func<Task>, so the event callback awaits CopyPrompt, including its
                // two-second delay.
                b.AddAttribute(seq + 36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, copy));
                b.AddContent(seq + 37, copied ? "Copié !" : "Copier le prompt");
                b.CloseElement();
                b.CloseElement();
            }
        }

        /// <summary>
        /// Emits one row div for each DirectorRows entry. Every row reuses seq and seq + 1 and
        /// every key reuses seq + 2, so the call occupies seq to seq + 6.
        /// </summary>
        private void RenderLetterRows(RenderTreeBuilder b, int seq, string target)
        {
            foreach (var row in DirectorRows)
            {
                b.OpenElement(seq, "div");
                b.AddAttribute(seq + 1, "class", "cgved-kb-row");
                foreach (var c in row)
                    RenderButton(b, seq + 2, "cgved-key", _DirCaps ? c.ToUpperInvariant() : c, () => Append(c, target));
                b.CloseElement();
            }
        }

        /// <summary>
        /// Shared button helper that takes five sequence numbers starting at seq. Setting
        /// type="button" keeps it from acting as a submit button inside a form.
        /// </summary>
        private void RenderButton(RenderTreeBuilder b, int seq, string cssClass, string label, Action onClick)
        {
            b.OpenElement(seq, "button");
            b.AddAttribute(seq + 1, "type", "button");
            b.AddAttribute(seq + 2, "class", cssClass);
            b.AddAttribute(seq + 3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            b.AddContent(seq + 4, label);
            b.CloseElement();
        }

        private void RenderFooter(RenderTreeBuilder b)
        {
            b.OpenComponent<MudButton>(241);
            b.AddComponentParameter(242, "Variant", Variant.Filled);
            b.AddComponentParameter(243, "Color", Color.Primary);
            b.AddComponentParameter(244, "FullWidth", true);
            // Valider is the only control that calls OnValid.
            b.AddComponentParameter(245, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnValid));
            b.AddComponentParameter(246, "ChildContent", (RenderFragment)(c => c.AddContent(247, "Valider")));
            b.CloseComponent();
        }

        /// <summary>
        /// Raw string literal holding the component's styles. The fixed height of cgved-body keeps
        /// the dialog the same size across tabs, and cgved-hidden is the class that hides inactive
        /// sections.
        /// </summary>
        private const string Styles = """
            <style>
                .cgved-body {
                    display: flex;
                    flex-direction: column;
                    /* Hauteur fixe : le dialog ne change pas de taille en changeant d'onglet */
                    height: clamp(360px, 54vh, 580px);
                }

                .cgved-tabs {
                    display: flex;
                    border-bottom: 1px solid #E7E5E4;
                    background: #FAFAF9;
                    flex-shrink: 0;
                }

                .cgved-tab {
                    flex: 1;
                    padding: 12px 8px;
                    font-size: 13px;
                    font-weight: 600;
                    color: #78716C;
                    background: transparent;
                    border: none;
                    border-bottom: 2px solid transparent;
                    cursor: pointer;
                    touch-action: manipulation;
                    transition: all 0.15s;
                }

                .cgved-tab.active {
                    color: #111;
                    border-bottom-color: #111;
                    background: #fff;
                }

                .cgved-body {
                    flex: none;
                    overflow-y: auto;
                    padding: 14px 16px 16px;
                    display: flex;
                    flex-direction: column;
                    gap: 0;
                }

                .cgved-section {
                    display: flex;
                    flex-direction: column;
                    gap: 12px;
                    flex: 1;
                    min-height: 0;
                }

                .cgved-label {
                    font-size: 12px;
                    font-weight: 600;
                    color: #78716C;
                    text-transform: uppercase;
                    letter-spacing: 0.04em;
                }

                .cgved-lang-row {
                    display: flex;
                    gap: 6px;
                }

                .cgved-lang-btn {
                    flex: 1;
                    height: 34px;
                    border-radius: 8px;
                    border: 1px solid #E7E5E4;
                    background: #F5F5F4;
                    cursor: pointer;
                    font-size: 12px;
                    font-weight: 600;
                    color: #78716C;
                    touch-action: manipulation;
                }

                .cgved-lang-btn.active {
                    background: #111;
                    color: #fff;
                    border-color: #111;
                }

                .cgved-input-field {
                    width: 100%;
                    box-sizing: border-box;
                    padding: 12px 14px;
                    font-size: 20px;
                    font-weight: 600;
                    color: #111;
                    font-family: 'SF Mono', Monaco, monospace;
                    background: #fff;
                    border: 1.5px solid #D6D3D1;
                    border-radius: 10px;
                    outline: none;
                }

                .cgved-input-field:focus {
                    border-color: #A8A29E;
                }


                .cgved-textarea {
                    width: 100%;
                    flex: 1;
                    min-height: 0;
                    resize: none;
                    padding: 10px 12px;
                    border: 1.5px solid #D6D3D1;
                    border-radius: 10px;
                    background: #fff;
                    font-size: 13px;
                    color: #1C1917;
                    font-family: inherit;
                    line-height: 1.6;
                    box-sizing: border-box;
                    -webkit-user-select: text;
                    user-select: text;
                }

                .cgved-textarea:focus {
                    outline: none;
                    border-color: #A8A29E;
                }

                .cgved-prompt {
                    width: 100%;
                    height: 120px;
                    resize: none;
                    padding: 10px 12px;
                    border: 1.5px dashed #A8A29E;
                    border-radius: 10px;
                    background: #FAFAF9;
                    font-size: 12px;
                    color: #57534E;
                    font-family: 'SF Mono', Monaco, monospace;
                    line-height: 1.5;
                    box-sizing: border-box;
                    -webkit-user-select: text;
                    user-select: text;
                }


                .cgved-toolbar {
                    display: flex;
                    justify-content: flex-end;
                }

                .cgved-toolbar-split {
                    justify-content: space-between;
                }

                .cgved-tool-btn {
                    height: 34px;
                    padding: 0 12px;
                    border-radius: 8px;
                    border: 1px solid #E7E5E4;
                    background: #F5F5F4;
                    cursor: pointer;
                    font-size: 12px;
                    font-weight: 500;
                    touch-action: manipulation;
                }

                .cgved-tool-btn:disabled {
                    opacity: 0.5;
                    cursor: not-allowed;
                }

                .cgved-tool-danger {
                    color: #EF4444;
                }

                .cgved-tool-danger:active {
                    background: #FEE2E2;
                    border-color: rgba(239, 68, 68, 0.3);
                }

                .cgved-keyboard {
                    display: flex;
                    flex-direction: column;
                    gap: 5px;
                }

                .cgved-kb-row {
                    display: flex;
                    justify-content: center;
                    gap: 4px;
                }

                .cgved-key {
                    min-width: 32px;
                    min-height: 44px;
                    border-radius: 8px;
                    border: 1px solid rgba(0, 0, 0, 0.10);
                    background: #fff;
                    cursor: pointer;
                    font-size: 16px;
                    font-weight: 500;
                    color: #111;
                    touch-action: manipulation;
                    display: flex;
                    align-items: center;
                    justify-content: center;
                    flex: 1;
                    max-width: 48px;
                }

                .cgved-key:active {
                    background: #E5E7EB;
                }

                .cgved-key-secondary {
                    background: #FAFAF8;
                    color: #6B7280;
                    font-size: 13px;
                    max-width: 60px;
                    flex: initial;
                    width: 60px;
                }

                .cgved-key-caps {
                    flex: initial;
                    width: 54px;
                    font-size: 12px;
                    font-weight: 700;
                    background: #F5F5F4;
                    color: #78716C;
                }

                .cgved-key-caps.on {
                    background: #111;
                    color: #fff;
                    border-color: #111;
                }

                .cgved-key-space {
                    flex: 3;
                    max-width: none;
                    font-size: 13px;
                    color: #78716C;
                }

                .cgved-key-newline {
                    flex: initial;
                    width: 54px;
                    font-size: 16px;
                    background: #F5F5F4;
                    color: #374151;
                }

                .cgved-hidden {
                    display: none;
                }
            </style>
            """;
    }
}
