/*
 * Drives an overlay for picking a user from a grid of tiles, shown on either a planned-users tab
 * or an all-users tab, then checks the choice and reports it through the callback. Results are
 * (true, user) when accepted, (false, null) on cancel or lockout, and (null, null) when the user
 * is not found. Users holds the full list of the active tab and PagedUsers holds the current page.
 * No tiles appear until UpdateAvailableSize has received a positive size once. Failed password
 * counts live in static state, so a lockout holds across every overlay instance for the same
 * login.
 */
using System.Collections.ObjectModel;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class UserSelectOverlayViewModel : BaseViewModel
{
    private readonly ViewModelService _ViewModelService;
    private readonly UserService _UserService;
    /// <summary>
    /// Receives every final outcome of the overlay; its first argument is true, false or null as
    /// listed in the overview.
    /// </summary>
    private readonly Action<bool?, User> _Callback;
    private readonly bool _SalesOnly;

    public UserService UserService => _UserService;

    /// <summary>
    ///     Maximum failed PIN attempts before a temporary lockout.
    /// </summary>
    private const int MaxAttempts = 3;

    /// <summary>
    ///     Duration (seconds) of the lockout after <see cref="MaxAttempts" /> failures.
    /// </summary>
    private const int LockoutDurationSeconds = 30;

    /// <summary>
    ///     Per-login failed attempt counters: login → (attemptCount, lockoutEndDateTimeOrNull).
    ///     Shared across all <see cref="UserSelectOverlayViewModel" /> instances to enforce global lockout.
    /// </summary>
    private static readonly Dictionary<string, (int AttemptCount, DateTime? LockoutEnd)> S_LoginAttempts = new();

    /// <summary>
    /// Guards S_LoginAttempts, a static Dictionary that is not thread-safe; every read or write of
    /// it happens inside lock on this object.
    /// </summary>
    private static readonly object S_LockObj = new();

    /// <summary>
    ///     Tile horizontal (left to right) and vertical (top to bottom) margin in pixels.
    /// </summary>
    private const double TileMargin = 8;

    /// <summary>
    ///     Fixed number of tile rows on a page ("six lignes").
    /// </summary>
    private const int TileRows = 6;

    /// <summary>
    ///     Indicates whether the available pagination area has already been measured once.
    ///     Until then, no tile is added to the current page.
    /// </summary>
    private bool _HasMeasuredArea;

    [ObservableProperty] private string? title;
    [ObservableProperty] private string? message;
    [ObservableProperty] private bool onlyPlanifiedUsers;
    [ObservableProperty] private bool adminMode;

    [ObservableProperty] private bool isTimeSheet;

    [ObservableProperty] private ObservableCollection<User> users = new();

    [ObservableProperty] private ObservableCollection<User> pagedUsers = new();

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(AllUsersTabBackgroundColor))]
    [NotifyPropertyChangedFor(nameof(AllUsersTabTextColor))]
    private bool isAllUsers;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(PlanifiedTabBackgroundColor))]
    [NotifyPropertyChangedFor(nameof(PlanifiedTabTextColor))]
    private bool isPlanifiedUsers = true;

    [ObservableProperty] private double tileWidth = 164;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(TileFontSize))]
    private double tileHeight = 64;

    /// <summary>
    /// Font tracks tile height within 12 to 20: height 64 gives 12.8, height 120 gives 24 clamped
    /// to 20, and height 40 gives 8 raised to 12.
    /// </summary>
    public double TileFontSize => Math.Clamp(TileHeight / 5, 12, 20);

    /// <summary>
    ///     Number of tile columns on a page, chosen from the device idiom rather than the
    ///     measured size: 2 on mobile (hand-held), 4 everywhere else.
    /// </summary>
    private static int TileColumns => Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Phone ? 2 : 4;

    /// <summary>
    ///     Total tiles displayed per page: <see cref="TileColumns" /> columns × <see cref="TileRows" /> rows (“six lignes”).
    /// </summary>
    private int PageSize => TileColumns * TileRows;

    /// <summary>
    ///     Recomputes the tile size so the columns and rows span the whole
    ///     <paramref name="width" />×<paramref name="height" /> area, and a page keeps at most
    ///     <see cref="PageSize" /> tiles ("six lignes").
    /// </summary>
    public void UpdateAvailableSize(double width, double height)
    {
        // Skips zero or negative sizes, such as those reported before layout has run, so tiles
        // never get negative dimensions.
        if (width <= 0 || height <= 0)
        {
            return;
        }

        // Example on a non-phone device: an 800×600 area gives 800/4 − 8 = 192 wide and 600/6 − 8
        // = 92 high.
        TileWidth = (width / TileColumns) - TileMargin;
        TileHeight = (height / TileRows) - TileMargin;

        // Only the first valid measurement fills the page. Later resizes change only the tile
        // size, because PageSize depends on the device idiom and not on the measured area.
        if (!_HasMeasuredArea)
        {
            _HasMeasuredArea = true;
            ApplyPaging(CurrentPage);
        }
    }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(PageLabel))]
    [NotifyPropertyChangedFor(nameof(HasPreviousPage))]
    [NotifyPropertyChangedFor(nameof(HasNextPage))]
    private int currentPage;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(PageLabel))]
    [NotifyPropertyChangedFor(nameof(HasPreviousPage))]
    [NotifyPropertyChangedFor(nameof(HasNextPage))]
    [NotifyPropertyChangedFor(nameof(HasPages))]
    private int pageCount;

    /// <summary>
    /// Shows a 1-based page number. With no users PageCount is 0, and the Math.Max still yields "1
    /// / 1".
    /// </summary>
    public string PageLabel => $"{CurrentPage + 1} / {Math.Max(PageCount, 1)}";

    public bool HasPages => PageCount > 1;

    public bool HasPreviousPage => CurrentPage > 0;

    /// <summary>
    /// With PageCount 0 this compares 0 &lt; −1, so an empty list never offers a next page.
    /// </summary>
    public bool HasNextPage => CurrentPage < PageCount - 1;

    private void ApplyPaging(int page = 0)
    {
        // Example with PageSize 24: 50 users give ceil(2.08) = 3 pages, and 0 users give 0 pages.
        PageCount = (int) Math.Ceiling(Users.Count / (double) PageSize);
        // Requests outside the range land on the first or last page. An empty list keeps page 0,
        // because the upper bound is floored at 0.
        CurrentPage = Math.Clamp(page, 0, Math.Max(PageCount - 1, 0));

        // Cleared even before measurement so old tiles never linger, but refilled only once the
        // area is known.
        PagedUsers.Clear();
        if (!_HasMeasuredArea)
        {
            return;
        }

        // Example: page index 2 with 24 per page skips 48 users and takes the remaining ones, so
        // 50 users leave 2 tiles.
        foreach (User u in Users.Skip(CurrentPage * PageSize).Take(PageSize))
        {
            PagedUsers.Add(u);
        }
    }

    [RelayCommand]
    private void PreviousPage()
    {
        if (HasPreviousPage)
        {
            ApplyPaging(CurrentPage - 1);
        }
    }

    [RelayCommand]
    private void NextPage()
    {
        if (HasNextPage)
        {
            ApplyPaging(CurrentPage + 1);
        }
    }

    public ColorPalette ColorPalette { get; }

    public UserSelectOverlayViewModel(ViewModelService viewModelService, UserService userService, UserSelectOptions options,
        Action<bool?, User> callback, ColorPalette? colorPalette = null)
    {
        _ViewModelService = viewModelService;
        _UserService = userService;
        _Callback = callback;
        // Falls back to the default palette when none is given, so the tab colour properties
        // always have a palette to read.
        ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;

        Title = options.Title;
        Message = options.Message;
        OnlyPlanifiedUsers = options.OnlyPlanifiedUsers;
        AdminMode = options.AdminMode;
        IsTimeSheet = options.IsTimeSheet;
        _SalesOnly = options.SalesOnly;
        // The initial tab follows the options. Both flags are set before loading, so the tab
        // colours match the list shown.
        if (OnlyPlanifiedUsers)
        {
            IsPlanifiedUsers = true;
            IsAllUsers = false;
            RefreshPlanifiedUsers();
        }
        else
        {
            IsPlanifiedUsers = false;
            IsAllUsers = true;
            RefreshAllUsers();
        }
    }

    public string PlanifiedTabBackgroundColor => IsPlanifiedUsers
        ? ColorPalette.Primary
        : ColorPalette.Surface;

    public string PlanifiedTabTextColor => IsPlanifiedUsers
        ? ColorPalette.OnPrimary
        : ColorPalette.OnSurface;

    public string AllUsersTabBackgroundColor => IsAllUsers
        ? ColorPalette.Primary
        : ColorPalette.Surface;

    public string AllUsersTabTextColor => IsAllUsers
        ? ColorPalette.OnPrimary
        : ColorPalette.OnSurface;


    /// <summary>
    /// Refills the existing Users instance in place instead of replacing it, then resets paging to
    /// the first page.
    /// </summary>
    private void RefreshPlanifiedUsers()
    {
        Users.Clear();
        List<User> planifiedUsers = UserService.GetOnlyPlanifiedUsers();

        foreach (User user in planifiedUsers)
        {
            Users.Add(user);
        }

        ApplyPaging();
    }

    private void RefreshAllUsers()
    {
        Users.Clear();
        List<User> allUsers = UserService.GetUsers(true);

        foreach (User user in allUsers)
        {
            Users.Add(user);
        }

        ApplyPaging();
    }

    [RelayCommand]
    private void Cancel()
    {
        // Cancelling reports false with no user, the same result as a lockout after too many
        // attempts.
        _Callback(false, null);
    }


    [RelayCommand]
    private void UserNotFound()
    {
        // Null as the result tells the caller the wanted user was not in the list.
        _Callback(null, null);
    }

    /// <summary>
    /// Returns true only while a lockout end lies in the future. An expired lockout is reset to (0,
    /// null) here as a side effect, giving the login a fresh set of MaxAttempts tries. A login with
    /// failures but no lockout end is not locked.
    /// </summary>
    private static bool IsUserLockedOut(string userLogin)
    {
        lock (S_LockObj)
        {
            if (S_LoginAttempts.TryGetValue(userLogin, out (int AttemptCount, DateTime? LockoutEnd) data))
            {
                if (data.LockoutEnd != null && DateTime.Now < data.LockoutEnd.Value)
                {
                    return true;
                }

                if (data.LockoutEnd != null && DateTime.Now >= data.LockoutEnd.Value)
                {
                    S_LoginAttempts[userLogin] = (0, null);
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Clamped at zero so a lockout that expires between checks never yields a negative span.
    /// </summary>
    private static TimeSpan GetRemainingLockoutTime(string userLogin)
    {
        lock (S_LockObj)
        {
            if (S_LoginAttempts.TryGetValue(userLogin, out (int AttemptCount, DateTime? LockoutEnd) data) &&
                data.LockoutEnd != null)
            {
                TimeSpan remaining = data.LockoutEnd.Value - DateTime.Now;
                return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
            }

            return TimeSpan.Zero;
        }
    }

    /// <summary>
    /// Counts one more failure and returns the attempts left. With MaxAttempts 3, counts go 0→1
    /// (returns 2), 1→2 (returns 1), then 2→3, which sets a lockout ending 30 seconds from now and
    /// returns 0.
    /// </summary>
    private static int RegisterFailedAttempt(string userLogin)
    {
        lock (S_LockObj)
        {
            (int currentCount, DateTime? lockoutEnd) = S_LoginAttempts.TryGetValue(userLogin, out (int AttemptCount, DateTime? LockoutEnd) data)
                ? data
                : ((int AttemptCount, DateTime? LockoutEnd)) (0, null);

            int newCount = currentCount + 1;

            if (newCount >= MaxAttempts)
            {
                S_LoginAttempts[userLogin] = (newCount, DateTime.Now.AddSeconds(LockoutDurationSeconds));
            }
            else
            {
                S_LoginAttempts[userLogin] = (newCount, null);
            }

            return MaxAttempts - newCount;
        }
    }

    /// <summary>
    /// A correct password removes the entry completely, so earlier failures no longer count.
    /// </summary>
    private static void ResetAttempts(string userLogin)
    {
        lock (S_LockObj)
        {
            S_LoginAttempts.Remove(userLogin);
        }
    }

    [RelayCommand]
    private async Task Valid(User user)
    {
        // The sales-rights check runs first and is skipped in admin mode. A denied user never
        // reaches the password step.
        if (_SalesOnly && !AdminMode && !SecurityCheckWorkflow.HasSalesManagement(_ViewModelService, user))
        {
            await SecurityCheckWorkflow.ShowAccessDeniedAsync(_ViewModelService, ColorPalette);
            return;
        }

        // Users with an empty password are accepted at once. Admin mode also accepts without
        // asking for the password.
        if (!string.IsNullOrEmpty(user.Password))
        {
            if (AdminMode)
            {
                _Callback(true, user);
            }
            else
            {
                // A null login maps to the empty-string key, so all users without a login share
                // one failure counter.
                string userLogin = user.Login ?? string.Empty;

                if (IsUserLockedOut(userLogin))
                {
                    // remaining.Seconds is only the seconds component of the span; a 30-second
                    // lockout keeps it below 60, so the message shows the whole seconds left.
                    TimeSpan remaining = GetRemainingLockoutTime(userLogin);
                    await _ViewModelService.ShowMessageBoxOverlayAsync(
                        MessageBoxType.Warning,
                        "MOT DE PASSE INCORRECT",
                        $"Compte temporairement verrouillé. Réessayez dans {remaining.Seconds} secondes",
                        colorPalette: ColorPalette);
                    return;
                }

                // Only reached when the login is not locked, which also means any expired lockout
                // has just been reset by IsUserLockedOut.
                await CheckPasswordAsync(user, userLogin);
            }
        }
        else
        {
            _Callback(true, user);
        }
    }

    private async Task CheckPasswordAsync(User user, string userLogin)
    {
        // The overlay call may return before its callback has run. Awaiting this source keeps
        // CheckPasswordAsync from finishing until the callback, including any nested re-prompt, is
        // done.
        var tcs = new TaskCompletionSource<bool>();

        await _ViewModelService.ShowNumericOverlayAsync(title: "Entrer votre mot de passe", message: string.Empty,
            callback: async (dialogResult, value) =>
            {
                if (dialogResult == true && !string.IsNullOrEmpty(value))
                {
                    if (user.Password == value)
                    {
                        ResetAttempts(userLogin);
                        _Callback(true, user);
                        tcs.SetResult(true);
                    }
                    else
                    {
                        // A wrong entry counts as a failure. While attempts remain, a warning is
                        // shown and the prompt reopens recursively, and this level's source
                        // completes only after the nested prompt returns.
                        int remaining = RegisterFailedAttempt(userLogin);

                        if (remaining > 0)
                        {
                            await _ViewModelService.ShowMessageBoxOverlayAsync(
                                MessageBoxType.Warning,
                                "MOT DE PASSE INCORRECT",
                                $"{remaining} tentative(s) restante(s)",
                                colorPalette: ColorPalette);

                            await CheckPasswordAsync(user, userLogin);
                        }
                        else
                        {
                            await _ViewModelService.ShowMessageBoxOverlayAsync(
                                MessageBoxType.Warning,
                                "MOT DE PASSE INCORRECT",
                                $"Trop de tentatives. Compte verrouillé pendant {LockoutDurationSeconds} secondes.",
                                colorPalette: ColorPalette);

                            // The third failure ends the selection with the same result as Cancel.
                            _Callback(false, null);
                        }

                        tcs.SetResult(false);
                    }
                }
                else if (dialogResult == true)
                {
                    await _ViewModelService.ShowMessageBoxOverlayAsync(
                        MessageBoxType.Warning,
                        "MOT DE PASSE VIDE",
                        "Veuillez saisir votre mot de passe",
                        colorPalette: ColorPalette);

                    await CheckPasswordAsync(user, userLogin);
                    tcs.SetResult(false);
                }
                else
                {
                    // Dismissing the prompt completes without calling _Callback, so no outcome is
                    // reported for this attempt.
                    tcs.SetResult(false);
                }
            });

        await tcs.Task;
    }

    // Tabs
    [RelayCommand]
    private void ShowPlanified()
    {
        // Returns early when the tab is already active, so tapping it again does not reload the
        // list or jump back to the first page.
        if (IsPlanifiedUsers)
        {
            return;
        }

        IsPlanifiedUsers = true;
        IsAllUsers = false;
        RefreshPlanifiedUsers();
    }

    [RelayCommand]
    private void ShowAll()
    {
        if (IsAllUsers)
        {
            return;
        }

        IsAllUsers = true;
        IsPlanifiedUsers = false;
        RefreshAllUsers();
    }

    [RelayCommand]
    private async Task Refresh()
    {
        // On success the returned list is not used directly. The active tab re-queries
        // UserService, so the service must hold the reloaded users by then. On failure the current
        // list stays and a toast with duration argument 2000 is shown.
        ApiResult<List<User>> result = await UserService.ReloadUsersAsync();
        if (result.IsSuccess && result.Data != null)
        {
            if (IsPlanifiedUsers)
            {
                RefreshPlanifiedUsers();
            }
            else
            {
                RefreshAllUsers();
            }
        }
        else
        {
            await _ViewModelService.ShowToastAsync("Erreur lors du rafraichissement des utilisateurs", 2000);
        }
    }
}
