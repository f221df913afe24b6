/*
 * Lists the user's stores, keeps a filtered and sorted copy of them, and sums sales and operation
 * counts over that copy. Loaded fetches the stores and then starts a one-second dispatcher timer
 * that updates the clock text and advances two counters: one reloads the store list, the other
 * refreshes each store's live data and the totals. Each filter property rebuilds FilteredItems and
 * the totals when it changes. Appearing and disappearing toggle IsSuspended, which pauses the
 * counters, and GoBackward ends the timer by clearing _IsTimerAlive.
 */
using Brimera.Objects.api.DTO;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using static SelvoLio.Resources.Languages.MainRes;

namespace SelvoLio.ViewModels;

[Microsoft.Maui.Controls.QueryProperty(nameof(GroupNameFilter), nameof(GroupNameFilter))]

public partial class BOMyBusinessEntitiesViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// Set by StartTimer and cleared by GoBackward. The timer callback returns it, so once it is
    /// false the dispatcher timer stops after its next tick.
    /// </summary>
    bool _IsTimerAlive;
    /// <summary>
    /// At one tick per second, 180 ticks reload the store list every three minutes while the page
    /// is not suspended.
    /// </summary>
    public const int TargetTickCountForUserStore = 180;
    /// <summary>
    /// At one tick per second, 120 ticks refresh live data every two minutes.
    /// </summary>
    public const int TargetTickCountForRealTimeData = 120;

    [ObservableProperty]
    List<UserStoreModel> _Items = new();

    [ObservableProperty]
    string _DisplayDate = string.Empty;

    [ObservableProperty]
    int _TickCountForUserStore = 0;

    /// <summary>
    /// Starts one below the target, so the first counted tick fires a real-time refresh at once:
    /// 119 + 1 = 120, which meets 120.
    /// </summary>
    [ObservableProperty]
    int _TickCountForRealTimeData = TargetTickCountForRealTimeData - 1;

    /// <summary>
    /// Set true in Loaded only when navigation supplied no group filter. GotoStore passes its
    /// negation to the next page as IsGroupMode.
    /// </summary>
    [ObservableProperty]
    bool _IsGroupNameFilterVisible;

    [ObservableProperty]
    bool _IsRefreshing;

    /// <summary>
    /// FilterItems clears and refills this same instance, and RefreshTotals reads from it.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<UserStoreModel> _FilteredItems = new();

    /// <summary>
    /// Can also be set by navigation, through the QueryProperty attribute on the class.
    /// </summary>
    [ObservableProperty]
    string _GroupNameFilter;

    [ObservableProperty]
    string _KeywordFilter;

    [ObservableProperty]
    string _DisplayNameFilter;

    [ObservableProperty]
    string _NameFilter;

    [ObservableProperty]
    int _TotalCount;

    [ObservableProperty]
    decimal _TotalSales;

    [ObservableProperty]
    int _TotalOperations;

    [ObservableProperty]
    bool _OptionsVisible;

    public BOMyBusinessEntitiesViewModel(ViewModelService viewModelService) : base(viewModelService)
    {

    }


    public void StartTimer()
    {
        _IsTimerAlive = true;

        // Without a current Application no timer starts, although _IsTimerAlive is still set to
        // true.
        if (Microsoft.Maui.Controls.Application.Current is not null)
        {
            Microsoft.Maui.Controls.Application.Current.Dispatcher.StartTimer(System.TimeSpan.FromSeconds(1), () =>
            {
                // The clock text updates on every tick, even while suspended; only the counters
                // are gated.
                if (IsPhoneDevice)
                {
                    DisplayDate = System.DateTime.Now.ToString("ddd dd HH:mm");
                }
                else
                {
                    DisplayDate = System.DateTime.Now.ToString("dddd dd MMMM yyyy HH:mm:ss");
                }

                if (_IsTimerAlive && !IsSuspended)
                {
                    // Any exception thrown in this block is discarded, so the callback still
                    // reaches its return and the timer keeps running.
                    try
                    {
                        TickCountForUserStore++;
                        if (TickCountForUserStore >= TargetTickCountForUserStore)
                        {
                            TickCountForUserStore = 0;
                            RefreshItems(false);
                        }

                        TickCountForRealTimeData++;
                        if (TickCountForRealTimeData >= TargetTickCountForRealTimeData)
                        {
                            TickCountForRealTimeData = 0;
                            RefreshRealTimeData();
                        }
                    }
                    catch { }
                }

                // Returning false tells the dispatcher to stop repeating the timer.
                return _IsTimerAlive;
            });
        }
    }

    /// <summary>
    /// True from OnDisappearing until OnAppearing or ForceRefresh; it freezes both tick counters.
    /// </summary>
    private bool IsSuspended { get; set; }

    public async override void Loaded()
    {
        base.Loaded();

        if (string.IsNullOrEmpty(GroupNameFilter))
        {
            IsGroupNameFilterVisible = true;
        }

        // RefreshItems is async void and is not awaited, so StartTimer runs while the first fetch
        // may still be in progress.
        await Task.Delay(100);

        RefreshItems(true);

        StartTimer();
    }

    [RelayCommand]
    async Task Refresh()
    {
        IsRefreshing = true;
        RefreshItems(false);
        await Task.Delay(200);
        IsRefreshing = false;
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();
        IsSuspended = true;
    }
    private async void RefreshRealTimeData()
    {
        // Works on a snapshot of Items so that changes made by RefreshItems during the awaits do
        // not disturb the loop. Stores are refreshed one after another, and a failure on one store
        // does not stop the rest.
        foreach (var item in Items.ToList())
        {
            try
            {
                await item.RefreshRealTimeData();
            }
            catch { }
            finally
            {
                // Resetting the live tick after each store's refresh keeps the next real-time
                // refresh from firing while live data is still arriving; the store tick runs on,
                // so the three-minute store reload still fires.
                TickCountForRealTimeData = 0;
            }
        }

        // Totals are recomputed once, after every store in the snapshot has been tried.
        RefreshTotals();

    }

    /// <summary>
    /// With isBusy true, Items is rebuilt with new models and the busy indicator is shown. With
    /// isBusy false, the fetched stores are merged by PosId: for example, Items {A, B} and a reply
    /// {B, C} leaves B updated, C added and A removed.
    /// </summary>
    public async void RefreshItems(bool isBusy)
    {
        await this.CallApiAsync(() => ViewModelService.ApiRequestProvider.GetStores()
            , nameof(RefreshItems)
            , (userStores) =>
            {
                TickCountForUserStore = 0;
                // Places the live counter one tick short of its target, so the next counted tick
                // refreshes live data for the new list.
                TickCountForRealTimeData = TargetTickCountForRealTimeData - 1;

                if (isBusy)
                {
                    Items = userStores
                        .OrderBy(it => it.Info.DisplayName)
                        .Select(it => new UserStoreModel(it, ViewModelService.ApiRequestProvider, ViewModelService.LoggerFactory)).ToList();
                }
                else
                {
                    foreach (var userStore in userStores.OrderBy(it => it.Info.DisplayName))
                    {
                        var existingUserStore = Items.FirstOrDefault(it => it.UserStore.PosId == userStore.PosId);
                        if (existingUserStore != null)
                        {
                            existingUserStore.UserStore = userStore;
                        }
                        else
                        {
                            // New stores go to the end of Items; FilterItems sorts by display name
                            // anyway.
                            Items.Add(new UserStoreModel(userStore, ViewModelService.ApiRequestProvider, ViewModelService.LoggerFactory));
                        }
                    }

                    // Drops stores whose PosId is no longer in the reply.
                    Items.RemoveAll(it => !userStores.Any(us => us.PosId == it.UserStore.PosId));
                }

                FilterItems();
            }, (errorMessage, error) =>
            {
                // On failure, asks whether to retry; confirming repeats the call with the same
                // isBusy.
                ConfirmRetry(AppRes.ConfirmRetry, Connection_failed + "\n" + errorMessage, error, false, (result) =>
                {
                    if (result == true)
                    {
                        RefreshItems(isBusy);
                    }
                });
            }, isBusy, AppRes.Loading);
    }




    [RelayCommand]
    public async Task SelectDisplayNameFilter()
    {
        var choiceItems = Items
            .OrderBy(it => it.UserStore.Info.DisplayName)
            .Select(it => new ChoiceItem { Value = it.UserStore.Info.DisplayName, Name = it.UserStore.Info.DisplayName, Tag = it })
            .ToList();

        // The blank first entry has an empty value, and FilterItems ignores an empty filter, so
        // choosing it clears the filter.
        choiceItems.Insert(0, new ChoiceItem { Value = string.Empty, Name = "   ", Tag = null });

        await ViewModelService.ShowChoiceDialog("Choisir", null, DisplayNameFilter, choiceItems, 1, (dialogResult, choice) =>
        {
            if (dialogResult == true && choice != null)
            {
                DisplayNameFilter = choice.Value;
            }
        });
    }

    [RelayCommand]
    public async Task SelectGroupNameFilter()
    {
        // Stores without a group name are left out. Because the list is sorted before GroupBy, the
        // groups come out in name order, since GroupBy keeps the order in which each key first
        // appears.
        var choiceItems = Items
            .Where(it => !string.IsNullOrEmpty(it.UserStore.Info.GroupName))
            .OrderBy(it => it.UserStore.Info.GroupName)
            .GroupBy(it => it.UserStore.Info.GroupName)
            .Select(g => new ChoiceItem { Value = g.Key, Name = g.Key })
            .ToList();

        choiceItems.Insert(0, ChoiceItem.EmptyChoice);

        await ViewModelService.ShowChoiceDialog("Choisir", null, GroupNameFilter, choiceItems, 1, (dialogResult, choice) =>
        {
            if (dialogResult == true && choice != null)
            {
                GroupNameFilter = choice.Value;
            }
        });
    }

    [RelayCommand]
    public async Task SelectNameFilter()
    {
        var choiceItems = Items
            .OrderBy(it => it.UserStore.Info.Name)
            .Select(it => new ChoiceItem { Value = it.UserStore.Info.Name, Name = it.UserStore.Info.Name, Tag = it })
            .ToList();

        choiceItems.Insert(0, ChoiceItem.EmptyChoice);

        await ViewModelService.ShowChoiceDialog("Choisir", null, NameFilter, choiceItems, 1, (dialogResult, choice) =>
        {
            if (dialogResult == true && choice != null)
            {
                NameFilter = choice.Value;
            }
        });
    }

    /// <summary>
    /// Each filter change rebuilds the filtered list and the totals.
    /// </summary>
    partial void OnGroupNameFilterChanged(string value)
    {
        FilterItems();
    }

    partial void OnKeywordFilterChanged(string value)
    {
        FilterItems();
    }

    partial void OnDisplayNameFilterChanged(string value)
    {
        FilterItems();
    }

    partial void OnNameFilterChanged(string value)
    {
        FilterItems();
    }

    /// <summary>
    /// Applies the filters together, so a store must pass every one that is set; a null or empty
    /// filter is skipped. Matches ignore case under the current culture. Example: group "north"
    /// with keyword "bar" keeps stores in group North whose Name or DisplayName contains "Bar".
    /// </summary>
    public void FilterItems()
    {
        // The query runs over the in-memory list; the lambdas read the filter properties when the
        // foreach below enumerates it.
        var predicatedItems = Items.AsQueryable();

        if (!string.IsNullOrEmpty(GroupNameFilter))
        {
            predicatedItems = predicatedItems.Where(it => GroupNameFilter.Equals(it.UserStore.Info.GroupName, StringComparison.CurrentCultureIgnoreCase));
        }

        if (!string.IsNullOrEmpty(KeywordFilter))
        {
            predicatedItems = predicatedItems.Where(it => it.UserStore.Info.Name.Contains(KeywordFilter, StringComparison.CurrentCultureIgnoreCase)
                                                    || it.UserStore.Info.DisplayName.Contains(KeywordFilter, StringComparison.CurrentCultureIgnoreCase)
                                                    );
        }

        if (!string.IsNullOrEmpty(DisplayNameFilter))
        {
            predicatedItems = predicatedItems.Where(it => it.UserStore.Info.DisplayName.Equals(DisplayNameFilter, StringComparison.CurrentCultureIgnoreCase));
        }

        if (!string.IsNullOrEmpty(NameFilter))
        {
            predicatedItems = predicatedItems.Where(it => it.UserStore.Info.Name.Equals(NameFilter, StringComparison.CurrentCultureIgnoreCase));
        }

        FilteredItems.Clear();
        foreach (var item in predicatedItems.OrderBy(it => it.UserStore.Info.DisplayName))
        {
            FilteredItems.Add(item);
        }

        // Totals are computed from the filtered list after it has been rebuilt.
        RefreshTotals();
    }

    private void RefreshTotals()
    {
        var items = FilteredItems.ToList();
        TotalCount = items.Count;
        // Stores with no real-time data yet add zero to both sums.
        TotalSales = items.Sum(it => it.RealTimeData?.SessionSalesOrdersTotalDue ?? decimal.Zero);
        TotalOperations = items.Sum(it => it.RealTimeData?.SessionSalesOrderCount ?? 0);
    }

    public override void OnAppearing()
    {
        base.OnAppearing();
        IsSuspended = false;
    }

    [RelayCommand]
    async Task GotoStore(UserStoreModel userStoreModel)
    {
        await InternalGotoLaunchPage(userStoreModel);
    }

    private async Task InternalGotoLaunchPage(UserStoreModel userStoreModel)
    {

        // IsGroupMode is true when the page was opened with a group filter.
        await ViewModelService.GotoAsync("BOLaunchView", new Dictionary<string, object>
        {
            ["UserStore"] = userStoreModel.UserStore,
            ["IsGroupMode"] = !IsGroupNameFilterVisible
        }, true);
    }

    [RelayCommand]
    async Task GoBackward()
    {
        // Stops the timer at its next tick, before any awaits or navigation.
        _IsTimerAlive = false;

        // When a config reload is available, the config is reloaded and all blobs are downloaded
        // again under the busy indicator before navigating back.
        if (Brimera.ApplicationObjects.SystemConfig.IsLoadConfigObjectAvailable)
        {
            IsBusy = true;
            await ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync();
            await LoadBlobs(true);
            IsBusy = false;
        }
        await ViewModelService.GoBackwardAsync();
    }

    /// <summary>
    /// Sync errors are logged, not rethrown, so GoBackward still navigates.
    /// </summary>
    private async Task LoadBlobs(bool forceDownload)
    {
        try
        {
            await ViewModelService.BlobDataService.SyncAll(forceDownload: forceDownload);
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, "Synchronize blobdata");
        }
    }

    [RelayCommand]
    async Task GotoSettings()
    {
        await ViewModelService.GotoAsync(nameof(SettingsView));
    }


    [RelayCommand]
    void ForceRefresh()
    {
        // Hides the options, resumes the counters and rebuilds the list in full with the busy
        // indicator.
        OptionsVisible = false;
        IsSuspended = false;
        RefreshItems(true);
    }

    [RelayCommand]
    void Options()
    {
        OptionsVisible = !OptionsVisible;
    }
}
