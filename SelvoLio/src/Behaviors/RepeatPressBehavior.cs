/*
 * Repeats a Button's or ImageButton's Command while the press is held. Pressed starts a one-shot
 * delay timer, whose tick replaces it with a repeating timer that calls Fire. Released or
 * detaching stops whichever timer is current. Both timers come from the view's dispatcher, so
 * commands run on that dispatcher's thread.
 */
namespace SelvoLio.Behaviors;

/// <summary>
/// Exécute la Command du Button à la pression (délai initial) 
/// puis répétitivement tant que le doigt maintient le geste.
/// S'attache à n'importe quelle View pour les boutons personnalisés.
/// </summary>
public class RepeatPressBehavior : Behavior<View>
{
    /// <summary>
    /// A held press first fires after about 520 ms, this delay plus one interval, then every 70 ms,
    /// so a one-second hold runs the command about seven times.
    /// </summary>
    private const int InitialDelayMs = 450;   // délai avant le premier "repeat"
    private const int RepeatIntervalMs = 70;  // vitesse de répétition

    /// <summary>
    /// Null while detached; StartInitialDelay and StartRepeating check it, so nothing starts after
    /// OnDetachingFrom.
    /// </summary>
    private View _View;
    /// <summary>
    /// Holds the current timer: first the one-shot delay, then the repeating one. StopTimer stops
    /// it and clears it.
    /// </summary>
    private IDispatcherTimer _Timer;

    // ─────────────────────────────────────────────────────────────
    #region Behavior lifecycle
    // ─────────────────────────────────────────────────────────────

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);
        _View = bindable;

        // Only Button and ImageButton hosts are wired; any other View is stored but never starts a
        // timer, and Fire does nothing for it.
        if (bindable is Button button)
        {
            button.Pressed += OnPressed;
            button.Released += OnReleased;
        }
        else if (bindable is ImageButton imgButton)
        {
            imgButton.Pressed += OnPressed;
            imgButton.Released += OnReleased;
        }
    }

    protected override void OnDetachingFrom(View bindable)
    {
        // Stopped first so no pending tick runs a command once the handlers are gone.
        StopTimer();

        if (bindable is Button button)
        {
            button.Pressed -= OnPressed;
            button.Released -= OnReleased;
        }
        else if (bindable is ImageButton imgButton)
        {
            imgButton.Pressed -= OnPressed;
            imgButton.Released -= OnReleased;
        }

        _View = null;
        base.OnDetachingFrom(bindable);
    }
    #endregion

    // ─────────────────────────────────────────────────────────────
    #region Gesture callbacks
    // ─────────────────────────────────────────────────────────────

    private void OnPressed(object sender, EventArgs e) => StartInitialDelay();
    private void OnReleased(object sender, EventArgs e) => StopTimer();
    #endregion

    // ─────────────────────────────────────────────────────────────
    #region Timer logic
    // ─────────────────────────────────────────────────────────────

    private void StartInitialDelay()
    {
        // Clears any earlier timer, so a second Pressed without a Released never leaves two timers
        // running.
        StopTimer();
        if (_View == null) return;

        _Timer = _View.Dispatcher.CreateTimer();
        _Timer.Interval = TimeSpan.FromMilliseconds(InitialDelayMs);
        _Timer.IsRepeating = false;       // one-shot
        // The tick installs a new repeating timer in _Timer; this one-shot timer has already
        // ticked and is simply replaced.
        _Timer.Tick += (_, _) => StartRepeating();
        _Timer.Start();
    }

    private void StartRepeating()
    {
        if (_View == null) return;

        _Timer = _View.Dispatcher.CreateTimer();
        _Timer.Interval = TimeSpan.FromMilliseconds(RepeatIntervalMs);
        _Timer.IsRepeating = true;
        _Timer.Tick += (_, _) => Fire();
        _Timer.Start();
    }

    /// <summary>
    /// CanExecute is asked on every tick, so if the command becomes unavailable the ticks continue
    /// until release but run nothing.
    /// </summary>
    private void Fire()
    {
        // Button natif
        if (_View is Button button)
        {
            if (button.Command?.CanExecute(button.CommandParameter) == true)
                button.Command.Execute(button.CommandParameter);
        }
        // ImageButton natif
        else if (_View is ImageButton imgButton)
        {
            if (imgButton.Command?.CanExecute(imgButton.CommandParameter) == true)
                imgButton.Command.Execute(imgButton.CommandParameter);
        }
    }

    private void StopTimer()
    {
        _Timer?.Stop();
        _Timer = null;
    }
    #endregion
}
