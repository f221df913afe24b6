using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects.api.DTO;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>Lit le bilan d'un site sur une période.</summary>
public interface ISiteReportSource
{
    Task<SiteReport> ReadAsync(UserStore store, string name, ReportPeriod period, ReportSections sections,
        CancellationToken cancellationToken);
}

/// <summary>
/// Lit le bilan de chaque site en parallèle, un nombre borné à la fois, et rend chaque changement
/// d'un site dès qu'il a lieu : en attente, en cours, puis lu (ou hors ligne, ou en échec).
/// </summary>
public sealed class MultiSiteReportRunner
{
    /// <summary>Délai laissé à chaque site pour répondre.</summary>
    public static readonly TimeSpan DefaultSiteTimeout = TimeSpan.FromSeconds(30);

    private const string DefaultCurrency = "EUR";

    private readonly ISiteReportSource _Source;
    private readonly int _MaxConcurrency;
    private readonly TimeSpan _SiteTimeout;
    private readonly Func<UserStore, string> _NameOf;

    public MultiSiteReportRunner(ISiteReportSource source, int maxConcurrency = 3, TimeSpan? siteTimeout = null,
        Func<UserStore, string>? nameOf = null)
    {
        _Source = source;
        _MaxConcurrency = Math.Max(1, maxConcurrency);
        _SiteTimeout = siteTimeout ?? DefaultSiteTimeout;
        _NameOf = nameOf ?? StoreNames.Of;
    }

    /// <summary>
    /// Lit tous les sites. Chacun est d'abord rendu en attente (hors ligne s'il l'est), puis en cours,
    /// puis avec son bilan ; <paramref name="onReport"/> est appelé un site à la fois.
    /// </summary>
    public async Task RunAsync(IReadOnlyList<UserStore> sites, ReportPeriod period, ReportSections sections,
        Action<SiteReport> onReport, CancellationToken cancellationToken = default)
    {
        object gate = new();
        void Publish(SiteReport report)
        {
            lock (gate)
                onReport(report);
        }

        foreach (UserStore site in sites)
            Publish(new SiteReport(site.PosId, _NameOf(site), DefaultCurrency, site.Online ? SiteState.Waiting : SiteState.Offline));

        using SemaphoreSlim semaphore = new(_MaxConcurrency);
        await Task.WhenAll(sites.Where(site => site.Online).Select(async site =>
        {
            await semaphore.WaitAsync(CancellationToken.None);
            try
            {
                // A run cancelled before this site started leaves it waiting.
                if (cancellationToken.IsCancellationRequested)
                    return;
                Publish(new SiteReport(site.PosId, _NameOf(site), DefaultCurrency, SiteState.Running));
                if (await ReadAsync(site, period, sections, cancellationToken) is { } report)
                    Publish(report);
            }
            finally
            {
                semaphore.Release();
            }
        }));
    }

    /// <summary>Relit un seul site.</summary>
    public async Task RetryAsync(UserStore site, ReportPeriod period, ReportSections sections,
        Action<SiteReport> onReport, CancellationToken cancellationToken = default)
    {
        if (!site.Online)
        {
            onReport(new SiteReport(site.PosId, _NameOf(site), DefaultCurrency, SiteState.Offline));
            return;
        }
        onReport(new SiteReport(site.PosId, _NameOf(site), DefaultCurrency, SiteState.Running));
        if (await ReadAsync(site, period, sections, cancellationToken) is { } report)
            onReport(report);
    }

    /// <summary>
    /// Le bilan d'un site dans le délai imparti ; un délai dépassé ou une erreur donnent un site en
    /// échec, une annulation de l'appelant ne donne rien.
    /// </summary>
    private async Task<SiteReport?> ReadAsync(UserStore site, ReportPeriod period, ReportSections sections,
        CancellationToken cancellationToken)
    {
        string name = _NameOf(site);
        using CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        timeout.CancelAfter(_SiteTimeout);
        try
        {
            return await _Source.ReadAsync(site, name, period, sections, timeout.Token).WaitAsync(timeout.Token);
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            return null;
        }
        catch (OperationCanceledException)
        {
            return new SiteReport(site.PosId, name, DefaultCurrency, SiteState.Error) { Failure = SiteFailure.Timeout };
        }
        catch (Exception exception)
        {
            return new SiteReport(site.PosId, name, DefaultCurrency, SiteState.Error, exception.Message) { Failure = SiteFailure.Error };
        }
    }
}
