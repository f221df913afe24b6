/*
 * Shows one year's months as a bar of buttons and narrows it to a window of months when the
 * container is too small for all twelve. A JavaScript module reports the container's width through
 * SetWidth, which turns it into a window size (_Fit) and a first month (_Start) via
 * MonthBarWindow. OnParametersSet moves that window only when Year or SelectedMonth changes. The
 * arrows step the window inside the year and hand off to the parent's year callbacks at its edge.
 * MaxDate greys out later months and can block moving to the next year.
 */
namespace Brimera.Blazor.Core.Period
{
    using System.Globalization;

    using Microsoft.AspNetCore.Components;
    using Microsoft.JSInterop;

    public partial class MonthValueBar : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// The same element reference is passed to observe and to unobserve, so the module can
        /// match the two calls.
        /// </summary>
        private ElementReference _Container;

        private IJSObjectReference? _Module;
        private DotNetObjectReference<MonthValueBar>? _Self;

        /// <summary>
        /// Twelve means the whole year fits, so the arrows change the year rather than the window.
        /// This is also the size kept if the module never loads.
        /// </summary>
        private int _Fit = 12;
        /// <summary>
        /// The first month shown, counted from 1.
        /// </summary>
        private int _Start = 1;
        /// <summary>
        /// Starts at 0 and null, so the first non-empty parameters always enter the update branch.
        /// </summary>
        private int _LastYear;
        private int? _LastSelected;

        [Parameter]
        public int Year { get; set; }

        [Parameter]
        public int? SelectedMonth { get; set; }

        [Parameter]
        public bool ShowValues { get; set; } = true;

        [Parameter]
        public DateTime? MaxDate { get; set; }

        [Parameter, EditorRequired]
        public Func<int, int> GetValueForMonth { get; set; } = null!;

        [Parameter]
        public Func<int, string>? GetDisplayValueForMonth { get; set; }

        [Parameter, EditorRequired]
        public EventCallback<int> OnMonthSelected { get; set; }

        [Parameter, EditorRequired]
        public EventCallback OnPreviousYear { get; set; }

        [Parameter, EditorRequired]
        public EventCallback OnNextYear { get; set; }

        protected override void OnParametersSet()
        {
            // Les paramètres d'une page reviennent à chaque rerendu : la barre garde sa position le temps que l'année et le mois choisi n'ont pas bougé.
            if (this.Year != this._LastYear || this.SelectedMonth != this._LastSelected)
            {
                // These are stored before the window moves, so a later rerender with the same
                // values leaves any arrow scrolling in place.
                this._LastYear = this.Year;
                this._LastSelected = this.SelectedMonth;

                // Le mois choisi doit rester fenêtré, comme dans la barre des mois de la caisse.
                if (this.SelectedMonth is int month && !MonthBarWindow.Contains(this._Start, this._Fit, month))
                {
                    // Only a selected month outside the window moves it. Without a selection, the
                    // start is kept.
                    this._Start = MonthBarWindow.StartFor(month, this._Fit);
                }
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Importing and observing run once. Later renders reuse the module.
            if (!firstRender)
            {
                return;
            }

            try
            {
                // Truly optional ES module — might be missing (yarn-linked without rebuild) and must never break rendering.
                if (this.Services.GetService(typeof(IJSRuntime)) is not IJSRuntime js)
                {
                    return;
                }

                this._Module = await js.InvokeAsync<IJSObjectReference>("import", "./_content/Brimera.Blazor.Core/monthBar.js");
                if (this._Module is null)
                {
                    return;
                }

                // Lets the script call SetWidth on this instance. It is released in DisposeAsync.
                this._Self = DotNetObjectReference.Create(this);
                await this._Module.InvokeVoidAsync("observe", this._Container, this._Self);
            }
            catch (Exception exception) when (exception is JSException or InvalidOperationException or JSDisconnectedException or TaskCanceledException)
            {
            }
        }

        /// <summary>
        /// Called from JavaScript, not by the renderer.
        /// </summary>
        [JSInvokable]
        public async Task SetWidth(double width)
        {
            // Le JS ne signale qu'un franchissement de palier : le composant n'est rerendu que si le nombre de mois réellement montrés change.
            int fit = MonthBarWindow.FitCount(width);
            if (fit == this._Fit)
            {
                return;
            }

            this._Fit = fit;
            // Recentres on the selected month, or on the current start when there is none.
            this._Start = MonthBarWindow.StartFor(this.SelectedMonth ?? this._Start, this._Fit);
            // Goes through InvokeAsync because the call comes from JS interop rather than the
            // renderer's own dispatch.
            await this.InvokeAsync(this.StateHasChanged);
        }

        private async Task PreviousAsync()
        {
            var previous = MonthBarWindow.PreviousStart(this._Start, this._Fit);
            // The code reads 0 from PreviousStart as "no earlier window in this year", so the
            // parent is asked for the previous year instead.
            if (this._Fit == 12 || previous == 0)
            {
                await this.OnPreviousYear.InvokeAsync();
            }
            else
            {
                this._Start = previous;
            }
        }

        private async Task NextAsync()
        {
            var next = MonthBarWindow.NextStart(this._Start, this._Fit);
            if (this._Fit == 12 || next == 0)
            {
                await this.OnNextYear.InvokeAsync();
            }
            else
            {
                this._Start = next;
            }
        }

        /// <summary>
        /// Disabled only when pressing next would change the year and NextYearDisabled blocks that
        /// change.
        /// </summary>
        private bool DesktopNextDisabled => (this._Fit == 12 || MonthBarWindow.NextStart(this._Start, this._Fit) == 0) && this.NextYearDisabled;

        public async ValueTask DisposeAsync()
        {
            try
            {
                if (this._Module is not null)
                {
                    // Observation stops before the module is released, because the module can't be
                    // called after disposal.
                    await this._Module.InvokeVoidAsync("unobserve", this._Container);
                    await this._Module.DisposeAsync();
                }
            }
            catch (Exception exception) when (exception is JSException or InvalidOperationException or JSDisconnectedException or TaskCanceledException)
            {
            }

            // Outside the try, so the reference is freed even when the JS calls throw.
            this._Self?.Dispose();
        }

        private bool IsGreyed(int month)
        {
            if (this.MaxDate is DateTime maxDate)
            {
                // Compares each month's first day: with MaxDate in March, month 3 stays active and
                // months 4 to 12 are greyed.
                return new DateTime(this.Year, month, 1) > maxDate;
            }

            return false;
        }

        private bool NextYearDisabled
        {
            get
            {
                if (this.MaxDate is DateTime maxDate)
                {
                    // Also true when Year is already past MaxDate's year.
                    return this.Year >= maxDate.Year;
                }

                return false;
            }
        }

        private string GetMonthAbbrev(int month)
        {
            try
            {
                var culture = CultureInfo.CurrentCulture;
                // Languages other than French and English fall back to French month names.
                if (culture.TwoLetterISOLanguageName != "fr" && culture.TwoLetterISOLanguageName != "en")
                {
                    culture = CultureInfo.GetCultureInfo("fr-FR");
                }

                return culture.DateTimeFormat.GetAbbreviatedMonthName(month).ToUpperInvariant();
            }
            catch
            {
                // Any failure in the culture lookup ends in the French names.
                return CultureInfo.GetCultureInfo("fr-FR").DateTimeFormat.GetAbbreviatedMonthName(month).ToUpperInvariant();
            }
        }

        /// <summary>
        /// Used to resolve the optional <c>IJSRuntime</c>, which must never break rendering.
        /// </summary>
        [Inject]
        private IServiceProvider Services { get; set; } = null!;
    }
}
