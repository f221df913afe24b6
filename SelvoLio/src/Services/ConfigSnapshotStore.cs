using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography;
using System.Text;

namespace SelvoLio.Services;

/// <summary>
/// Catalogue de configuration persisté d'une session à l'autre.
/// </summary>
/// <remarks>
/// Le chargement initial du catalogue prend plus de quatre secondes
/// à chaque démarrage, alors que les données sont, la plupart du
/// temps, identiques au démarrage précédent. <see cref="Prefetch"/>
/// en lance la lecture pendant le démarrage de l'application,
/// <see cref="TryRestoreAsync"/> évite ensuite le passage par le
/// Web Api. Le cache est un blob chiffré et limité à un seul
/// magasin actif. <br/><br/>
/// <see cref="RefreshAsync"/> compare l'identifiant de catalogue
/// en cours de service à celui enregistré lors de la session
/// précédente, avant de relire le catalogue. Si la lecture du
/// serveur échoue, le catalogue en mémoire reste en service.
/// </remarks>
public sealed class ConfigSnapshotStore
{
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly ConfigApiService _ConfigApi;
    private readonly ISuperSettingsService _SettingsService;
    private readonly ISuperSecureSettingsService _SecureSettingsService;
    private readonly ILogger<ConfigSnapshotStore> _Logger;
    /// <summary>
    /// _Gate guards only _Prefetch. _WriteGate runs the background writes one at a time, so each
    /// token delete, file write and token write happens in the same order as the reloads.
    /// </summary>
    private readonly Lock _Gate = new();
    private readonly SemaphoreSlim _WriteGate = new(1, 1);

    /// <summary>Dernière demande de vérification, partagée.</summary>
    /// <remarks>
    /// Les demandes simultanées composent la même tâche et
    /// n'atteignent le Web Api qu'une fois.
    /// </remarks>
    private Task<bool> _Refresh;

    /// <summary>Lecture précoce du fichier de cache.</summary>
    private Task<ConfigSnapshot> _Prefetch;

    /// <summary>
    /// Jeton du catalogue lu juste avant un rechargement, repris pour
    /// l'écriture du jeton qui suit ce rechargement.
    /// </summary>
    private string _TokenBeforeReload;

    /// <summary>Identité du catalogue dont la fraîcheur est confirmée.</summary>
    private string _FreshIdentity;

    /// <summary>Suffixe du fichier de contrôle du cache.</summary>
    private const string TokenExtension = ".tok";

    /// <summary>Répertoire des fichiers de cache.</summary>
    /// <remarks>
    /// Un fichier par identité de magasin, dont un seul est conservé
    /// à la fois.
    /// </remarks>
    private static readonly string S_Root = Path.Combine(FileSystem.AppDataDirectory, "ConfigCache");
  
    /// <param name="configDataStore">Store du catalogue en cours de service.</param>
    /// <param name="configApi">API de configuration du Hub.</param>
    /// <param name="settingsService">Réglages de mode de connexion et d'endpoint.</param>
    /// <param name="secureSettingsService">Réglages chiffrés, dont la clé de chiffrement du cache.</param>
    /// <param name="logger">Logger du service.</param>
    public ConfigSnapshotStore(ConfigDataStore configDataStore, ConfigApiService configApi, ISuperSettingsService settingsService, ISuperSecureSettingsService secureSettingsService, ILogger<ConfigSnapshotStore> logger)
    {
        _ConfigDataStore = configDataStore;
        _ConfigApi = configApi;
        _SettingsService = settingsService;
        _SecureSettingsService = secureSettingsService;
        _Logger = logger;

        // Every root reload raised by the data store rewrites the cache through this subscription.
        _ConfigDataStore.Reloaded += OnReloaded;
    }

    /// <summary>Vrai quand le catalogue chargé a une fraîcheur déjà confirmée.</summary>
    /// <remarks>
    /// L'identité recalculée est comparée à celle du moment de la
    /// confirmation, pour qu'un changement de mode de connexion ou de
    /// magasin ne passe pas pour un catalogue confirmé.
    /// </remarks>
    public bool IsFresh => _FreshIdentity != null && _FreshIdentity == Identity() && _ConfigDataStore.IsConfigObjectLoaded;

    /// <summary>
    /// Lance, sans l'attendre, la lecture du cache pendant le
    /// démarrage de l'application.
    /// </summary>
    /// <remarks>
    /// Appelé au plus tôt pour que la lecture et le déchiffrement
    /// du blob se superposent au démarrage qui suit, et ne s'ajoutent
    /// pas à l'attente de l'accueil.
    /// </remarks>
    public void Prefetch()
    {
        lock (_Gate)
        {
            // Repeated calls share one read. Task.Run moves the file read and decryption off the
            // calling thread.
            _Prefetch ??= Task.Run(Load);
        }
    }

    /// <summary>Restaure le catalogue depuis le cache s'il existe.</summary>
    /// <returns>Vrai si le catalogue a été restauré, faux dans le cas contraire.</returns>
    /// <remarks>
    /// Le fichier est lu par <see cref="Prefetch"/> pendant le
    /// démarrage de l'application, en parallèle du démarrage, et ce
    /// passage attend son résultat s'il n'est pas encore disponible.
    /// </remarks>
    public async Task<bool> TryRestoreAsync()
    {
        Task<ConfigSnapshot> task;
        lock (_Gate)
        {
            // If no prefetch is pending, the file is read now.
            task = _Prefetch ?? Task.Run(Load);
            // The prefetched result is used once and then dropped, so a later restore reads the
            // file again instead of reusing an older result.
            _Prefetch = null;
        }
        var snapshot = await task;
        // Null means the file is missing or could not be read, and Load has already deleted an
        // unreadable file. The caller then has to fall back to the Web Api.
        if (snapshot == null)
            return false;
        _ConfigDataStore.Restore(snapshot);
        return true;
    }

    /// <summary>Supprime le cache et la lecture précoce en cours.</summary>
    public void Invalidate()
    {
        lock (_Gate)
        {
            // Drops any pending read, so a later restore starts a new Load instead of using a
            // snapshot read before the deletion.
            _Prefetch = null;
        }
        try
        {
            // File.Delete does not throw when the file is missing, so this is harmless on an empty
            // cache.
            File.Delete(FilePath());
            File.Delete(FilePath() + TokenExtension);
        }
        catch (Exception ex)
        {
            _Logger.LogWarning(ex, "[ConfigCache] Suppression du cache en échec");
        }
    }

    /// <summary>Lit et déchiffre le fichier de cache.</summary>
    /// <returns>Catalogue du cache, ou <c>null</c> s'il est absent ou illisible.</returns>
    private ConfigSnapshot Load()
    {
        // The path comes from the current identity, so a change of store or connection mode points
        // to a different file, or to none.
        var filePath = FilePath();
        if (!File.Exists(filePath))
            return null;

        StartupTrace.Mark("Cache config : lecture debut");
        try
        {
            // The layout matches Write: a 16-byte IV followed by the ciphertext. A file shorter
            // than 16 bytes makes the slicing throw and ends in the catch.
            var bytes = File.ReadAllBytes(filePath);
            using var aes = Aes.Create();
            // If the stored key was lost, Key creates a new one. Decryption then fails, and the
            // old file is deleted below.
            aes.Key = Key();
            // Les 16 premiers octets du fichier sont le vecteur d'initialisation.
            return ObjectHelper.DeserializeObject<ConfigSnapshot>(Encoding.UTF8.GetString(aes.DecryptCbc(bytes[16..], bytes[..16], PaddingMode.PKCS7)), false);
        }
        catch (Exception ex)
        {
            _Logger.LogWarning(ex, "[ConfigCache] Cache illisible, supprimé");
            // Deleting the file stops every later start from retrying the same unreadable file.
            File.Delete(filePath);
            return null;
        }
        finally
        {
            StartupTrace.Mark("Cache config : lecture fin");
        }
    }

    /// <summary>Confirme le catalogue en service auprès du Web Api.</summary>
    /// <remarks>
    /// En mode données, lit l'identifiant de catalogue en cours de
    /// service. S'il est identique à celui enregistré en fin de
    /// précédente session, le catalogue volumineux n'est pas relu.
    /// Sinon, le catalogue est rechargé depuis le Web Api.
    /// </remarks>
    /// <returns>Vrai si le catalogue en service est confirmé, faux dans le cas contraire.</returns>
    public Task<bool> RefreshAsync()
    {
        // Concurrent callers get the task already in flight. RunRefreshAsync clears _Refresh in
        // its finally block, so a call made after completion starts a new check.
        return _Refresh ??= RunRefreshAsync();
    }

    /// <summary>
    /// Confirme que le catalogue en service est celui du Web Api,
    /// sans recharger ce qui est déjà le bon.
    /// </summary>
    /// <returns>
    /// Vrai si le Hub peut servir un catalogue actuel, faux
    /// seulement quand il n'a ni catalogue confirmé ni réponse du
    /// Web Api.
    /// </returns>
    public async Task<bool> EnsureFreshAsync()
    {
        // Le catalogue de l'environnement d'évaluation n'a rien à confirmer.
        var confirmed = IsFresh || SystemConfig.IsPeltarix;
        // The server is reached only when the catalogue is not already confirmed.
        if (!confirmed)
            confirmed = await RefreshAsync();
        return confirmed;
    }

    /// <inheritdoc cref="RefreshAsync"/>
    private async Task<bool> RunRefreshAsync()
    {
        try
        {
        // The token check is used only when data saver is on and a catalogue is already in memory.
        // In every other case the full catalogue is reloaded.
        if (DataSaver.IsEnabled && _ConfigDataStore.IsConfigObjectLoaded)
        {
            var token = await ReadTokenAsync();
            // A null token means the server was unreachable or gave no usable answer. It never
            // matches, so it leads to a full reload.
            if (token != null && token == ReadStoredToken())
            {
                // IsFresh stays true from here until the identity changes.
                _FreshIdentity = Identity();
                return true;
            }
            // OnReloaded picks this up if Reloaded is raised before this method finishes. That
            // saves a second call to ask for the token.
            _TokenBeforeReload = token;
        }
        return (await _ConfigDataStore.ReloadConfigObjectApiAsync(false)).IsSuccess;
        }
        finally
        {
            // Cleared so that a later reload not started by this refresh does not write a stale
            // token.
            _TokenBeforeReload = null;
            _Refresh = null;
        }
    }

    /// <summary>Réécrit le cache depuis le catalogue nouvellement chargé.</summary>
    /// <remarks>
    /// Le cache est capturé et réécrit à la suite du rechargement, et
    /// le jeton supprimé d'abord, pour ne jamais rester valable face à
    /// un catalogue qu'il ne décrit plus. Seuls les rechargements du
    /// contexte racine sont persistés.
    /// </remarks>
    private void OnReloaded()
    {
        // Reloads in any other business context are not saved to disk.
        if (BusinessContext.Current != BusinessContext.Root)
            return;
        // Le catalogue en place vient d'être rechargé, il est actuel
        // quelle que soit la suite de l'écriture.
        _FreshIdentity = Identity();
        // The snapshot, the path and the token are captured on the calling thread. The background
        // write then uses the data and identity of this reload, even if they change later.
        var snapshot = _ConfigDataStore.Snapshot();
        var path = FilePath();
        var tokenBefore = _TokenBeforeReload;
        _ = Task.Run(async () =>
        {
            await _WriteGate.WaitAsync();
            try
            {
                DeleteToken(path);
                // A token is written only after the file itself was written successfully. A failed
                // write leaves no token behind.
                if (Write(snapshot, path))
                    await WriteTokenAsync(path, tokenBefore);
            }
            finally
            {
                _WriteGate.Release();
            }
        });
    }

    /// <summary>Remplace le jeton du catalogue après une écriture réussie.</summary>
    /// <param name="path">Fichier du cache venant d'être écrit.</param>
    /// <param name="tokenBefore">Jeton lu juste avant le rechargement, s'il y en a un.</param>
    /// <remarks>
    /// Hors mode données, ou quand aucun jeton n'est disponible, le
    /// fichier de jeton est supprimé.
    /// </remarks>
    private async Task WriteTokenAsync(string path, string tokenBefore)
    {
        try
        {
            // When data saver is off, the token is null and the token file is deleted. The
            // shortcut therefore never trusts a token from an earlier data-saver session.
            var token = !DataSaver.IsEnabled
                ? null
                : tokenBefore ?? await ReadTokenAsync();
            if (token == null)
            {
                File.Delete(path + TokenExtension);
                return;
            }

            File.WriteAllText(path + TokenExtension, token);
        }
        catch (Exception ex)
        {
            _Logger.LogWarning(ex, "[ConfigCache] Écriture du jeton du catalogue en échec");
        }
    }

    /// <summary>Dernier jeton de catalogue enregistré, s'il existe.</summary>
    /// <returns>Jeton enregistré, ou <c>null</c> s'il est absent ou illisible.</returns>
    private string ReadStoredToken()
    {
        try
        {
            var file = FilePath() + TokenExtension;
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }
        catch (Exception ex)
        {
            _Logger.LogWarning(ex, "[ConfigCache] Lecture du jeton du catalogue en échec");
            return null;
        }
    }

    /// <summary>Jeton du catalogue en cours de service côté Web Api.</summary>
    /// <returns>
    /// Jeton du catalogue en service, ou <c>null</c> quand le Web
    /// Api ne peut pas être joint ou répond une erreur. Une erreur
    /// renvoie au comportement prudent qui relit le catalogue.
    /// </returns>
    private async Task<string> ReadTokenAsync()
    {
        try
        {
            var result = await _ConfigApi.GetCatalogVersionAsync();
            // An empty answer counts as no token, so it can never match a stored token.
            return result.IsSuccess && !string.IsNullOrEmpty(result.Data) ? result.Data : null;
        }
        catch (Exception ex)
        {
            _Logger.LogWarning(ex, "[ConfigCache] Lecture du jeton du catalogue en échec");
            return null;
        }
    }

    /// <summary>Chiffre le catalogue et l'enregistre de façon atomique.</summary>
    /// <param name="snapshot">Catalogue à enregistrer.</param>
    /// <param name="path">Fichier de cache.</param>
    /// <returns>Vrai si l'écriture a réussi, faux dans le cas contraire.</returns>
    /// <remarks>Écriture dans un fichier voisin, puis bascule atomique pour ne jamais exposer un fichier partiel.</remarks>
    private bool Write(ConfigSnapshot snapshot, string path)
    {
        try
        {
            using var aes = Aes.Create();
            aes.Key = Key();
            // A fresh IV is generated for every write and stored at the front of the file.
            aes.GenerateIV();
            var encrypted = aes.EncryptCbc(Encoding.UTF8.GetBytes(ObjectHelper.SerializeObject(snapshot, false)), aes.IV, PaddingMode.PKCS7);

            Directory.CreateDirectory(S_Root);
            var temporary = path + ".tmp";
            // The file holds the 16-byte IV followed by the ciphertext, the layout Load expects.
            File.WriteAllBytes(temporary, [.. aes.IV, .. encrypted]);
            // The overwrite move replaces the old file in a single step, so a reader sees either
            // the old file or the new one, never a partial one.
            File.Move(path + ".tmp", path, overwrite: true);

            // Un seul catalogue, celui du magasin courant. Les
            // catalogues enregistrés pour d'autres magasins sont
            // écartés du même geste.
            foreach (var other in Directory.EnumerateFiles(S_Root, "*.bin").Where(it => it != path))
            {
                // Only *.bin files match the filter, so the .tmp files are left alone. The token
                // of each removed file is deleted with it.
                File.Delete(other);
                File.Delete(other + TokenExtension);
            }
            return true;
        }
        catch (Exception ex)
        {
            _Logger.LogWarning(ex, "[ConfigCache] Écriture du cache en échec");
            return false;
        }
    }

    /// <summary>Supprime le jeton du cache.</summary>
    /// <param name="path">Fichier du cache dont le jeton est supprimé.</param>
    private void DeleteToken(string path)
    {
        try
        {
            File.Delete(path + TokenExtension);
        }
        catch (Exception ex)
        {
            _Logger.LogWarning(ex, "[ConfigCache] Suppression du jeton du catalogue en échec");
        }
    }

    /// <summary>Fichier de cache de l'identité courante.</summary>
    /// <returns>Chemin complet du fichier, dans le répertoire du cache.</returns>
    private string FilePath()
    {
        // L'identité est hachée pour donner un nom de fichier d'une
        // longueur fixe.
        var id = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Identity()))).Substring(0, 16);
        // The name is 16 hex characters, which is the first 8 bytes of the SHA-256 hash, followed
        // by .bin.
        return Path.Combine(S_Root, id + ".bin");
    }

    /// <summary>Identité du cache, ce qui le rend propre au magasin.</summary>
    /// <returns>Texte stable qui distingue les catalogues des magasins entre eux.</returns>
    private string Identity()
    {
        // A change to any of these four settings changes the file name and ends IsFresh.
        return $"{_SettingsService.ApiConnectionMode}|{_SettingsService.RenriLiaEndpoint}|{_SettingsService.WebApiPosId}|{_SecureSettingsService.HubPosId}";
    }

    /// <summary>
    /// Clé de chiffrement AES-256 du cache, créée localement à la
    /// première utilisation.
    /// </summary>
    /// <returns>La clé de 32 octets, enregistrée pour les sessions suivantes.</returns>
    private byte[] Key()
    {
        var encoded = _SecureSettingsService.ConfigCacheKey;
        if (!string.IsNullOrEmpty(encoded))
            return Convert.FromBase64String(encoded);

        // The new key is saved before it is used. Caches encrypted with an earlier key can no
        // longer be read and are deleted at the next Load.
        var key = RandomNumberGenerator.GetBytes(32);
        _SecureSettingsService.ConfigCacheKey = Convert.ToBase64String(key);
        return key;
    }
}
