/*
 * Tracks messages that are being executed in a thread-safe dictionary keyed by MessageId. It
 * mirrors that set to a JSON file in the context's data directory so the set can be reloaded after
 * a restart. Removing entries, or adding them with withSave, triggers a save of the whole set,
 * while RestoreExecutingMessagesAsync refills the dictionary from the file. A single-slot
 * semaphore keeps reads and writes of the file from overlapping. The remaining methods send, fetch
 * and acknowledge messages through the universal and message API services.
 */
using System.Collections.Concurrent;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;

namespace Brimera.Objects.Services.BusinessServices;

public class MessageService
{
    private const string ExecutinMessageFileName = "ExecutingMessages.txt";
    private readonly IFileSystemService _FileSystemService;
    private readonly UniversalApiService _UniversalApiRequestService;
    private readonly MessageApiService _ApiService;
    private readonly ILogger<MessageService> _Logger;
    private readonly ConcurrentDictionary<Guid, Message> _Messages = new ConcurrentDictionary<Guid, Message>();
    /// <summary>
    /// Allows one file operation at a time and is shared by save and restore.
    /// </summary>
    private readonly SemaphoreSlim _FileLock = new SemaphoreSlim(1, 1);


    public MessageService(UniversalApiService universalApiRequestService, MessageApiService apiService, IFileSystemService fileSystemService, ILoggerFactory loggerFactory)
    {
        _FileSystemService = fileSystemService;
        _UniversalApiRequestService = universalApiRequestService;
        _ApiService = apiService;
        _Logger = loggerFactory.CreateLogger<MessageService>();
    }

    public async Task SaveExecutingMessagesAsync()
    {
        await _FileLock.WaitAsync();
        try
        {
            string dataDir = _UniversalApiRequestService.Context.GetDataDirPath();

            if (!Directory.Exists(dataDir))
            {
                Directory.CreateDirectory(dataDir);
                _Logger.LogInformation("Created data directory: {DataDir}", dataDir);
            }

            string filePath = Path.Combine(dataDir, ExecutinMessageFileName);
            // Serializes a snapshot of the values, so the file is overwritten with the whole
            // current set rather than appended to.
            string json = ObjectHelper.SerializeObject(_Messages.Values.ToArray());
            await _FileSystemService.WriteAllTextAsync(filePath, json);
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so a failed write shows up only in the log.
            _Logger.LogError(ex, nameof(SaveExecutingMessagesAsync));
        }
        finally
        {
            _FileLock.Release();
        }
    }

    public async Task<Message[]> RestoreExecutingMessagesAsync()
    {
        string dataDir = _UniversalApiRequestService.Context.GetDataDirPath();

        if (!Directory.Exists(dataDir))
        {
            Directory.CreateDirectory(dataDir);
            _Logger.LogInformation("Created data directory: {DataDir}", dataDir);
        }

        string filePath = Path.Combine(dataDir, ExecutinMessageFileName);

        // The directory is checked before the lock is taken; only reading, parsing and deleting
        // the file happen under it.
        await _FileLock.WaitAsync();
        try
        {
            if (_FileSystemService.FileExists(filePath))
            {
                try
                {
                    string json = await _FileSystemService.ReadAllTextAsync(filePath);
                    var messages = ObjectHelper.DeserializeObject<Message[]>(json);
                    foreach (Message message in messages)
                    {
                        // GetOrAdd keeps any entry already present with the same MessageId, so
                        // restoring does not overwrite messages added since startup.
                        GetOrAddExecutingMessage(message);
                    }
                }
                catch (Exception ex)
                {
                    _Logger.LogError(ex, nameof(RestoreExecutingMessagesAsync));

                    // Si le fichier est corrompu, on le supprime
                    try
                    {
                        // Deleting an unreadable file means later restores do not try to parse it
                        // again.
                        _FileSystemService.DeleteFile(filePath);
                    }
                    catch (Exception deleteEx)
                    {
                        _Logger.LogError(deleteEx, $"{nameof(RestoreExecutingMessagesAsync)}: échec suppression fichier corrompu");
                    }
                }
            }
        }
        finally
        {
            _FileLock.Release();
        }

        // Returns the whole dictionary, including entries present before the restore, even when
        // the file was missing or unreadable.
        return GetExecutingMessages();
    }

    public Message[] GetExecutingMessages(string messageAction)
    {
        // Matches Action with ordinal, case-sensitive string equality.
        return _Messages.Values.ToArray().Where(it => it.Action == messageAction).ToArray();
    }

    public Message[] GetExecutingMessages()
    {
        return _Messages.Values.ToArray();
    }

    public Message GetOrAddExecutingMessage(Message message, bool withSave = false)
    {
        // When an entry with this MessageId already exists, that entry is returned and the
        // argument is discarded.
        Message retMessage = _Messages.GetOrAdd(message.MessageId, message);
        // The save is started without being awaited, so the method returns before the file is
        // written.
        if (withSave)
            SaveExecutingMessagesAsync();

        return retMessage;
    }

    public void TryRemoveExecutingMessage(Message message)
    {
        bool removed = _Messages.TryRemove(message.MessageId, out _);
        if (removed)
        {
            // Sauvegarde de la liste des messages en cours d'exécution mise à jour
            SaveExecutingMessagesAsync();
        }
    }

    public void TryRemoveExecutingMessages(IEnumerable<Message> messages)
    {
        bool anyRemoved = false;

        foreach (var message in messages)
        {
            bool removed = _Messages.TryRemove(message.MessageId, out _);
            if (removed)
            {
                anyRemoved = true;
            }
        }

        // Writes the file once after the whole batch, and not at all when none of the messages
        // were tracked.
        if (anyRemoved)
        {
            // Sauvegarde de la liste des messages en cours d'exécution mise à jour
            SaveExecutingMessagesAsync();
        }
    }

    public async Task<ApiResult<Message[]>> GetNewMessagesApiAsync(string targetPosMachineName)
    {
        // Passes the machine name as the id of a GET on the message route.
        return await _UniversalApiRequestService.ExecuteGetWithId<Message[]>("/Message/Message", targetPosMachineName);
    }

    public async Task<ApiResult<bool>> SetNewMessagesToDelivered(string targetPosMachineName, string targetUserLogin, DateTime limitCreatedDate)
    {
        // Packs the target machine, target user and cutoff date into one payload posted to the
        // delivered route.
        SetNewMessagesToDeliveredPayload request = new SetNewMessagesToDeliveredPayload
        {
            TargetUserLogin = targetUserLogin,
            TargetPosMachineName = targetPosMachineName,
            LimitCreatedDate = limitCreatedDate
        };
        return await _UniversalApiRequestService.ExecutePost<bool>("/Message/MessageSetToDelivered", request);
    }

    public async Task<ApiResult<Message>> SaveMessageApiAsync(Message message)
    {
        return await _UniversalApiRequestService.ExecutePost<Message>("/Message/Message", message);
    }

    public Task<ApiResult<Message>> SendCommandAsync(string targetPosMachineName, string sourcePosMachineName, string sourceUserLogin, string action, string? content = null)
    {
        return _ApiService.SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, action, content);
    }
}
