/*
 * Coordinates database split operations over four API services: DbSplit for split records, Message
 * for scheduled-task messages, SalesOrder for flagging orders and PosMachine for diagnostics.
 * TriggerSplitAsync is the main path. It rejects empty input, refuses to start while any split is
 * processing and creates splits for the requested months. It then flags matching archived sales
 * orders to wait for the end of the split and makes sure CheckTrunk and CheckPurge scheduled tasks
 * exist for the target machine. Scheduled tasks are Message records of type ScheduledTask whose
 * CreateDate is their execution date, and the first failing step's result is returned.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

public class DbSplitService
{
    private readonly DbSplitApiService _DbSplitApiService;
    private readonly MessageApiService _MessageApiService;
    private readonly SalesOrderApiService _SalesOrderApiService;
    private readonly PosMachineApiService _PosMachineApiService;

    public DbSplitService(DbSplitApiService dbSplitApiService, MessageApiService messageApiService, SalesOrderApiService salesOrderApiService, PosMachineApiService posMachineApiService)
    {
        _DbSplitApiService = dbSplitApiService;
        _MessageApiService = messageApiService;
        _SalesOrderApiService = salesOrderApiService;
        _PosMachineApiService = posMachineApiService;
    }

    public Task<ApiResult<DbSplit[]>> GetDbSplitsAsync(bool includeMain = false)
    {
        return _DbSplitApiService.GetDbSplitsAsync(includeMain);
    }

    public Task<ApiResult<Brimera.Objects.Api.Universal.Payloads.MachineDiagnostics>> GetDiagnosticsAsync()
    {
        return _PosMachineApiService.GetDiagnosticsApiAsync();
    }

    /// <summary>
    /// Reads all ScheduledSplit messages and reports the earliest CreateDate as the next split
    /// date. An empty list yields a successful null, while a failed call or null data becomes a
    /// failure carrying the original error.
    /// </summary>
    public async Task<ApiResult<DateTime?>> GetNextSplitDateAsync()
    {
        ApiResult<Message[]> result = await _MessageApiService.GetScheduledMessagesAsync("ScheduledSplit");

        if (!result.IsSuccess || result.Data == null)
        {
            return ApiResult<DateTime?>.Failure(result.ErrorMessage, result.Exception);
        }

        DateTime? nextDate = result.Data.OrderBy(m => m.CreateDate).FirstOrDefault()?.CreateDate;

        return ApiResult<DateTime?>.Success(nextDate);
    }

    public Task<ApiResult<bool>> RepairSplitAsync(Guid dbSplitId)
    {
        return _DbSplitApiService.RepairSplitAsync(dbSplitId);
    }

    public Task<ApiResult<DbSplit>> CreateOrUpdateSplitAsync(Brimera.Objects.DbSplit dbSplit, bool updateModifiedDate = true)
    {
        return _DbSplitApiService.CreateOrUpdateSplitAsync(dbSplit, updateModifiedDate);
    }

    public async Task<ApiResult<SplitTriggerResult>> TriggerSplitAsync(DateTime[] archiveMonthDates, string targetPosMachineName)
    {
        if (archiveMonthDates == null || archiveMonthDates.Length == 0)
        {
            return ApiResult<SplitTriggerResult>.Failure("Aucun mois à splitter.");
        }

        ApiResult<DbSplit[]> existingSplitsResult = await _DbSplitApiService.GetDbSplitsAsync();

        if (!existingSplitsResult.IsSuccess || existingSplitsResult.Data == null)
        {
            return ApiResult<SplitTriggerResult>.Failure(existingSplitsResult.ErrorMessage, existingSplitsResult.Exception);
        }

        // A split already in progress blocks a new one, and this is checked before
        // SplitMonthsAsync so no second set of splits is created.
        if (existingSplitsResult.Data.Any(it => it.IsDbSplitProcessing))
        {
            return ApiResult<SplitTriggerResult>.Failure("UNE OPÉRATION DE SPLIT EST DÉJA EN COURS...");
        }

        ApiResult<DbSplit[]> createSplitsResult = await _DbSplitApiService.SplitMonthsAsync(archiveMonthDates, SystemConfig.AppCode, targetPosMachineName);

        if (!createSplitsResult.IsSuccess || createSplitsResult.Data == null)
        {
            return ApiResult<SplitTriggerResult>.Failure(createSplitsResult.ErrorMessage, createSplitsResult.Exception);
        }

        var triggerResult = new SplitTriggerResult();
        triggerResult.NewDbSplits = createSplitsResult.Data;

        // The flag window runs from the earliest month to one month past the latest. For months
        // January and March, BeginDate is the January date and EndDate is the March date plus one
        // month, which covers all of March if the dates are month starts.
        ApiResult<int> flagResult = await _SalesOrderApiService.SetxFlagToSalesOrdersFromFilterAsync(new Brimera.Objects.Api.Universal.Payloads.SetxFlagToSalesOrdersRequest
        {
            Filter = new SalesOrderFilter
            {
                BeginDate = archiveMonthDates.Min(),
                EndDate = archiveMonthDates.Max().AddMonths(1),
                FilterByArchivedDates = true
            },
            FlagToSet = (int)Brimera.ApplicationObjects.EDbSplitFlag.ToWaitEndOfSplit,
            UserLogin = SystemConfig.AppCode,
            PosMachineName = targetPosMachineName
        });

        if (!flagResult.IsSuccess)
        {
            return ApiResult<SplitTriggerResult>.Failure(flagResult.ErrorMessage, flagResult.Exception);
        }

        triggerResult.SalesOrderToPurgeCount = flagResult.Data;

        ApiResult<Message> checkTrunkResult = await PostScheduledTaskIfAbsentAsync("CheckTrunk", targetPosMachineName, DateTime.Now);

        if (!checkTrunkResult.IsSuccess)
        {
            return ApiResult<SplitTriggerResult>.Failure(checkTrunkResult.ErrorMessage, checkTrunkResult.Exception);
        }

        // CheckPurge gets an execution date 60 seconds before now, which is earlier than
        // CheckTrunk's date of the current time.
        ApiResult<Message> checkPurgeResult = await PostScheduledTaskIfAbsentAsync("CheckPurge", targetPosMachineName, DateTime.Now.AddSeconds(-60));

        if (!checkPurgeResult.IsSuccess)
        {
            return ApiResult<SplitTriggerResult>.Failure(checkPurgeResult.ErrorMessage, checkPurgeResult.Exception);
        }

        return ApiResult<SplitTriggerResult>.Success(triggerResult);
    }

    /// <summary>
    /// Posts at most one message per action and machine: if a scheduled message already exists, the
    /// first one is returned as a success and nothing is sent. A failed lookup is not reported; it
    /// falls through and a new message is sent with a limit date one day from now.
    /// </summary>
    public async Task<ApiResult<Message>> PostScheduledTaskIfAbsentAsync(string messageAction, string targetPosMachineName, DateTime executionDate)
    {
        ApiResult<Message[]> messagesResult = await _MessageApiService.GetScheduledMessagesAsync(messageAction, targetPosMachineName);

        if (messagesResult.IsSuccess && messagesResult.Data != null && messagesResult.Data.Length > 0)
        {
            return ApiResult<Message>.Success(messagesResult.Data[0]);
        }

        return await _MessageApiService.SendMessageAsync(new Message
        {
            MessageId = Guid.NewGuid(),
            CreateDate = executionDate,
            LimitDate = DateTime.Now.AddDays(1),
            Action = messageAction,
            TargetPosMachine = targetPosMachineName,
            SourcePosMachine = SystemConfig.AppCode,
            SourceUserLogin = SystemConfig.AppCode,
            Type = "ScheduledTask",
            Status = (int)EScheduledTaskStatus.Scheduled
        });
    }

    /// <summary>
    /// Moves the earliest existing ScheduledSplit message to the new date and resends it, or
    /// creates one for the target machine if none exists. The lookup is not filtered by machine, so
    /// an existing task keeps its own TargetPosMachine, and a new one gets no LimitDate, unlike in
    /// PostScheduledTaskIfAbsentAsync.
    /// </summary>
    public async Task<ApiResult<Message>> RefreshScheduledSplitAsync(DateTime nextSplitDate, string targetPosMachineName)
    {
        ApiResult<Message[]> existingNextSplitTask = await _MessageApiService.GetScheduledMessagesAsync("ScheduledSplit");

        if (existingNextSplitTask.IsSuccess && existingNextSplitTask.Data != null && existingNextSplitTask.Data.Length > 0)
        {
            Message taskToUpdate = existingNextSplitTask.Data.OrderBy(m => m.CreateDate).First();
            taskToUpdate.CreateDate = nextSplitDate;

            return await _MessageApiService.SendMessageAsync(taskToUpdate);
        }

        return await _MessageApiService.SendMessageAsync(new Message
        {
            MessageId = Guid.NewGuid(),
            CreateDate = nextSplitDate,
            Action = "ScheduledSplit",
            TargetPosMachine = targetPosMachineName,
            SourcePosMachine = SystemConfig.AppCode,
            SourceUserLogin = SystemConfig.AppCode,
            Type = "ScheduledTask",
            Status = (int)EScheduledTaskStatus.Scheduled
        });
    }
}

public class SplitTriggerResult
{
    public DbSplit[] NewDbSplits { get; set; }
    /// <summary>
    /// Number returned by SetxFlagToSalesOrdersFromFilterAsync for the orders flagged
    /// ToWaitEndOfSplit.
    /// </summary>
    public int SalesOrderToPurgeCount { get; set; }
}
