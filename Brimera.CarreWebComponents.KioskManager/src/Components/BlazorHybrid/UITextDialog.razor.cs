/*
 * Renders a kiosk dialog that edits one text element through ViewModel.TextConfig. It shows a live
 * preview, then either a simple mode (French text with other languages on demand, bold and italic,
 * preset sizes, palette colours) or an advanced mode (font family, typography, colours, alignment,
 * dimensions, all four languages). Edits go straight into TextConfig or through view-model
 * methods, and re-renders come from event callbacks and from the PropertyChanged handlers attached
 * in OnInitialized. An AI translation of the French text runs through the injected AIService while
 * a timer counts seconds, and the resulting proposal waits in an overlay until it is applied or
 * discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;
using Brimera.CarreWebComponents.KioskManager.Models;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid;

/// <summary>
/// The whole markup of this component comes from the BuildRenderTree override below. The parent
/// must supply ViewModel before initialisation, because OnInitialized and every render dereference
/// both it and its TextConfig with no null check.
/// </summary>
public class UITextDialog : ComponentBase
{
    /// <summary>
    /// Pairs a French label shown on a size chip with the font size in pixels that the chip
    /// applies.
    /// </summary>
    private readonly record struct TextSizeOption(string Label, int Size);

    /// <summary>
    /// Preset sizes for the simple-mode chips. The values are at least 3 apart, so the ±1 tolerance
    /// in IsCurrentSize can mark at most one chip active.
    /// </summary>
    private static readonly TextSizeOption[] _TextSizes =
    [
        new("Très petit", 12),
        new("Petit", 15),
        new("Moyen", 18),
        new("Grand", 24),
        new("Très grand", 32),
    ];

    /// <summary>
    /// Holds the edited TextConfig, the palette, the permission flags and the actions the dialog
    /// delegates to, such as GoBackward, the Toggle methods, the Select and Reset methods, and
    /// ApplyAIProposal.
    /// </summary>
    [Parameter] public UITextDialogModel ViewModel { get; set; } = default!;

    /// <summary>
    /// Treats a null FontSize as 14 and accepts a difference of one pixel. With FontSize null, 14
    /// vs 15 gives 1, so "Petit" is active. With FontSize 17, only "Moyen" (18) matches. With 20,
    /// no chip matches, because 18 and 24 are both 2 or more away.
    /// </summary>
    private bool IsCurrentSize(int size)
        => Math.Abs((ViewModel.TextConfig.FontSize ?? 14) - size) <= 1;

    /// <summary>
    /// Runs when a size chip is clicked. It sets both FontSize and OverrideFontSize to the preset,
    /// whereas OnFontSizeValue writes only FontSize.
    /// </summary>
    private void SetFontSize(int size)
    {
        ViewModel.TextConfig.FontSize       = size;
        ViewModel.TextConfig.OverrideFontSize = size;
        StateHasChanged();
    }

    /// <summary>
    /// Runs when a simple-mode colour swatch is clicked. It writes the hex to both ForeColor and
    /// OverrideForeColor, the same pairing SetFontSize uses for sizes.
    /// </summary>
    private void SetForeColor(string hex)
    {
        ViewModel.TextConfig.ForeColor       = hex;
        ViewModel.TextConfig.OverrideForeColor = hex;
        StateHasChanged();
    }

    /// <summary>
    /// Counts the languages that hold non-blank text, from 0 to 4. French falls back to Text only
    /// when TextFR is null, not when it is empty: TextFR null, Text "Bonjour" and TextEN "Hello"
    /// give 2, while TextFR "" with the same Text gives 1.
    /// </summary>
    private int TranslatedCount =>
        (!string.IsNullOrWhiteSpace(ViewModel.TextConfig.TextFR ?? ViewModel.TextConfig.Text) ? 1 : 0) +
        (!string.IsNullOrWhiteSpace(ViewModel.TextConfig.TextEN) ? 1 : 0) +
        (!string.IsNullOrWhiteSpace(ViewModel.TextConfig.TextDE) ? 1 : 0) +
        (!string.IsNullOrWhiteSpace(ViewModel.TextConfig.TextES) ? 1 : 0);

    /// <summary>
    /// Starts with fixed black and white entries and appends the palette's Primary, Secondary and
    /// OnSurface colours only when each is non-empty. A null Palette yields just the two fixed
    /// entries. The list then goes through ColorOptionHelper.Deduplicate before the swatches are
    /// drawn.
    /// </summary>
    private IEnumerable<ColorOption> GetTextColorOptions()
    {
        // The null-conditional p?. lets a missing palette skip all three additions. The p.Primary
        // read inside each Add runs only after IsNullOrEmpty has already ruled out a null p.
        var p    = ViewModel.Palette;
        var opts = new List<ColorOption>
        {
            new("Noir",   "#111111"),
            new("Blanc",  "#FFFFFF"),
        };
        if (!string.IsNullOrEmpty(p?.Primary))   opts.Add(new("Primaire",    p.Primary));
        if (!string.IsNullOrEmpty(p?.Secondary)) opts.Add(new("Secondaire",  p.Secondary));
        if (!string.IsNullOrEmpty(p?.OnSurface)) opts.Add(new("Texte thème", p.OnSurface));
        return ColorOptionHelper.Deduplicate(opts);
    }

    /// <summary>
    /// Seeded once from ViewModel.IsAdvancedMode in OnInitialized. After that the header toggle
    /// changes only this field, so later changes to the view model's flag are not picked up.
    /// </summary>
    private bool _IsAdvancedMode;
    /// <summary>
    /// Used only in simple mode. When false, only the French field is drawn; when true, EN, DE and
    /// ES appear as well.
    /// </summary>
    private bool _ShowAllLanguages;

    // ── AI state ─────────────────────────────────────────────────────────
    private bool   _AiLoading;
    /// <summary>
    /// Last AI failure message shown under the AI button. OpenAIPanel clears it at the start of
    /// each attempt, and _AiLoading (declared just above) is true from that point until the attempt
    /// ends.
    /// </summary>
    private string? _AiError;
    /// <summary>
    /// A non-null value makes BuildRenderTree draw the review overlay. ApplyProposal and
    /// DiscardProposal close the overlay by setting it back to null.
    /// </summary>
    private AITranslationResult? _AiProposal;

    /// <summary>
    /// Seconds shown in the AI button label during a translation, incremented by StartTimer's loop
    /// and reset to 0 whenever a new run starts.
    /// </summary>
    private int    _AiElapsedSeconds;
    /// <summary>
    /// Empty until LoadAiQualifierAsync completes, so the advanced AI button label ends after
    /// "Traduire " until then.
    /// </summary>
    private string _AiQualifier = string.Empty;
    /// <summary>
    /// Cancels the ticking loop started by StartTimer. It is null whenever no translation is
    /// running.
    /// </summary>
    private CancellationTokenSource? _AiTimerCts;

    /// <summary>
    /// Resets the counter and starts a background loop that adds one second per tick. Each tick
    /// goes through InvokeAsync, because StateHasChanged must run on the renderer's context rather
    /// than the thread-pool thread.
    /// </summary>
    private void StartTimer()
    {
        _AiElapsedSeconds = 0;
        _AiTimerCts = new CancellationTokenSource();
        // The token is captured locally so the loop still sees the cancellation after StopTimer
        // replaces the field with null.
        var token = _AiTimerCts.Token;
        _ = Task.Run(async () =>
        {
            try
            {
                while (!token.IsCancellationRequested)
                {
                    // A cancellation during the delay throws OperationCanceledException and ends
                    // the loop. This is the normal way the loop exits, so the exception is
                    // swallowed below.
                    await Task.Delay(1000, token);
                    _AiElapsedSeconds++;
                    await InvokeAsync(StateHasChanged);
                }
            }
            catch (OperationCanceledException) { }
        });
    }

    /// <summary>
    /// Signals the loop to stop. A tick already past its delay can still increment the counter once
    /// more before the loop checks the token.
    /// </summary>
    private void StopTimer()
    {
        _AiTimerCts?.Cancel();
        _AiTimerCts = null;
    }

    /// <summary>
    /// Formats a seconds count for the spinner label, using minutes only from 60 upward. 59 gives
    /// "59s", 60 gives "1m 00s" and 75 gives "1m 15s"; D2 pads the seconds to two digits.
    /// </summary>
    private string FormatElapsed(int s) => s >= 60 ? $"{s / 60}m {s % 60:D2}s" : $"{s}s";

    /// <summary>
    /// Runs the AI translation behind both AI buttons. It returns at once if the view model forbids
    /// generation or a run is already in flight, so double clicks start only one request.
    /// </summary>
    private async Task OpenAIPanel()
    {
        if (!ViewModel.CanGenerateAIPrompt || _AiLoading) return;
        _AiError = null;
        _AiLoading = true;
        StartTimer();
        // Renders before awaiting the service, so the spinner, the timer label and the disabled
        // state appear while the request is pending.
        StateHasChanged();
        try
        {
            // Sends TextFR only, not the Text fallback that TranslatedCount uses. A null result is
            // treated as an unparseable reply rather than as an empty translation.
            _AiProposal = await AITranslationService.TranslateAsync(ViewModel.TextConfig.TextFR);
            if (_AiProposal == null)
                _AiError = "Format inattendu — réponse Ollama non parseable.";
        }
        catch (Exception ex)
        {
            // Any exception from the service is turned into a visible message instead of
            // propagating out of the click handler.
            _AiError = "Erreur Ollama : " + ex.Message;
        }
        finally
        {
            // The finally block runs on success, on null and on failure, so the timer is always
            // stopped and the buttons are re-enabled.
            StopTimer();
            _AiLoading = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Provides TranslateAsync for OpenAIPanel and GetAiSourceQualifierAsync for the advanced
    /// button label.
    /// </summary>
    [Inject] private AIService AITranslationService { get; set; } = default!;
    [Inject] private IJSRuntime JS { get; set; } = default!;
    /// <summary>
    /// Opens the entry dialog used by the language fields and the choice dialogs used for
    /// alignment.
    /// </summary>
    [Inject] private BlazorDialogService DialogService { get; set; } = default!;

    /// <summary>
    /// Hands the pending proposal to the view model, which decides how it is written into
    /// TextConfig. The click's event callback re-renders the component, and because the proposal is
    /// now null the overlay is no longer drawn.
    /// </summary>
    private void ApplyProposal()
    {
        if (_AiProposal is null) return;
        ViewModel.ApplyAIProposal(_AiProposal);
        _AiProposal = null; // ferme le panneau de révision
    }

    /// <summary>
    /// Closes the review overlay without touching TextConfig. It is wired to the backdrop, the
    /// close button and "Annuler".
    /// </summary>
    private void DiscardProposal()
    {
        _AiProposal = null;
    }

    // Ouvre un EntryDialog pour saisir le texte d'une langue.
    // setter : delegate qui écrit la valeur dans le TextConfig correspondant.
    private void OpenEntryForLang(string langLabel, string currentValue, Action<string> setter)
    {
        // The done callback is not a Blazor event handler, so the state change is pushed through
        // InvokeAsync. Cancelling, or a null value, leaves the field unchanged.
        DialogService.ShowEntryDialog(
            title: "Texte " + langLabel,
            message: ViewModel.Title,
            defaultValue: currentValue,
            placeholder: "Saisissez le texte en " + langLabel + "…",
            multiline: false,
            maxPreviewChar: null,
            done: (ok, val) =>
            {
                // ok is compared with true explicitly, so only a confirmed entry with a value is
                // written through setter.
                if (ok == true && val is not null)
                {
                    setter(val);
                    InvokeAsync(StateHasChanged);
                }
            });
    }

    /// <summary>
    /// Chooses the preview string in order: TextFR if non-blank, else TextEN if non-blank, else the
    /// placeholder "Aperçu du texte". Text, TextDE and TextES are never shown here.
    /// </summary>
    private string GetPreviewText()
    {
        if (string.IsNullOrWhiteSpace(ViewModel.TextConfig.TextFR))
            return string.IsNullOrWhiteSpace(ViewModel.TextConfig.TextEN)
                ? "Aperçu du texte"
                : ViewModel.TextConfig.TextEN!;
        return ViewModel.TextConfig.TextFR!;
    }

    /// <summary>
    /// Builds the inline CSS for the preview box from TextConfig, so the preview follows every
    /// change on the next render.
    /// </summary>
    private string GetPreviewStyle()
    {
        var cfg = ViewModel.TextConfig;
        // Keeps the preview size within 8–200 px, the same range as the numeric field. A null size
        // shows as 14 and a stored 500 shows as 200.
        var size = Math.Clamp(cfg.FontSize ?? 14, 8, 200);

        var backColor = cfg.BackColor;
        // A missing or exactly "Transparent" background gets a dark fill when the text colour is
        // light, so white text stays readable on the light preview card; otherwise the box is
        // transparent. The comparison is case-sensitive, so "transparent" passes through
        // unchanged.
        if (string.IsNullOrWhiteSpace(backColor) || backColor == "Transparent")
            backColor = IsLightColor(cfg.ForeColor) ? "#2A2A2E" : "transparent";

        // text-align places wrapped lines within the box. A null alignment, or any value other
        // than Center or Right, falls back to left.
        var textAlign = cfg.HorizontalTextAlignment switch
        {
            EHorizontalAlignment.Center => "center",
            EHorizontalAlignment.Right  => "right",
            _                           => "left",
        };

        // The box is a flex row, so justify-content moves the text block horizontally to match the
        // horizontal alignment.
        var justifyContent = cfg.HorizontalTextAlignment switch
        {
            EHorizontalAlignment.Center => "center",
            EHorizontalAlignment.Right  => "flex-end",
            _                           => "flex-start",
        };

        // align-items sets the vertical position in the flex row. Only Top and Bottom move the
        // text; null or Center keeps it centred.
        var alignItems = cfg.VerticalTextAlignment switch
        {
            EVerticalAlignment.Top    => "flex-start",
            EVerticalAlignment.Bottom => "flex-end",
            _                         => "center",
        };

        var parts = new List<string>
        {
            $"color: {cfg.ForeColor ?? "#111111"}",
            $"background-color: {backColor}",
            $"font-size:{size}px",
            "width:100%", "height:100%", "padding:16px",
            "display:flex",
            $"align-items:{alignItems}",
            $"justify-content:{justifyContent}",
            $"text-align:{textAlign}",
            "box-sizing:border-box",
            "border-radius:8px",
            "word-break:break-word",
            "overflow:hidden",
        };

        // The family name is wrapped in single quotes so names containing spaces remain one CSS
        // value.
        if (!string.IsNullOrWhiteSpace(cfg.FontFamily)) parts.Add($"font-family:'{cfg.FontFamily}'");
        if (cfg.IsBold)   parts.Add("font-weight:700");
        if (cfg.IsItalic) parts.Add("font-style:italic");
        // Underline and strikethrough share the single text-decoration property, so both flags
        // together must produce one combined declaration rather than two that would override each
        // other.
        if (cfg.IsUnderLine && cfg.IsStrikethrough)
            parts.Add("text-decoration:underline line-through");
        else if (cfg.IsUnderLine)
            parts.Add("text-decoration:underline");
        else if (cfg.IsStrikethrough)
            parts.Add("text-decoration:line-through");

        // Joins the declarations with semicolons into one style attribute value, for example
        // "color: #111111;background-color: transparent;font-size:14px;…".
        return string.Join(";", parts);
    }

    /// <summary>
    /// Delegates to ColorOptionHelper. It is used both for the preview background choice and for
    /// the check mark contrast on selected swatches.
    /// </summary>
    private static bool IsLightColor(string? hex) => ColorOptionHelper.IsLightColor(hex);

    protected override void OnInitialized()
    {
        // The mode is read once here; the header toggle afterwards changes only the local copy.
        _IsAdvancedMode = ViewModel.IsAdvancedMode;
        // Any property change raised on the ViewModel or on its TextConfig re-renders this dialog.
        // InvokeAsync moves the call onto the renderer whichever thread raised the event.
        ViewModel.PropertyChanged += (_, _) => InvokeAsync(StateHasChanged);
        // TextConfig changes raise their own event, separate from the view model's, so both need a
        // handler to keep the preview in step with edits made elsewhere.
        ViewModel.TextConfig.PropertyChanged += (_, _) => InvokeAsync(StateHasChanged);
        // Started without awaiting so initialisation is not held up by the service call; the label
        // fills in when it completes.
        _ = LoadAiQualifierAsync();
    }

    /// <summary>
    /// Stores the qualifier shown after "Aide IA – Traduire" and re-renders. It runs through
    /// InvokeAsync because it resumes after an await that was started outside the render cycle.
    /// </summary>
    private async Task LoadAiQualifierAsync()
    {
        _AiQualifier = await AITranslationService.GetAiSourceQualifierAsync();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Labels the horizontal card with the same words as the items in SelectHorizontal. Null,
    /// meaning no alignment set, shows "—".
    /// </summary>
    private string GetHAlignLabel(EHorizontalAlignment? a) => a switch
    {
        EHorizontalAlignment.Left   => "Start",
        EHorizontalAlignment.Center => "Center",
        EHorizontalAlignment.Right  => "End",
        _ => "—"
    };

    /// <summary>
    /// Same label scheme as GetHAlignLabel, applied to the vertical alignment.
    /// </summary>
    private string GetVAlignLabel(EVerticalAlignment? a) => a switch
    {
        EVerticalAlignment.Top    => "Start",
        EVerticalAlignment.Center => "Center",
        EVerticalAlignment.Bottom => "End",
        _ => "—"
    };

    /// <summary>
    /// Opens a three-item choice dialog with the current alignment preselected. Each ChoiceItem
    /// carries its enum value in Value, which the callback unpacks.
    /// </summary>
    private void SelectHorizontal()
    {
        var items = new ChoiceItem[]
        {
            new("Start",  null, null, EHorizontalAlignment.Left),
            new("Center", null, null, EHorizontalAlignment.Center),
            new("End",    null, null, EHorizontalAlignment.Right),
        };
        // Read before the dialog opens, so the preselected item reflects the alignment at the
        // moment of the click.
        var current = ViewModel.TextConfig.HorizontalTextAlignment;
        var dlg = new ChoiceDialogModel(
            "Position horizontale", null, items,
            callback: (ok, item) =>
            {
                // The pattern match applies the choice only when the dialog was confirmed and the
                // item carries an EHorizontalAlignment. The change goes through
                // ViewModel.SetHAlign rather than TextConfig directly.
                if (ok && item?.Value is EHorizontalAlignment h)
                {
                    ViewModel.SetHAlign(h);
                    InvokeAsync(StateHasChanged);
                }
            })
        {
            // SelectedChoice is the item matching the current alignment, or null when none is set.
            SelectedChoice = items.FirstOrDefault(c => c.Value is EHorizontalAlignment h && h == current)
        };
        DialogService.ShowDialog(dlg);
    }

    /// <summary>
    /// ValueChanged handler of the advanced numeric field. It clamps to 8–200 as a second guard
    /// behind the field's own Min and Max, and it does not set OverrideFontSize the way SetFontSize
    /// does.
    /// </summary>
    private void OnFontSizeValue(int v)
    {
        ViewModel.TextConfig.FontSize = Math.Clamp(v, 8, 200);
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Mirror of SelectHorizontal for the vertical alignment, with the choice written back through
    /// ViewModel.SetVAlign.
    /// </summary>
    private void SelectVertical()
    {
        var items = new ChoiceItem[]
        {
            new("Start",  null, null, EVerticalAlignment.Top),
            new("Center", null, null, EVerticalAlignment.Center),
            new("End",    null, null, EVerticalAlignment.Bottom),
        };
        var current = ViewModel.TextConfig.VerticalTextAlignment;
        var dlg = new ChoiceDialogModel(
            "Position verticale", null, items,
            callback: (ok, item) =>
            {
                // Applies the pick only when the dialog was confirmed and the item holds an
                // EVerticalAlignment.
                if (ok && item?.Value is EVerticalAlignment v)
                {
                    ViewModel.SetVAlign(v);
                    InvokeAsync(StateHasChanged);
                }
            })
        {
            // Preselects the item whose value equals the current vertical alignment, or nothing
            // when it is null.
            SelectedChoice = items.FirstOrDefault(c => c.Value is EVerticalAlignment vv && vv == current)
        };
        DialogService.ShowDialog(dlg);
    }

    // ── Rendu ────────────────────────────────────────────────────────────
    private const string AiIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 9l1.25-2.75L23 5l-2.75-1.25L19 1l-1.25 2.75L15 5l2.75 1.25L19 9zm-7.5.5L9 4 6.5 9.5 1 12l5.5 2.5L9 20l2.5-5.5L17 12l-5.5-2.5zM19 15l-1.25 2.75L15 19l2.75 1.25L19 23l1.25-2.75L23 19l-2.75-1.25L19 15z\"/>";

    /// <summary>
    /// Output order: the KioskDlgShell with its header toggle and body, then the AI review overlay
    /// as a sibling of the shell when a proposal exists, then the stylesheet. Sequence numbers are
    /// literals so Blazor's diff can match frames between renders; each call site must keep its own
    /// number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KioskDlgShell>(0);
        builder.AddComponentParameter(1, "Title", ViewModel.Title);
        builder.AddComponentParameter(2, "Kicker", "Texte");
        builder.AddComponentParameter(3, "BackButton", true);
        builder.AddComponentParameter(4, "MaxWidth", "min(720px, 95vw)");
        // Closing or going back from the shell is routed to ViewModel.GoBackward.
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, () => { ViewModel.GoBackward(); }));
        // Header slot holding the mode toggle. Its tooltip text changes with the current mode.
        builder.AddAttribute(6, "HeaderActions", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTooltip>(7);
            header.AddComponentParameter(8, "Text", _IsAdvancedMode ? "Mode avancé (typographie et alignements précis)" : "Passer en mode avancé");
            header.AddAttribute(9, "ChildContent", (RenderFragment)(tip =>
            {
                tip.OpenComponent<MudToggleIconButton>(10);
                tip.AddComponentParameter(11, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M3 17v2h6v-2H3zM3 5v2h10V5H3zm10 16v-2h8v-2h-8v-2h-2v6h2zM7 9v2H3v2h4v2h2V9H7zm14 4v-2H11v2h10zm-6-4h2V7h4V5h-4V3h-2v6z\"/>");
                tip.AddComponentParameter(12, "Color", Color.Default);
                tip.AddComponentParameter(13, "ToggledIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17v2h6v-2H3zM3 5v2h10V5H3zm10 16v-2h8v-2h-8v-2h-2v6h2zM7 9v2H3v2h4v2h2V9H7zm14 4v-2H11v2h10zm-6-4h2V7h4V5h-4V3h-2v6z\"/>");
                tip.AddComponentParameter(14, "ToggledColor", (Color?)Color.Primary);
                tip.AddComponentParameter(15, "Size", Size.Small);
                tip.AddComponentParameter(16, "Toggled", _IsAdvancedMode);
                // Only the local flag changes here; the event callback re-renders, which swaps
                // between the simple and advanced bodies below.
                tip.AddComponentParameter(17, "ToggledChanged", EventCallback.Factory.Create<bool>(this, v => { _IsAdvancedMode = v; }));
                tip.CloseComponent();
            }));
            header.CloseComponent();
        }));
        // Body order: the preview paper, which is always shown, then either the simple or the
        // advanced section list, then the checkout translation hint when requested.
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(body =>
        {
            body.OpenComponent<MudPaper>(19);
            body.AddComponentParameter(20, "Outlined", true);
            body.AddComponentParameter(21, "Class", "pa-3");
            body.AddComponentParameter(22, "Style", "border-radius:14px;background:var(--mud-palette-background-grey,#F9F8F5);");
            body.AddAttribute(23, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudText>(24);
                paper.AddComponentParameter(25, "Typo", Typo.overline);
                paper.AddComponentParameter(26, "Style", "color:#9CA3AF;");
                paper.AddAttribute(27, "ChildContent", (RenderFragment)(t => t.AddMarkupContent(28, "Aperçu")));
                paper.CloseComponent();
                paper.OpenElement(30, "div");
                paper.AddAttribute(31, "class", "preview-stage");
                paper.AddAttribute(32, "style", "margin-top:6px;");
                paper.OpenElement(33, "div");
                paper.AddAttribute(34, "class", "text-preview");
                // The style and text are recomputed on every render, which is how the preview
                // tracks each edit.
                paper.AddAttribute(35, "style", GetPreviewStyle());
                paper.AddContent(36, GetPreviewText());
                paper.CloseElement();
                paper.CloseElement();
            }));
            body.CloseComponent();

            // Simple mode: each section appears only when the matching permission flag on the view
            // model is true.
            if (!_IsAdvancedMode)
            {
                body.OpenElement(37, "div");
                body.AddAttribute(38, "class", "d-flex flex-column gap-4 mt-3");

                if (ViewModel.CanEditText)
                {
                    body.OpenElement(39, "div");
                    body.OpenComponent<MudText>(40);
                    body.AddComponentParameter(41, "Typo", Typo.overline);
                    body.AddComponentParameter(42, "Class", "kdlg-sec-label");
                    body.AddAttribute(43, "ChildContent", (RenderFragment)(t => t.AddContent(44, "Texte")));
                    body.CloseComponent();
                    body.OpenElement(46, "div");
                    body.AddAttribute(47, "class", "d-flex flex-column gap-2 mt-1");
                    // LangField returns a fragment whose setter writes straight into TextConfig.
                    // The lambda is the only link between the field and its language property.
                    body.AddContent(48, LangField("FR", ViewModel.TextConfig.TextFR, v => ViewModel.TextConfig.TextFR = v));
                    if (_ShowAllLanguages)
                    {
                        body.AddContent(49, LangField("EN", ViewModel.TextConfig.TextEN, v => ViewModel.TextConfig.TextEN = v));
                        body.AddContent(50, LangField("DE", ViewModel.TextConfig.TextDE, v => ViewModel.TextConfig.TextDE = v));
                        body.AddContent(51, LangField("ES", ViewModel.TextConfig.TextES, v => ViewModel.TextConfig.TextES = v));
                    }
                    body.CloseElement();

                    body.OpenElement(53, "div");
                    body.AddAttribute(54, "class", "d-flex align-center justify-space-between mt-2 flex-wrap gap-2");
                    body.OpenComponent<MudButton>(55);
                    body.AddComponentParameter(56, "Variant", Variant.Text);
                    body.AddComponentParameter(57, "Size", Size.Small);
                    body.AddComponentParameter(58, "Color", Color.Default);
                    // Flips visibility of EN, DE and ES; the factory-created callback re-renders
                    // the component afterwards.
                    body.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _ShowAllLanguages = !_ShowAllLanguages; }));
                    body.AddAttribute(60, "ChildContent", (RenderFragment)(t =>
                        t.AddContent(61, _ShowAllLanguages ? "Masquer les autres langues" : $"Autres langues ({TranslatedCount}/4 traduits)")));
                    body.CloseComponent();

                    body.OpenElement(63, "div");
                    body.AddAttribute(64, "class", "d-flex align-center gap-2");
                    // Green check badge only when all four languages are filled; otherwise an
                    // amber badge with the count, for example "3/4 traduits".
                    if (TranslatedCount == 4)
                    {
                        body.OpenElement(65, "span");
                        body.AddAttribute(66, "style", "font-size:12px;color:#10B981;font-weight:600;display:inline-flex;align-items:center;gap:3px;background:rgba(16,185,129,0.1);padding:3px 8px;border-radius:6px;");
                        body.OpenComponent<MudIcon>(67);
                        body.AddComponentParameter(68, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>");
                        body.AddComponentParameter(69, "Size", Size.Small);
                        body.CloseComponent();
                        body.AddMarkupContent(70, " 4/4 traduits ");
                        body.CloseElement();
                    }
                    else
                    {
                        body.OpenElement(71, "span");
                        body.AddAttribute(72, "style", "font-size:12px;color:#F59E0B;font-weight:600;display:inline-flex;align-items:center;gap:3px;background:rgba(245,158,11,0.1);padding:3px 8px;border-radius:6px;");
                        body.AddContent(73, TranslatedCount);
                        body.AddMarkupContent(74, "/4 traduits ");
                        body.CloseElement();
                    }
                    body.OpenComponent<MudButton>(75);
                    body.AddComponentParameter(76, "Variant", Variant.Outlined);
                    body.AddComponentParameter(77, "Color", Color.Primary);
                    body.AddComponentParameter(78, "Size", Size.Small);
                    // Disabled while a run is in progress or when the view model forbids
                    // generation; OpenAIPanel repeats the same check.
                    body.AddComponentParameter(79, "Disabled", !ViewModel.CanGenerateAIPrompt || _AiLoading);
                    // The icon is removed while loading because the button content then starts
                    // with a spinner.
                    body.AddComponentParameter(80, "StartIcon", _AiLoading ? null : AiIcon);
                    body.AddComponentParameter(81, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenAIPanel));
                    body.AddAttribute(82, "ChildContent", (RenderFragment)(t =>
                    {
                        if (_AiLoading)
                        {
                            t.OpenComponent<MudProgressCircular>(83);
                            t.AddComponentParameter(84, "Size", Size.Small);
                            t.AddComponentParameter(85, "Indeterminate", true);
                            t.AddComponentParameter(86, "Class", "mr-2");
                            t.CloseComponent();
                            t.OpenElement(88, "span");
                            t.AddMarkupContent(89, "Traduction… ");
                            t.AddContent(90, FormatElapsed(_AiElapsedSeconds));
                            t.CloseElement();
                        }
                        else if (TranslatedCount == 4)
                        {
                            t.AddMarkupContent(91, "<span>Retraduire avec l'IA</span>");
                        }
                        else
                        {
                            t.AddMarkupContent(92, "<span>Traduire avec l'IA</span>");
                        }
                    }));
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();

                    // Shown for the whole duration of the request, below the button row.
                    if (_AiLoading)
                    {
                        body.OpenComponent<MudText>(93);
                        body.AddComponentParameter(94, "Typo", Typo.caption);
                        body.AddComponentParameter(95, "Align", Align.Center);
                        body.AddComponentParameter(96, "Style", "color:#D97706;");
                        body.AddComponentParameter(97, "Class", "mt-1");
                        body.AddAttribute(98, "ChildContent", (RenderFragment)(t => t.AddMarkupContent(99, "⚠ Cela peut prendre du temps, merci de ne pas fermer la page.")));
                        body.CloseComponent();
                    }
                    // Stays visible after a failure until the next attempt clears it.
                    if (_AiError != null)
                    {
                        body.OpenComponent<MudText>(100);
                        body.AddComponentParameter(101, "Typo", Typo.caption);
                        body.AddComponentParameter(102, "Align", Align.Center);
                        body.AddComponentParameter(103, "Color", Color.Error);
                        body.AddComponentParameter(104, "Class", "mt-1");
                        body.AddAttribute(105, "ChildContent", (RenderFragment)(t => t.AddContent(106, _AiError)));
                        body.CloseComponent();
                    }
                    body.CloseElement();
                }

                // Simple font section: bold and italic pill buttons, then the size chips.
                // Underline, strikethrough and free sizes exist only in advanced mode.
                if (ViewModel.CanEditFont)
                {
                    body.OpenElement(107, "div");
                    body.OpenComponent<MudText>(108);
                    body.AddComponentParameter(109, "Typo", Typo.overline);
                    body.AddComponentParameter(110, "Class", "kdlg-sec-label");
                    body.AddAttribute(111, "ChildContent", (RenderFragment)(t => t.AddContent(112, "Style du texte")));
                    body.CloseComponent();
                    body.OpenElement(114, "div");
                    body.AddAttribute(115, "class", "d-flex align-center gap-2 mt-1");
                    body.OpenComponent<MudButton>(116);
                    body.AddComponentParameter(117, "Variant", ViewModel.TextConfig.IsBold ? Variant.Filled : Variant.Outlined);
                    body.AddComponentParameter(118, "Color", ViewModel.TextConfig.IsBold ? Color.Primary : Color.Default);
                    body.AddComponentParameter(119, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ViewModel.ToggleBold(); }));
                    body.AddComponentParameter(120, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.6 10.79c.97-.67 1.65-1.77 1.65-2.79 0-2.26-1.75-4-4-4H7v14h7.04c2.09 0 3.71-1.7 3.71-3.79 0-1.52-.86-2.82-2.15-3.42zM10 6.5h3c.83 0 1.5.67 1.5 1.5s-.67 1.5-1.5 1.5h-3v-3zm3.5 9H10v-3h3.5c.83 0 1.5.67 1.5 1.5s-.67 1.5-1.5 1.5z\"/>");
                    body.AddComponentParameter(121, "Size", Size.Small);
                    body.AddComponentParameter(122, "Style", "border-radius:20px;font-weight:700;text-transform:none;");
                    body.AddAttribute(123, "ChildContent", (RenderFragment)(t => t.AddMarkupContent(124, "Gras")));
                    body.CloseComponent();
                    body.OpenComponent<MudButton>(126);
                    body.AddComponentParameter(127, "Variant", ViewModel.TextConfig.IsItalic ? Variant.Filled : Variant.Outlined);
                    body.AddComponentParameter(128, "Color", ViewModel.TextConfig.IsItalic ? Color.Primary : Color.Default);
                    body.AddComponentParameter(129, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ViewModel.ToggleItalic(); }));
                    body.AddComponentParameter(130, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 4v3h2.21l-3.42 8H6v3h8v-3h-2.21l3.42-8H18V4z\"/>");
                    body.AddComponentParameter(131, "Size", Size.Small);
                    body.AddComponentParameter(132, "Style", "border-radius:20px;font-style:italic;text-transform:none;");
                    body.AddAttribute(133, "ChildContent", (RenderFragment)(t => t.AddMarkupContent(134, "Italique")));
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();

                    body.OpenElement(135, "div");
                    body.OpenComponent<MudText>(136);
                    body.AddComponentParameter(137, "Typo", Typo.overline);
                    body.AddComponentParameter(138, "Class", "kdlg-sec-label");
                    body.AddAttribute(139, "ChildContent", (RenderFragment)(t => t.AddContent(140, "Taille")));
                    body.CloseComponent();
                    body.OpenElement(142, "div");
                    body.AddAttribute(143, "class", "step-chips mt-1");
                    // The foreach variable is fresh on each iteration, so each chip's click lambda
                    // captures its own preset size.
                    foreach (var sz in _TextSizes)
                    {
                        body.OpenElement(144, "button");
                        body.AddAttribute(145, "type", "button");
                        // A trailing space is left when the chip is inactive, which is harmless in
                        // a class list.
                        body.AddAttribute(146, "class", "chip chip--sm " + (IsCurrentSize(sz.Size) ? "chip--active" : ""));
                        body.AddAttribute(147, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { SetFontSize(sz.Size); }));
                        body.OpenElement(148, "span");
                        body.AddAttribute(149, "class", "chip-title");
                        body.AddContent(150, sz.Label);
                        body.CloseElement();
                        body.CloseElement();
                    }
                    body.CloseElement();
                    body.CloseElement();
                }

                if (ViewModel.CanEditColors)
                {
                    body.OpenElement(151, "div");
                    body.OpenComponent<MudText>(152);
                    body.AddComponentParameter(153, "Typo", Typo.overline);
                    body.AddComponentParameter(154, "Class", "kdlg-sec-label");
                    body.AddAttribute(155, "ChildContent", (RenderFragment)(t => t.AddContent(156, "Couleur du texte")));
                    body.CloseComponent();
                    body.OpenElement(158, "div");
                    body.AddAttribute(159, "class", "d-flex flex-wrap gap-2 mt-1 align-center");
                    // One square swatch per option from GetTextColorOptions, with the current
                    // colour outlined and marked with a check.
                    foreach (var c in GetTextColorOptions())
                    {
                        // An unset ForeColor is compared as #111111, so the "Noir" swatch appears
                        // selected by default.
                        var selected = ColorOptionHelper.AreColorsEqual(ViewModel.TextConfig.ForeColor ?? "#111111", c.Hex);
                        body.OpenElement(160, "button");
                        body.AddAttribute(161, "type", "button");
                        // c is per-iteration, so each swatch writes its own hex through
                        // SetForeColor.
                        body.AddAttribute(162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { SetForeColor(c.Hex); }));
                        body.AddAttribute(163, "title", c.Label);
                        body.AddAttribute(164, "style", "width:36px;height:36px;border-radius:10px;background:" + c.Hex + ";border:" + (selected ? "3px solid var(--kiosk-accent)" : "1.5px solid rgba(0,0,0,0.15)") + ";cursor:pointer;display:flex;align-items:center;justify-content:center;position:relative;outline:none;");
                        body.AddAttribute(165, "class", selected ? "scale-105" : "");
                        if (selected)
                        {
                            body.OpenComponent<MudIcon>(166);
                            body.AddComponentParameter(167, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>");
                            body.AddComponentParameter(168, "Size", Size.Small);
                            // The check mark is drawn black on light swatches and white on dark
                            // ones, using the same brightness test as the preview.
                            body.AddComponentParameter(169, "Style", IsLightColor(c.Hex) ? "color:#000;" : "color:#fff;");
                            body.CloseComponent();
                        }
                        body.CloseElement();
                    }
                    body.CloseElement();
                    body.CloseElement();
                }
                body.CloseElement();
            }
            else
            {
                // Advanced mode: font family, typography, colours, alignment, dimensions and
                // multilingual text, each gated by its own permission flag.
                body.OpenElement(170, "div");
                body.AddAttribute(171, "class", "d-flex flex-column gap-3 mt-3");

                if (ViewModel.CanEditFontFamily)
                {
                    body.OpenElement(172, "div");
                    body.OpenComponent<MudText>(173);
                    body.AddComponentParameter(174, "Typo", Typo.overline);
                    body.AddComponentParameter(175, "Class", "kdlg-sec-label");
                    body.AddAttribute(176, "ChildContent", (RenderFragment)(t => t.AddContent(177, "Police")));
                    body.CloseComponent();
                    body.OpenElement(179, "div");
                    body.AddAttribute(180, "class", "kpc-wrap mt-1");
                    body.OpenElement(181, "button");
                    body.AddAttribute(182, "type", "button");
                    body.AddAttribute(183, "class", "kpc-card");
                    // The card opens the view model's font picker; the dialog itself only shows
                    // the current choice.
                    body.AddAttribute(184, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OpenFontFamilyPicker));
                    body.OpenElement(185, "div");
                    body.AddAttribute(186, "class", "fp-pick-preview");
                    // With no family set, the sample inherits the page font; otherwise the name is
                    // quoted, as in the preview style.
                    body.AddAttribute(187, "style", "font-family: " + (ViewModel.TextConfig.FontFamily == null ? "inherit" : "'" + ViewModel.TextConfig.FontFamily + "'"));
                    body.AddContent(188, "Aa");
                    body.CloseElement();
                    body.OpenElement(190, "div");
                    body.AddAttribute(191, "style", "display:flex;flex-direction:column;gap:1px;flex:1;min-width:0;");
                    body.OpenElement(192, "span");
                    body.AddAttribute(193, "style", "font-size:15px;font-weight:600;");
                    body.AddContent(194, ViewModel.FontFamilyLabel);
                    body.CloseElement();
                    body.OpenElement(196, "span");
                    body.AddAttribute(197, "style", "font-size:12px;color:#9CA3AF;");
                    body.AddContent(198, ViewModel.FontFamilyHint);
                    body.CloseElement();
                    body.CloseElement();
                    body.OpenComponent<MudIcon>(200);
                    body.AddComponentParameter(201, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6z\"/>");
                    body.AddComponentParameter(202, "Size", Size.Small);
                    body.AddComponentParameter(203, "Class", "kpc-chevron");
                    body.CloseComponent();
                    body.CloseElement();
                    // The reset button appears only when the view model reports an override to
                    // remove.
                    if (ViewModel.HasFontOverride)
                    {
                        body.OpenComponent<MudIconButton>(204);
                        body.AddComponentParameter(205, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                        body.AddComponentParameter(206, "Size", Size.Small);
                        body.AddComponentParameter(207, "Color", Color.Default);
                        body.AddComponentParameter(208, "Class", "kpc-reset");
                        body.AddComponentParameter(209, "title", "Retirer la surcharge de police");
                        body.AddComponentParameter(210, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ResetFontFamily));
                        body.CloseComponent();
                    }
                    body.CloseElement();
                    body.CloseElement();
                }

                if (ViewModel.CanEditFont)
                {
                    body.OpenElement(211, "div");
                    body.OpenComponent<MudText>(212);
                    body.AddComponentParameter(213, "Typo", Typo.overline);
                    body.AddComponentParameter(214, "Class", "kdlg-sec-label");
                    body.AddAttribute(215, "ChildContent", (RenderFragment)(t => t.AddContent(216, "Typographie")));
                    body.CloseComponent();
                    body.OpenElement(218, "div");
                    body.AddAttribute(219, "class", "d-flex align-center flex-wrap gap-3 mt-1");
                    // Shows 14 when FontSize is null, matching the preview default. Min and Max
                    // mirror the clamp in OnFontSizeValue.
                    body.OpenComponent<MudNumericField<int>>(220);
                    body.AddComponentParameter(221, "Value", ViewModel.TextConfig.FontSize ?? 14);
                    body.AddComponentParameter(222, "ValueChanged", EventCallback.Factory.Create<int>(this, OnFontSizeValue));
                    body.AddComponentParameter(223, "Min", 8);
                    body.AddComponentParameter(224, "Max", 200);
                    body.AddComponentParameter(225, "Variant", Variant.Outlined);
                    body.AddComponentParameter(226, "Margin", Margin.Dense);
                    body.AddComponentParameter(227, "Adornment", Adornment.End);
                    body.AddComponentParameter(228, "AdornmentText", "pt");
                    body.AddComponentParameter(229, "Style", "max-width:130px;");
                    body.CloseComponent();
                    // Four toggles: bold, italic, underline and strikethrough. Each is filled and
                    // primary when its flag is set, and each calls its view-model Toggle method.
                    body.OpenComponent<MudButtonGroup>(231);
                    body.AddComponentParameter(232, "OverrideStyles", false);
                    body.AddAttribute(233, "ChildContent", (RenderFragment)(group =>
                    {
                        group.OpenComponent<MudButton>(234);
                        group.AddComponentParameter(235, "Variant", ViewModel.TextConfig.IsBold ? Variant.Filled : Variant.Outlined);
                        group.AddComponentParameter(236, "Color", ViewModel.TextConfig.IsBold ? Color.Primary : Color.Default);
                        group.AddComponentParameter(237, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ViewModel.ToggleBold(); }));
                        group.AddAttribute(238, "ChildContent", (RenderFragment)(t => t.AddMarkupContent(239, "<b>B</b>")));
                        group.CloseComponent();
                        group.OpenComponent<MudButton>(241);
                        group.AddComponentParameter(242, "Variant", ViewModel.TextConfig.IsItalic ? Variant.Filled : Variant.Outlined);
                        group.AddComponentParameter(243, "Color", ViewModel.TextConfig.IsItalic ? Color.Primary : Color.Default);
                        group.AddComponentParameter(244, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ViewModel.ToggleItalic(); }));
                        group.AddAttribute(245, "ChildContent", (RenderFragment)(t => t.AddMarkupContent(246, "<i>I</i>")));
                        group.CloseComponent();
                        group.OpenComponent<MudButton>(248);
                        group.AddComponentParameter(249, "Variant", ViewModel.TextConfig.IsUnderLine ? Variant.Filled : Variant.Outlined);
                        group.AddComponentParameter(250, "Color", ViewModel.TextConfig.IsUnderLine ? Color.Primary : Color.Default);
                        group.AddComponentParameter(251, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ViewModel.ToggleUnderline(); }));
                        group.AddAttribute(252, "ChildContent", (RenderFragment)(t => t.AddMarkupContent(253, "<u>U</u>")));
                        group.CloseComponent();
                        group.OpenComponent<MudButton>(255);
                        group.AddComponentParameter(256, "Variant", ViewModel.TextConfig.IsStrikethrough ? Variant.Filled : Variant.Outlined);
                        group.AddComponentParameter(257, "Color", ViewModel.TextConfig.IsStrikethrough ? Color.Primary : Color.Default);
                        group.AddComponentParameter(258, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ViewModel.ToggleStrikethrough(); }));
                        group.AddAttribute(259, "ChildContent", (RenderFragment)(t => t.AddMarkupContent(260, "<s>S</s>")));
                        group.CloseComponent();
                    }));
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();
                }

                // Colour cards open view-model pickers and resets. Unset values display "-", while
                // the dot falls back to #111111 for text and transparent for the background.
                if (ViewModel.CanEditColors)
                {
                    body.OpenElement(261, "div");
                    body.OpenComponent<MudText>(262);
                    body.AddComponentParameter(263, "Typo", Typo.overline);
                    body.AddComponentParameter(264, "Class", "kdlg-sec-label");
                    body.AddAttribute(265, "ChildContent", (RenderFragment)(t => t.AddContent(266, "Couleurs")));
                    body.CloseComponent();
                    body.OpenElement(268, "div");
                    body.AddAttribute(269, "class", "kdlg-props-list mt-1");
                    body.OpenComponent<KioskPropCard>(270);
                    body.AddComponentParameter(271, "Title", "Texte");
                    body.AddComponentParameter(272, "ColorDot", ViewModel.TextConfig.ForeColor ?? "#111111");
                    body.AddComponentParameter(273, "Value", ViewModel.TextConfig.ForeColor ?? "-");
                    body.AddComponentParameter(274, "OnClick", EventCallback.Factory.Create(this, () => { ViewModel.SelectForeColor(); }));
                    body.AddComponentParameter(275, "OnReset", EventCallback.Factory.Create(this, () => { ViewModel.ResetForeColor(); }));
                    body.AddComponentParameter(276, "ResetTitle", "Couleur texte par défaut");
                    body.CloseComponent();
                    body.OpenComponent<KioskPropCard>(278);
                    body.AddComponentParameter(279, "Title", "Fond");
                    body.AddComponentParameter(280, "ColorDot", ViewModel.TextConfig.BackColor ?? "transparent");
                    body.AddComponentParameter(281, "Value", ViewModel.TextConfig.BackColor ?? "-");
                    body.AddComponentParameter(282, "OnClick", EventCallback.Factory.Create(this, () => { ViewModel.SelectBackColor(); }));
                    body.AddComponentParameter(283, "OnReset", EventCallback.Factory.Create(this, () => { ViewModel.ResetBackColor(); }));
                    body.AddComponentParameter(284, "ResetTitle", "Couleur de fond par défaut");
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();
                }

                // Alignment cards open the choice dialogs built by SelectHorizontal and
                // SelectVertical.
                if (ViewModel.CanEditAlignment)
                {
                    body.OpenElement(285, "div");
                    body.OpenComponent<MudText>(286);
                    body.AddComponentParameter(287, "Typo", Typo.overline);
                    body.AddComponentParameter(288, "Class", "kdlg-sec-label");
                    body.AddAttribute(289, "ChildContent", (RenderFragment)(t => t.AddContent(290, "Alignement")));
                    body.CloseComponent();
                    body.OpenElement(292, "div");
                    body.AddAttribute(293, "class", "kdlg-props-list mt-1");
                    body.OpenComponent<KioskPropCard>(294);
                    body.AddComponentParameter(295, "Title", "Horizontal");
                    body.AddComponentParameter(296, "Icon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><polygon points=\"11,2 13,2 13,7 21,7 21,10 13,10 13,14 18,14 18,17 13,17 13,22 11,22 11,17 6,17 6,14 11,14 11,10 3,10 3,7 11,7\"/>");
                    body.AddComponentParameter(297, "Value", GetHAlignLabel(ViewModel.TextConfig.HorizontalTextAlignment));
                    body.AddComponentParameter(298, "OnClick", EventCallback.Factory.Create(this, SelectHorizontal));
                    body.CloseComponent();
                    body.OpenComponent<KioskPropCard>(300);
                    body.AddComponentParameter(301, "Title", "Vertical");
                    body.AddComponentParameter(302, "Icon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><polygon points=\"22,11 17,11 17,6 14,6 14,11 10,11 10,3 7,3 7,11 1.84,11 1.84,13 7,13 7,21 10,21 10,13 14,13 14,18 17,18 17,13 22,13\"/>");
                    body.AddComponentParameter(303, "Value", GetVAlignLabel(ViewModel.TextConfig.VerticalTextAlignment));
                    body.AddComponentParameter(304, "OnClick", EventCallback.Factory.Create(this, SelectVertical));
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();
                }

                // CanEditSize gates the whole section, and each card has its own flag, so the
                // section label can appear with no cards under it.
                if (ViewModel.CanEditSize)
                {
                    body.OpenElement(305, "div");
                    body.OpenComponent<MudText>(306);
                    body.AddComponentParameter(307, "Typo", Typo.overline);
                    body.AddComponentParameter(308, "Class", "kdlg-sec-label");
                    body.AddAttribute(309, "ChildContent", (RenderFragment)(t => t.AddContent(310, "Dimensions")));
                    body.CloseComponent();
                    body.OpenElement(312, "div");
                    body.AddAttribute(313, "class", "kdlg-props-list mt-1");
                    if (ViewModel.CanEditHeight)
                    {
                        body.OpenComponent<KioskPropCard>(314);
                        body.AddComponentParameter(315, "Title", "Hauteur");
                        body.AddComponentParameter(316, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g/><polygon points=\"13,6.99 16,6.99 12,3 8,6.99 11,6.99 11,17.01 8,17.01 12,21 16,17.01 13,17.01\"/></g>");
                        // Height and width are shown with their default ToString formatting, or
                        // "-" when unset.
                        body.AddComponentParameter(317, "Value", ViewModel.TextConfig.Height?.ToString() ?? "-");
                        body.AddComponentParameter(318, "OnClick", EventCallback.Factory.Create(this, () => { ViewModel.SelectHeight(); }));
                        body.AddComponentParameter(319, "OnReset", EventCallback.Factory.Create(this, () => { ViewModel.ResetHeight(); }));
                        body.CloseComponent();
                    }
                    if (ViewModel.CanEditWidth)
                    {
                        body.OpenComponent<KioskPropCard>(320);
                        body.AddComponentParameter(321, "Title", "Largeur");
                        body.AddComponentParameter(322, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6.99 11L3 15l3.99 4v-3H14v-2H6.99v-3zM21 9l-3.99-4v3H10v2h7.01v3L21 9z\"/>");
                        body.AddComponentParameter(323, "Value", ViewModel.TextConfig.Width?.ToString() ?? "-");
                        body.AddComponentParameter(324, "OnClick", EventCallback.Factory.Create(this, () => { ViewModel.SelectWidth(); }));
                        body.AddComponentParameter(325, "OnReset", EventCallback.Factory.Create(this, () => { ViewModel.ResetWidth(); }));
                        body.CloseComponent();
                    }
                    if (ViewModel.CanEditMargin)
                    {
                        body.OpenComponent<KioskPropCard>(326);
                        body.AddComponentParameter(327, "Title", "Marge");
                        body.AddComponentParameter(328, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18 9v4H6V9H4v6h16V9z\"/>");
                        body.AddComponentParameter(329, "Value", ViewModel.TextConfig.Margin ?? "-");
                        body.AddComponentParameter(330, "OnClick", EventCallback.Factory.Create(this, () => { ViewModel.SelectMargin(); }));
                        body.AddComponentParameter(331, "OnReset", EventCallback.Factory.Create(this, () => { ViewModel.ResetMargin(); }));
                        body.CloseComponent();
                    }
                    if (ViewModel.CanEditCornerRadius)
                    {
                        body.OpenComponent<KioskPropCard>(332);
                        body.AddComponentParameter(333, "Title", "Arrondi");
                        body.AddComponentParameter(334, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><g><path d=\"M19,19h2v2h-2V19z M19,17h2v-2h-2V17z M3,13h2v-2H3V13z M3,17h2v-2H3V17z M3,9h2V7H3V9z M3,5h2V3H3V5z M7,5h2V3H7V5z M15,21h2v-2h-2V21z M11,21h2v-2h-2V21z M15,21h2v-2h-2V21z M7,21h2v-2H7V21z M3,21h2v-2H3V21z M21,8c0-2.76-2.24-5-5-5h-5v2h5 c1.65,0,3,1.35,3,3v5h2V8z\"/></g></g></g>");
                        // An unset corner radius displays as "0" rather than "-".
                        body.AddComponentParameter(335, "Value", ViewModel.TextConfig.CornerRadius ?? "0");
                        body.AddComponentParameter(336, "OnClick", EventCallback.Factory.Create(this, () => { ViewModel.SelectCornerRadius(); }));
                        body.AddComponentParameter(337, "OnReset", EventCallback.Factory.Create(this, () => { ViewModel.ResetCornerRadius(); }));
                        body.AddComponentParameter(338, "ResetTitle", "Arrondi par défaut");
                        body.CloseComponent();
                    }
                    body.CloseElement();
                    body.CloseElement();
                }

                // In advanced mode all four language fields are always shown; there is no language
                // expand toggle here.
                if (ViewModel.CanEditText)
                {
                    body.OpenElement(339, "div");
                    body.OpenComponent<MudText>(340);
                    body.AddComponentParameter(341, "Typo", Typo.overline);
                    body.AddComponentParameter(342, "Class", "kdlg-sec-label");
                    body.AddAttribute(343, "ChildContent", (RenderFragment)(t => t.AddContent(344, "Textes multilingues")));
                    body.CloseComponent();
                    body.OpenElement(346, "div");
                    body.AddAttribute(347, "class", "d-flex flex-column gap-2 mt-1");
                    body.AddContent(348, LangField("FR", ViewModel.TextConfig.TextFR, v => ViewModel.TextConfig.TextFR = v));
                    body.AddContent(350, LangField("EN", ViewModel.TextConfig.TextEN, v => ViewModel.TextConfig.TextEN = v));
                    body.AddContent(352, LangField("DE", ViewModel.TextConfig.TextDE, v => ViewModel.TextConfig.TextDE = v));
                    body.AddContent(354, LangField("ES", ViewModel.TextConfig.TextES, v => ViewModel.TextConfig.TextES = v));
                    body.CloseElement();
                    body.OpenComponent<MudButton>(356);
                    body.AddComponentParameter(357, "Class", "mt-2");
                    body.AddComponentParameter(358, "FullWidth", true);
                    body.AddComponentParameter(359, "Variant", Variant.Outlined);
                    body.AddComponentParameter(360, "Color", Color.Primary);
                    // Same enablement rule as the simple-mode AI button.
                    body.AddComponentParameter(361, "Disabled", !ViewModel.CanGenerateAIPrompt || _AiLoading);
                    body.AddComponentParameter(362, "StartIcon", _AiLoading ? null : AiIcon);
                    body.AddComponentParameter(363, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenAIPanel));
                    body.AddAttribute(364, "ChildContent", (RenderFragment)(t =>
                    {
                        if (_AiLoading)
                        {
                            t.OpenComponent<MudProgressCircular>(365);
                            t.AddComponentParameter(366, "Size", Size.Small);
                            t.AddComponentParameter(367, "Indeterminate", true);
                            t.AddComponentParameter(368, "Class", "mr-2");
                            t.CloseComponent();
                            t.OpenElement(370, "span");
                            t.AddMarkupContent(371, "Traduction en cours… ");
                            t.AddContent(372, FormatElapsed(_AiElapsedSeconds));
                            t.CloseElement();
                        }
                        else
                        {
                            t.OpenElement(373, "span");
                            t.AddMarkupContent(374, "Aide IA – Traduire ");
                            // Label text is "Aide IA – Traduire " followed by the qualifier loaded
                            // in OnInitialized.
                            t.AddContent(375, _AiQualifier);
                            t.CloseElement();
                        }
                    }));
                    body.CloseComponent();
                    if (_AiLoading)
                    {
                        body.OpenComponent<MudText>(376);
                        body.AddComponentParameter(377, "Typo", Typo.caption);
                        body.AddComponentParameter(378, "Align", Align.Center);
                        body.AddComponentParameter(379, "Style", "color:#D97706;");
                        body.AddComponentParameter(380, "Class", "mt-1");
                        body.AddAttribute(381, "ChildContent", (RenderFragment)(t => t.AddMarkupContent(382, "⚠ Cela peut prendre du temps, merci de ne pas fermer la page.")));
                        body.CloseComponent();
                    }
                    // Shown whenever CanGenerateAIPrompt is false, with a message asking for the
                    // French text first.
                    if (!ViewModel.CanGenerateAIPrompt)
                    {
                        body.OpenComponent<MudText>(383);
                        body.AddComponentParameter(384, "Typo", Typo.caption);
                        body.AddComponentParameter(385, "Align", Align.Center);
                        body.AddComponentParameter(386, "Color", Color.Secondary);
                        body.AddComponentParameter(387, "Class", "mt-1");
                        body.AddAttribute(388, "ChildContent", (RenderFragment)(t => t.AddMarkupContent(389, "Saisissez d'abord le texte en français.")));
                        body.CloseComponent();
                    }
                    if (_AiError != null)
                    {
                        body.OpenComponent<MudText>(390);
                        body.AddComponentParameter(391, "Typo", Typo.caption);
                        body.AddComponentParameter(392, "Align", Align.Center);
                        body.AddComponentParameter(393, "Color", Color.Error);
                        body.AddComponentParameter(394, "Class", "mt-1");
                        body.AddAttribute(395, "ChildContent", (RenderFragment)(t => t.AddContent(396, _AiError)));
                        body.CloseComponent();
                    }
                    body.CloseElement();
                }
                body.CloseElement();
            }

            // Rendered in both modes, after the mode-specific sections.
            if (ViewModel.ShowCaisseTranslationHint)
            {
                body.OpenComponent<MudAlert>(397);
                body.AddComponentParameter(398, "Severity", Severity.Info);
                body.AddComponentParameter(399, "Dense", true);
                body.AddComponentParameter(400, "Variant", Variant.Outlined);
                body.AddComponentParameter(401, "Class", "mt-3");
                body.AddAttribute(402, "ChildContent", (RenderFragment)(t => t.AddContent(403, "La traduction se fait sur la caisse")));
                body.CloseComponent();
            }
        }));
        // Closing the shell here keeps the overlay and stylesheet outside it.
        builder.CloseComponent();

        // Modal review overlay drawn while a proposal exists. A click on the backdrop discards the
        // proposal.
        if (_AiProposal is not null)
        {
            builder.OpenElement(404, "div");
            builder.AddAttribute(405, "class", "ai-overlay");
            builder.AddAttribute(406, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DiscardProposal));
            builder.OpenElement(407, "div");
            builder.AddAttribute(408, "class", "ai-review-panel");
            // Stops clicks inside the panel from reaching the backdrop's onclick, which would
            // otherwise discard the proposal.
            builder.AddEventStopPropagationAttribute(409, "onclick", true);
            builder.OpenElement(410, "div");
            builder.AddAttribute(411, "class", "ai-panel-header");
            builder.AddMarkupContent(412, "<span class=\"ai-panel-title\">Traductions proposées par l'IA</span>");
            builder.OpenElement(413, "button");
            builder.AddAttribute(414, "type", "button");
            builder.AddAttribute(415, "class", "ai-panel-close");
            builder.AddAttribute(416, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DiscardProposal));
            builder.AddMarkupContent(417, "<svg viewBox=\"0 0 24 24\" width=\"22\" height=\"22\" fill=\"currentColor\"><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"></path></svg>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(419, "div");
            builder.AddAttribute(420, "class", "ai-review-body");
            builder.AddMarkupContent(421, "<p class=\"ai-review-hint\">Vérifiez avant d'appliquer — l'IA peut se tromper.</p>");
            // Compares each current translation with the proposed one, in the order EN, ES, DE.
            // French is not listed because it is the source text.
            builder.AddContent(422, ReviewRow("EN", ViewModel.TextConfig.TextEN, _AiProposal.EN));
            builder.AddContent(424, ReviewRow("ES", ViewModel.TextConfig.TextES, _AiProposal.ES));
            builder.AddContent(426, ReviewRow("DE", ViewModel.TextConfig.TextDE, _AiProposal.DE));
            builder.CloseElement();

            builder.OpenElement(428, "div");
            builder.AddAttribute(429, "class", "ai-panel-footer");
            builder.OpenElement(430, "button");
            builder.AddAttribute(431, "type", "button");
            builder.AddAttribute(432, "class", "ai-footer-btn ai-footer-btn--cancel");
            builder.AddAttribute(433, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DiscardProposal));
            builder.AddContent(434, "Annuler");
            builder.CloseElement();
            builder.OpenElement(436, "button");
            builder.AddAttribute(437, "type", "button");
            builder.AddAttribute(438, "class", "ai-footer-btn ai-footer-btn--apply");
            builder.AddAttribute(439, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ApplyProposal));
            builder.AddMarkupContent(440, "Appliquer les traductions");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // The stylesheet is emitted as raw markup on every render, after the shell and any
        // overlay.
        builder.AddMarkupContent(441, StyleSheet);
    }

    /// <summary>
    /// Builds one comparison row. A row is flagged as changed when the current and proposed strings
    /// differ ordinally: null vs null is unchanged, and null vs "" is changed.
    /// </summary>
    private RenderFragment ReviewRow(string lang, string? current, string? proposed) => builder =>
    {
        var changed = !string.Equals(current, proposed, StringComparison.Ordinal);
        builder.OpenElement(442, "div");
        builder.AddAttribute(443, "class", "review-row " + (changed ? "review-row--changed" : ""));
        builder.OpenElement(444, "span");
        builder.AddAttribute(445, "class", "review-lang");
        builder.AddContent(446, lang);
        builder.CloseElement();
        builder.OpenElement(448, "div");
        builder.AddAttribute(449, "class", "review-values");
        // The struck-through old value and the arrow appear only when the current text is
        // non-blank; otherwise only the proposed value is shown.
        if (!string.IsNullOrWhiteSpace(current))
        {
            builder.OpenElement(450, "span");
            builder.AddAttribute(451, "class", "review-old");
            builder.AddContent(452, current);
            builder.CloseElement();
            builder.AddMarkupContent(454, "<svg class=\"review-arrow\" viewBox=\"0 0 16 16\" width=\"14\" height=\"14\" fill=\"currentColor\"><path d=\"M8 3l5 5-5 5-1.4-1.4L9.2 9H3V7h6.2L6.6 4.4z\"></path></svg>");
        }
        builder.OpenElement(455, "span");
        builder.AddAttribute(456, "class", "review-new");
        builder.AddContent(457, proposed);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    };

    /// <summary>
    /// Builds one language text field bound to value. Edits and the adornment dialog both write
    /// through setter.
    /// </summary>
    private RenderFragment LangField(string label, string? value, Action<string> setter) => builder =>
    {
        builder.OpenComponent<MudTextField<string>>(458);
        builder.AddComponentParameter(459, "Value", value);
        builder.AddComponentParameter(460, "Label", label);
        builder.AddComponentParameter(461, "ValueChanged", EventCallback.Factory.Create<string>(this, (string v) =>
        {
            // A null from the field is stored as an empty string, so clearing a field leaves ""
            // rather than null. TranslatedCount treats both as untranslated.
            setter(v ?? string.Empty);
            StateHasChanged();
        }));
        builder.AddComponentParameter(462, "Variant", Variant.Outlined);
        builder.AddComponentParameter(463, "Margin", Margin.Dense);
        // Immediate makes MudBlazor raise ValueChanged while typing rather than on blur, so the
        // preview and the count update per keystroke.
        builder.AddComponentParameter(464, "Immediate", true);
        builder.AddComponentParameter(465, "Adornment", Adornment.End);
        builder.AddComponentParameter(466, "AdornmentIcon", "<path d=\"M20 5H4c-1.1 0-1.99.9-1.99 2L2 17c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V7c0-1.1-.9-2-2-2zm-9 3h2v2h-2V8zm0 3h2v2h-2v-2zM8 8h2v2H8V8zm0 3h2v2H8v-2zm-1 2H5v-2h2v2zm0-3H5V8h2v2zm9 7H8v-2h8v2zm0-4h-2v-2h2v2zm0-3h-2V8h2v2zm3 3h-2v-2h2v2zm0-3h-2V8h2v2z\"/><path d=\"M0 0h24v24H0zm0 0h24v24H0z\" fill=\"none\"/>");
        // Opens the entry dialog prefilled with the value captured when this fragment was built;
        // each render rebuilds the fragment, so the prefill stays current.
        builder.AddComponentParameter(467, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { OpenEntryForLang(label, value!, setter); }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Inline CSS appended at the end of each render. It defines, among others, the preview stage
    /// height and the AI overlay, review panel and review row classes used in BuildRenderTree.
    /// </summary>
    private const string StyleSheet = """
<style>
    .dlg-box { max-width: min(820px, 95vw); }

    .preview-stage {
        width: 100%;
        height: 220px;
        display: flex;
        align-items: center;
        justify-content: center;
        overflow: hidden;
        padding: 8px 0;
        box-sizing: border-box;
    }

    .sz-stepper {
        display: inline-flex; align-items: stretch; height: 56px;
        border-radius: 14px; border: 1px solid rgba(0,0,0,0.10); background: #FAFAF8; overflow: hidden;
        box-shadow: 0 1px 2px rgba(0,0,0,0.03);
    }
    .sz-stepper-btn {
        width: 56px; border: none; background: transparent; cursor: pointer; color: #555;
        display: flex; align-items: center; justify-content: center; transition: background .15s; touch-action: manipulation;
    }
    .sz-stepper-btn:hover { background: #F0EFEA; color: #111; }
    .sz-stepper-btn:disabled { opacity: 0.3; cursor: not-allowed; }
    .sz-stepper-val {
        min-width: 64px; display: flex; align-items: center; justify-content: center;
        font-size: 18px; font-weight: 700; color: #111; border-left: 1px solid rgba(0,0,0,0.06); border-right: 1px solid rgba(0,0,0,0.06);
    }

    .style-toggles { display: flex; gap: 8px; }
    .style-toggle-btn {
        width: 56px; height: 56px; border-radius: 14px; border: 1px solid rgba(0,0,0,0.10);
        background: #FAFAF8; cursor: pointer; color: #555; font-size: 18px; font-weight: 600;
        display: flex; align-items: center; justify-content: center; transition: all .15s;
        box-shadow: 0 1px 2px rgba(0,0,0,0.03); touch-action: manipulation;
    }
    .style-toggle-btn:hover { border-color: rgba(0,0,0,0.2); }
    .style-toggle-btn.on { background: #111; border-color: #111; color: #fff; }

    .lang-row { display: flex; align-items: center; gap: 8px; }
    .lang-kbd-btn {
        width: 52px; height: 52px; border-radius: 12px; border: 1px solid rgba(0,0,0,0.12);
        background: #F9F8F5; cursor: pointer; color: #555; flex-shrink: 0;
        display: flex; align-items: center; justify-content: center; touch-action: manipulation;
    }
    .lang-kbd-btn:hover { background: #F0EFEA; color: #111; }

    .ai-btn {
        width: 100%; display: flex; align-items: center; justify-content: center; gap: 8px;
        padding: 14px 16px; border-radius: 14px;
        border: 1px solid rgba(99,102,241,0.3);
        background: rgba(99,102,241,0.05); color: #4F46E5;
        font-size: 14px; font-weight: 600; cursor: pointer; transition: all .15s;
        touch-action: manipulation;
    }
    .ai-btn:hover:not(:disabled) { background: rgba(99,102,241,0.1); border-color: rgba(99,102,241,0.5); }
    .ai-btn--disabled, .ai-btn:disabled { opacity: 0.4; cursor: not-allowed; }
    .ai-hint { margin: 6px 0 0; font-size: 13px; color: #9CA3AF; text-align: center; }
    .ai-hint--err { color: #DC2626; font-weight: 600; }
    .ai-hint--warn { color: #D97706; font-weight: 500; }

    /* ── AI Review panel ── */
    .ai-overlay {
        position: fixed; inset: 0; z-index: 10000;
        background: rgba(0,0,0,0.45); backdrop-filter: blur(4px);
        display: flex; align-items: center; justify-content: center; padding: 16px;
    }
    .ai-review-panel {
        background: #F4F3EF; border-radius: 20px; width: 100%; max-width: 480px;
        box-shadow: 0 24px 64px rgba(0,0,0,0.28);
        display: flex; flex-direction: column; max-height: 90vh; overflow: hidden;
    }
    .ai-panel-header {
        display: flex; align-items: center; justify-content: space-between;
        padding: 18px 20px 14px; border-bottom: 1px solid rgba(0,0,0,0.07);
    }
    .ai-panel-title { font-size: 17px; font-weight: 700; color: #111; }
    .ai-panel-close {
        width: 36px; height: 36px; border-radius: 10px; border: none;
        background: rgba(0,0,0,0.06); cursor: pointer; color: #555;
        display: flex; align-items: center; justify-content: center;
    }
    .ai-panel-close:hover { background: rgba(0,0,0,0.1); color: #111; }
    .ai-review-body { display: flex; flex-direction: column; gap: 8px; padding: 16px 20px; overflow-y: auto; }
    .ai-review-hint { font-size: 12px; color: #9CA3AF; margin: 0 0 4px; }
    .review-row {
        display: flex; align-items: flex-start; gap: 12px;
        padding: 12px 14px; border-radius: 12px;
        background: #fff; border: 1px solid rgba(0,0,0,0.08);
    }
    .review-row--changed { border-color: rgba(99,102,241,0.3); background: rgba(99,102,241,0.04); }
    .review-lang { font-size: 13px; font-weight: 700; color: #9CA3AF; flex-shrink: 0; width: 28px; padding-top: 1px; }
    .review-values { display: flex; align-items: center; gap: 8px; flex-wrap: wrap; flex: 1; min-width: 0; }
    .review-old { font-size: 14px; color: #9CA3AF; text-decoration: line-through; word-break: break-word; }
    .review-arrow { color: #9CA3AF; flex-shrink: 0; }
    .review-new { font-size: 14px; color: #111; font-weight: 600; word-break: break-word; }
    .ai-panel-footer {
        display: flex; gap: 10px; padding: 14px 20px;
        border-top: 1px solid rgba(0,0,0,0.07);
    }
    .ai-footer-btn {
        flex: 1; padding: 14px; border-radius: 14px; font-size: 15px;
        font-weight: 600; cursor: pointer; border: none; touch-action: manipulation;
    }
    .ai-footer-btn--cancel { background: #E5E4E0; color: #555; }
    .ai-footer-btn--cancel:hover { background: #DDDCD8; }
    .ai-footer-btn--apply { background: #111; color: #fff; }
    .ai-footer-btn--apply:hover { background: #333; }

    /* ── Spinner ── */
    .ai-spinner {
        width: 16px; height: 16px; border-radius: 50%; flex-shrink: 0;
        border: 2px solid rgba(99,102,241,0.3); border-top-color: #4F46E5;
        animation: ai-spin 0.7s linear infinite;
    }
    @keyframes ai-spin { to { transform: rotate(360deg); } }

    .caisse-info-card {
        display: flex; align-items: center; gap: 12px;
        background: #EFF6FF; border: 1px solid #BFDBFE; border-radius: 14px;
        padding: 16px 18px;
    }
    .caisse-info-icon { color: #2563EB; flex-shrink: 0; }
    .caisse-info-text { font-size: 15px; font-weight: 600; color: #1D4ED8; }

    .fp-pick-row { display: flex; align-items: center; gap: 8px; }
    .fp-pick-btn {
        display: flex; align-items: center; gap: 14px; flex: 1;
        padding: 14px 16px; border-radius: 14px;
        border: 1px solid rgba(0,0,0,0.10); background: #FAFAF8;
        cursor: pointer; text-align: left; transition: all .15s;
        touch-action: manipulation;
    }
    .fp-pick-btn:hover { border-color: rgba(0,0,0,0.2); background: #F4F3EF; }
    .fp-pick-preview {
        width: 48px; height: 48px; border-radius: 10px;
        background: #fff; border: 1px solid rgba(0,0,0,0.08);
        display: flex; align-items: center; justify-content: center;
        font-size: 22px; color: #111; flex-shrink: 0;
    }
    .fp-pick-info { display: flex; flex-direction: column; gap: 2px; flex: 1; min-width: 0; }
    .fp-pick-title { font-size: 16px; font-weight: 600; color: #111; }
    .fp-pick-hint { font-size: 12px; color: #9CA3AF; }
</style>
""";
}
