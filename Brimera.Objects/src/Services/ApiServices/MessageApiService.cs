/*
 * Sends and queries messages exchanged between POS machines. Raw messages go out through
 * SendMessageAsync. Each named command method passes its fixed action string to SendCommandAsync,
 * which builds a Message through BuildCommandMessage and hands it to SendMessageAsync, so all
 * commands share the "/Message/Message" route. Scheduled messages are read with a POST that
 * carries an action and an optional target machine.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class MessageApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public MessageApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    /// <summary>
    /// The message is sent exactly as given; no id or dates are filled in, unlike on the command
    /// path.
    /// </summary>
    public async Task<ApiResult<Message>> SendMessageAsync(Message message)
    {
        return await _UniversalApiRequestService.ExecutePost<Message>("/Message/Message", message, "app/json");
    }

    /// <summary>
    /// A null targetPosMachineName is placed in the request as null; this method does not decide
    /// what the server does with it.
    /// </summary>
    public async Task<ApiResult<Message[]>> GetScheduledMessagesAsync(string messageAction, string? targetPosMachineName = null)
    {
        GetScheduledMessagesRequest request = new GetScheduledMessagesRequest
        {
            MessageAction = messageAction,
            TargetPosMachineName = targetPosMachineName
        };
        return await _UniversalApiRequestService.ExecutePost<Message[]>("/Message/ScheduledMessages", request, "app/json");
    }

    /// <summary>
    /// content defaults to null for commands that carry no text; action is passed through as is,
    /// with no check against a known set of names.
    /// </summary>
    public Task<ApiResult<Message>> SendCommandAsync(string targetPosMachineName, string sourcePosMachineName, string sourceUserLogin, string action, string? content = null)
    {
        return SendMessageAsync(BuildCommandMessage(targetPosMachineName, sourcePosMachineName, sourceUserLogin, action, content));
    }

    public Task<ApiResult<Message>> SendRollingLogsAsync(string targetPosMachineName, string sourcePosMachineName, string sourceUserLogin)
    {
        return SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, "SendRollingLogs");
    }

    /// <summary>
    /// The text comes second here but last in SendCommandAsync, so the arguments are reordered on
    /// the way through; the same holds for the simple and alert variants.
    /// </summary>
    public Task<ApiResult<Message>> NotifyMessageAsync(string targetPosMachineName, string messageText, string sourcePosMachineName, string sourceUserLogin)
    {
        return SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, "NotifyMessage", messageText);
    }

    public Task<ApiResult<Message>> SendRefreshConnectedServicesAsync(string targetPosMachineName, string sourcePosMachineName, string sourceUserLogin)
    {
        return SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, "RefreshConnectedServices");
    }

    public Task<ApiResult<Message>> SendSimpleMessageAsync(string targetPosMachineName, string messageText, string sourcePosMachineName, string sourceUserLogin)
    {
        return SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, "SimpleMessage", messageText);
    }

    public Task<ApiResult<Message>> SendAlertMessageAsync(string targetPosMachineName, string alertText, string sourcePosMachineName, string sourceUserLogin)
    {
        return SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, "AlertMessage", alertText);
    }

    public Task<ApiResult<Message>> SendUpdateLicenceAsync(string targetPosMachineName, string sourcePosMachineName, string sourceUserLogin)
    {
        return SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, "UpdateLicence");
    }

    public Task<ApiResult<Message>> SendRestartAppAsync(string targetPosMachineName, string sourcePosMachineName, string sourceUserLogin)
    {
        return SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, "RestartApp");
    }

    public Task<ApiResult<Message>> SendClearCacheAndDisconnectAsync(string targetPosMachineName, string sourcePosMachineName, string sourceUserLogin)
    {
        return SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, "ClearCacheAndDisconnect");
    }

    public Task<ApiResult<Message>> SendStopCarreCloudAsync(string targetPosMachineName, string sourcePosMachineName, string sourceUserLogin)
    {
        return SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, "StopCarreCloud");
    }

    public Task<ApiResult<Message>> SendReloadConfigAsync(string targetPosMachineName, string sourcePosMachineName, string sourceUserLogin)
    {
        return SendCommandAsync(targetPosMachineName, sourcePosMachineName, sourceUserLogin, "ReloadConfig");
    }

    /// <summary>
    /// Each call makes a fresh MessageId, so sending the same command twice produces two distinct
    /// messages. CreateDate and LimitDate read the local clock separately. A message built at 10:00
    /// therefore gets a limit at about 10:00 the next day, possibly a few ticks later than
    /// CreateDate plus one day. Type is always "OnlyOnce" and Status is always 0.
    /// </summary>
    private Message BuildCommandMessage(string targetPosMachineName, string sourcePosMachineName, string sourceUserLogin, string action, string? content = null)
    {
        return new Message
        {
            MessageId = Guid.NewGuid(),
            CreateDate = DateTime.Now,
            LimitDate = DateTime.Now.AddDays(1),
            Action = action,
            TargetPosMachine = targetPosMachineName,
            SourcePosMachine = sourcePosMachineName,
            SourceUserLogin = sourceUserLogin,
            Type = "OnlyOnce",
            Status = 0,
            Content = content,
        };
    }



}
