using System.Globalization;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using Brimera.Objects;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.UIConfig;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects.Kiosk;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs;

/// <summary>
/// Subscribes to dialog and config change events on initialisation and unsubscribes in Dispose;
/// overrides of Dispose must call the base to avoid leaked handlers.
/// </summary>
public abstract class KioskTabBase : ComponentBase, IDisposable
{
    [Inject] protected KioskConfigStateService ConfigService { get; set; }
    [Inject] protected Brimera.CarreWebComponents.Services.BlazorDialogService DialogService { get; set; }
    [Inject] protected KioskConfigBlazorModel Model { get; set; }
    [CascadingParameter(Name = "IsAdvancedMode")] protected bool IsAdvancedMode { get; set; }
    [CascadingParameter] protected bool OptionsPanelOpen { get; set; } = true;

    /// <summary>
    /// Only a service mode that is active counts: asking for a table marker on a disabled mode is
    /// ignored. Null config means not asked.
    /// </summary>
    protected bool IsTableMarkerAsked
    {
        get
        {
            var config = ConfigService.AppConfig;
            return config != null &&
                   ((config.IsEatInActive && config.IsEatInAskTableMarker) ||
                    (config.IsTakeAwayActive && config.IsTakeAwayAskTableMarker));
        }
    }

    protected bool IsCustomerNameAsked
    {
        get
        {
            var config = ConfigService.AppConfig;
            return config != null &&
                   ((config.IsEatInActive && config.IsEatInAskCustomerName) ||
                    (config.IsTakeAwayActive && config.IsTakeAwayAskCustomerName));
        }
    }

    protected bool ShowLocalAdvanced { get; set; }

    protected bool IsExpertMode => true;

    protected override void OnInitialized()
    {
        DialogService.OnDialogChanged += Refresh;
        ConfigService.OnConfigChanged += Refresh;
    }

    public virtual void Dispose()
    {
        DialogService.OnDialogChanged -= Refresh;
        ConfigService.OnConfigChanged -= Refresh;
        // Suppressing finalization keeps derived types with finalizers from running cleanup twice.
        GC.SuppressFinalize(this);
    }

    private void Refresh()
    {
        // The events may fire off the renderer's thread, so the rerender is marshalled through
        // InvokeAsync.
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// kiosk-height (≈ 1080 virtuel) vers cqw : pourcentage de la hauteur d'écran.
    /// Tient pour toutes les résolutions/orientations.
    /// </summary>
    protected const double ScreenK = 100.0 / 1080.0;

    /// <summary>Dernier sous-panneau ouvert (texte/image/bordure/logo). "" = jeu de boutons Depuis/Effacer/Fermer.</summary>
    protected string subPanel = "";

    /// <summary>
    /// Pourcentage de container pour une valeur en pixels (ref écran 1080p)
    /// </summary>
    protected static string Cqw(double px, double k) =>
        (px * k).ToString("0.###", CultureInfo.InvariantCulture) + "cqw";

    /// <summary>
    /// Pourcentage de l'écran pour une valeur en pixels (ref écran 1080p)
    /// </summary>
    protected static string ScreenCqw(double px) => Cqw(px, ScreenK);

    /// <summary>
    /// Pourcentage de l'écran pour une valeur en % de la hauteur de l'écran
    /// </summary>
    /// <param name="vh">% de la hauteur de l'écran.</param>
    /// <returns>CSS valide.</returns>
    protected static string ScreenVh(double vh) => ScreenCqw(vh * 1920 / 100);

     /// <summary>
     /// 12 px on the 1080 reference: 12*100/1080 ≈ 1.111cqw.
     /// </summary>
     protected internal static string BtnClassStyle => $"border-radius:{ScreenCqw(12)};font-weight:600;";

    protected string ModeChoiceClassStyle =>
        $"border-radius:{ScreenCqw(20)};background:{ConfigService.AppearanceConfig?.General?.Palette?.Surface};" +
        $"color:{ConfigService.AppearanceConfig?.General?.Palette?.OnSurface};font-weight:700;";

    /// <summary>
    /// 32% of 1920 = 614.4 px, then 614.4*100/1080 ≈ 56.889cqw.
    /// </summary>
    protected static string ModeChoiceImageClassStyle =>             $"max-height:{ScreenVh(32)};height:auto!important;";

    // Padding en 2% et l'ex 3.5rem ont été rejetés comme disproportionnés (ressenti validé).
    // Le titre du mode d'emploi reste ancré au cartouche (position:relative;top:0), avec les marges spécifiées.
    protected static string ScreenTitleStyle(UITextConfig title) =>
        $"position:relative;align-self:{VAlign(title?.VerticalTextAlignment)};justify-self:center;padding:{ScreenVh(2)} 3cqw 0;font-size:{ScreenCqw(38.4)};font-weight:500;" +
        TextStyle(title);

    protected static string OverlaySize(UIBorderConfig border) =>
        $"width:{Percent(border?.WidthPercentOrDefault)};height:{Percent(border?.HeightPercentOrDefault)};";

    /// <summary>
    /// Null becomes 100, and values are clamped to 1..100, so 0 gives "1%" and 150 gives "100%".
    /// </summary>
    protected static string Percent(double? value) =>
        Math.Clamp(value ?? 100, 1, 100).ToString("0.##", CultureInfo.InvariantCulture) + "%";

    /// <summary>Fragment CSS de la taille de police (id) pour la apartée, mise à l'échelle par k.</summary>
    protected static string CqwFont(UITextConfig c, double k, double fallbackPx = 14) =>
        "font-size:max(9px," + ((c?.FontSize ?? fallbackPx) * k).ToString("0.##", CultureInfo.InvariantCulture) + "cqw);";

    /// <summary>Style texte avec tailles relatives au conteneur (apartée), couleur optionnelle de repli.</summary>
    protected static string CardTextStyle(UITextConfig c, double k, double fallbackPx, string? color = null, bool colorFromPalette = false)
    {
        var s = new System.Text.StringBuilder();
        if (!colorFromPalette)
        {
            // With colorFromPalette set, the config's own ForeColor is ignored and only the passed
            // color is used.
            if (!string.IsNullOrEmpty(c?.ForeColor)) color = c!.ForeColor;
        }
        if (!string.IsNullOrEmpty(color)) s.Append("color:").Append(color).Append(';');
        if (!string.IsNullOrEmpty(c?.FontFamily)) s.Append("font-family:'").Append(c!.FontFamily).Append("';");
        s.Append(CqwFont(c, k, fallbackPx));
        if (c?.IsBold == true) s.Append("font-weight:700;");
        if (c?.IsItalic == true) s.Append("font-style:italic;");
        return s.ToString();
    }

     /// <summary>
     /// Text is picked in order Text, FR, EN, DE, ES; whitespace-only entries are skipped, and an
     /// empty string results if none has content.
     /// </summary>
     protected static string ResolveText(UITextConfig? cfg)
        => !string.IsNullOrWhiteSpace(cfg?.Text) ? cfg.Text!
         : !string.IsNullOrWhiteSpace(cfg?.TextFR) ? cfg.TextFR!
         : !string.IsNullOrWhiteSpace(cfg?.TextEN) ? cfg.TextEN!
         : !string.IsNullOrWhiteSpace(cfg?.TextDE) ? cfg.TextDE!
         : !string.IsNullOrWhiteSpace(cfg?.TextES) ? cfg.TextES! : string.Empty;

    /// <summary>
    /// Zero or negative values mean no limit.
    /// </summary>
    protected static string MaxDisplayLabel(int value) => value > 0 ? $"{value} / cmd" : $"illimité";

    /// <summary>Convertit une valeur ("" = bordure) en CSS ; fallback si invalide.</summary>
    protected static string ToCssThickness(string? value, string fallback = "0") =>
        CssThickness.ToCss(value) ?? fallback;

    /// <summary>
    /// Center (fill by cropping) maps to "cover"; Uniform, null and any other value give "contain".
    /// </summary>
    protected internal static string ImgFit(EStretchMode? m) => m switch { EStretchMode.Fill => "fill", EStretchMode.Center => "cover", _ => "contain" };

    /// <summary>
    /// Convertit un cornerRadius en pixels (écran 1080p) en cqw équivalent.
    /// </summary>
    protected static string CqwRadius(string? cornerRadius, double fallbackPx = 0) =>
        CssThickness.CornerRadiusToCqw(cornerRadius) ?? CssThickness.CornerRadiusToCqw(fallbackPx.ToString(CultureInfo.InvariantCulture));

    /// <summary>
    /// Invariant culture with one decimal keeps a dot separator in CSS under any UI culture. For
    /// example, 16.0cqw never becomes 16,0cqw.
    /// </summary>
    protected static string ToCqw(double value) =>
        value.ToString("0.0", CultureInfo.InvariantCulture) + "cqw";

    /// <summary>
    /// The debounce source is static, so all tabs and component instances share one 250 ms window:
    /// a Save from any tab cancels the pending save of another. Only the last call within the
    /// window reaches SaveAsync.
    /// </summary>
    private static CancellationTokenSource? S_SaveDebounceCts;

    protected void Save()
    {
        // Débounce 250ms : ancre la tâche de fond (plutôt qu'un void fire-and-forget sur l'UI).
        S_SaveDebounceCts?.Cancel();
        // Disposing the previous source right after Cancel is fine for its task, which catches
        // OperationCanceledException from the cancelled Delay and never touches the token again.
        S_SaveDebounceCts?.Dispose();
        // Each call captures its own source in the closure, so a later Save replaces the static
        // field without affecting the token this task checks.
        var cts = new CancellationTokenSource();
        S_SaveDebounceCts = cts;
        // Storing the task lets other code await the pending save; it is overwritten on each call,
        // so only the latest debounced save is held.
        ConfigService.PendingSaveTask = Task.Run(async () =>
        {
            try
            {
                await Task.Delay(250, cts.Token);
                // Checked again after the delay so a cancel that lands just as the delay completes
                // still skips the save.
                if (!cts.Token.IsCancellationRequested)
                    await SaveAsync();
            }
            catch (OperationCanceledException)
            {// ignoré
            }
        });
    }

    protected async Task SaveAsync()
    {
        try
        {
            // The error is cleared and listeners notified before saving, so a previous failure
            // message disappears as soon as a new attempt starts.
            ConfigService.LastError = null;
            ConfigService.NotifyChanged();
            // With no SaveConfig delegate set, this only clears the error and notifies; nothing is
            // persisted.
            if (ConfigService.SaveConfig != null)
                await ConfigService.SaveConfig();
        }
        catch (Exception ex)
        {
            // Exceptions are shown rather than rethrown, so the background task from Save never
            // faults.
            ConfigService.LastError = "Erreur lors de la sauvegarde : " + ex.Message;
            ConfigService.NotifyChanged();
        }
    }

    protected async Task Toggle(Action toggle)
    {
        try
        {
            ConfigService.LastError = null;
            toggle();
            // This save is immediate, not debounced, and does not cancel a debounced save already
            // pending in the shared source.
            ConfigService.PendingSaveTask = SaveAsync(); // la promesse remplace le void fire-and-forget
            await ConfigService.PendingSaveTask;
        }
        catch (Exception ex)
        {
            // Only exceptions thrown by the toggle action land here; save failures are already
            // caught inside SaveAsync.
            ConfigService.LastError = "Erreur de traitement : " + ex.Message;
            ConfigService.NotifyChanged();
        }
    }

    protected void OpenSubPanel(string name)
    {
        subPanel = name;
        StateHasChanged();
    }

    protected void CloseSubPanel()
    {
        subPanel = "";
        StateHasChanged();
    }

    protected static string HJustify(EHorizontalAlignment? a) => a switch { EHorizontalAlignment.Left => "flex-start", EHorizontalAlignment.Right => "flex-end", _ => "center" };
    protected static string VAlign(EVerticalAlignment? a) => a switch { EVerticalAlignment.Top => "flex-start", EVerticalAlignment.Bottom => "flex-end", _ => "center" };

    protected static string TextWrapperStyle(UITextConfig c) => c is null ? "display:flex;align-items:center;justify-content:center;"
        : $"display:flex;align-items:{VAlign(c.VerticalTextAlignment)};justify-content:{HJustify(c.HorizontalTextAlignment)};";

    /// <summary>clone profond</summary>
    protected static T DeepCopy<T>(T source) where T : class =>
        JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source))!;

    /// <summary>truc de style sans affiliation de CSS</summary>
    protected static string TextStyle(UITextConfig c, double scaleVw = 0.6, string? fallbackColor = null)
    {
        if (c is null) return string.Empty;
        var s = new System.Text.StringBuilder();
        var fg = !string.IsNullOrEmpty(c.ForeColor) ? c.ForeColor : fallbackColor;
        if (!string.IsNullOrEmpty(fg)) s.Append("color:").Append(fg).Append(';');
        // "Transparent" is matched exactly, case included; any other spelling still emits a
        // background.
        if (!string.IsNullOrEmpty(c.BackColor) && c.BackColor != "Transparent")
        {
            s.Append("background:").Append(c.BackColor).Append(';');
            // Le fond arrondi suit le cornerRadius comme le cartouche et les boutons ; absent = rectangle plein.
            var chip = CssThickness.CornerRadiusToCqw(c.CornerRadius);
            if (chip != null) s.Append("border-radius:").Append(chip).Append(';');
        }
        if (!string.IsNullOrEmpty(c.FontFamily)) s.Append("font-family:'").Append(c.FontFamily).Append("';");
        // Same factor as ScreenK: a 54 px font gives 54*100/1080 = 5cqw, never rendered below 9px.
        if (c.FontSize.HasValue) s.Append("font-size:max(9px,").Append((c.FontSize.Value * 100.0 / 1080.0).ToString("0.##", CultureInfo.InvariantCulture)).Append("cqw);");
        if (c.IsBold) s.Append("font-weight:700;");
        if (c.IsItalic) s.Append("font-style:italic;");
        // Both flags are combined in one declaration because a second text-decoration would
        // override the first.
        if (c.IsUnderLine && c.IsStrikethrough) s.Append("text-decoration:underline line-through;");
        else if (c.IsUnderLine) s.Append("text-decoration:underline;");
        else if (c.IsStrikethrough) s.Append("text-decoration:line-through;");
        s.Append("text-align:").Append(c.HorizontalTextAlignment switch { EHorizontalAlignment.Left => "left", EHorizontalAlignment.Right => "right", _ => "center" }).Append(';');

        var m = CssThickness.ToCqw(c.Margin);
        // inline-block is added only with a margin, since vertical margins have no effect on
        // inline elements.
        if (m != null) s.Append("display:inline-block;margin:").Append(m).Append(';');
        return s.ToString();
    }

    /// <summary>truc de border sans affiliation de CSS</summary>
    protected static string CqwStroke(UIBorderConfig? b) =>
        b?.BorderWidth is > 0 && !string.IsNullOrEmpty(b.BorderColor) && b.BorderColor != "Transparent"
            ? string.Format(CultureInfo.InvariantCulture, "border:{0:0.##}cqw solid {1};", b.BorderWidth.Value * 100.0 / 1080.0, b.BorderColor)
            : string.Empty;
}
