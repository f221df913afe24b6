/*
 * Shows one customer's fidelity cards and runs one card operation at a time on them.
 * Initialisation reads the user's login and manager reach, builds the program-name lookup, then
 * loads the cards. Picking a card fills the action menu, and choosing an action stores it as
 * pending. Submitting the pending text checks points or takes it as a comment, calls the matching
 * API through RunAsync, and reloads the cards on success. While a call runs, _Busy stops a menu
 * from opening and a second submit from starting.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Fidelity.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using System.Globalization;

namespace Brimera.CarreWebComponents.BackOffice.Fidelity;

/// <summary>
/// The fidelity options held by one customer, with the operations allowed on each:
/// points added or removed on a total-point card, closing on any other card, and
/// cancelling on any card not yet consumed.
/// </summary>
[Authorize]
public partial class CustomerFidelityPanel : ComponentBase
{
    // The fixed card operations, in the order the icon menu offers them.
    private const string ActionAdd = "ADD";
    private const string ActionRemove = "REMOVE";
    private const string ActionClose = "CLOSE";
    private const string ActionCancel = "CANCEL";

    /// <summary>The login of the customer whose cards this shows.</summary>
    [Parameter, EditorRequired]
    public string CustomerLogin { get; set; } = string.Empty;

    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// Resolved optionally: when no IBackOfficeRole is registered, GetService gives null, so
    /// _UserLogin stays null and _CanManage stays false.
    /// </summary>
    [Inject]
    private IServiceProvider Services { get; set; } = default!;

    [Inject]
    private IPosContext PosContext { get; set; } = default!;

    [Inject]
    private CustomerOptionApiService CustomerOptionApi { get; set; } = default!;

    [Inject]
    private IStringLocalizer<FidelityText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Replaced only by a successful load; after a failed load the previous cards stay and _Error
    /// is set instead.
    /// </summary>
    private CustomerOption[] _Options = Array.Empty<CustomerOption>();
    /// <summary>
    /// Keyed by OptionForCustomerId but read with a card's OptionId; a missing key makes
    /// ProgramName fall back to the card's Reference.
    /// </summary>
    private Dictionary<Guid, string> _ProgramNames = new();
    private IReadOnlyList<ChoiceOption> _ActionOptions = Array.Empty<ChoiceOption>();
    /// <summary>
    /// The card whose action menu is open; ChooseActionAsync clears it whether or not an action was
    /// picked.
    /// </summary>
    private CustomerOption? _ActionsFor;
    /// <summary>
    /// The operation waiting for its text. It is cleared before the API call, but kept when the
    /// points entered are refused, so the user can correct them.
    /// </summary>
    private (CustomerOption Option, string Action)? _Pending;
    private bool _Loading = true;
    private bool _Busy;
    private bool _CanManage;
    private string? _UserLogin;
    private string? _Error;
    private string? _ActionError;
    private string? _Notice;
    private string? _InputError;

    private bool IsPoints => _Pending is { Action: ActionAdd or ActionRemove };

    /// <summary>
    /// Add and Remove format their own title with the program name only. Close and Cancel share
    /// CommentTitle, formatted with the localized operation name first and the program name second.
    /// </summary>
    private string PendingTitle =>
        _Pending is { } pending
            ? L[pending.Action switch
              {
                  ActionAdd => "AddPointsTitle",
                  ActionRemove => "RemovePointsTitle",
                  _ => "CommentTitle"
              }, PendingArguments(pending)].Value
            : string.Empty;

    private string PendingLabel => IsPoints ? string.Empty : L["Comment"].Value;

    private object[] PendingArguments((CustomerOption Option, string Action) pending) =>
        pending.Action is ActionAdd or ActionRemove
            ? new object[] { ProgramName(pending.Option) }
            : new object[] { L[pending.Action == ActionCancel ? "Cancel" : "CloseOption"].Value, ProgramName(pending.Option) };

    /// <inheritdoc />
    protected override async Task OnInitializedAsync()
    {
        if (Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role)
        {
            _UserLogin = await role.GetUserLoginAsync();
            // Managing also needs a non-blank login, because every operation sends it as
            // UserLogin.
            _CanManage = await role.ReachesAsync("Manager") && !string.IsNullOrWhiteSpace(_UserLogin);
        }

        var programs = await CustomerOptionApi.GetOptionForCustomersApiAsync();
        // Programs with blank names are dropped. When several programs share an id, the first
        // one's name wins.
        if (programs?.IsSuccess == true && programs.Data is { } found)
            _ProgramNames = found
                .Where(program => !string.IsNullOrWhiteSpace(program.Name))
                .GroupBy(program => program.OptionForCustomerId)
                .ToDictionary(group => group.Key, group => group.First().Name);
        await LoadAsync();
    }

    private async Task LoadAsync()
    {
        _Loading = true;
        var result = await CustomerOptionApi.GetCustomerOptionsByLoginApiAsync(new()
        {
            CustomerLogin = CustomerLogin,
            MinStatus = ECustomerOptionStatus.ToDo,
            MaxStatus = ECustomerOptionStatus.Canceled
        });

        if (result?.IsSuccess == true && result.Data is { } options)
        {
            _Options = options;
            _Error = null;
        }
        else
        {
            // A null result passes a null message to ApiErrorText.
            _Error = L.ApiErrorText(result?.ErrorMessage);
        }
        _Loading = false;
    }

    // Points are added or removed on a total-point card; any other card may be closed.
    // Every card not yet consumed may be cancelled.
    private List<ChoiceOption> Actions(CustomerOption option)
    {
        var actions = new List<ChoiceOption>();
        // Points change only up to Present. Close and Cancel need a status below Consumed, and
        // Close is never offered on a total-point card.
        if (option.IsTotalPointFidelityType && option.OptionStatus <= ECustomerOptionStatus.Present)
        {
            actions.Add(new(L["AddPoints"], Value: ActionAdd));
            actions.Add(new(L["RemovePoints"], Value: ActionRemove));
        }
        if (!option.IsTotalPointFidelityType && option.OptionStatus < ECustomerOptionStatus.Consumed)
            actions.Add(new(L["CloseOption"], Value: ActionClose));
        if (option.OptionStatus < ECustomerOptionStatus.Consumed)
            actions.Add(new(L["Cancel"], Value: ActionCancel));
        return actions;
    }

    private void OpenActions(CustomerOption option)
    {
        if (_Busy)
            return;

        _ActionOptions = Actions(option);
        _ActionsFor = option;
    }

    private Task ChooseActionAsync(IReadOnlyList<ChoiceOption> chosen)
    {
        // An empty choice, such as a dismissed menu, only closes the menu and leaves any earlier
        // pending operation as it was.
        if (_ActionsFor is { } option && chosen.Count > 0 && chosen[0].Value is string action)
        {
            _InputError = null;
            _Pending = (option, action);
        }
        _ActionsFor = null;
        return Task.CompletedTask;
    }

    private async Task SubmitPendingAsync(string text)
    {
        if (_Pending is not { } pending || _Busy)
            return;
        text = text.Trim();

        if (pending.Action is ActionAdd or ActionRemove)
        {
            // The text is parsed in the current culture, so "12,5" reads as 12.5 where the comma
            // is the decimal separator. Zero, negative and unparsable values are refused.
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var points) || points <= 0)
            {
                _InputError = L["PointsInvalid"];
                return;
            }
            _Pending = null;
            // Removal sends a negative quantity: removing 12.5 points posts Qty -12.5 under
            // RETRAIT.
            await RunAsync(() => CustomerOptionApi.AddFidPointOperationApiAsync(new()
            {
                CustomerOptionId = pending.Option.CustomerOptionId,
                FidelityProgramDataItemToAdd = new()
                {
                    Date = DateTime.Now,
                    Name = pending.Action == ActionAdd ? "AJOUT" : "RETRAIT",
                    Qty = (double)(pending.Action == ActionAdd ? points : -points)
                },
                UserLogin = _UserLogin,
                PosMachineName = PosContext.ServerMachineName
            }), L["PointsChanged"]);
            return;
        }

        // The comment is not checked, so Cancel and Close may be sent with an empty comment.
        _Pending = null;
        if (pending.Action == ActionCancel)
        {
            await RunAsync(() => CustomerOptionApi.CancelCustomerOptionApiAsync(new()
            {
                CustomerOptionId = pending.Option.CustomerOptionId,
                CustomerOptionComment = text,
                UserLogin = _UserLogin,
                PosMachineName = PosContext.ServerMachineName
            }), L["Canceled"]);
        }
        else
        {
            await RunAsync(() => CustomerOptionApi.CloseCustomerOptionApiAsync(new()
            {
                CustomerOptionId = pending.Option.CustomerOptionId,
                CustomerOptionComment = text,
                UserLogin = _UserLogin,
                PosMachineName = PosContext.ServerMachineName
            }), L["Closed"]);
        }
    }

    /// <summary>
    /// Clears the previous notice and error, awaits the call, and reloads the cards only when it
    /// succeeds.
    /// </summary>
    private async Task RunAsync(Func<Task<ApiResult<CustomerOptionResult>?>> call, string done)
    {
        _Busy = true;
        _ActionError = null;
        _Notice = null;
        try
        {
            var result = await call();
            // Success also requires the updated card in the reply; a successful reply without it
            // shows NotFound.
            if (result?.IsSuccess == true && result.Data?.CustomerOption is not null)
            {
                _Notice = done;
                await LoadAsync();
            }
            else
            {
                _ActionError = result?.IsSuccess == true
                    ? L["NotFound"]
                    : L.ApiErrorText(result?.ErrorMessage);
            }
        }
        finally
        {
            // Runs even when the call throws, so the panel never stays locked. The exception still
            // propagates.
            _Busy = false;
        }
    }

    private string ProgramName(CustomerOption option) =>
        _ProgramNames.TryGetValue(option.OptionId, out var name) ? name : option.Reference;

    /// <summary>
    /// The '/' in the pattern is replaced by the current culture's date separator; a missing date
    /// shows "N/A".
    /// </summary>
    private string DateText(DateTime? date) => date?.ToString("dd/MM/yyyy") ?? "N/A";
}
