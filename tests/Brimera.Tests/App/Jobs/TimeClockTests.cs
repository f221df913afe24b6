/*
 * Drives the launcher's time clock through the app fixture, running every command on its UI
 * thread. Tests answer the pad dialog host's user picker, keyboard and message boxes by polling
 * every 20 ms under a 30-second cancellation. They check four things: an empty password is asked
 * for again, the session list's PDF export adds a matching file in the app-data folder, a break
 * that cannot be saved leaves the task started, and leaving the time tracking settings closes the
 * back-office tool once.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;
using SelvoLio.TechnicalServices;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using Xunit;

namespace Brimera.Tests.App.Jobs;

/// <summary>
/// The launcher's time clock: a user picks their name, then types their password; a user's sessions export as a PDF;
/// a break is taken from the user's time sheet; the time tracking settings are saved on leaving them.
/// </summary>
[Collection(AppCollection.Name)]
public class TimeClockTests(AppFixture app)
{
    [Fact]
    public async Task TimeClock_AnEmptyPasswordConfirmed_AsksForThePasswordAgain()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var host = app.ShowTill();
        var clock = app.Run(s => s.GetRequiredService<TimeTrackingUserLoginViewModel>());
        // The configuration from the server holds the users list, from which the admin is picked
        // below.
        await app.Run(_ => clock.ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync()).WaitAsync(cancel.Token);

        // A pick then opens the user's time sheet (a shell navigation, which this fixture has no shell for).
        _ = app.Run(_ => clock.SelectUserCommand.ExecuteAsync(null));
        while (app.Run(_ => host.UserSelect) is null)
            await Task.Delay(20, cancel.Token);
        var admin = app.Run(_ => clock.ViewModelService.ConfigDataStore.GetConfigObject().Users.Single(it => it.Login == "admin"));
        // Kept rather than awaited: the command completes only after the password step, which the
        // keyboard answers below drive.
        Task valid = app.Run(_ => host.UserSelect!.ValidCommand.ExecuteAsync(admin));
        while (app.Run(_ => host.Keyboard) is null)
            await Task.Delay(20, cancel.Token);
        // An empty password confirmed brings a message about the password; answering it true opens
        // the keyboard again.
        app.Run(_ => { host.CloseKeyboard(true, string.Empty); return 0; });
        Assert.Contains("mot de passe", await app.AnswerMessageAsync(host, true));
        while (app.Run(_ => host.Keyboard) is null)
            await Task.Delay(20, cancel.Token);
        app.Run(_ => { host.CloseKeyboard(true, "1234"); return 0; });
        // Completes once "1234" is accepted, after which the picker is expected closed.
        await valid.WaitAsync(cancel.Token);

        Assert.Null(app.Run(_ => host.UserSelect));
    }

    [Fact]
    public async Task SessionList_PdfExport_WritesThePdfItOpens()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        app.ShowTill();
        var services = app.Run(s => s.GetRequiredService<ViewModelService>());
        await app.Run(_ => services.ConfigDataStore.ReloadConfigObjectApiAsync()).WaitAsync(cancel.Token);
        // One session from 9:00 to 12:00 today, the only task in the list.
        var session = new UserTask { AffectedUserLogin = "admin", BeginDate = DateTime.Today.AddHours(9), EndDate = DateTime.Today.AddHours(12) };
        var list = app.Run(_ => new UserTaskListDialogModel(services, new UserTaskModel([session], null)));
        string folder = app.Run(_ => FileSystem.Current.AppDataDirectory);
        // Files already there are set aside, so only a PDF written by this export counts.
        var before = Directory.GetFiles(folder, "CarreTAB_PointageEnCours_*.pdf");
        // Stays null unless the export calls the callback passed as the command's parameter.
        bool? exported = null;

        await app.Run(_ => list.ExportPDFCommand.ExecuteAsync(new Action<bool?>(result => exported = result))).WaitAsync(cancel.Token);

        Assert.True(exported);
        Assert.NotEmpty(Directory.GetFiles(folder, "CarreTAB_PointageEnCours_*.pdf").Except(before));
    }

    [Fact]
    public async Task TimeSheet_BreakNotSavedAndNotRetried_LeavesTheTaskStarted()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var host = app.ShowTill();
        var sheet = app.Run(s => s.GetRequiredService<TimeTrackingUserHomeViewModel>());
        // One second before server time, so the task began in the past; CreateDate is set to the
        // same instant.
        DateTime begin = BusinessContext.Current.ServerDateTimeNow.AddSeconds(-1);
        var task = app.Run(_ => sheet.ViewModelService.UserTaskService.CreateNewUserTask("PAUSE", 0m, begin));
        task.CreateDate = begin;
        await app.Run(_ => sheet.ViewModelService.UserTaskService.SaveUserTaskApiAsync(task)).WaitAsync(cancel.Token);
        // The same login string the task was created with.
        app.Run(_ => sheet.SelectedUser = new User { Login = "PAUSE" });
        await app.Run(_ => sheet.RefreshTaskStateCommand.ExecuteAsync(null)).WaitAsync(cancel.Token);
        Assert.Equal(EUserTaskStatus.Started, app.Run(_ => sheet.UserTask!.TaskStatus));

        // The server out of reach while the break is saved, and the retry declined.
        var server = app.Run(s => s.GetRequiredService<IPosRequestProvider>());
        // BaseApiUrl is static; the old address is kept so the finally block can restore it for
        // later tests.
        string address = PosRequestProvider.BaseApiUrl;
        // Port 1 on loopback makes each request fail quickly.
        PosRequestProvider.BaseApiUrl = "http://127.0.0.1:1/MobApi/";
        // The provider takes the new BaseApiUrl only on RefreshConnection, here and again on
        // restore.
        server.RefreshConnection();
        try
        {
            _ = app.Run(_ => sheet.TogglePauseCommand.ExecuteAsync(null));
            // Answering true and then false declines the retry, as the comment above says.
            await app.AnswerMessageAsync(host, true);
            await app.AnswerMessageAsync(host, false);
            // Waits at most 100 × 20 ms = 2 s for the status to read Started; the asserts below
            // run either way.
            for (int i = 0; i < 100 && app.Run(_ => sheet.UserTask!.TaskStatus) != EUserTaskStatus.Started; i++)
                await Task.Delay(20, cancel.Token);
        }
        finally
        {
            PosRequestProvider.BaseApiUrl = address;
            server.RefreshConnection();
        }

        Assert.Equal(EUserTaskStatus.Started, app.Run(_ => sheet.UserTask!.TaskStatus));
        // No end date means the break left no end on the task.
        Assert.Null(app.Run(_ => sheet.UserTask!.EndDate));
    }

    [Fact]
    public async Task TimeTrackingSettings_LeftAndSaved_GoBackOnce()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        app.ShowTill();
        var services = app.Run(s => s.GetRequiredService<ViewModelService>());
        await app.Run(_ => services.ConfigDataStore.ReloadConfigObjectApiAsync()).WaitAsync(cancel.Token);
        var settings = app.Run(_ => new BOConfigSettingViewModel(services));
        var session = app.Run(s => s.GetRequiredService<BlazorHostSession>());
        int backs = 0;
        // The settings opened as a back-office tool, whose close is what going back does.
        app.Run(_ => { session.AttachBackOfficeTool(() => { backs++; return Task.CompletedTask; }, () => false); settings.Loaded(); return 0; });
        try
        {
            await app.Run(_ => settings.GoBackwardCommand.ExecuteAsync(null)).WaitAsync(cancel.Token);
        }
        finally
        {
            // Detached in finally so the shared BlazorHostSession carries no tool into other
            // tests.
            app.Run(_ => { session.AttachBackOfficeTool(null, null); return 0; });
        }

        // Exactly one close: saving and leaving must not go back twice.
        Assert.Equal(1, backs);
    }
}
