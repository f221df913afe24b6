using Brimera.Blazor.Core.Controls;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.PosHost.Components.Inactivity;

/// <summary>
///     Alerte kiosque d'inactivité standard du hôte PosHost : le TouchMessageDialog pleine taille reste plus visible
///     à 70 pouces qu'une bannière fixe flottante. Il se masque tout seul à 0, sinon l'utilisateur reste devant un
///     décompte figé.
/// </summary>
public partial class PadInactivityCountdown : ComponentBase, IDisposable
{
    private int _Remaining;
    private System.Timers.Timer? _Timer;

    /// <summary>Durée configurée avant fermeture.</summary>
    [Parameter]
    [EditorRequired]
    public int Seconds { get; set; }

    /// <summary>Message principal.</summary>
    [Parameter]
    [EditorRequired]
    public string Message { get; set; } = string.Empty;

    /// <summary>Couleur du thème courant.</summary>
    [Parameter]
    public string? AccentColor { get; set; }

    /// <summary>True si l'utilisateur a répondu à temps (l'hôte ré-arme alors son propre minuteur).</summary>
    [Parameter]
    [EditorRequired]
    public EventCallback<bool> OnDone { get; set; }

    /// <summary>Démarre le décompte visuel à 1 s.</summary>
    protected override void OnInitialized()
    {
        // Clamped to at least 1, so a zero or negative Seconds still shows one tick before
        // closing.
        _Remaining = Math.Max(1, Seconds);
        _Timer = new System.Timers.Timer
        {
            Interval = TimeSpan.FromSeconds(1).TotalMilliseconds,
            AutoReset = true
        };
        _Timer.Elapsed += OnTick;
        _Timer.Start();
    }

    private void OnTick(object? sender, System.Timers.ElapsedEventArgs e)
    {
        // Timer ticks run on a thread-pool thread; the count and render are marshalled onto the
        // component's context.
        _ = InvokeAsync(async () =>
        {
            _Remaining--;
            // The dialog shows down to 1 s; reaching 0 stops the timer and reports no answer
            // instead of showing "0 s".
            if (_Remaining > 0)
            {
                StateHasChanged();
                return;
            }

            // Stopped before calling OnDone so no further tick can report a second time.
            Stop();
            // False means nobody answered in time.
            await OnDone.InvokeAsync(false);
        });
    }

    private async Task Stay()
    {
        Stop();
        await OnDone.InvokeAsync(true);
    }

    private void Stop()
    {
        // Working on a local copy means a second Stop call, from Stay, the last tick or Dispose,
        // returns early.
        var timer = _Timer;
        if (timer is null)
            return;

        timer.Elapsed -= OnTick;
        timer.Dispose();
        _Timer = null;
    }

    /// <summary>Annulle le décompte.</summary>
    public void Dispose()
    {
        Stop();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TouchMessageDialog>(0);
        builder.AddComponentParameter(1, "Visible", true);
        builder.AddComponentParameter(2, "Title", "INACTIVITÉ");
        builder.AddComponentParameter(3, "Message", Message);
        builder.AddComponentParameter(4, "Detail", $"Fermeture dans {_Remaining} s");
        builder.AddComponentParameter(5, "AccentColor", AccentColor);
        builder.AddComponentParameter(6, "Centered", true);
        builder.AddComponentParameter(7, "ShowCancel", false);
        builder.AddComponentParameter(8, "ConfirmText", "Je suis là");
        builder.AddComponentParameter(9, "OnConfirm", EventCallback.Factory.Create(this, Stay));
        // Closing the dialog counts as answering, just like the confirm button.
        builder.AddComponentParameter(10, "OnClose", EventCallback.Factory.Create(this, Stay));
        builder.CloseComponent();
    }
}
