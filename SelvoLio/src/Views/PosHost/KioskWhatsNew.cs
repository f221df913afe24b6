/*
 * Shows a full-screen "what's new" screen on a kiosk as a Blazor component, built directly with
 * RenderTreeBuilder and carrying its own inline stylesheet. After the first render it arms a
 * one-minute inactivity timer and keeps the title centred for 2.4 s. It then shows the current
 * entry of Steps with a button. Next either plays a 220 ms exit animation and moves to the
 * following step, or, on the last step, shows confetti for 1.1 s and closes. The idle path and the
 * confetti path both end in CloseAsync, which raises OnClose at most once. Every wait is tied to
 * _Cts, so Dispose stops all pending delays.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Écran <strong>"Nouveautés"</strong> de la borne kiosk.
/// <para>
/// Aucune séquence de déclenchement : monter le composant ouvre l'écran.
/// </para>
/// </summary>
public class KioskWhatsNew : ComponentBase, IDisposable
{
  /// <summary>
  /// Un pas de l'écran : icône, titre, accroche et liste des nouveautés.
  /// </summary>
  private sealed record Step(
    string Icon,
    bool Soft,
    string Title,
    string Lead,
    (string Icon, string Title, string Sub)[] Items);

  /// <summary>
  /// Pas de l'écran, affichés dans l'ordre.
  /// </summary>
  private static readonly Step[] Steps =
  [
    new(
      "bolt",
      false,
      "Nouvelle technologie",
      "Une nouvelle base technique pour votre borne.",
      [
        ("speed", "Plus rapide", "Démarrage et navigation immédiats."),
        ("verified_user", "Plus fiable", "Un fonctionnement stable, jour après jour."),
        ("lock", "Plus sûre", "Une sécurité renforcée pour vos ventes.")
      ]),
    new(
      "palette",
      true,
      "Et tout le reste",
      "Six nouveautés pour vous et vos clients.",
      [
        ("dashboard", "Douze modèles prêts à l'emploi", ""),
        ("auto_fix_high", "Assistant de création en six étapes", ""),
        ("tune", "Configurateur simple ou expert", ""),
        ("qr_code_2", "Connexion à la caisse par QR code", ""),
        ("loyalty", "Fidélité : connexion, identification, offres", ""),
        ("chat_bubble", "Dialogues et animations redessinés", "")
      ])
  ];

  /// <summary>Appelé à la fermeture : après le dernier pas ou après une minute sans geste.</summary>
  [Parameter]
  public EventCallback OnClose { get; set; }

  /// <summary>
  /// The inactivity wait that is currently armed. It is replaced on each restart and linked to
  /// _Cts, so cancelling _Cts also ends it.
  /// </summary>
  private CancellationTokenSource? _IdleCts;
  /// <summary>
  /// Set on the first closure request or on disposal. CloseAsync checks it so OnClose fires at most
  /// once, even if the idle wait and the confetti delay both finish. RestartIdleTimer checks it so
  /// nothing is re-armed afterwards.
  /// </summary>
  private bool _Closed;
  /// <summary>
  /// True from the click on the last step onwards and never reset. It renders the confetti layer,
  /// disables the button and makes Next ignore further clicks.
  /// </summary>
  private bool _Confetti;
  /// <summary>
  /// True only during the 220 ms exit animation of a step. It adds the wn-leave class, disables the
  /// button and blocks Next.
  /// </summary>
  private bool _Leaving;
  /// <summary>
  /// True until 2.4 s after the first render. While it is true the title carries wn-centered and
  /// the body, list and button are not rendered.
  /// </summary>
  private bool _Intro = true;
  /// <summary>
  /// Index into Steps, from 0 to Steps.Length - 1. Only Next changes it, and never from the last
  /// step, so Current always stays in range.
  /// </summary>
  private int _Step;

  private Step Current => Steps[_Step];

  /// <summary>
  /// Lifetime cancellation for the whole component. Every delay awaits either its token or one
  /// linked to it, which is how Dispose halts them all.
  /// </summary>
  private readonly CancellationTokenSource _Cts = new();

  /// <summary>Au premier rendu, lance l'attente d'inactivité puis quitte
  /// l'affichage centré du titre.</summary>
  protected override async Task OnAfterRenderAsync(bool firstRender)
  {
    // Later renders come from StateHasChanged calls. Without this check each of them would re-arm
    // the timer and replay the 2.4 s intro.
    if (!firstRender)
    {
      return;
    }
    // Armed before the intro wait, so the screen closes 60 s after mounting even if nobody touches
    // it.
    RestartIdleTimer();
    try
    {
      // 2400 ms intro. The CSS flip of the digit starts at 1.1 s and lasts 0.9 s, ending at 2.0 s,
      // so the title has finished changing before it slides up.
      await Task.Delay(2400, _Cts.Token);
    }
    catch (OperationCanceledException)
    {
      // Only Dispose cancels _Cts. Returning here avoids calling StateHasChanged on a component
      // that is already torn down.
      return;
    }
    _Intro = false;
    // OnAfterRenderAsync does not trigger a render by itself. This explicit call is what removes
    // wn-centered and makes the body appear.
    StateHasChanged();
  }

  /// <summary>Pas suivant, ou clôture depuis le dernier. Ignoré pendant une
  /// transition ou les confettis.</summary>
  private async Task Next()
  {
    // The button is also disabled in these states, but a quick double tap can arrive before that
    // render. Without this guard it could skip a step or start the confetti twice.
    if (_Leaving || _Confetti)
    {
      return;
    }
    // A click is a gesture. The same tap also bubbles a pointerdown to the root div, so the timer
    // may be re-armed twice. Each re-arm cancels the previous wait.
    RestartIdleTimer();
    // With the two entries of Steps this is true when _Step is 1.
    if (_Step == Steps.Length - 1)
    {
      _Confetti = true;
      StateHasChanged();
      try
      {
        // Leaves the confetti layer on screen for 1.1 s before closing. _Confetti stays true, so
        // the button remains disabled until the parent reacts.
        await Task.Delay(1100, _Cts.Token);
      }
      catch (OperationCanceledException)
      {
        // Cancelled only by disposal. The component is then gone and must not raise OnClose.
        return;
      }
      // Shares the _Closed guard with the idle path, so a timeout landing in the same window does
      // not raise OnClose a second time.
      await CloseAsync();
      return;
    }
    // Renders once with wn-leave so the exit animation plays before the content changes.
    _Leaving = true;
    StateHasChanged();
    try
    {
      // 220 ms : durée de l'animation de sortie du pas (wn-out).
      await Task.Delay(220, _Cts.Token);
    }
    catch (OperationCanceledException)
    {
      // Disposal during the exit animation: neither the step nor the flags are changed.
      return;
    }
    // There is no explicit render here. Next runs as an event callback bound to this component,
    // which re-renders once the returned task completes. That render shows the new step without
    // wn-leave.
    _Step++;
    _Leaving = false;
  }

  /// <summary>Relance l'attente d'inactivité après un vrai geste visiteur.</summary>
  private void RestartIdleTimer()
  {
    // Once closed or disposed, no new wait is started. After Dispose, reading the token of the
    // disposed _Cts to link it would throw ObjectDisposedException.
    if (_Closed)
    {
      return;
    }
    // The old source is cancelled before it is disposed, so its pending CloseWhenIdleAsync ends
    // through its cancellation catch instead of closing the screen.
    _IdleCts?.Cancel();
    _IdleCts?.Dispose();
    // Linked to _Cts, so Dispose cancels this wait as well.
    _IdleCts = CancellationTokenSource.CreateLinkedTokenSource(_Cts.Token);
    // Not awaited: the 60 s wait runs in the background while the pointer handler returns at once.
    _ = CloseWhenIdleAsync(_IdleCts.Token);
  }

  /// <summary>Ferme l'écran après une minute sans geste.</summary>
  private async Task CloseWhenIdleAsync(CancellationToken token)
  {
    try
    {
      // Throws OperationCanceledException as soon as the token is cancelled, whether by a newer
      // re-arm or by _Cts.
      await Task.Delay(TimeSpan.FromSeconds(IdleCloseSeconds), token);
    }
    catch (OperationCanceledException)
    {
      // Annulé par un geste visiteur ou par l'interruption du parent.
      return;
    }
    // Reached only if a full 60 s passed without any re-arm or disposal.
    await CloseAsync();
  }

  /// <summary>
  /// Inactivity timeout in seconds, read by CloseWhenIdleAsync.
  /// </summary>
  private const int IdleCloseSeconds = 60;

  /// <summary>
  /// The single place that raises OnClose. It sets _Closed before awaiting the callback, so a
  /// second caller that arrives during the await returns immediately.
  /// </summary>
  private async Task CloseAsync()
  {
    if (_Closed)
    {
      return;
    }
    _Closed = true;
    await OnClose.InvokeAsync();
  }

  /// <summary>
  /// Sets _Closed first so a late pointer event cannot re-arm the timer. Cancels _Cts before
  /// disposing it so every awaiting delay exits through its catch. _IdleCts needs no separate
  /// cancel, because its link to _Cts already cancelled it.
  /// </summary>
  public void Dispose()
  {
    _Closed = true;
    _Cts.Cancel();
    _IdleCts?.Dispose();
    _Cts.Dispose();
  }

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    // Root overlay covering the whole window (position fixed, z-index 850). A pointerdown anywhere
    // inside it re-arms the inactivity timer.
    builder.OpenElement(0, "div");
    builder.AddAttribute(1, "class", "wn");
    builder.AddAttribute(2, "onpointerdown", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.PointerEventArgs>(this, RestartIdleTimer));

    builder.OpenElement(3, "div");
    builder.AddAttribute(4, "class", "wn-head");
    builder.OpenElement(5, "b");
    // Blazor omits an attribute whose value is null, so the class attribute disappears once the
    // intro ends. The CSS transition then slides the title to the top.
    builder.AddAttribute(6, "class", _Intro ? "wn-centered" : null);
    // The non-breaking space keeps "la" and the "V" together.
    builder.AddContent(7, "Bienvenue sur la\u00A0V");
    // A 1em-high clipped window over two stacked digits. The wn-flip keyframes shift the inner
    // span up by 50%, so the digit after the "V" rolls from the first to the second and turns
    // pink.
    builder.AddMarkupContent(8, "<span class=\"wn-flip\"><span>1<br>2</span></span>");
    builder.CloseElement();
    builder.CloseElement();

    // The body, list and footer exist only after the intro, so their entrance animations start
    // when the title moves.
    if (!_Intro)
    {
      var step = Current;

      builder.OpenElement(9, "div");
      // Concatenating null gives "wn-body " outside transitions, and "wn-body wn-leave" during the
      // 220 ms exit.
      builder.AddAttribute(10, "class", "wn-body " + (_Leaving ? "wn-leave" : null));
      // A different key per step makes Blazor replace this element rather than patch it. That
      // restarts the wn-in and per-item animations for the new step.
      builder.SetKey(_Step);

      builder.OpenElement(11, "div");
      builder.AddAttribute(12, "class", "wn-hero");
      builder.OpenElement(13, "div");
      builder.AddAttribute(14, "class", "wn-ring-box");
      // Three static decorative rings behind the icon. They are animated purely by CSS and do not
      // take pointer events.
      builder.AddMarkupContent(15, "<span class=\"wn-ring wn-ring-1\"></span>\r\n                    <span class=\"wn-ring wn-ring-2\"></span>\r\n                    <span class=\"wn-ring wn-ring-3\"></span>\r\n                    ");
      builder.OpenElement(16, "span");
      // Soft selects the pale icon variant; in Steps only the second entry uses it.
      builder.AddAttribute(17, "class", "wn-ms wn-big " + (step.Soft ? "wn-soft" : null));
      builder.AddContent(18, step.Icon);
      builder.CloseElement();
      builder.CloseElement();
      builder.AddMarkupContent(19, "\r\n                ");
      builder.OpenElement(20, "b");
      builder.AddContent(21, step.Title);
      builder.CloseElement();
      builder.AddMarkupContent(22, "\r\n                ");
      builder.OpenElement(23, "p");
      builder.AddContent(24, step.Lead);
      builder.CloseElement();
      builder.CloseElement();

      builder.AddMarkupContent(25, "\r\n            ");
      builder.OpenElement(26, "ul");
      // Lists with more than three items use the compact wn-tight spacing. The six-item second
      // step is tight; the three-item first step is not.
      builder.AddAttribute(27, "class", "wn-list " + (step.Items.Length > 3 ? "wn-tight" : null));
      for (int index = 0; index < step.Items.Length; index++)
      {
        var (icon, title, sub) = step.Items[index];
        // Staggers item entrances by 80 ms: index 0 gives "0.35", index 5 gives 0.35 + 0.40 =
        // "0.75". The invariant culture keeps a dot as the decimal separator, which CSS requires;
        // a French culture would produce a comma.
        var delay = (0.35 + index * 0.08).ToString("0.00", CultureInfo.InvariantCulture);
        builder.OpenElement(28, "li");
        builder.AddAttribute(29, "style", $"animation-delay:{delay}s");
        builder.OpenElement(30, "span");
        builder.AddAttribute(31, "class", "wn-ms");
        builder.AddContent(32, icon);
        builder.CloseElement();
        builder.AddMarkupContent(33, "\r\n                        ");
        builder.OpenElement(34, "span");
        builder.OpenElement(35, "b");
        builder.AddContent(36, title);
        builder.CloseElement();
        // An empty Sub renders no subtitle line. Every item of the second step takes this path.
        if (sub.Length > 0)
        {
          builder.OpenElement(37, "small");
          builder.AddContent(38, sub);
          builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
      }
      builder.CloseElement();
      builder.CloseElement();

      builder.AddMarkupContent(39, "\r\n        ");
      builder.OpenElement(40, "div");
      builder.AddAttribute(41, "class", "wn-foot");
      builder.OpenElement(42, "div");
      builder.AddAttribute(43, "class", "wn-dots");
      // One dot per step. The one matching _Step gets wn-on, which widens it from 8 to 24 units.
      for (int dot = 0; dot < Steps.Length; dot++)
      {
        builder.OpenElement(44, "i");
        builder.AddAttribute(45, "class", dot == _Step ? "wn-on" : null);
        builder.CloseElement();
      }
      builder.CloseElement();
      builder.AddMarkupContent(46, "\r\n            ");
      builder.OpenElement(47, "button");
      builder.AddAttribute(48, "type", "button");
      builder.AddAttribute(49, "class", "wn-ok");
      // A false value omits the disabled attribute entirely; true renders it. The button is
      // therefore inert during exit animations and after the confetti starts.
      builder.AddAttribute(50, "disabled", _Leaving || _Confetti);
      builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Next));
      // The label changes only on the last step, the same condition that makes Next close instead
      // of advance.
      builder.AddContent(52, _Step == Steps.Length - 1 ? "C'est parti ?" : "Continuer");
      builder.CloseElement();
      builder.CloseElement();
    }

    // Drawn after the body inside the root, as a fixed layer at z-index 999 with pointer events
    // off, so it covers the screen without catching taps.
    if (_Confetti)
    {
      builder.OpenElement(53, "div");
      builder.AddAttribute(54, "class", "wn-confetti");
      foreach (var particle in ConfettiParticles)
      {
        // Same invariant formatting as the list delays, so the duration string reads like "1.10s".
        var duration = particle.Dur.ToString("0.00", CultureInfo.InvariantCulture);
        builder.OpenElement(55, "i");
        // Per-particle CSS variables read by wn-pop. Tx and Ty are multiplied by --u; for example,
        // the first particle ends 180 units left and 280 units above its start near the bottom
        // centre.
        builder.AddAttribute(56, "style",
          $"--tx:{particle.Tx};--ty:{particle.Ty};--rot:{particle.Rot}deg;--c:{particle.Color};--w:{particle.W};--h:{particle.H};--dur:{duration}s;");
        builder.CloseElement();
      }
      builder.CloseElement();
    }

    builder.CloseElement();
    builder.AddMarkupContent(57, "\r\n\r\n");
    // The stylesheet is emitted as markup after the root div on every render, so it exists only
    // while the component is mounted.
    builder.AddMarkupContent(58, Css);
  }

  /// <summary>
  /// Confettis projetés depuis le bas de l'écran au dernier pas, avant la
  /// fermeture.
  /// </summary>
  private sealed record ConfettiParticle(
    int Tx,
    int Ty,
    int Rot,
    string Color,
    int W,
    int H,
    double Dur);

  /// <summary>
  /// 28 fixed particles with no randomness, so every run shows the same burst. All Ty values are
  /// negative, which sends every particle upward. Durations range from 0.85 to 1.3 s.
  /// </summary>
  private static readonly ConfettiParticle[] ConfettiParticles =
  [
    new(-180, -280, 240, "#eb5775", 10, 6, 1.1),
    new(-120, -340, -180, "#ffd166", 12, 7, 1.25),
    new(-60, -310, 310, "#06d6a0", 9, 5, 0.95),
    new(0, -370, 150, "#ff6b8b", 14, 8, 1.3),
    new(50, -320, -220, "#118ab2", 11, 6, 1.05),
    new(110, -360, 280, "#ffd166", 10, 6, 1.2),
    new(170, -290, -320, "#eb5775", 13, 7, 1.15),
    new(-210, -220, 190, "#ff6b8b", 8, 5, 0.9),
    new(-150, -260, -260, "#06d6a0", 11, 7, 1.1),
    new(-90, -350, 140, "#eb5775", 12, 6, 1.25),
    new(-30, -290, -180, "#ffd166", 10, 5, 1.0),
    new(30, -380, 290, "#ff6b8b", 13, 8, 1.3),
    new(90, -330, -140, "#eb5775", 11, 6, 1.15),
    new(150, -270, 220, "#06d6a0", 9, 6, 1.05),
    new(200, -210, -310, "#ff6b8b", 12, 7, 0.95),
    new(-170, -330, 260, "#ffd166", 10, 6, 1.2),
    new(-100, -240, -150, "#ff6b8b", 8, 5, 0.9),
    new(-40, -360, 200, "#eb5775", 13, 7, 1.3),
    new(20, -300, -240, "#06d6a0", 11, 6, 1.1),
    new(80, -370, 170, "#ffd166", 12, 7, 1.25),
    new(140, -310, -200, "#ff6b8b", 10, 5, 1.05),
    new(190, -250, 280, "#eb5775", 14, 8, 1.15),
    new(-130, -200, -190, "#ff6b8b", 9, 6, 0.85),
    new(-70, -280, 320, "#06d6a0", 11, 6, 1.0),
    new(-10, -340, -160, "#ffd166", 10, 7, 1.2),
    new(60, -280, 230, "#eb5775", 12, 6, 1.05),
    new(120, -230, -270, "#ff6b8b", 9, 5, 0.9),
    new(160, -190, 180, "#ffd166", 11, 7, 0.85),
  ];

  /// <summary>
  /// The wn-out animation lasts 0.22 s, matching the 220 ms delay in Next. The pop keyframes and
  /// list timings rely on the per-element variables and inline animation-delay values written in
  /// BuildRenderTree.
  /// </summary>
  private const string Css = """
    <style>@font-face { font-family: 'MaterialSymbolsOutlined'; src: url('fonts/MaterialSymbolsOutlined.ttf'); font-display: block; }
        /* Une seule unité, --u, vaut 1 px sur 360 x 680 et grandit avec la fenêtre (la plus contraignante de la largeur et de la hauteur) :
           la mise en page de la borne verticale, simplement agrandie. */
        .wn { --u: min(.2778vw, .1471vh); position: fixed; top: 0; right: 0; bottom: 0; left: 0; z-index: 850; display: flex; flex-direction: column; align-items: center; justify-content: space-between; background: radial-gradient(circle at 20% 50%, rgba(235, 87, 117, 0.08) 0%, transparent 60%), radial-gradient(circle at 80% 20%, rgba(255, 107, 139, 0.05) 0%, transparent 50%), #ffffff; color: #1e1e2e; padding: env(safe-area-inset-top) env(safe-area-inset-right) env(safe-area-inset-bottom) env(safe-area-inset-left); animation: wn-fade .5s ease-out; box-sizing: border-box; overflow: hidden; }
        .wn-ms { font-family: 'MaterialSymbolsOutlined'; font-weight: normal; font-style: normal; line-height: 1; letter-spacing: normal; text-transform: none; white-space: nowrap; direction: ltr; font-feature-settings: 'liga'; display: inline-flex; align-items: center; justify-content: center; }
        /* Le titre est centré horizontalement dès le départ ; au centre, il n'est que déplacé et agrandi par transform : la transition reste continue sans calcul de bord. */
        .wn-head { flex: 0 0 auto; width: 100%; display: flex; justify-content: center; padding-top: calc(var(--u) * 20); box-sizing: border-box; z-index: 10; }
        .wn-head b { display: inline-flex; align-items: baseline; justify-content: center; white-space: nowrap; font-size: calc(var(--u) * 28); line-height: 1.1; transform-origin: center center; will-change: transform; transition: transform 1s cubic-bezier(.4, 0, .2, 1); }
        .wn-head b.wn-centered { transform: translateY(calc(50vh - 50% - var(--u) * 20)) scale(1.25); }
        .wn-flip { display: inline-block; height: 1em; line-height: 1; overflow: hidden; vertical-align: bottom; }
        .wn-flip span { display: block; animation: wn-flip .9s cubic-bezier(.34, 1.56, 0.64, 1) 1.1s both; }
        .wn-body { flex: 1 1 auto; min-height: 0; width: 100%; max-width: calc(var(--u) * 520); display: flex; flex-direction: column; align-items: center; justify-content: center; padding: 0 calc(var(--u) * 20); box-sizing: border-box; text-align: center; animation: wn-in .8s cubic-bezier(.4, 0, .2, 1) both; z-index: 5; overflow-y: auto; }
        .wn-body.wn-leave { animation: wn-out .22s cubic-bezier(.4, 0, 1, 1) both; }
        .wn-hero { display: flex; flex-direction: column; align-items: center; text-align: center; flex: 0 0 auto; }
        .wn-ring-box { position: relative; display: inline-flex; align-items: center; justify-content: center; width: calc(var(--u) * 100); height: calc(var(--u) * 100); margin: calc(var(--u) * 12) 0; }
        .wn-ring { position: absolute; border-radius: 50%; pointer-events: none; }
        .wn-ring-1 { width: calc(var(--u) * 100); height: calc(var(--u) * 100); border: 2px dashed rgba(235, 87, 117, 0.22); animation: wn-ring-rot 24s linear infinite; }
        .wn-ring-2 { width: calc(var(--u) * 124); height: calc(var(--u) * 124); border: 1px solid rgba(235, 87, 117, 0.13); animation: wn-ring-pulse 3.5s ease-in-out infinite alternate; }
        .wn-ring-3 { width: calc(var(--u) * 150); height: calc(var(--u) * 150); border: 1px dashed rgba(235, 87, 117, 0.07); animation: wn-ring-rot 36s linear infinite reverse; }
        .wn-big { flex: 0 0 auto; width: calc(var(--u) * 80); height: calc(var(--u) * 80); font-size: calc(var(--u) * 44); border-radius: 50%; background: linear-gradient(135deg, #ff6b8b 0%, #eb5775 100%); color: #fff; box-shadow: 0 calc(var(--u) * 8) calc(var(--u) * 20) rgba(235, 87, 117, 0.32), 0 0 0 calc(var(--u) * 8) rgba(235, 87, 117, 0.12); animation: wn-pulse 1s cubic-bezier(.4, 0, .2, 1) both; position: relative; z-index: 2; }
        .wn-big.wn-soft { background: linear-gradient(135deg, #fdecef 0%, #fcd6dd 100%); color: #eb5775; box-shadow: 0 calc(var(--u) * 8) calc(var(--u) * 20) rgba(235, 87, 117, 0.15), 0 0 0 calc(var(--u) * 8) rgba(235, 87, 117, 0.08); }
        .wn-hero > b { display: block; margin-top: calc(var(--u) * 12); font-size: calc(var(--u) * 24); line-height: 1.15; animation: wn-up .7s .2s cubic-bezier(.4, 0, .2, 1) both; }
        .wn-hero > p { margin: calc(var(--u) * 4) 0 0; font-size: calc(var(--u) * 14); color: #8e8e93; animation: wn-up .7s .3s cubic-bezier(.4, 0, .2, 1) both; }
        .wn-list { list-style: none; width: 100%; margin: calc(var(--u) * 12) 0 0; padding: 0; text-align: left; }
        .wn-list li { display: flex; align-items: center; padding: calc(var(--u) * 9) calc(var(--u) * 14); margin-top: calc(var(--u) * 6); border-radius: calc(var(--u) * 12); background: #ffffff; border: 1px solid #eef0f3; border-left: calc(var(--u) * 3.5) solid #eb5775; box-shadow: 0 calc(var(--u) * 2) calc(var(--u) * 8) rgba(0, 0, 0, 0.03); animation: wn-up .7s cubic-bezier(.4, 0, .2, 1) both; }
        .wn-tight li { padding: calc(var(--u) * 6.5) calc(var(--u) * 12); margin-top: calc(var(--u) * 4.5); }
        .wn-list .wn-ms { flex: 0 0 calc(var(--u) * 34); width: calc(var(--u) * 34); height: calc(var(--u) * 34); margin-right: calc(var(--u) * 12); font-size: calc(var(--u) * 20); border-radius: calc(var(--u) * 8); background: #fdecef; color: #eb5775; }
        .wn-tight .wn-ms { flex-basis: calc(var(--u) * 28); width: calc(var(--u) * 28); height: calc(var(--u) * 28); font-size: calc(var(--u) * 17); margin-right: calc(var(--u) * 10); }
        .wn-list span { min-width: 0; }
        .wn-list b { display: block; font-size: calc(var(--u) * 14.5); font-weight: 600; }
        .wn-list small { display: block; font-size: calc(var(--u) * 12.5); color: #8e8e93; }
        .wn-foot { flex: 0 0 auto; width: 100%; max-width: calc(var(--u) * 520); display: flex; flex-direction: column; align-items: center; padding: calc(var(--u) * 8) calc(var(--u) * 24) calc(var(--u) * 18); box-sizing: border-box; animation: wn-up .7s .45s cubic-bezier(.4, 0, .2, 1) both; z-index: 10; }
        .wn-dots { display: flex; justify-content: center; margin-bottom: calc(var(--u) * 10); }
        .wn-dots i { width: calc(var(--u) * 8); height: calc(var(--u) * 8); margin: 0 calc(var(--u) * 4); border-radius: calc(var(--u) * 4); background: #e0e0e4; transition: width .5s cubic-bezier(.4, 0, .2, 1), background .5s; }
        .wn-dots i.wn-on { width: calc(var(--u) * 24); background: #eb5775; }
        .wn-ok { width: 100%; max-width: calc(var(--u) * 380); min-height: calc(var(--u) * 48); border: 0; border-radius: calc(var(--u) * 12); background: #eb5775; color: #fff; font: inherit; font-size: calc(var(--u) * 16); font-weight: 700; cursor: pointer; box-shadow: 0 calc(var(--u) * 4) calc(var(--u) * 14) rgba(235, 87, 117, 0.35); transition: transform .15s; }
        .wn-ok:active { transform: scale(.97); }

        /* Confettis Célébration V2 */
        .wn-confetti { position: fixed; top: 0; right: 0; bottom: 0; left: 0; pointer-events: none; z-index: 999; }
        .wn-confetti i { position: absolute; bottom: calc(var(--u) * 70); left: 50%; width: calc(var(--w) * var(--u)); height: calc(var(--h) * var(--u)); background: var(--c); border-radius: 2px; animation: wn-pop var(--dur) cubic-bezier(0.18, 0.89, 0.32, 1.2) forwards; }
        @keyframes wn-pop { 0% { transform: translate(-50%, 0) scale(0.3); opacity: 1; } 50% { opacity: 1; } 100% { transform: translate(calc(-50% + var(--tx) * var(--u)), calc(var(--ty) * var(--u))) rotate(var(--rot)) scale(1); opacity: 0; } }
        @keyframes wn-fade { from { opacity: 0; } to { opacity: 1; } }
        @keyframes wn-flip { from { transform: translateY(0); color: #1e1e2e; } 45% { color: #1e1e2e; } to { transform: translateY(-50%); color: #eb5775; } }
        @keyframes wn-up { from { opacity: 0; transform: translateY(14px); } to { opacity: 1; transform: none; } }
        @keyframes wn-in { from { opacity: 0; transform: translateY(20px); } to { opacity: 1; transform: none; } }
        @keyframes wn-out { to { opacity: 0; transform: translateY(-14px); } }
        @keyframes wn-pulse { 0% { transform: scale(.6); opacity: 0; } 65% { transform: scale(1.05); opacity: 1; } 100% { transform: scale(1); } }
        @keyframes wn-ring-rot { from { transform: rotate(0deg); } to { transform: rotate(360deg); } }
        @keyframes wn-ring-pulse { 0% { transform: scale(0.96); opacity: 0.5; } 100% { transform: scale(1.04); opacity: 1; } }
    </style>
    """;
}
