using System.Collections.Concurrent;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Brimera.ZalneRex.Agent.Contracts;

namespace Brimera.CarreWebComponents.Agent.Http;

//------------------------------------------------------------
/// <summary>
/// le dialogue HTTP de l'agent côté navigateur, et la boucle où la caisse exécute les appels demandés.
///
/// l'envelope de retour sert aussi de demande d'appels : soit elle porte le résultat final (result / error),
/// soit des `calls` que PosCallExecutor exécute sur la caisse (en parallèle) avant d'en renvoyer les résultats.
/// chaque envelope de la boucle doit garder l'`opid` du premier retour, sinon l'échange est abandonné ; le nombre de tours est borné.
/// </summary>
//------------------------------------------------------------
public sealed class AgentTransport
//------------------------------------------------------------
{
    /// <summary>
    /// Shared by every exchange; only the Authorization header is set per request, never a default
    /// header on this client.
    /// </summary>
    private readonly HttpClient _Http;
    private readonly IAgentAccess _Access;
    private readonly IAgentNetwork _Network;
    private readonly PosCallExecutor _Executor;
    /// <summary>
    /// Counts the first send too: at most 3 sends, so 2 waits of 500 ms and 1000 ms before giving
    /// up.
    /// </summary>
    private const int MaxAttempts = 3;
    /// <summary>
    /// Caps the call rounds of one exchange so a server that keeps sending calls cannot hold the
    /// till in the loop forever.
    /// </summary>
    private const int MaxRounds = 80;
    /// <summary>
    /// Keyed by path only, so two GETs to the same path share one request even when they ask for
    /// different T.
    /// </summary>
    private readonly ConcurrentDictionary<string, Lazy<Task>> _InFlight;

    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading, matching the envelope and
    /// the bodies sent.
    /// </summary>
    private static readonly JsonSerializerOptions S_Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);
    /// <summary>
    /// Bounds the offline wait; past it the exchange fails instead of waiting for the HttpClient
    /// timeout.
    /// </summary>
    private static readonly TimeSpan S_NetworkWait = TimeSpan.FromSeconds(20);

    //------------------------------------------------------------
    /// <summary>
    /// adosse le transport a HttpClient, a IAgentAccess pour le jeton de l'appareil,
    /// a IAgentNetwork pour ne pas attendre le delai du HttpClient hors ligne
    /// et a l'executeur de la caisse pour la boucle.
    /// </summary>
    /// <param name="http">client HTTP du serveur de l'agent</param>
    /// <param name="access">jeton de l'appareil</param>
    /// <param name="network">reseau a disposition pour la reconnexion</param>
    /// <param name="executor">executeur des appels de la caisse</param>
    /// <returns>rien</returns>
    //------------------------------------------------------------
    public AgentTransport(HttpClient http, IAgentAccess access, IAgentNetwork network, PosCallExecutor executor)
        //------------------------------------------------------------
    {
        _Http = http;
        _Access = access;
        _Network = network;
        _Executor = executor;
        // Lazy makes the request factory run at most once per key even if GetOrAdd races and calls
        // its value factory twice.
        _InFlight = new ConcurrentDictionary<string, Lazy<Task>>();
    }

    //------------------------------------------------------------
    /// <summary>
    /// un GET portant le meme chemin que celui deja en vol partage sa reponse ; l'entree est retiree du dictionnaire a la fin
    /// de la requete, la liste est donc interrogee a chaque nouvel appel, il n'y a pas de cache.
    /// le partage porte sur l'obtention du resultat : chaque appelant garde son jeton d'annulation,
    /// la requete partagee s'acheve quel que soit le sort des appelants detaches.
    /// </summary>
    /// <param name="path">chemin de l'echange, chemin de base de l'agent ajoute en interne</param>
    /// <param name="cancellationToken">annulation de l'attente du resultat</param>
    /// <returns>resultat de l'echange</returns>
    //------------------------------------------------------------
    public Task<T> GetAsync<T>(string path, CancellationToken cancellationToken) =>
        // --
        ((Task<T>)_InFlight.GetOrAdd(path,
            key => new Lazy<Task>(() => RunSharedGetAsync<T>(key)))
            .Value).WaitAsync(cancellationToken);

    //------------------------------------------------------------
    /// <summary>
    /// la requete partagee tourne sans l'annulation des appelants, rejouable, et retire son entree a la fin quelle qu'en soit l'issue.
    /// </summary>
    /// <param name="path">chemin de l'echange, chemin de base de l'agent ajoute en interne</param>
    /// <returns>resultat de l'echange</returns>
    //------------------------------------------------------------
    private async Task<T> RunSharedGetAsync<T>(string path)
        //------------------------------------------------------------
    {
        // The entry is removed in finally, so a failed GET is not shared with later callers; the
        // next call starts a new request.
        try
        {
            // CancellationToken.None keeps one caller's cancel from failing the request the other
            // callers are waiting on.
            return await SendAsync<T>(
                () => new HttpRequestMessage(HttpMethod.Get, "/api/agent" + path),
                retry: true, confirming: false, CancellationToken.None);
        }
        finally
        {
            // Runs after the task has a result, so a caller arriving after removal starts a new
            // request rather than getting this one.
            _InFlight.TryRemove(path, out _);
        }
    }

    //------------------------------------------------------------
    /// <summary>
    /// le POST porte son propre corps et peut etre rejoue sur une connexion rompue.
    /// </summary>
    /// <param name="path">chemin de l'echange, chemin de base de l'agent ajoute en interne</param>
    /// <param name="body">corps de l'echange</param>
    /// <param name="retry">rejoue l'echange sur une connexion rompue</param>
    /// <param name="cancellationToken">annulation de l'attente</param>
    /// <returns>resultat de l'echange</returns>
    //------------------------------------------------------------
    public Task<T> PostAsync<T>(string path, object body, bool retry, CancellationToken cancellationToken) =>
        // --
        SendAsync<T>(
            () =>
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "/api/agent" + path);
                // Serialized from the same object on every attempt, so a replayed POST sends the
                // same body.
                request.Content = JsonContent.Create(body, options: S_Json);
                return request;
            },
            retry, confirming: false, cancellationToken);

    //------------------------------------------------------------
    /// <summary>
    /// le POST sans corps (confirmer, annuler), sans rejeu.
    /// </summary>
    /// <param name="path">chemin de l'echange, chemin de base de l'agent ajoute en interne</param>
    /// <param name="confirming">l'echange confirme-t-il une action en attente ?</param>
    /// <param name="cancellationToken">annulation de l'attente</param>
    /// <returns>resultat de l'echange</returns>
    //------------------------------------------------------------
    public Task<T> PostEmptyAsync<T>(string path, bool confirming, CancellationToken cancellationToken) =>
        // --
        SendAsync<T>(
            () => new HttpRequestMessage(HttpMethod.Post, "/api/agent" + path),
            retry: false, confirming, cancellationToken);

    //------------------------------------------------------------
    /// <summary>
    /// le PUT porte un corps, sans rejeu.
    /// </summary>
    /// <param name="path">chemin de l'echange, chemin de base de l'agent ajoute en interne</param>
    /// <param name="body">corps de l'echange</param>
    /// <param name="cancellationToken">annulation de l'attente</param>
    /// <returns>resultat de l'echange</returns>
    //------------------------------------------------------------
    public Task<T> PutAsync<T>(string path, object body, CancellationToken cancellationToken) =>
        // --
        SendAsync<T>(
            () =>
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, "/api/agent" + path);
                request.Content = JsonContent.Create(body, options: S_Json);
                return request;
            },
            retry: false, confirming: false, cancellationToken);

    //------------------------------------------------------------
    /// <summary>
    /// le DELETE sans corps et sans rejeu.
    /// </summary>
    /// <param name="path">chemin de l'echange, chemin de base de l'agent ajoute en interne</param>
    /// <param name="cancellationToken">annulation de l'attente</param>
    /// <returns>resultat de l'echange</returns>
    //------------------------------------------------------------
    public Task<T> DeleteAsync<T>(string path, CancellationToken cancellationToken) =>
        // --
        SendAsync<T>(
            () => new HttpRequestMessage(HttpMethod.Delete, "/api/agent" + path),
            retry: false, confirming: false, cancellationToken);

    //------------------------------------------------------------
    /// <summary>
    /// l'envoi d'un fichier porte les octets crus avec leur type MIME, sans rejeu.
    /// </summary>
    /// <param name="path">chemin de l'echange, chemin de base de l'agent ajoute en interne</param>
    /// <param name="bytes">octets du fichier</param>
    /// <param name="mime">type MIME du fichier</param>
    /// <param name="cancellationToken">annulation de l'attente</param>
    /// <returns>resultat de l'echange</returns>
    //------------------------------------------------------------
    public Task<T> PostBytesAsync<T>(string path, byte[] bytes, string mime, CancellationToken cancellationToken) =>
        // --
        SendAsync<T>(
            () =>
            {
                // The same array is wrapped again on each attempt; it must not change while the
                // exchange can still be replayed.
                ByteArrayContent content = new ByteArrayContent(bytes);
                content.Headers.ContentType = new MediaTypeHeaderValue(mime);
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "/api/agent" + path);
                request.Content = content;
                return request;
            },
            retry: false, confirming: false, cancellationToken);

    //------------------------------------------------------------
    /// <summary>
    /// le tour de l'agent : reseau, premier aller-retour, puis boucle des appels redonnes a la caisse.
    /// </summary>
    /// <param name="build">fabrique la requete a chaque tentative</param>
    /// <param name="retry">rejoue l'echange sur une connexion rompue</param>
    /// <param name="confirming">l'echange confirme-t-il une action en attente ?</param>
    /// <param name="cancellationToken">annulation de l'attente</param>
    /// <returns>resultat de l'echange</returns>
    //------------------------------------------------------------
    private async Task<T> SendAsync<T>(Func<HttpRequestMessage> build, bool retry, bool confirming,
        CancellationToken cancellationToken)
        //------------------------------------------------------------
    {
        // Only checked before the first send; a drop later in the call loop surfaces as an
        // HttpRequestException instead.
        await WaitForNetworkAsync(cancellationToken);
        AgentEnvelope result = await ExchangeAsync(build, retry, cancellationToken);

        // Every later envelope must carry this opid; a different one means the loop no longer
        // follows the same operation.
        string opId = result.OpId;
        int round = 0;
        // A null or empty Calls list ends the loop, so a final envelope needs no calls field.
        while (result.Calls is { Count: > 0 })
        {
            // Checked before running the calls, so no till call runs for a wrong opid or past the
            // 80th round.
            if (result.OpId != opId || round >= MaxRounds)
                throw new AgentUnavailableException("Réponse inattendue du serveur de l'assistant : reposez votre question.");

            IReadOnlyList<PosCallRequest> calls = result.Calls;
            // Runs all calls of a round at once; results come back in the order of the calls,
            // whatever order they finish in.
            PosCallResult[] results = await Task.WhenAll(calls.Select(call => _Executor.RunAsync(call, confirming, cancellationToken)));

            // Results are always posted with replay allowed, even when the first request was not.
            result = await ExchangeAsync(() =>
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "/api/agent" + AgentApi.OpResults(opId));
                request.Content = JsonContent.Create(new OperationResults(results), options: S_Json);
                return request;
            }, retry: true, cancellationToken);
            round++;
        }

        // An error wins over any result in the same envelope.
        if (result.Error != null)
            throw new AgentUnavailableException(result.Error);

        // A missing or JSON null result gives default(T), e.g. null for a reference type, instead
        // of a deserialization error.
        if (result.Result is { ValueKind: not JsonValueKind.Undefined and not JsonValueKind.Null } data)
        {
            return JsonSerializer.Deserialize<T>(data, S_Json)!;
        }

        return default!;
    }

    //------------------------------------------------------------
    /// <summary>
    /// l'unique endroit qui envoie une requete a l'agent : elle porte le bearer de l'appareil et decode l'envelope.
    /// la reponse est lue des ses en-tetes (ResponseHeadersRead) puis toujours disposee.
    /// le jeton se relit a chaque tentative ; une connexion rompue est rejouee quelques fois si le rejeu est permis.
    /// une annulation de l'appelant reste une annulation normale, pas une panne annoncee a l'habitant.
    /// </summary>
    /// <param name="build">fabrique la requete a chaque tentative</param>
    /// <param name="retry">rejoue l'echange sur une connexion rompue</param>
    /// <param name="cancellationToken">annulation de l'attente</param>
    /// <returns>enveloppe decodee de la reponse</returns>
    //------------------------------------------------------------
    private async Task<AgentEnvelope> ExchangeAsync(Func<HttpRequestMessage> build, bool retry, CancellationToken cancellationToken)
        //------------------------------------------------------------
    {
        for (int attempt = 1; ; attempt++)
        {
            // Read before each attempt so a retried request carries the current token.
            AgentAccess access = await _Access.GetAsync(false, cancellationToken);
            HttpResponseMessage? response = null;
            try
            {
                using HttpRequestMessage request = build();
                // The path is taken under the agent's address that the access gives.
                request.RequestUri = new Uri(access.BaseAddress, request.RequestUri!.OriginalString);
                // Set on each freshly built request; a request message cannot be sent twice, hence
                // the build function.
                request.Headers.Authorization = new AuthenticationHeaderValue(AgentAccess.Scheme, access.Token);
                response = await _Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                if (!response.IsSuccessStatusCode)
                    throw new AgentUnavailableException("Le serveur de l'assistant a répondu par une erreur (" + (int)response.StatusCode + ").");
                // A body that reads as JSON null is also reported as an empty reply.
                AgentEnvelope? envelope = await response.Content.ReadFromJsonAsync<AgentEnvelope>(S_Json, cancellationToken);
                if (envelope == null)
                    throw new AgentUnavailableException("Réponse vide du serveur de l'assistant.");
                return envelope;
            }
            catch (HttpRequestException) when (retry && attempt < MaxAttempts && !cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(500 * attempt), cancellationToken);
            }
            catch (HttpRequestException ex)
            {
                throw new AgentUnavailableException(ex.Message, ex);
            }
            catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                throw new AgentUnavailableException("Le serveur de l'assistant n'a pas répondu à temps.");
            }
            finally
            {
                // Disposed on every path, including a retry, so the connection is freed before the
                // next attempt.
                response?.Dispose();
            }
        }
    }

    //------------------------------------------------------------
    /// <summary>
    /// hors ligne, attend le retour du reseau quelques secondes avant d'abandonner avec un message de panne pour l'habitant.
    /// </summary>
    /// <param name="cancellationToken">annulation de l'attente</param>
    /// <returns>tache achevee au retour du reseau</returns>
    //------------------------------------------------------------
    private async Task WaitForNetworkAsync(CancellationToken cancellationToken)
        //------------------------------------------------------------
    {
        if (_Network.IsOnline)
            return;

        // Completed from the Changed handler, which may run on another thread, so TrySetResult is
        // used.
        TaskCompletionSource back = new TaskCompletionSource();

        void OnChanged()
        {
            if (_Network.IsOnline)
                back.TrySetResult();
        }

        _Network.Changed += OnChanged;
        try
        {
            // WhenAny does not throw when the caller cancels; the state is checked again after the
            // wait instead.
            await Task.WhenAny(back.Task, Task.Delay(S_NetworkWait, cancellationToken));
        }
        finally
        {
            // Unsubscribed on every path so the handler and its captured state do not outlive the
            // call.
            _Network.Changed -= OnChanged;
        }

        // Decided on the live state, so coming back online just as the wait times out still lets
        // the exchange go on.
        if (!_Network.IsOnline)
            throw new AgentUnavailableException("Hors ligne : aucune connexion Internet. Reposez votre question quand le réseau sera revenu.");
    }

}
