/*
 * Polls the server for this machine's new messages on a PeriodicTimer. Start, Stop and
 * SetPollingInterval share _Cts under _Lock: each running loop owns one token, and cancelling or
 * replacing _Cts ends that loop. Each pass does nothing until the machine id is set, stores every
 * new message in the executing list with a save, marks them delivered up to the newest CreateDate,
 * then runs MessageProcessor when it is idle and executing messages remain.
 */
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Services;

/// <summary>
/// Asks the server for this machine's new messages at a set interval: each new message joins the executing list
/// (saved to disk), the server marks them delivered, and MessageProcessor works through the list.
/// </summary>
public class MessagePollingService : IMessagePollingService
{
    /// <summary>Until a screen sets its own (the home asks for 4 s, the kiosk's config mode for 1 s).</summary>
    private const int DefaultIntervalSeconds = 10;

    private readonly MessageService _MessageService;
    private readonly MessageProcessor _MessageProcessor;
    private readonly IPosMachineContext _PosMachineContext;
    private readonly ILogger<MessagePollingService> _Logger;
    private readonly object _Lock = new();
    /// <summary>
    /// Read only when a loop starts, so a change applies through SetPollingInterval or the next
    /// Start.
    /// </summary>
    private TimeSpan _Interval = TimeSpan.FromSeconds(DefaultIntervalSeconds);
    private CancellationTokenSource? _Cts;

    public MessagePollingService(MessageService messageService, MessageProcessor messageProcessor, IPosMachineContext posMachineContext, ILogger<MessagePollingService> logger)
    {
        _MessageService = messageService;
        _MessageProcessor = messageProcessor;
        _PosMachineContext = posMachineContext;
        _Logger = logger;
    }

    public bool IsRunning { get { lock (_Lock) return _Cts != null; } }

    public void Start()
    {
        lock (_Lock)
        {
            // A second Start while a loop runs does nothing.
            if (_Cts != null) return;
            _Cts = new CancellationTokenSource();
            _ = PollAsync(_Interval, _Cts.Token);
        }
    }

    public void Stop()
    {
        lock (_Lock)
        {
            _Cts?.Cancel();
            // Clearing _Cts makes IsRunning false and lets a later Start open a new loop.
            _Cts = null;
        }
    }

    /// <summary>A running poll restarts at the new interval.</summary>
    public void SetPollingInterval(int intervalSeconds)
    {
        lock (_Lock)
        {
            // Clamped to at least one second: 0 or -5 both give 1 s. It is stored even when
            // stopped, so the next Start uses it.
            _Interval = TimeSpan.FromSeconds(Math.Max(1, intervalSeconds));
            if (_Cts == null) return;
            // The old loop ends at its next tick wait, while the new loop polls at once.
            _Cts.Cancel();
            _Cts = new CancellationTokenSource();
            _ = PollAsync(_Interval, _Cts.Token);
        }
    }

    private async Task PollAsync(TimeSpan interval, CancellationToken cancellationToken)
    {
        using var timer = new PeriodicTimer(interval);
        try
        {
            // The first poll runs immediately, then one per tick; cancellation surfaces as
            // OperationCanceledException from the wait and is swallowed.
            do
            {
                await PollOnceAsync();
            }
            while (await timer.WaitForNextTickAsync(cancellationToken));
        }
        catch (OperationCanceledException)
        {
        }
    }

    private async Task PollOnceAsync()
    {
        try
        {
            if (!_PosMachineContext.IsPosMachineIdSet()) return;
            string machineName = _PosMachineContext.PosMachineName;
            var result = await _MessageService.GetNewMessagesApiAsync(machineName);
            if (!result.IsSuccess)
            {
                _Logger.LogWarning("Message polling: {Error}", result.ErrorMessage);
                return;
            }
            if (result.Data is { Length: > 0 } messages)
            {
                foreach (var message in messages)
                {
                    _MessageService.GetOrAddExecutingMessage(message, withSave: true);
                }
                // Marks delivery up to the newest message: with messages created at 10:00 and
                // 10:05 the cut-off is 10:05.
                await _MessageService.SetNewMessagesToDelivered(machineName, null, messages.Max(message => message.CreateDate));
            }
            // Runs even when this pass brought nothing, so executing messages saved earlier still
            // get processed.
            if (!_MessageProcessor.IsRunning && _MessageService.GetExecutingMessages().Length > 0)
            {
                await _MessageProcessor.Run();
            }
        }
        catch (Exception ex)
        {
            // Each failure is logged and swallowed, so one bad pass never ends the loop.
            _Logger.LogError(ex, "Message polling failed");
        }
    }
}
