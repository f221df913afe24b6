/*
 * Wraps a bearer-token JSON API over HttpClient to read the company, its journals and ledger
 * accounts, and to post a ledger entry. Every call goes through SendAsync, which waits on the
 * shared rate limiter before each attempt and retries 429 responses after a clamped Retry-After
 * delay. SendAsync also turns transport failures, error statuses and non-JSON bodies into
 * PennylaneException with a French message. List reads go through GetAllAsync, which follows
 * next_cursor page by page. Each parsed JObject is mapped into model objects, with missing ids
 * defaulting to 0. The trimmed token is sent as a default header and masked out of any error text
 * by Clean.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.Accounting.Pennylane
{
    /// <summary>
    /// Client HTTP de l'API Pennylane v2 : société, journaux, comptes, écritures.
    /// Le jeton est porté dans l'en-tête ; un client construit sans adresse
    /// pointe vers <see cref="DefaultBaseUrl"/>.
    /// </summary>
    public sealed class PennylaneClient : IDisposable
    {
        public const string DefaultBaseUrl = "https://app.pennylane.com/api/external/v2";

        //Un 429 est rejoué après l'attente demandée par Pennylane, jusqu'à MaxRetries fois.
        private const int MaxRetries = 5;
        /// <summary>
        /// Cap on cursor pages per list read; with the 1000-item page used for accounts this allows
        /// up to 500,000 items before GetAllAsync gives up.
        /// </summary>
        private const int MaxPages = 500;
        /// <summary>
        /// Wait used when a 429 carries no Retry-After header; MaxRetryAfterSeconds caps whatever
        /// the server asks for.
        /// </summary>
        private const int DefaultRetryAfterSeconds = 5;
        private const int MaxRetryAfterSeconds = 60;

        private readonly HttpClient _Http;
        private readonly string _BaseUrl;
        private readonly string _Token;
        private readonly PennylaneRateLimiter _Limiter;
        /// <summary>
        /// Waits between 429 retries; when the constructor gets no function it falls back to
        /// Task.Delay, so any replacement fully controls retry timing.
        /// </summary>
        private readonly Func<TimeSpan, CancellationToken, Task> _Delay;

        public PennylaneClient(
            string token,
            string baseUrl = DefaultBaseUrl,
            HttpMessageHandler? handler = null,
            PennylaneRateLimiter? limiter = null,
            Func<TimeSpan, CancellationToken, Task>? delay = null)
        {
            // A blank or whitespace-only token is rejected here, so Clean always has a non-empty
            // token to mask.
            if (string.IsNullOrWhiteSpace(token))
                throw new ArgumentException("Jeton Pennylane vide.", nameof(token));

            _Token = token.Trim();
            // Trailing slashes are removed because every path starts with "/"; a base of ".../v2/"
            // would otherwise give ".../v2//me".
            _BaseUrl = (string.IsNullOrWhiteSpace(baseUrl) ? DefaultBaseUrl : baseUrl).TrimEnd('/');
            _Limiter = limiter ?? new PennylaneRateLimiter(null, null);
            _Delay = delay ?? ((span, cancel) => Task.Delay(span, cancel));
            // HttpClient(handler) disposes the handler along with the client, so Dispose also
            // releases a handler passed in by the caller.
            _Http = handler == null ? new HttpClient() : new HttpClient(handler);
            // A request that hits this timeout surfaces as TaskCanceledException, which SendAsync
            // maps to its "no answer in time" message.
            _Http.Timeout = TimeSpan.FromSeconds(60);
            _Http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _Token);
            _Http.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public void Dispose() => _Http.Dispose();

        #region Société, journaux, comptes
        public async Task<PennylaneCompany> GetCompanyAsync(CancellationToken token = default)
        {
            // The /me response must contain a company object; any other shape is reported rather
            // than returning an empty company.
            var root = await SendAsync(HttpMethod.Get, "/me", null, token).ConfigureAwait(false);
            if (!(root["company"] is JObject company))
                throw new PennylaneException(null, "Pennylane n'a pas dit à quelle société ce jeton appartient.", false);
            return new PennylaneCompany
            {
                Id = (long?)company["id"] ?? 0,
                Name = (string?)company["name"],
                RegistrationNumber = (string?)company["reg_no"],
                AccountingLogic = (string?)company["accounting_logic"],
            };
        }

        /// <summary>Les journaux du dossier (AC, VE, BQ…).</summary>
        public async Task<List<PennylaneJournal>> GetJournalsAsync(CancellationToken token = default)
        {
            // Journals are fetched 100 per page, ledger accounts 1000 per page; both are read in
            // full before mapping.
            var all = await GetAllAsync("/journals", 100, token).ConfigureAwait(false);
            var result = new List<PennylaneJournal>();
            foreach (var item in all)
                result.Add(new PennylaneJournal
                {
                    Id = (long?)item["id"] ?? 0,
                    Code = (string?)item["code"],
                    Label = (string?)item["label"],
                    Type = (string?)item["type"],
                });
            return result;
        }

        /// <summary>Les comptes du plan comptable du dossier. Le numéro n'est pas unique :
        /// un compte peut exister à plusieurs taux, chacun avec son id.</summary>
        public async Task<List<PennylaneLedgerAccount>> GetLedgerAccountsAsync(CancellationToken token = default)
        {
            var all = await GetAllAsync("/ledger_accounts", 1000, token).ConfigureAwait(false);
            var result = new List<PennylaneLedgerAccount>();
            foreach (var item in all)
                result.Add(new PennylaneLedgerAccount
                {
                    Id = (long?)item["id"] ?? 0,
                    Number = (string?)item["number"],
                    Label = (string?)item["label"],
                    VatRate = (string?)item["vat_rate"],
                    Enabled = (bool?)item["enabled"] ?? true,
                });
            return result;
        }
        #endregion

        #region Écriture
        /// <summary>
        /// POST /ledger_entries : crée l'écriture et rend ce que Pennylane a enregistré,
        /// lignes comprises.
        /// </summary>
        public async Task<PennylaneCreatedEntry> PostLedgerEntryAsync(PennylanePiece piece, CancellationToken token = default)
        {
            // The body comes from piece.ToRequestJson(), and the response is read back so the
            // caller sees the stored ids and amounts.
            var root = await SendAsync(HttpMethod.Post, "/ledger_entries", piece.ToRequestJson(), token).ConfigureAwait(false);
            var created = new PennylaneCreatedEntry
            {
                Id = (long?)root["id"] ?? 0,
                Label = (string?)root["label"],
                PieceNumber = (string?)root["piece_number"],
                Date = (string?)root["date"],
                //Pennylane rend le journal complet ; l'identifiant court est toléré aussi.
                JournalId = (long?)root["journal"]?["id"] ?? (long?)root["journal_id"] ?? 0,
                Status = (string?)root["status"],
            };
            // If the response has no ledger_entry_lines array, Lines stays empty rather than
            // failing.
            if (root["ledger_entry_lines"] is JArray lines)
                foreach (var line in lines)
                    created.Lines.Add(new PennylaneCreatedLine
                    {
                        LedgerAccountId = (long?)line["ledger_account"]?["id"] ?? (long?)line["ledger_account_id"] ?? 0,
                        Debit = (string?)line["debit"],
                        Credit = (string?)line["credit"],
                        Label = (string?)line["label"],
                    });
            return created;
        }
        #endregion

        #region Transport
        private async Task<List<JToken>> GetAllAsync(string path, int limit, CancellationToken token)
        {
            var all = new List<JToken>();
            string? cursor = null;
            // Each pass fetches one page; the loop ends when the server stops returning a cursor.
            for (int page = 0; page < MaxPages; page++)
            {
                // The first page is "/journals?limit=100", and later pages append "&cursor=" with
                // the cursor escaped so its characters survive in the query string.
                var uri = path + "?limit=" + limit.ToString(CultureInfo.InvariantCulture) +
                          (string.IsNullOrEmpty(cursor) ? string.Empty : "&cursor=" + Uri.EscapeDataString(cursor));
                var root = await SendAsync(HttpMethod.Get, uri, null, token).ConfigureAwait(false);
                if (root["items"] is JArray items)
                    all.AddRange(items);
                // A missing, null or empty next_cursor marks the last page, and all collected
                // items are returned.
                cursor = (string?)root["next_cursor"];
                if (string.IsNullOrEmpty(cursor))
                    return all;
            }
            throw new PennylaneException(null, "Pennylane renvoie trop de pages pour " + path + ".", false);
        }

        private async Task<JObject> SendAsync(HttpMethod method, string pathAndQuery, string? jsonBody, CancellationToken token)
        {
            // Any non-GET counts as a write; only 403 and 404 messages and transport errors use
            // this flag.
            bool write = method != HttpMethod.Get;
            int attempt = 0;
            while (true)
            {
                // The limiter is awaited before every attempt, including 429 retries, so retries
                // also respect its pace.
                await _Limiter.WaitAsync(token).ConfigureAwait(false);
                HttpResponseMessage response;
                try
                {
                    // The request is disposed when the try block ends; the response is kept and
                    // disposed later by the using block.
                    using var request = new HttpRequestMessage(method, _BaseUrl + pathAndQuery);
                    if (jsonBody != null)
                        request.Content = new StringContent(jsonBody, Encoding.UTF8, "application/json");
                    response = await _Http.SendAsync(request, token).ConfigureAwait(false);
                }
                catch (HttpRequestException ex)
                {
                    // Transport failures carry the innermost exception message, with the token
                    // masked and the text cut to 300 characters; unlike HTTP errors they pass the
                    // write flag on.
                    throw new PennylaneException(null, "Pennylane est injoignable : " + Clean(ex.GetBaseException().Message), write);
                }
                catch (TaskCanceledException) when (!token.IsCancellationRequested)
                {
                    throw new PennylaneException(null, "Pennylane n'a pas répondu à temps.", write);
                }

                using (response)
                {
                    // A 429 is retried up to five times, so six attempts in total; the sixth 429
                    // falls through to the error path and Describe's 429 message.
                    if (response.StatusCode == HttpStatusCode.TooManyRequests && attempt < MaxRetries)
                    {
                        await _Delay(RetryAfter(response), token).ConfigureAwait(false);
                        attempt++;
                        continue;
                    }
                    // The body is read before the status check so Describe can pull a message out
                    // of an error response.
                    var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        throw new PennylaneException(response.StatusCode, Describe(response.StatusCode, body, write), false);
                    try
                    {
                        // Only a JSON object is accepted; an empty body or a top-level array
                        // raises JsonException and is reported as non-JSON.
                        return JObject.Parse(body);
                    }
                    catch (JsonException)
                    {
                        throw new PennylaneException(response.StatusCode, "Pennylane a répondu autre chose que du JSON.", false);
                    }
                }
            }
        }

        /// <summary>
        /// Example: Delta of 2.3 s gives 3 s; a Date already past gives a negative value clamped to
        /// 1 s; no header gives 5 s; 120 s is capped at 60 s.
        /// </summary>
        private static TimeSpan RetryAfter(HttpResponseMessage response)
        {
            int seconds = DefaultRetryAfterSeconds;
            var header = response.Headers.RetryAfter;
            if (header != null)
            {
                if (header.Delta != null)
                    seconds = (int)Math.Ceiling(header.Delta.Value.TotalSeconds);
                else if (header.Date != null)
                    seconds = (int)Math.Ceiling((header.Date.Value - DateTimeOffset.UtcNow).TotalSeconds);
            }
            return TimeSpan.FromSeconds(Math.Max(1, Math.Min(MaxRetryAfterSeconds, seconds)));
        }

        /// <summary>
        /// 401, 403, 404 and 429 get fixed messages; any other status becomes "Pennylane a répondu
        /// 500 : …", using the body's message or error field when it has one.
        /// </summary>
        private string Describe(HttpStatusCode status, string body, bool write)
        {
            switch ((int)status)
            {
                case 401:
                    return "Pennylane refuse ce jeton : invalide, expiré ou révoqué.";
                case 403:
                    return write
                        ? "Ce jeton n'a pas le droit d'écrire : recréez-le dans Pennylane en lecture et écriture."
                        : "Ce jeton n'a pas les droits demandés (lecture des journaux et des comptes).";
                case 404:
                    return write ? "Pennylane ne connaît pas le journal ou le compte de l'écriture." : "Pennylane ne connaît pas cette adresse.";
                case 429:
                    return "Pennylane limite les requêtes et n'a pas repris après plusieurs attentes.";
            }
            string detail = string.Empty;
            // The body is tried for "message" first, then "error"; a body that is not a JSON
            // object leaves the detail empty, so the text ends with a plain period.
            try { detail = (string?)JObject.Parse(body)["message"] ?? (string?)JObject.Parse(body)["error"] ?? string.Empty; }
            catch (JsonException) { }
            return "Pennylane a répondu " + ((int)status).ToString(CultureInfo.InvariantCulture) + (detail.Length == 0 ? "." : " : " + Clean(detail));
        }

        /// <summary>
        /// Replaces every occurrence of the token with "***" before truncating to 300 characters,
        /// so the token cannot be half-cut and left partly visible.
        /// </summary>
        private string Clean(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            var cleaned = text.Replace(_Token, "***");
            return cleaned.Length <= 300 ? cleaned : cleaned.Substring(0, 300);
        }
        #endregion
    }
}
