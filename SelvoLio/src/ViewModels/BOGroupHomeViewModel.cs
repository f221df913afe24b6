/*
 * Loads the user's stores from the API, groups them by group name with each group sorted by
 * display name, and keeps counts of groups and of stores for the page. A one-second dispatcher
 * timer, started when the page appears, updates the displayed clock and starts a background reload
 * every 180 ticks. A flag and a version counter control the timer: disappearing clears the flag
 * and bumps the version, so callbacks from an older timer stop. Commands open a group, open
 * settings, go back, toggle the options panel, or force a full reload with the busy indicator.
 */
using Brimera.Objects.api.DTO;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public partial class BOGroupHomeViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// The flag stops StartTimer from creating a second timer, and the version marks which timer is
    /// current.
    /// </summary>
    private bool _IsTimerAlive = false;
    private int _TimerVersion = 0;
    public const int TargetTickCountForUserStore = 180;
    [ObservableProperty]
    private List<UserStoreGroupModel> _Items = new();
    [ObservableProperty]
    string _DisplayDate = string.Empty;
    [ObservableProperty]
    private int _TickCountForUserStore;
    [ObservableProperty]
    bool _IsRefreshing = false;
    [ObservableProperty]
    int _TotalBusinessCount;
    [ObservableProperty]
    int _TotalBusinessEntityCount;
    [ObservableProperty]
    bool _OptionsVisible;

    public BOGroupHomeViewModel(ViewModelService viewModelService) : base(viewModelService)
    {

    }

    public void StartTimer()
    {
        if (_IsTimerAlive)
        {
            return;
        }

        _IsTimerAlive = true;
        // Capturing the version lets a timer from an earlier appearance stop itself, even after a
        // newer StartTimer has set the flag to true again.
        var version = ++_TimerVersion;
        if (Application.Current is not { } application)
        {
            return;
        }

        application.Dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
              {
                  // Returning false tells the dispatcher to stop this timer.
                  if (!_IsTimerAlive || version != _TimerVersion)
                  {
                      return false;
                  }

                  MainThread.BeginInvokeOnMainThread(() =>
                  {
                      // Checked again because the queued work runs later, and the page may have
                      // disappeared in the meantime.
                      if (!_IsTimerAlive || version != _TimerVersion)
                      {
                          return;
                      }

                      // Mise à jour de l'heure
                      DisplayDate = IsPhoneDevice
                          ? DateTime.Now.ToString("ddd dd HH:mm")
                          : DateTime.Now.ToString("dddd dd MMMM yyyy HH:mm:ss");

                      // Logique de rafraîchissement automatique
                      if (_IsTimerAlive)
                      {
                          try
                          {
                              // At one tick per second, 180 ticks is about three minutes between
                              // automatic reloads. A successful RefreshItems also resets the
                              // count, so a manual reload restarts the countdown.
                              TickCountForUserStore++;
                              if (TickCountForUserStore >= TargetTickCountForUserStore)
                              {
                                  TickCountForUserStore = 0;
                                  FireAndForget.Forget(RefreshItems(false), nameof(StartTimer));
                              }
                          }
                          catch (Exception ex)
                          {
                              ViewModelService.Logger.LogError(ex, "Rafraîchissement des groupes");
                          }
                      }
                  });

                  // The timer keeps running only while it is still the current version and the
                  // page has not disappeared.
                  return _IsTimerAlive && version == _TimerVersion;
              });
    }

    public override void Loaded()
    {
        
        FireAndForget.Forget(LoadedAsync(), nameof(Loaded));
    }

    private async Task LoadedAsync()
    {
        base.Loaded();       
        // The first busy load starts 100 ms after the base Loaded has run.
        await Task.Delay(100);
        FireAndForget.Forget(RefreshItems(true), nameof(LoadedAsync));
    }

    [RelayCommand]
    async Task Refresh()
    {
        IsRefreshing = true;
        FireAndForget.Forget(RefreshItems(false), nameof(Refresh));
        // RefreshItems is not awaited, so the pull-to-refresh indicator is cleared after 200 ms
        // whether or not the reload has finished.
        await Task.Delay(200);
        IsRefreshing = false;
    }

    public async Task RefreshItems(bool isBusy)
    {
        await CallApiAsync(
            async () => await ViewModelService.ApiRequestProvider.GetStores(),
            nameof(RefreshItems),
            userStores =>
            {
                TickCountForUserStore = 0;
                // A busy load replaces the whole list.
                if (isBusy)
                {
                    Items = userStores
                    .OrderBy(it => it.Info.DisplayName)
                    .GroupBy(it => it.Info.GroupName)
                    .Select(g => new UserStoreGroupModel(g.Key, g))
                    .ToList();
                    RefreshTotals();
                    return;
                }
                else
                {                   
                    // A background reload merges into the existing list so the existing group
                    // objects are kept: matching groups receive the new stores, new groups are
                    // added at the end, and groups missing from the response are removed.
                    var groups = userStores
                    .OrderBy(it => it.Info.DisplayName)
                    .GroupBy(it => it.Info.GroupName)
                    .Select(g => new UserStoreGroupModel(g.Key, g))
                    .ToList();

                    foreach (var userStoreGroup in groups)
                    {
                        var exists = Items.FirstOrDefault(it => it.GroupName == userStoreGroup.GroupName);
                        if (exists is not null)
                        {
                            exists.UserStores = userStoreGroup.UserStores;
                        }
                        else
                        {
                            Items.Add(userStoreGroup);
                        }
                    }

                    // For example, if Items holds groups A and B and the response has B and C,
                    // then B is updated, C is appended and A is removed, leaving B, C.
                    Items.RemoveAll(it => !groups.Any(us => us.GroupName == it.GroupName));
                }

                RefreshTotals();
                // The list is changed in place in this branch, so a new list instance is assigned to raise the change.
                Items = new List<UserStoreGroupModel>(Items);
            }, (errorMessage, error) =>
            {
                // On failure the user is asked whether to retry. Accepting runs the same kind of
                // load again, with the same isBusy value.
                ConfirmRetry(AppRes.ConfirmRetry, $"{MainRes.Connection_failed}\n{errorMessage}", error, false, result =>
                {
                    if (result == true)
                    {
                        FireAndForget.Forget(RefreshItems(isBusy), nameof(RefreshItems));
                    }
                });
            }, isBusy: isBusy, AppRes.Loading
        );
    }

    /// <summary>
    /// The group count is the number of groups, and the entity count is the sum of stores across
    /// all groups. Callers do not await the returned task.
    /// </summary>
    private Task RefreshTotals()
    {
        return Task.Run(() =>
        {
            this.TotalBusinessCount = this.Items.Count;
            this.TotalBusinessEntityCount = this.Items.Sum(it => it.UserStores.Count);
        });
    }

    public override void OnAppearing()
    {
        StartTimer();
    }

    public override void OnDisappearing()
    {
        // Bumping the version makes any pending timer callback skip its work and stop the timer.
        _IsTimerAlive = false;
        _TimerVersion++;
        base.OnDisappearing();
    }

    [RelayCommand]
    private async Task GoBackward()
    {
        // Only the flag is cleared here and the version is left unchanged. The timer then stops on
        // its next tick.
        _IsTimerAlive = false;
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    private async Task GotoUserStoreGroup(UserStoreGroupModel userStoreGroupModel)
    {
        // The selected group is passed to the launch view under the key "UserStoreGroupModel".
        await ViewModelService.GotoAsync("BOGroupLaunchView", new Dictionary<string, object> { { "UserStoreGroupModel", userStoreGroupModel } }, true);
    }

    [RelayCommand]
    void ForceRefresh()
    {
        // The options panel is closed before a full reload with the busy indicator.
        OptionsVisible = false;
        FireAndForget.Forget(RefreshItems(true), nameof(ForceRefresh));
    }

    [RelayCommand]
    void Options()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    private async Task GotoSettings()
    {
        await ViewModelService.GotoAsync("SettingsView", true);
    }
}
