using Brimera.Common;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;

namespace SelvoLio.Services;

/// <summary>
/// Message processor that processes messages one by one, only processing the newest message for each action
/// </summary>
public class MessageProcessor
{
   private ILogger<MessagePollingService> Logger { get; set; }
   private IServiceProvider ServiceProvider { get; set; }
   private MessageService MessageService { get; set; }
   private UpdateManager? UpdateManager { get; set; }
   private ConfigChangeTracker ConfigChangeTracker { get; set; }
   public bool IsRunning { get; private set; }

   private static DateTime S_LastReloadMessageDate = DateTime.MinValue;

   public MessageProcessor(ILogger<MessagePollingService> logger, IServiceProvider serviceProvider)
   {
      Logger = logger;
      ServiceProvider = serviceProvider;
      MessageService = ServiceProvider.GetRequiredService<MessageService>();
      UpdateManager = ServiceProvider.GetService<UpdateManager>();
      ConfigChangeTracker = ServiceProvider.GetRequiredService<ConfigChangeTracker>();
   }

   /// <summary>
   /// Process messages one by one, only processing the newest message for each action.
   /// Older messages for an action that has a newer one are removed without being processed.
   /// Loops until no executing message is left but those that failed during this run.
   /// </summary>
   public async Task Run()
   {
      if (IsRunning)
      {
         Logger.LogWarning("MessageProcessor is already running");
         return;
      }

      IsRunning = true;
      var failedIds = new HashSet<Guid>();
      var executingMessages = MessageService.GetExecutingMessages()
          .OrderBy(it => it.CreateDate)
          .ToArray();
      // The list is re-read after each pass because commands queued while a pass runs are only
      // seen here; messages that failed during this run are left out of the re-read, so the loop
      // ends once only those remain and they stay queued for a later run.
      while (executingMessages is not null && executingMessages.Length > 0)
      {
         foreach (var message in executingMessages)
         {
            // If a newer message for this action exists, process only the newest one
            bool hasNewerForAction = executingMessages.Any(it => it.Action == message.Action && it.CreateDate > message.CreateDate);

            // Returning true means the message is finished and removed, even when it was skipped,
            // expired or unknown; only false leaves it queued for a later run.
            if (hasNewerForAction || await ProcessMessageAsync(message))
            {
               MessageService.TryRemoveExecutingMessage(message);
            }
            else
            {
               failedIds.Add(message.MessageId);
               Logger.LogWarning("Message {MessageId} could not be processed at this time.", message.MessageId);
            }
         }

         executingMessages = MessageService.GetExecutingMessages()
             .Where(it => !failedIds.Contains(it.MessageId))
             .OrderBy(it => it.CreateDate)
             .ToArray();
      }
      IsRunning = false;
   }

   /// <summary>
   /// Process a single message asynchronously
   /// </summary>
   private async Task<bool> ProcessMessageAsync(Message message)
   {
      try
      {
         // Check if message has expired
         if (message.LimitDate is not null)
         {
            if (message.LimitDate.Value < DateTime.Now)
            {
               Logger.LogWarning("Message {MessageId} has expired and will not be processed.", message.MessageId);
               // Expired messages count as handled so they leave the queue rather than being
               // retried.
               return true;
            }
         }

         Logger.LogInformation("Processing message {MessageId} with action {Action}", message.MessageId, message.Action);

         if (message.Action == "RefreshKioskConfig")
            return ProcessKioskConfigRefresh(message);

         if (message.Action == "ReloadConfig")
            return await ProcessReloadConfig(message);

         if (message.Action == "ClearCacheAndDisconnect")
            return await ProcessClearCacheAndDisconnect(message);

         if (message.Action == "UpdateKiosk")
            return await ProcessUpdateKiosk(message);

         Logger.LogWarning("Message {MessageId} has an unknown action {Action}.", message.MessageId, message.Action);
         // Unknown actions are treated as handled so they cannot stay queued forever.
         return true;
      }
      catch (Exception ex)
      {
         Logger.LogError(ex, "Error processing message {MessageId}", message.MessageId);
         // False keeps the message queued, so an action that throws is attempted again on a later
         // call of Run.
         return false;
      }
   }

   private async Task<bool> ProcessUpdateKiosk(Message message)
   {
      var viewModelService = ServiceProvider.GetRequiredService<ViewModelService>();
      viewModelService.KioskInactivityTimeoutService.Stop();

      // Show user feedback before starting update
      await MainThread.InvokeOnMainThreadAsync(async () =>
      {
         await viewModelService.GotoHomeAsync();
         viewModelService.ShowPopupAsync("Mise à jour demandée", 4000, "#323232");
      });

      if (UpdateManager != null)
      {
         await UpdateManager.CheckAndDownloadAsync();
         UpdateManager.LaunchInstall();
      }
      return true;
   }


   private async Task<bool> ProcessClearCacheAndDisconnect(Message message)
   {
      var viewModelService = ServiceProvider.GetRequiredService<ViewModelService>();
      viewModelService.UserPermissions.InvalidateIdentity();
      // This goes through the reload date check, so a reload already covered by a newer one is
      // skipped while the identity is still invalidated and the kiosk still returns home.
      await ProcessReloadConfig(message);
      viewModelService.KioskInactivityTimeoutService.Stop();
      // Notify user of reset action
      await MainThread.InvokeOnMainThreadAsync(async () =>
      {
         await viewModelService.GotoHomeAsync();
         viewModelService.ShowPopupAsync("Retour page d'accueil", 4000, "#323232");
      });
      return true;
   }
   private async Task<bool> ProcessReloadConfig(Message message)
   {
      // The date is static and shared by ReloadConfig and ClearCacheAndDisconnect, so a reload
      // triggered by either covers both; e.g. a reload from a 10:05 message makes a later 10:03
      // message be ignored.
      if (message.CreateDate <= S_LastReloadMessageDate)
      {
         Logger.LogInformation("Message {MessageId} ignoré : déjà couvert par le rechargement du {Since:HH:mm:ss}", message.MessageId, S_LastReloadMessageDate);
         return true;
      }

      // Recorded before the reload runs, so a reload that throws still marks its date as done and
      // a retry of the same message is ignored.
      S_LastReloadMessageDate = message.CreateDate;

      var viewModelService = ServiceProvider.GetRequiredService<ViewModelService>();
      viewModelService.ShowPopupAsync("Rechargement des données", 2000, "#323232");

      var configLoader = ServiceProvider.GetRequiredService<ConfigDataStore>();
      await configLoader.ReloadConfigObjectApiAsync();

      var blobDataService = ServiceProvider.GetRequiredService<BlobDataService>();
      // Blob sync is skipped while DataSaver is enabled.
      if (!DataSaver.IsEnabled)
      {
         await blobDataService.SyncAll(false);
      }

      await ServiceProvider
            .GetRequiredService<LabelService>()
            .SyncApiAsync();

      // The flag only records that data changed; the reload is applied by whoever reads
      // ConfigChangeTracker.
      ConfigChangeTracker.IsDataReloadPending = true;

      viewModelService.ShowPopupAsync("Rechargement terminé", 2000, "#323232");
      return true;
   }


   private bool ProcessKioskConfigRefresh(Message message)
   {
      var kioskSection = (Brimera.Objects.Kiosk.EKioskSection)message.Content.ToInt();
      // Content converting to the default section carries no change, so nothing is flagged.
      if (kioskSection == default(Brimera.Objects.Kiosk.EKioskSection))
         return true;

      ConfigChangeTracker.IsPadConfigChanged = true;
      // Sections are OR-ed so changes from several messages accumulate until the tracker is read.
      ConfigChangeTracker.KioskConfigChanges |= kioskSection;
      return true;
   }

}
