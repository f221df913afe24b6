/*
 * Shows a customer's account history in a modal and lets the user start operations from it.
 * ShowAsync opens the dialog with the line, customer and pro flag as parameters. On init the
 * component works out whether operations are allowed. When the history raises an operation, the
 * matching dialog opens and a version counter is bumped so the history is rebuilt.
 */
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Accounts;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>Modal « gestion du compte client » : historique du compte et opérations.</summary>
[Authorize]
public class CustomerOperationsDialog : ComponentBase
{
    /// <summary>
    /// Supplied by MudBlazor to the dialog content; used only to close this dialog when the history
    /// raises OnClose.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = default!;
    [Parameter, EditorRequired] public CustomerLine Line { get; set; } = default!;
    [Parameter, EditorRequired] public Customer Customer { get; set; } = default!;

    [Parameter] public bool IsPro { get; set; }

    private bool _CanOperate;
    private int _Version;

    /// <summary>Ouvre la modal de gestion du compte.</summary>
    public static Task ShowAsync(IDialogService dialogService, CustomerLine line,
        Customer customer, bool isPro, string title)
    {
        DialogParameters<CustomerOperationsDialog> parameters
            = new DialogParameters<CustomerOperationsDialog>
            {
                { x => x.Line, line },
                { x => x.Customer, customer },
                { x => x.IsPro, isPro }
            };
        return dialogService.ShowAsync<CustomerOperationsDialog>(title, parameters,
            new DialogOptions
            {
                MaxWidth = MaxWidth.Large,
                FullWidth = true,
                CloseOnEscapeKey = true
            });
    }

    protected override async Task OnInitializedAsync()
    {
        // The && short-circuits, so the login is fetched only once the "Manager" check passes; a
        // missing or whitespace login keeps operations off even when that check passes.
        _CanOperate = await Role.ReachesAsync("Manager")
            && !string.IsNullOrWhiteSpace(await Role.GetUserLoginAsync());
    }

    [Inject] private IBackOfficeRole Role { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private IStringLocalizer<CustomersText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    private async Task OperateAsync(string operation)
    {
        // Only this exact code opens the ticket cash-in dialog; any other string, including empty
        // or null, opens the customer account dialog instead.
        if (operation == "CASHINTICKETS")
        {
            await CashInTicketsDialog.ShowAsync(DialogService, Line);
        }
        else
        {
            await CustomerAccountDialog.ShowAsync(DialogService, Customer, null);
        }
        // Runs once the opened dialog's task completes; the callback was created with this
        // component as receiver, so Blazor re-renders it afterwards and the new key takes effect.
        _Version++;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-0");
        builder.AddComponentParameter(2, "ContentStyle", "height: 75vh;");
        builder.AddAttribute(3, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<CustomerAccountHistory>(4);
            content.AddComponentParameter(5, "Line", Line);
            content.AddComponentParameter(6, "IsPro", IsPro);
            content.AddComponentParameter(7, "CanOperate", _CanOperate);
            content.AddComponentParameter(8, "AllowCashInTickets", true);
            content.AddComponentParameter(9, "OnClose",
                EventCallback.Factory.Create(this, () => MudDialog.Close()));
            content.AddComponentParameter(10, "OnOperation",
                EventCallback.Factory.Create<string>(this, OperateAsync));
            // A changed key makes Blazor drop the previous history instance and create a new one
            // with fresh state; an unchanged key keeps the same instance across renders.
            content.SetKey(_Version);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
