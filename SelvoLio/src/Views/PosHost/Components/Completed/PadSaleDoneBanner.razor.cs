using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost.Components.Completed;

/// <summary>
///     Bandeau FIXE par-dessus le pad (PHC-U6) : "vente terminée" avec le total et l'état d'impression, ou message
///     d'erreur d'impression. Auto-masqué après <see cref="AutoHideSeconds" /> si la valeur est non nulle.
/// </summary>
public partial class PadSaleDoneBanner : ComponentBase, IDisposable
{
    private const string Styles = """
        <style>
        /* Au-dessus de la page de vente, sous les modales (9200) et l'écran de fin (8950) ; les clics passent partout ailleurs que sur le bandeau. */
        .sdb {
            position: absolute;
            top: 8px;
            left: 50%;
            z-index: 8900;
            display: flex;
            align-items: center;
            width: calc(100% - 16px);
            max-width: 560px;
            box-sizing: border-box;
            padding: 8px 8px 8px 14px;
            border-radius: 12px;
            box-shadow: 0 2px 10px rgba(0, 0, 0, .35);
            color: #ffffff;
            transform: translateX(-50%);
        }

        /* Au-dessus du menu des fonctions (feuilles à 9500), sous les dialogues (9600). */
        .sdb-over { z-index: 9550; }

        .sdb-ok { background: var(--p-success, #2e7d32); }

        .sdb-alert { background: var(--p-danger, #b3261e); }

        .sdb-text {
            flex: 1 1 0;
            min-width: 0;
            font-size: 15px;
            line-height: 1.25;
        }

        .sdb-text b,
        .sdb-text span {
            display: block;
            overflow: hidden;
            text-overflow: ellipsis;
            white-space: nowrap;
        }

        .sdb-text span { font-size: 13px; }

        /* Pas de gap flexbox : Chromium 80 l'ignore, l'espace vient de la marge du bouton. */
        .sdb-btn {
            flex: 0 0 auto;
            min-width: 48px;
            min-height: 40px;
            margin-left: 8px;
            padding: 0 12px;
            border: 1px solid rgba(255, 255, 255, .7);
            border-radius: 10px;
            background: transparent;
            color: inherit;
            font: inherit;
            font-size: 13px;
            font-weight: 700;
            cursor: pointer;
            touch-action: manipulation;
        }
        </style>
        """;

    private CancellationTokenSource? _Cts;
    private bool _Started;

    /// <summary>Titre du bandeau (vente terminée avec le total, ou erreur).</summary>
    [Parameter]
    [EditorRequired]
    public string Text { get; set; } = string.Empty;

    /// <summary>Détail sur une seconde ligne, optionnel (la vente terminée n'en a pas : le total est dans le titre).</summary>
    [Parameter]
    public string? Detail { get; set; }

    /// <summary>Message d'impression. Null ou non vide selon l'état ; fourni au rendu, le minuteur s'arrête.</summary>
    [Parameter]
    public string? Alert { get; set; }

    /// <summary>Délai avant masquage auto ; ignoré si <see cref="Alert" /> est fourni au rendu.</summary>
    [Parameter]
    public int AutoHideSeconds { get; set; }

    /// <summary>Au-dessus du menu des fonctions (deuxième ligne) : sinon la barre du haut du bandeau recouvre le menu.</summary>
    [Parameter]
    public bool OverMenu { get; set; }

    /// <summary>OK / masquage timeout.</summary>
    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>Détail de l'impression (badge d'erreur), optionnel.</summary>
    [Parameter]
    public EventCallback OnDetails { get; set; }

    /// <summary>Arrête le minuteur si une alerte est fournie, sinon le démarre une seule fois.</summary>
    protected override void OnParametersSet()
    {
        if (Alert is not null)
        {
            StopTimer();
            return;
        }

        // The timer starts at most once per component instance; later parameter updates never
        // restart or lengthen it. Zero or a negative delay means no auto-hide.
        if (_Started || AutoHideSeconds <= 0)
            return;

        _Started = true;
        _Cts = new CancellationTokenSource();
        // Fire-and-forget: the task swallows its own cancellation, so nothing needs to await it.
        _ = HideAfterAsync(TimeSpan.FromSeconds(AutoHideSeconds), _Cts.Token);
    }

    private async Task HideAfterAsync(TimeSpan delay, CancellationToken token)
    {
        try
        {
            await Task.Delay(delay, token);
            // Task.Delay can finish just as the token is cancelled; this check keeps OnClose from
            // firing after StopTimer or Dispose.
            token.ThrowIfCancellationRequested();
            // The delay resumes off the renderer's context, so the callback is marshalled back
            // through InvokeAsync.
            await InvokeAsync(() => OnClose.InvokeAsync());
        }
        catch (OperationCanceledException)
        {
        }
    }

    private void StopTimer()
    {
        _Cts?.Cancel();
        // Marking as started blocks OnParametersSet from creating a new timer after an alert has
        // stopped this one.
        _Started = true;
    }

    /// <summary>Annulle le minuteur en cours.</summary>
    public void Dispose()
    {
        // Cancel before Dispose so the pending HideAfterAsync ends through its
        // OperationCanceledException path.
        _Cts?.Cancel();
        _Cts?.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The alert style depends only on Alert being non-null, so an empty Alert still shows red
        // but adds no second line.
        builder.AddAttribute(1, "class",
            $"sdb {(Alert is null ? "sdb-ok" : "sdb-alert")} {(OverMenu ? "sdb-over" : null)}");
        builder.AddAttribute(2, "role", "status");
        builder.AddAttribute(3, "aria-live", "polite");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "sdb-text");
        builder.OpenElement(6, "b");
        builder.AddContent(7, Text);
        builder.CloseElement();
        if (!string.IsNullOrEmpty(Detail))
        {
            builder.OpenElement(8, "span");
            builder.AddContent(9, Detail);
            builder.CloseElement();
        }

        // Null and empty Alert both skip the line; only non-empty text renders.
        if (!string.IsNullOrEmpty(Alert))
        {
            builder.OpenElement(10, "span");
            builder.AddContent(11, Alert);
            builder.CloseElement();
        }

        builder.CloseElement();

        // The DÉTAIL button only renders when the parent wires OnDetails.
        if (OnDetails.HasDelegate)
        {
            builder.OpenElement(12, "button");
            builder.AddAttribute(13, "type", "button");
            builder.AddAttribute(14, "class", "sdb-btn");
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDetails));
            builder.AddMarkupContent(16, "DÉTAIL");
            builder.CloseElement();
        }

        builder.OpenElement(17, "button");
        builder.AddAttribute(18, "type", "button");
        builder.AddAttribute(19, "class", "sdb-btn");
        builder.AddAttribute(20, "aria-label", "Fermer");
        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
        builder.AddContent(22, "OK");
        builder.CloseElement();

        builder.CloseElement();

        // The style block is emitted with every banner, so each instance carries its own copy of
        // the CSS.
        builder.AddMarkupContent(24, Styles);
    }
}
