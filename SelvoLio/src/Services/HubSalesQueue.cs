using System.Security.Cryptography;
using System.Text;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;

namespace SelvoLio.Services;

/// <summary>
/// Vente produite sur la borne, en attente que la caisse réseau la reçoive.
/// L'état ToVerify n'est jamais rejoué seul : la vente peut avoir été encaissée côté
/// caisse avant la coupure, un second envoi créerait une double vente.
/// Le reçu CB est chiffré sur l'appareil.
/// </summary>
public enum EHubSalesQueueState { Pending, ToReread, ToVerify }

/// <summary>
/// Serialized as-is to one file per sale, named after Sale.IdemPotentId.
/// </summary>
public sealed class HubSalesQueueItem
{
    public DateTimeOffset CreatedAt { get; set; }
    public EHubSalesQueueState State { get; set; }
    public int Attempts { get; set; }
    public DateTimeOffset? LastAttempt { get; set; }
    public string? LastError { get; set; }
    public string? EstablishmentCode { get; set; }
    public SalesOrderMobileObject Sale { get; set; } = null!;
    /// <summary>Index de l'encaissement (<see cref="SalesOrderPayment"/>) -> reçu chiffré.</summary>
    public Dictionary<int, string> EncryptedReceipts { get; set; } = [];
}

/// <summary>
/// File d'envoi des ventes produites par la borne en mode de connexion
/// ApiConnectionMode.BusinessCentral : les ventes partent vers la caisse réseau
/// et sont rejouées jusqu'à réception.
/// </summary>
public sealed class HubSalesQueue
{
    private static readonly string S_Root = Path.Combine(FileSystem.AppDataDirectory, "SalesDocuments", "queue");

    private readonly SalesOrderService _SalesOrderService;
    private readonly SalesOrderApiService _SalesOrderApiService;
    private readonly ISuperSecureSettingsService _SecureSettingsService;
    private readonly SalesDocumentStore _SalesDocumentStore;
    private readonly SemaphoreSlim _ReplayLock = new(1, 1);
    private string _LastReplay = "jamais";

    public HubSalesQueue(SalesOrderService salesOrderService, SalesOrderApiService salesOrderApiService, ISuperSecureSettingsService secureSettingsService, SalesDocumentStore salesDocumentStore)
    {
        _SalesOrderService = salesOrderService;
        _SalesOrderApiService = salesOrderApiService;
        _SecureSettingsService = secureSettingsService;
        _SalesDocumentStore = salesDocumentStore;
        // Rejoue immédiat au retour du réseau
        Connectivity.Current.ConnectivityChanged += (_, e) =>
        {
            if (e.NetworkAccess == NetworkAccess.Internet) _ = ReplayAsync();
        };
    }

    /// <summary>
    /// Déclenchée à chaque changement de la file.
    /// </summary>
    public event Action? Changed;

    public int Count => Directory.Exists(S_Root) ? Directory.EnumerateFiles(S_Root, "*.json").Count() : 0;

    public int ToVerifyCount => ReadAll().Count(it => it.State == EHubSalesQueueState.ToVerify);

    public string Diagnostic => $"{Count} en file ({ToVerifyCount} à vérifier), dernier rejeu {_LastReplay}";

    /// <summary>
    /// Met en file une copie de la vente envoyée, reçus CB chiffrés.
    /// Retourne false hors poste Hub (chemin local existant) ou quand la
    /// mise en file échoue.
    /// </summary>
    public bool TryEnqueue(SalesOrderMobileObject sent)
    {
        // Only closed, non-merge sales with an idempotence key are queued. The key is needed
        // because it names the file, and a second enqueue of the same key overwrites the entry.
        if (BusinessContext.Current.ApiConnectionMode != EApiConnectionMode.BusinessCentral
            || !sent.CloseSalesOrder
            || sent.IsMergeMode
            || string.IsNullOrEmpty(sent.IdemPotentId))
            return false;
        try
        {
            // Copie profonde de la vente envoyée
            var sale = ObjectHelper.DeserializeObject<SalesOrderMobileObject>(ObjectHelper.SerializeObject(sent, false), false)!;
            var encryptedReceipts = new Dictionary<int, string>();
            // Keys are payment array indexes. SendAsync relies on the copy keeping the same
            // payment order.
            for (int i = 0; i < (sale.SalesOrderPayments?.Length ?? 0); i++)
            {
                var payment = sale.SalesOrderPayments![i];
                if (string.IsNullOrEmpty(payment.TransactionReceiptCmds)) continue;
                // Le reçu CB ne reste pas en clair dans la file
                encryptedReceipts[i] = Encrypt(payment.TransactionReceiptCmds);
                payment.TransactionReceiptCmds = null;
            }
            Write(new HubSalesQueueItem
            {
                CreatedAt = DateTimeOffset.Now,
                State = EHubSalesQueueState.Pending,
                EstablishmentCode = BusinessContext.Current.BusinessEntityBrimeraCode,
                Sale = sale,
                EncryptedReceipts = encryptedReceipts
            });
            Changed?.Invoke();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Rejoue les ventes en attente vers la caisse.
    /// <paramref name="includeToVerify"/> à false : seules les ventes en attente
    /// d'envoi repartent, les douteuses restent en attente de validation.
    /// </summary>
    public async Task ReplayAsync(bool includeToVerify = false)
    {
        // Un seul acheminement à la fois
        if (!await _ReplayLock.WaitAsync(0)) return;
        try
        {
            foreach (var item in ReadAll())
            {
                // Flotte multi-restaurants : une vente produite sur un site ne part pas sur le poste d'un autre
                if (!BelongsToCurrentEstablishment(item)) continue;
                switch (item.State)
                {
                    case EHubSalesQueueState.ToReread:
                        await RereadAsync(item);
                        break;
                    // When includeToVerify is true, ToVerify entries fall through to default and
                    // are sent.
                    case EHubSalesQueueState.ToVerify when !includeToVerify:
                        break;
                    default:
                        await SendAsync(item);
                        break;
                }
            }
            // Not updated when the loop throws. The lock is still released in finally.
            _LastReplay = DateTime.Now.ToString("dd/MM HH:mm");
        }
        finally
        {
            _ReplayLock.Release();
            Changed?.Invoke();
        }
    }

    /// <summary>
    /// Vrai quand l'entrée appartient à l'établissement actif ou n'a pas d'établissement (flotte multi-restaurants)
    /// </summary>
    private static bool BelongsToCurrentEstablishment(HubSalesQueueItem item)
    {
        if (string.IsNullOrWhiteSpace(item.EstablishmentCode)) return true;
        var current = BusinessContext.Current.BusinessEntityBrimeraCode;
        return !string.IsNullOrWhiteSpace(current) && string.Equals(item.EstablishmentCode, current, StringComparison.OrdinalIgnoreCase);
    }

    private async Task SendAsync(HubSalesQueueItem item)
    {
        // Copie de travail : les reçus déchiffrés ne reviennent jamais dans l'entrée écrite sur disque
        var sale = ObjectHelper.DeserializeObject<SalesOrderMobileObject>(ObjectHelper.SerializeObject(item.Sale, false), false)!;
        var receiptLost = false;
        foreach (var (index, payload) in item.EncryptedReceipts)
        {
            var receipt = TryDecrypt(payload);
            // An undecryptable receipt or an index past the payment array counts as lost.
            if (receipt is not null && index < (sale.SalesOrderPayments?.Length ?? 0))
                sale.SalesOrderPayments![index].TransactionReceiptCmds = receipt;
            else
                receiptLost = true;
        }
        // Any lost receipt parks the entry as ToVerify without sending. Once an entry is ToVerify
        // and is replayed with includeToVerify, it is sent without the lost receipts.
        if (receiptLost && item.State != EHubSalesQueueState.ToVerify)
        {
            Update(item, EHubSalesQueueState.ToVerify, "Reçu CB illisible : contrôler à la caisse, la vente partira sans reçu.");
            return;
        }
        // Attempts and LastAttempt reach disk only through a later Update. On success the entry is
        // deleted.
        item.Attempts++;
        item.LastAttempt = DateTimeOffset.Now;
        var result = await _SalesOrderService.PostSalesOrderMobileObjectApiAsync(sale, false);
        // Refus caisse définitif : la vente attend un arbitrage humain
        if (!result.IsSuccess && ViewModels.CashInSyncSalesOrderToServerWorkflow.ReadBusinessRefusal(result.ErrorMessage) is not null)
        {
            Update(item, EHubSalesQueueState.ToVerify, result.ErrorMessage);
            return;
        }
        // result.Data peut etre depourvu de document sur un non-succes
        var received = result.IsSuccess ? result.Data : null;
        if (received is null)
        {
            Update(item, EHubSalesQueueState.Pending, result.ErrorMessage);
            return;
        }
        switch (received.Result)
        {
            case 0:
                // Reçu : la vente part dans le journal local comme les ventes live.
                _SalesDocumentStore.Save(sale, received, null);
                Delete(item);
                break;
            // 1 / 7 : caisse atteinte, le ticket est à relire
            case 1:
            case 7:
                Update(item, EHubSalesQueueState.ToReread, null);
                // Rereads straight away, so a register that already has the ticket clears the
                // entry in the same pass.
                await RereadAsync(item);
                break;
            default:
                Update(item, EHubSalesQueueState.ToVerify, received.ErrorMessage ?? $"Refus de la caisse (code {received.Result})");
                break;
        }
    }

    /// <summary>
    /// Relit la commande côté caisse : si elle est là, la vente est reçue et sort de la file.
    /// </summary>
    private async Task RereadAsync(HubSalesQueueItem item)
    {
        // With no SalesOrder, the reread asks for Guid.Empty and the entry stays ToReread on
        // failure.
        var orderId = item.Sale.SalesOrder?.SalesOrderId ?? Guid.Empty;
        var result = await _SalesOrderApiService.GetSalesOrderApiAsync(orderId);
        if (!result.IsSuccess || result.Data is null)
        {
            Update(item, EHubSalesQueueState.ToReread, "Envoyé, ticket à relire : " + result.ErrorMessage);
            return;
        }
        // The stored document is built from the register's copy of the order, not from the posted
        // response.
        _SalesDocumentStore.Save(item.Sale, new SalesOrderMobileObject { SalesOrder = result.Data }, null);
        Delete(item);
    }

    /// <summary>Entrées d'un autre établissement ou produites avant le rattachement d'un établissement.</summary>
    public int CountOutside(string currentCode) => ReadAll().Count(it => !IsOf(it, currentCode));

    /// <summary>Élimine les ventes d'un autre établissement ou produites avant le rattachement d'un établissement.</summary>
    public int DiscardOutside(string currentCode)
    {
        var count = 0;
        // Entries with no establishment code count as outside here, whereas
        // BelongsToCurrentEstablishment lets them replay on any site.
        foreach (var item in ReadAll().Where(it => !IsOf(it, currentCode)))
        {
            try
            {
                Delete(item);
                count++;
            }
            catch (Exception)
            {
                // Verrou éphémère : prochain passage
            }
        }
        if (count > 0) Changed?.Invoke();
        return count;
    }

    private static bool IsOf(HubSalesQueueItem item, string? code)
        => !string.IsNullOrWhiteSpace(item.EstablishmentCode) && string.Equals(item.EstablishmentCode, code, StringComparison.OrdinalIgnoreCase);

    private IEnumerable<HubSalesQueueItem> ReadAll()
    {
        if (!Directory.Exists(S_Root)) return [];
        return Directory.EnumerateFiles(S_Root, "*.json")
            .Select(path =>
            {
                // Unreadable files are skipped but never deleted.
                try { return ObjectHelper.DeserializeObject<HubSalesQueueItem>(File.ReadAllText(path), false); }
                catch { return null; }
            })
            .OfType<HubSalesQueueItem>()
            .OrderBy(it => it.CreatedAt)
            .ToList();
    }

    private void Update(HubSalesQueueItem item, EHubSalesQueueState state, string? error)
    {
        item.State = state;
        // Passing null clears the previous error.
        item.LastError = error;
        Write(item);
    }

    private static void Write(HubSalesQueueItem item)
    {
        Directory.CreateDirectory(S_Root);
        var path = PathOf(item);
        File.WriteAllText(path + ".tmp", ObjectHelper.SerializeObject(item, false));
        // The write-then-move order keeps a complete .json file on disk at every moment.
        File.Move(path + ".tmp", path, overwrite: true);
    }

    private static void Delete(HubSalesQueueItem item) => File.Delete(PathOf(item));

    private static string PathOf(HubSalesQueueItem item) => Path.Combine(S_Root, item.Sale.IdemPotentId + ".json");

    // AES 256 CBC, format base64(IV 16 o + chiffré PKCS7), clé du coffre ISuperSecureSettingsService
    private string Encrypt(string plainText)
    {
        // The layout is a 16-byte IV followed by ciphertext, then base64. For example, a 20-byte
        // UTF-8 receipt pads to 32 bytes, giving 48 bytes in total and 64 base64 characters.
        using var aes = Aes.Create();
        aes.Key = Key();
        aes.GenerateIV();
        var encrypted = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV, PaddingMode.PKCS7);
        var payload = new byte[aes.IV.Length + encrypted.Length];
        aes.IV.CopyTo(payload, 0);
        encrypted.CopyTo(payload, aes.IV.Length);
        return Convert.ToBase64String(payload);
    }

    private string? TryDecrypt(string payload)
    {
        try
        {
            var data = Convert.FromBase64String(payload);
            using var aes = Aes.Create();
            aes.Key = Key();
            // The first 16 bytes are the IV, matching Encrypt. A short payload, bad base64 or the
            // wrong key all end in null.
            return Encoding.UTF8.GetString(aes.DecryptCbc(data[16..], data[..16], PaddingMode.PKCS7));
        }
        catch
        {
            return null;
        }
    }

    private byte[] Key()
    {
        // The key is created once and kept in the secure settings. If it is replaced or lost,
        // existing receipts no longer decrypt and those entries move to ToVerify.
        if (!string.IsNullOrEmpty(_SecureSettingsService.HubQueueKey)) return Convert.FromBase64String(_SecureSettingsService.HubQueueKey);
        var key = RandomNumberGenerator.GetBytes(32);
        _SecureSettingsService.HubQueueKey = Convert.ToBase64String(key);
        return key;
    }
}
