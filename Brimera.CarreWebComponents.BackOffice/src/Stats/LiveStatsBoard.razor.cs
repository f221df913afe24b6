using System;
using System.Threading;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stats
{
    /// <summary>Statistiques « en direct, destinées aux écrans ».

    /// Elle tient toute seule : elle se rafraîchit à intervalle régulier (sauf si l'on

    /// gèle d'un clic), et, une fois déroulées, les ventilations se rafraîchissent

    /// elles aussi.</summary>

    [Authorize]

    [Route("/stats/live")]

    public partial class LiveStatsBoard : ComponentBase, IDisposable
    {
        [Inject] private GuestCountVisibility GuestVisibility { get; set; } = null!;

        [Inject] private IServiceProvider Services { get; set; } = null!;

        [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;

        [Inject] private LiveStatsSource Live { get; set; } = null!;

        /// <summary>Intitulés localisés.</summary>

        [Inject] private IStringLocalizer<StatsText> L { get; set; } = null!;

        [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

        private LiveSnapshot? _Snapshot;
        private LiveRead<LiveBreakdown>? _Breakdown;
        private string? _Error;
        private bool _Loading = true;
        private bool _BreakdownLoading;
        private bool _Auto = true;
        private bool _ShowGuests = true;

        /// <summary>Noms des acteurs dans les ventilations : réservés à qui atteint

        /// le rôle Manager.</summary>

        private bool _CanSeeUsers;

        private int _Busy;
        private System.Threading.Timer? _Timer;
        private DateTime? _BreakdownAt;

        protected override async Task OnInitializedAsync()
        {
            _ShowGuests = await GuestVisibility.IsVisibleAsync();

            _CanSeeUsers = Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role

                && await role.ReachesAsync("Manager");

            await RefreshAsync();
            StartTimer();
        }

        private void StartTimer()
        {
            // Disposing the old timer first keeps a second call from leaving two timers running.
            _Timer?.Dispose();

            // Every tick is marshalled through InvokeAsync onto the component's dispatcher, and
            // any failure is swallowed so the timer keeps firing on later ticks.
            _Timer = new Timer(async _ =>

            {

                // When frozen, ticks still arrive but do nothing, so resuming needs no restart of
                // the timer.
                if (!_Auto) return;

                try

                {

                    await InvokeAsync(async () =>

                    {

                        await RefreshAsync(background: true);

                        // déroulé → les ventilations aussi se rafraîchissent, périodiquement

                        // — car l'écran reste ouvert longtemps

                        if (_Breakdown is not null && _BreakdownAt is { } at && System.DateTime.Now - at >= LiveStatsSource.BreakdownRefreshEvery)

                            await LoadBreakdownAsync();

                    });

                }

                catch (Exception)
                {
                    /* onglet fermé, circuit tombé — on attend le tour d'après */
                }

            },
                    state: null,

                    dueTime: LiveStatsSource.RefreshEvery,

                    period: LiveStatsSource.RefreshEvery);
        }

        /// <summary>Premier passage, et le bouton — pas de relecture si l'une tourne.</summary>

        private Task RefreshAsync() => RefreshAsync(background: false);

        /// <summary>Une lecture ne jette pas les derniers chiffres lors d'une relecture en

        /// arrière-plan — un clignotement à chaque tour sur la télé est très inconfortable.</summary>

        private async Task RefreshAsync(bool background)

        {

            // Only one refresh runs at a time, whether it comes from the timer, the first load or
            // the button; a call that finds the flag already set returns at once and drops its
            // turn rather than queueing.
            if (Interlocked.Exchange(ref _Busy, 1) == 1) return;

            try
            {
                // A background pass shows the spinner only while there is nothing on screen yet,
                // so the tiles never blank between reads.
                _Loading = !background || _Snapshot is null;
                if (!background) StateHasChanged();

                var read = await Live.ReadAsync();
                if (read.IsSuccess)
                {
                    _Snapshot = read.Data;
                    _Error = null;
                }
                else if (_Snapshot is null || !background)
                {   // on garde la dernière lecture sur une panne passagère
                    _Error = read.Error ?? "";
                    // A manual read that fails clears the figures so the warning replaces them; a
                    // background failure keeps the last good snapshot and sets the error only when
                    // there was none.
                    if (!background) _Snapshot = null;
                }
            }
            finally
            {
                _Loading = false;
                Interlocked.Exchange(ref _Busy, 0);
                StateHasChanged();
            }
        }

        private async Task LoadBreakdownAsync()
        {
            // Unlike the figures, a breakdown load started while another runs is skipped without
            // interlocking, because it is only reached on the dispatcher.
            if (_BreakdownLoading) return;

            _BreakdownLoading = true;
            StateHasChanged();
            try
            {
                _Breakdown = await Live.ReadBreakdownAsync(_CanSeeUsers);
                // The timestamp is set only after a successful read; if the read throws, the
                // previous time stays and the timer retries once the interval has passed again.
                _BreakdownAt = System.DateTime.Now;
            }
            finally
            {
                _BreakdownLoading = false;
                StateHasChanged();
            }
        }

        private void ToggleAuto() => _Auto = !_Auto;

        /// <summary>
        /// Stops the timer when the page closes so no tick reaches a disposed component.
        /// </summary>
        public void Dispose() { _Timer?.Dispose(); _Timer = null; }
    }
}
