/*
 * Renders a routed page for per-user statistics: a select of user logins above a UserFigures
 * component for the selected login. On start it loads the signed-in login and the active user
 * logins. While that load is pending a progress bar shows in place of the selector. The begin and
 * end query values become the initial period that UserFigures offers in its date dialog. The
 * header's back button passes the back query value to BackOfficeNavigation.BackAsync.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

using ZReportsText = Brimera.CarreWebComponents.BackOffice.ZReports.Resources.ZReportsText;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// The per-user statistics screen: a user selector over the figures of the selected user.
/// The header's back button returns to the screen given by the 'back' query parameter.
/// </summary>
[Authorize]
[Route("/zreports/users")]
public class UserStatistics : ComponentBase
{
    #region Query state
    /// <summary>The 'from' date of the initial period.</summary>
    [SupplyParameterFromQuery(Name = "begin")] public DateTime? Begin { get; set; }

    /// <summary>The 'to' date of the initial period.</summary>
    [SupplyParameterFromQuery(Name = "end")] public DateTime? End { get; set; }

    /// <summary>The back target: the screen that opened this one.</summary>
    [SupplyParameterFromQuery(Name = "back")] public string? BackTo { get; set; }
    #endregion

    #region Services
    /// <summary>
    /// Supplies the signed-in login, which becomes the initial selection.
    /// </summary>
    [Inject] private IBackOfficeRole Role { get; set; } = null!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;
    [Inject] private Brimera.Objects.Services.ApiServices.UserApiService UserApi { get; set; } = null!;
    [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;
    #endregion

    #region Data
    /// <summary>
    /// The selected login: it starts as the page's own login and then follows the select's
    /// ValueChanged. An empty value shows a warning instead of figures.
    /// </summary>
    private string _Login = string.Empty;

    /// <summary>
    /// Null until OnInitializedAsync completes; rendering uses null to show the progress bar.
    /// </summary>
    private List<string>? _Users;
    #endregion

    /// <summary>The user list (active users) and the page's own login, pre-selected.</summary>
    protected override async Task OnInitializedAsync()
    {
        // A null login becomes an empty string, which later selects the MyFiguresNoUser warning.
        _Login = await Role.GetUserLoginAsync() ?? string.Empty;
        var all = await UserApi.GetAllUsersAsync();
        // Keeps active users only, sorted with the default string comparer, so "bob", "amy"
        // becomes "amy", "bob". A failed or empty response gives an empty list and no error
        // message.
        var logins = all is not null && all.IsSuccess && all.Data is not null
            ? all.Data.Where(user => user.IsActive).Select(user => user.Login).Order().ToList()
            : new List<string>();
        // A menu user is not always an active back office user — keep the page's own login
        // selectable at the head of the list when present.
        _Users = !string.IsNullOrEmpty(_Login) && !logins.Contains(_Login)
            ? [_Login, .. logins]
            : logins;
    }

    /// <summary>The title, the header with its back button, then the user selector and the user's figures.</summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Sets the document title, separate from the visible page header below.
        __builder.OpenComponent<PageTitle>(0);
        __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            __builder2.AddContent(2, L["UserStatistics"]);
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(3, "\r\n\r\n");
        __builder.OpenComponent<AppContent>(4);
        __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
    __builder2.OpenComponent<PageHeader>(6);
    __builder2.AddComponentParameter(7, "Title", (string)L["UserStatistics"]);
    __builder2.AddAttribute(8, "LeftSection", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
        __builder3.OpenComponent<HeaderButton>(9);
        __builder3.AddComponentParameter(10, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
        __builder3.AddComponentParameter(11, "Label", (string)L["Back"]);
        // BackTo may be null; it is passed through as given.
        __builder3.AddComponentParameter(12, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation, BackTo)));
        __builder3.CloseComponent();
    }
    ));
    __builder2.CloseComponent();

    // The first render can happen before OnInitializedAsync finishes its awaits, so this branch
    // covers that gap.
    if (_Users is null)
    {
        __builder2.OpenComponent<MudProgressLinear>(13);
        __builder2.AddComponentParameter(14, "Color", Color.Primary);
        __builder2.AddComponentParameter(15, "Indeterminate", true);
        __builder2.CloseComponent();
    }
    else
    {
        __builder2.OpenElement(16, "div");
        __builder2.AddAttribute(17, "class", "mx-3 mt-3");
        __builder2.OpenComponent<MudSelect<string?>>(18);
        __builder2.AddComponentParameter(19, "Label", (string)L["User"]);
        __builder2.AddComponentParameter(20, "Variant", MudBlazor.Variant.Outlined);
        __builder2.AddComponentParameter(21, "Margin", Margin.Dense);
        __builder2.AddComponentParameter(22, "Class", "us-user");
        __builder2.AddComponentParameter(23, "Value", _Login);
        // Storing the new value re-renders the page, so UserFigures receives the new UserLogin and
        // its own parameter handling clears any old error.
        __builder2.AddComponentParameter(24, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string?>(this, __value => _Login = __value));
        __builder2.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
            foreach (var login in _Users)
            {
                __builder3.OpenComponent<MudSelectItem<string?>>(26);
                __builder3.AddComponentParameter(27, "Value", login);
                __builder3.AddAttribute(28, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
                    __builder4.AddContent(29, login);
                }
                ));
                __builder3.CloseComponent();
            }
        }
        ));
        __builder2.CloseComponent();
        __builder2.CloseElement();
        // Shown when no login was found and none has been picked from the list.
        if (string.IsNullOrEmpty(_Login))
        {
            __builder2.OpenComponent<MudAlert>(30);
            __builder2.AddComponentParameter(31, "Severity", Severity.Warning);
            __builder2.AddComponentParameter(32, "Class", "ma-3");
            __builder2.AddAttribute(33, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
                __builder3.AddContent(34, L["MyFiguresNoUser"]);
            }
            ));
            __builder2.CloseComponent();
        }
        else
        {
            __builder2.OpenComponent<UserFigures>(35);
            __builder2.AddComponentParameter(36, "UserLogin", _Login);
            // When StatsLinkPeriod.Of yields a value, its Begin and End become the nullable tuple
            // UserFigures expects; otherwise null leaves the dialog without an initial period.
            __builder2.AddComponentParameter(37, "Period", StatsLinkPeriod.Of(Begin, End) is { } of ? ((System.DateTime, System.DateTime)?)(of.Begin, of.End) : null);
            __builder2.CloseComponent();
        }
    }
    }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(38, "\r\n\r\n");
        // Limits the width of the user select through the us-user class set on it above.
        __builder.AddMarkupContent(39, "<style>    .us-user { max-width: 160px; }\r\n</style>");
    }
}
