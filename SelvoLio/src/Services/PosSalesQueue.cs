using System.Security.Cryptography;
using System.Text;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost;
using Microsoft.Maui.Storage;

namespace SelvoLio.Services;

/// <summary>
/// File d'attente locale des tickets saisis sur le poste hébergé par RenriLiaPlus Host.
/// Chaque ticket est écrit dans un fichier de la file, ses reçus CB chiffrés en
/// AES-256-CBC avec une clé propre à l'appareil, puis renvoyé au serveur dès qu'il
/// redevient joignable, et au plus tard toutes les 30 s tant que la file n'est pas vide.
/// </summary>
public sealed class PosSalesQueue
{
    private static readonly string S_Root =
        Path.Combine(FileSystem.AppDataDirectory, "SalesDocuments", "queue-local");
    private static readonly TimeSpan S_ReplayInterval = TimeSpan.FromSeconds(30);
    /// <summary>Cadence du test de réachabilité du serveur.</summary>
    private static readonly TimeSpan S_ProbeInterval = TimeSpan.FromSeconds(3);

    private readonly SalesOrderService _SalesOrderService;
    private readonly SalesOrderApiService _SalesOrderApiService;
    private readonly ISuperSecureSettingsService _SecureSettingsService;
    private readonly SalesDocumentStore _SalesDocumentStore;
    private readonly INetworkInfoService _NetworkInfo;
    private readonly SemaphoreSlim _ReplayLock = new(1, 1);
    /// <summary>
    /// Ventes mises en file par <see cref="Add"/> dont l'envoi direct n'est pas encore
    /// acquitté (<see cref="Complete"/> ou <see cref="Release"/>) : la file ne les renvoie pas.
    /// </summary>
    private readonly HashSet<Guid> _Held = [];
    private Timer? _Timer;
    private bool _WasReachable;
    private DateTime _LastReplayUtc = DateTime.UtcNow;

    public PosSalesQueue(
        SalesOrderService salesOrderService,
        SalesOrderApiService salesOrderApiService,
        ISuperSecureSettingsService secureSettingsService,
        SalesDocumentStore salesDocumentStore,
        INetworkInfoService networkInfo)
    {
        _NetworkInfo = networkInfo;
        _SalesOrderService = salesOrderService;
        _SalesOrderApiService = salesOrderApiService;
        _SecureSettingsService = secureSettingsService;
        _SalesDocumentStore = salesDocumentStore;
    }

    /// <summary>File active : poste client hébergé par RenriLiaPlus Host et API serveur.</summary>
    public static bool IsActive =>
        AppHost.HasLocalSalesQueue
        && BusinessContext.Current.ApiConnectionMode == EApiConnectionMode.Api;

    public event Action? Changed;

    /// <summary>
    /// Nombre de tickets présents dans la file, tous états confondus.
    /// </summary>
    public int Count =>
        Directory.Exists(S_Root) ? Directory.EnumerateFiles(S_Root, "*.json").Count() : 0;

    /// <summary>Tickets dont le sort requiert un regard.</summary>
    public int ToVerifyCount => ReadAll().Count(it => it.State == EHubSalesQueueState.ToVerify);

    /// <summary>
    /// Met en file une copie de la vente, ses reçus CB chiffrés, et la verrouille jusqu'à
    /// <see cref="Complete"/> ou <see cref="Release"/>. Renvoie faux si la file est inactive,
    /// si la vente n'a pas de clé idempotente ou si l'écriture échoue.
    /// </summary>
    public bool Add(SalesOrderMobileObject sent)
    {
        if (false == IsActive || string.IsNullOrEmpty(sent.IdemPotentId))
        {
            return false;
        }
        try
        {
            // Round-trips the sale through serialization to make a copy, so that clearing the
            // receipts below leaves the caller's object and its receipts untouched.
            var sale = ObjectHelper.DeserializeObject<SalesOrderMobileObject>(
                ObjectHelper.SerializeObject(sent)
            )!;
            var encryptedReceipts = new Dictionary<int, string>();
            for (var i = 0; i < (sale.SalesOrderPayments?.Length ?? 0); i++)
            {
                var r = sale.SalesOrderPayments![i];
                if (false == string.IsNullOrEmpty(r.TransactionReceiptCmds))
                {
                    encryptedReceipts[i] = Encrypt(r.TransactionReceiptCmds!);
                    r.TransactionReceiptCmds = null;
                }
            }
            // The hold is taken before the file exists. A timer tick that runs between Write and
            // the caller's direct send then finds the ticket held and skips it, so the ticket is
            // not sent twice at once.
            lock (_Held)
            {
                _Held.Add(sent.SalesOrder.SalesOrderId);
            }
            Write(
                new HubSalesQueueItem
                {
                    CreatedAt = DateTimeOffset.Now,
                    State = EHubSalesQueueState.Pending,
                    EstablishmentCode = BusinessContext.Current.BusinessEntityBrimeraCode,
                    Sale = sale,
                    EncryptedReceipts = encryptedReceipts,
                }
            );
            EnsureTimer();
            return true;
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Les tickets de la file pour l'établissement en cours, dans l'ordre de saisie.
    /// </summary>
    public IReadOnlyList<HubSalesQueueItem> List() =>
        ReadAll().Where(BelongsToCurrentEstablishment).ToList();

    /// <summary>
    /// Renvoi immédiat d'un ticket. Les tickets verrouillés (<see cref="IsHeld"/>) sont
    /// ignorés ; un ticket à relire est relu depuis le serveur au lieu d'être renvoyé.
    /// </summary>
    public async Task ResendAsync(Guid salesOrderId)
    {
        // WaitAsync(0) does not wait. If a replay or resend is already running, this call returns
        // at once instead of queueing behind it.
        if (false == IsActive || false == await _ReplayLock.WaitAsync(0))
        {
            return;
        }
        try
        {
            // This searches every establishment, so a resend by id can reach a ticket that List
            // would not show.
            var item = ReadAll().FirstOrDefault(it => it.Sale.SalesOrder.SalesOrderId == salesOrderId);
            if (item == null || IsHeld(item))
            {
                return;
            }
            if (item.State == EHubSalesQueueState.ToReread)
            {
                await RereadAsync(item);
                return;
            }
            await SendAsync(item);
        }
        finally
        {
            _ReplayLock.Release();
            EnsureTimer();
            Changed?.Invoke();
        }
    }

    /// <summary>Supprime un ticket de la file sans l'envoyer.</summary>
    public void Discard(Guid salesOrderId)
    {
        try
        {
            File.Delete(PathOf(salesOrderId));
        }
        catch (Exception)
        {
        }
        EnsureTimer();
        Changed?.Invoke();
    }

    /// <summary>
    /// L'envoi direct de la vente a abouti : la déverrouille et retire son ticket de la file.
    /// </summary>
    public void Complete(SalesOrderMobileObject sent)
    {
        ReleaseHold(sent);
        try
        {
            File.Delete(PathOf(sent.SalesOrder.SalesOrderId));
        }
        catch (Exception)
        {
        }
        Changed?.Invoke();
    }

    /// <summary>Déverrouille la vente figée par <see cref="Add"/>, sans supprimer le ticket de la file.</summary>
    public void Release(SalesOrderMobileObject sent)
    {
        ReleaseHold(sent);
        Changed?.Invoke();
    }

    private void ReleaseHold(SalesOrderMobileObject sent)
    {
        lock (_Held)
        {
            _Held.Remove(sent.SalesOrder.SalesOrderId);
        }
    }

    public async Task ReplayAsync(bool includeToVerify = false)
    {
        if (false == IsActive || false == await _ReplayLock.WaitAsync(0))
        {
            return;
        }
        try
        {
            // This is stamped at the start, so the 30 s fallback counts from when the last replay
            // began, not from when it ended.
            _LastReplayUtc = DateTime.UtcNow;
            foreach (var item in ReadAll())
            {
                if (false == BelongsToCurrentEstablishment(item))
                {
                    continue;
                }
                // Vente verrouillée : son envoi direct n'est pas encore acquitté.
                if (IsHeld(item))
                {
                    continue;
                }
                switch (item.State)
                {
                    case EHubSalesQueueState.ToReread:
                        await RereadAsync(item);
                        break;
                    // Un ticket à contrôler ne repart que sur demande.
                    case EHubSalesQueueState.ToVerify when includeToVerify:
                    case EHubSalesQueueState.Pending:
                        await SendAsync(item);
                        break;
                }
            }
        }
        finally
        {
            _ReplayLock.Release();
            EnsureTimer();
            Changed?.Invoke();
        }
    }

    /// <summary>Vrai tant que la vente est verrouillée par <see cref="Add"/>.</summary>
    private bool IsHeld(HubSalesQueueItem item)
    {
        lock (_Held)
        {
            return _Held.Contains(item.Sale.SalesOrder.SalesOrderId);
        }
    }

    /// <summary>
    /// Le minuteur sonde la réachabilité du serveur tant qu'un ticket attend : c'est ce qui
    /// rend le renvoi quasi immédiat à chaque retour du réseau, sans attendre le filet des 30 s, et
    /// il s'arrête dès que la file est vide.
    /// </summary>
    private void EnsureTimer()
    {
        // Locking on _Held also serializes creating and disposing the timer, so two callers cannot
        // each create one.
        lock (_Held)
        {
            if (Count == 0)
            {
                _Timer?.Dispose();
                _Timer = null;
                return;
            }
            // The timer callback starts TickAsync without awaiting it, so ticks can overlap.
            // _ReplayLock keeps overlapping replays from running together.
            _Timer ??= new Timer(_ => _ = TickAsync(), null, S_ProbeInterval, S_ProbeInterval);
        }
    }

    /// <summary>
    /// Sonde la réachabilité du serveur, rejoue dès qu'il redevient joignable, et
    /// rejoue de toute façon au bout de <see cref="S_ReplayInterval"/> en filet.
    /// </summary>
    private async Task TickAsync()
    {
        if (false == IsActive)
        {
            return;
        }
        var reachable = await _NetworkInfo.ProbeServerAsync();
        // A replay is triggered only when the server goes from unreachable to reachable.
        // _WasReachable starts false, so the first successful probe counts as a return and
        // triggers a replay.
        var returned = reachable && false == _WasReachable;
        _WasReachable = reachable;
        if (returned || DateTime.UtcNow - _LastReplayUtc >= S_ReplayInterval)
        {
            await ReplayAsync();
        }
    }

    /// <summary>Vrai si le ticket a été saisi sur l'établissement en cours, ou s'il n'a pas de code enregistré.</summary>
    private static bool BelongsToCurrentEstablishment(HubSalesQueueItem item)
    {
        // A ticket with no establishment code is claimed by every establishment.
        if (string.IsNullOrWhiteSpace(item.EstablishmentCode))
        {
            return true;
        }
        var current = BusinessContext.Current.BusinessEntityBrimeraCode;
        return false == string.IsNullOrWhiteSpace(current)
            && string.Equals(item.EstablishmentCode, current, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Vente en attente dans la file, reçus CB restaurés. Rien pour un ticket à relire
    /// ou saisi sur un autre établissement.
    /// </summary>
    public SalesOrderMobileObject? Find(Guid salesOrderId)
    {
        if (false == IsActive || false == File.Exists(PathOf(salesOrderId)))
        {
            return null;
        }
        try
        {
            var item = ObjectHelper.DeserializeObject<HubSalesQueueItem>(File.ReadAllText(PathOf(salesOrderId)))!;
            if (item.State == EHubSalesQueueState.ToReread || false == BelongsToCurrentEstablishment(item))
            {
                return null;
            }
            RestoreReceipts(item);
            return item.Sale;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Les ventes suspendues encore en attente d'envoi complètent les ventes du
    /// poste, à la place de leur version lue sur le poste.
    /// </summary>
    public SalesOrder[] MergeHeld(SalesOrder[] fromPos, Func<SalesOrder, bool> accepts)
    {
        if (false == IsActive)
        {
            return fromPos;
        }
        var held = ReadAll()
            .Where(it => it.State != EHubSalesQueueState.ToReread && false == it.Sale.CloseSalesOrder
                && BelongsToCurrentEstablishment(it))
            .Select(it => it.Sale.SalesOrder)
            .Where(accepts).ToArray();
        if (held.Length == 0)
        {
            return fromPos;
        }
        var list = new List<SalesOrder>();
        // A queued version replaces any POS entry with the same SalesOrderId. Queued sales are
        // appended after the POS entries.
        list.AddRange(fromPos.Where(it => held.All(h => h.SalesOrderId != it.SalesOrderId)));
        list.AddRange(held);
        return list.ToArray();
    }

    /// <summary>
    /// Réinjecte les reçus CB déchiffrés dans le ticket ; faux si l'un d'eux n'a pu l'être.
    /// </summary>
    private bool RestoreReceipts(HubSalesQueueItem item)
    {
        var intact = true;
        foreach (var (index, cipher) in item.EncryptedReceipts)
        {
            var clear = TryDecrypt(cipher);
            // A stored index is applied only if that payment still exists in the sale. Otherwise
            // the receipt counts as lost, so intact becomes false.
            if (clear is not null && (item.Sale.SalesOrderPayments?.Length ?? 0) > index)
            {
                item.Sale.SalesOrderPayments![index].TransactionReceiptCmds = clear;
            }
            else
            {
                intact = false;
            }
        }
        return intact;
    }

    /// <summary>
    /// Envoie un ticket de la file et interprète la réponse du serveur : le ticket
    /// quitte la file, y reste en attente, passe à relire ou à contrôler.
    /// </summary>
    private async Task SendAsync(HubSalesQueueItem item)
    {
        var sale = item.Sale;
        // A ticket already in ToVerify goes on without the receipts that could not be decrypted.
        // This is the send the ToVerify message announces.
        if (false == RestoreReceipts(item) && item.State != EHubSalesQueueState.ToVerify)
        {
            Update(item, EHubSalesQueueState.ToVerify,
                "Reçu CB illisible : contrôler à la caisse, la vente partira sans reçu.");
            return;
        }
        item.Attempts++;
        item.LastAttempt = DateTimeOffset.Now;
        var result = await _SalesOrderService.PostSalesOrderMobileObjectApiAsync(sale);
        // A business refusal is checked before the generic failure branch. Without this order, a
        // refused sale would stay Pending and be resent forever.
        if (false == result.IsSuccess
            && CashInSyncSalesOrderToServerWorkflow.ReadBusinessRefusal(result.ErrorMessage) is not null)
        {
            Update(item, EHubSalesQueueState.ToVerify, result.ErrorMessage);
            return;
        }
        if (result.IsSuccess is false || result.Data is null)
        {
            // Serveur injoignable : le ticket reste en file, à repartir plus tard.
            Update(item, EHubSalesQueueState.Pending, result.ErrorMessage); return;
        }
        var response = result.Data;
        // A sale that is not closed is a suspended sale being sent to the cash desk.
        var sendsToCash = false == sale.CloseSalesOrder;
        switch (response.Result)
        {
            // The sendsToCash cases must come before the unconditional Ok, Error and ParseOrder
            // cases, because the first matching case wins.
            case EResultApi.Ok when sendsToCash:
                // Vente suspendue enregistrée : son édition est libérée.
                Delete(item);
                await ReleaseEditAsync(sale);
                break;
            case EResultApi.Ok:
                _SalesDocumentStore.Save(sale, response, null);
                Delete(item);
                break;
            case EResultApi.Error when sendsToCash:
                Delete(item);
                break;
            case EResultApi.ParseOrder when sendsToCash:
                Update(item, EHubSalesQueueState.ToVerify,
                    "Commande déjà close à la caisse : la saisie en attente n'a pas été enregistrée.");
                break;
            // Vente close : elle est relue depuis le serveur.
            case EResultApi.Error:
            case EResultApi.ParseOrder:
                // The state is written before the reread so that, if the reread throws, the ticket
                // stays on disk as ToReread and is not resent.
                Update(item, EHubSalesQueueState.ToReread, null);
                await RereadAsync(item);
                break;
            default:
                Update(item, EHubSalesQueueState.ToVerify,
                    response.ErrorMessage ?? $"Refus de la caisse (code {response.Result})");
                break;
        }
    }

    /// <summary>
    /// Termine l'édition de la vente suspendue côté serveur ; un échec est ignoré.
    /// </summary>
    private async Task ReleaseEditAsync(SalesOrderMobileObject sale)
    {
        try
        {
            await _SalesOrderService.EndEditSalesOrderApiAsync(sale.SalesOrder);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Relit la vente depuis le serveur, en garde la copie locale et retire le ticket
    /// de la file ; à défaut, le ticket reste à relire.
    /// </summary>
    private async Task RereadAsync(HubSalesQueueItem item)
    {
        var result = await _SalesOrderApiService.GetSalesOrderApiAsync(item.Sale.SalesOrder.SalesOrderId);
        if (result.IsSuccess is false || result.Data is null)
        {
            Update(item, EHubSalesQueueState.ToReread, "Envoyé, ticket à relire : " + result.ErrorMessage);
            return;
        }
        // The server's version is passed as the received object, so the local copy is stored as
        // synchronized and carries the server's receipt number.
        _SalesDocumentStore.Save(item.Sale, new SalesOrderMobileObject { SalesOrder = result.Data }, null);
        Delete(item);
    }

    private IEnumerable<HubSalesQueueItem> ReadAll()
    {
        if (false == Directory.Exists(S_Root))
        {
            return [];
        }
        return Directory.EnumerateFiles(S_Root, "*.json")
            .Select(path =>
            {
                try
                {
                    return ObjectHelper.DeserializeObject<HubSalesQueueItem>(File.ReadAllText(path))!;
                }
                catch
                {
                    return null;
                }
            })
            .OfType<HubSalesQueueItem>()
            .OrderBy(it => it.CreatedAt)
            .ToList();
    }

    /// <summary>
    /// Update rewrites the file even when the state does not change, which saves Attempts,
    /// LastAttempt and the latest error.
    /// </summary>
    private void Update(HubSalesQueueItem item, EHubSalesQueueState state, string? error)
    {
        item.State = state;
        item.LastError = error;
        // Le fichier reçoit une copie dont les reçus CB restaurés en clair sont retirés :
        // seule leur version chiffrée est conservée dans la file.
        var stored = ObjectHelper.DeserializeObject<HubSalesQueueItem>(ObjectHelper.SerializeObject(item))!;
        foreach (var index in stored.EncryptedReceipts.Keys)
        {
            if ((stored.Sale.SalesOrderPayments?.Length ?? 0) > index)
            {
                stored.Sale.SalesOrderPayments![index].TransactionReceiptCmds = null;
            }
        }
        Write(stored);
    }

    private static void Write(HubSalesQueueItem item)
    {
        Directory.CreateDirectory(S_Root);
        // Écriture atomique : un plantage en cours d'écriture ne laisse pas un
        // ticket tronqué dans la file.
        var path = PathOf(item.Sale.SalesOrder.SalesOrderId);
        // The file is written to a .tmp file and then moved over the target. The .json filter in
        // ReadAll and Count skips the temporary file.
        File.WriteAllText(path + ".tmp", ObjectHelper.SerializeObject(item));
        File.Move(path + ".tmp", path, overwrite: true);
    }

    private static void Delete(HubSalesQueueItem item)
    {
        File.Delete(PathOf(item.Sale.SalesOrder.SalesOrderId));
    }

    private static string PathOf(Guid salesOrderId) =>
        Path.Combine(S_Root, $"{salesOrderId}.json");

    /// <summary>
    /// AES-256-CBC : IV aléatoire préfixé. Clé maîtresse locale au poste mobile.
    /// </summary>
    private string Encrypt(string plainText)
    {
        using var aes = Aes.Create();
        aes.Key = Key();
        aes.GenerateIV();
        // The payload is the 16-byte IV followed by the ciphertext. For example, a 20-byte receipt
        // pads to 32 bytes, giving a 48-byte payload and 64 Base64 characters.
        var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV, PaddingMode.PKCS7);
        var payload = new byte[aes.IV.Length + cipher.Length];
        aes.IV.CopyTo(payload, 0);
        cipher.CopyTo(payload, aes.IV.Length);
        return Convert.ToBase64String(payload);
    }

    private string? TryDecrypt(string payload)
    {
        try
        {
            var bytes = Convert.FromBase64String(payload);
            using var aes = Aes.Create();
            aes.Key = Key();
            // The first 16 bytes are the IV written by Encrypt. A wrong key or a truncated payload
            // raises an exception here and returns null.
            return Encoding.UTF8.GetString(
                aes.DecryptCbc(bytes[16..], bytes[..16], PaddingMode.PKCS7)
            );
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Clé AES de 256 bits propre à l'appareil, conservée dans les réglages sécurisés
    /// et générée aléatoirement à la première utilisation.
    /// </summary>
    private byte[] Key()
    {
        var stored = _SecureSettingsService.HubQueueKey;
        if (string.IsNullOrEmpty(stored) is false)
        {
            return Convert.FromBase64String(stored);
        }
        // Première utilisation : la clé est enregistrée aussitôt, sinon les reçus
        // déjà chiffrés seraient indéchiffrables au retour de file.
        var generated = RandomNumberGenerator.GetBytes(32);
        _SecureSettingsService.HubQueueKey = Convert.ToBase64String(generated);
        return generated;
    }
}
