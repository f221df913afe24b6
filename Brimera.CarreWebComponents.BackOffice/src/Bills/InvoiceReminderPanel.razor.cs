/*
 * Blazor panel that loads a customer's overdue, remindable bills, prefills a billing email and
 * sends one reminder covering all listed bills. A parent calls PrepareAsync to fill the panel and
 * CloseAsync to clear it, and the form renders only while documents are held. The fields
 * _Documents, _Email, _Loading and _Sending hold the shared state, and changes that can flip Busy
 * are reported through BusyChanged. Results leave through OnNotice, OnError and OnSent.
 */
using System.Net.Mail;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Bills.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Bills;

[Authorize]
public class InvoiceReminderPanel : ComponentBase
{
    private BillDocument[] _Documents = [];
    private string _Email = string.Empty;
    private bool _Loading;
    private bool _Sending;

    [Parameter] public EventCallback OnSent { get; set; }
    [Parameter] public EventCallback<string> OnNotice { get; set; }
    [Parameter] public EventCallback<string> OnError { get; set; }
    [Parameter] public EventCallback<bool> BusyChanged { get; set; }
    [Inject] private CustomerApiService CustomerApi { get; set; } = null!;
    [Inject] private CustomerAccountApiService CustomerAccountApi { get; set; } = null!;
    [Inject] private IStringLocalizer<BillsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Counts an open form as busy, so the parent sees the panel as busy from loading until the
    /// form is sent or closed.
    /// </summary>
    private bool Busy => _Loading || _Sending || _Documents.Length > 0;

    private bool ValidEmail =>
        MailAddress.TryCreate(_Email.Trim(), out MailAddress? address) &&
        string.Equals(address.Address, _Email.Trim(), StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Clears any previous form and reports busy before the API call, so a repeated call starts
    /// from an empty state.
    /// </summary>
    public async Task PrepareAsync(Guid? customerId)
    {
        _Documents = [];
        _Email = string.Empty;
        _Loading = true;
        await NotifyBusyAsync();
        string? error = null;

        try
        {
            var result = await CustomerAccountApi.GetBillDocumentsApiAsync(BillListFilter.OverdueFilter(customerId));
            if (result is { IsSuccess: true, Data: { } documents })
            {
                // Drops archived and non-remindable bills and sorts the rest by earliest printed
                // due date, which is also the order the confirmation text lists them in.
                _Documents = documents
                    .Where(document => !document.IsArchived && BillListFilter.CanRemind(document))
                    .OrderBy(document => document.PrintedDueDate)
                    .ToArray();
            }
            else
            {
                error = L.ApiErrorText(result.ErrorMessage);
            }
        }
        finally
        {
            // Runs even if the API call throws, so the progress bar cannot stay on, and the
            // exception still propagates to the caller.
            _Loading = false;
        }

        // A successful call that leaves no remindable bills is reported as an error too, using the
        // localized NoReminderBills text.
        error ??= _Documents.Length == 0 ? L["NoReminderBills"] : null;

        if (error is not null)
        {
            await OnError.InvokeAsync(error);
            // Both error paths leave _Documents empty, so this reports Busy as false and the form
            // does not render.
            await NotifyBusyAsync();
            return;
        }

        // The billing email is looked up only after bills were found, and a missing email leaves
        // the field blank for manual entry.
        var billingEmail = await BillingEmailAsync(customerId);
        _Email = billingEmail ?? string.Empty;
        await NotifyBusyAsync();
    }

    public async Task CloseAsync()
    {
        // Returns without raising BusyChanged when nothing is shown, which avoids a redundant
        // notification.
        if (_Documents.Length == 0 && _Email.Length == 0)
        {
            return;
        }

        _Documents = [];
        _Email = string.Empty;
        await NotifyBusyAsync();
    }

    private async Task<string?> BillingEmailAsync(Guid? customerId)
    {
        // A null or empty customer id skips the lookup, and a failed lookup also yields null.
        if (customerId is not { } id || id == Guid.Empty)
        {
            return null;
        }

        var result = await CustomerApi.GetCustomerByIdApiAsync(id);
        return result is { IsSuccess: true, Data: { } customer } ? customer.BillingEmail : null;
    }

    private async Task SendAsync()
    {
        // Ignores repeated clicks while a send is running, and requires a valid email and a
        // customer id. The customer id is taken from the first document only.
        if (_Sending || !ValidEmail || _Documents.FirstOrDefault() is not { CustomerId: { } customerId })
        {
            return;
        }

        _Sending = true;
        await NotifyBusyAsync();

        try
        {
            // Distinct collapses repeated SalesOrderId values, so each order appears once in the
            // request.
            var request = new InvoiceReminderRequest
            {
                CustomerId = customerId,
                SalesOrderIds = _Documents.Select(document => document.SalesOrderId).Distinct().ToArray(),
                Email = _Email.Trim()
            };
            var result = await CustomerAccountApi.SendInvoiceReminderApiAsync(request);
            // On success the form is cleared before the callbacks run, and the notice shows the
            // email and bill numbers returned by the server, not the local values.
            if (result is { IsSuccess: true, Data: not null })
            {
                _Documents = [];
                _Email = string.Empty;
                await OnNotice.InvokeAsync(L["ReminderSent", result.Data.Email, string.Join(", ", result.Data.BillNumbers ?? [])]);
                await OnSent.InvokeAsync();
            }
            else
            {
                await OnError.InvokeAsync(L.ApiErrorText(result.ErrorMessage));
            }
        }
        finally
        {
            // On failure the documents and email are kept, so the user can correct the address and
            // send again.
            _Sending = false;
            await NotifyBusyAsync();
        }
    }

    private Task NotifyBusyAsync() => BusyChanged.InvokeAsync(Busy);

    /// <summary>
    /// Render tree built by hand. The form appears only while documents are held and the progress
    /// bar appears while loading or sending; the sequence numbers are fixed so diffing matches the
    /// same frames across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_Documents.Length != 0)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddComponentParameter(1, "Outlined", true);
            builder.AddComponentParameter(2, "Class", "pa-2 mb-2");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudText>(4);
                paper.AddComponentParameter(5, "Typo", Typo.body2);
                paper.AddAttribute(6, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(7, L["ReminderConfirmation", _Documents[0].CustomerName,
                        string.Join(", ", _Documents.Select(document => document.BillNumber))].Value)));
                paper.CloseComponent();
                paper.AddMarkupContent(8, "\r\n        ");

                paper.OpenComponent<KeyboardInput>(9);
                paper.AddComponentParameter(10, "Value", _Email);
                // Each edit writes straight into _Email, so ValidEmail, the error caption and the
                // send button state are recomputed on the next render.
                paper.AddComponentParameter(11, "ValueChanged",
                    EventCallback.Factory.Create<string>(this, value => _Email = value));
                paper.AddComponentParameter(12, "Label", L["ReminderEmail"].Value);
                paper.AddComponentParameter(13, "NativeInputMode", "email");
                paper.AddComponentParameter(14, "Disabled", _Sending);
                paper.AddComponentParameter(15, "ToggleOpensDialog", true);
                paper.CloseComponent();

                // The invalid-email caption stays hidden while the field is empty, so a blank
                // prefill shows no error.
                if (_Email.Length > 0 && !ValidEmail)
                {
                    paper.OpenComponent<MudText>(16);
                    paper.AddComponentParameter(17, "Typo", Typo.caption);
                    paper.AddComponentParameter(18, "Color", Color.Error);
                    paper.AddAttribute(19, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(20, L["InvalidEmail"].Value)));
                    paper.CloseComponent();
                }

                paper.OpenComponent<MudButton>(21);
                paper.AddComponentParameter(22, "Disabled", _Sending);
                paper.AddComponentParameter(23, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, CloseAsync));
                paper.AddAttribute(24, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(25, L["Cancel"].Value)));
                paper.CloseComponent();
                paper.AddMarkupContent(26, "\r\n        ");

                paper.OpenComponent<MudButton>(27);
                paper.AddComponentParameter(28, "Color", Color.Primary);
                paper.AddComponentParameter(29, "Variant", Variant.Filled);
                paper.AddComponentParameter(30, "StartIcon",
                    "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M2.01 21L23 12 2.01 3 2 10l15 2-15 2z\"/>");
                // Uses the same sending and validity checks as the guard in SendAsync, so the
                // disabled button matches what SendAsync would reject.
                paper.AddComponentParameter(31, "Disabled", _Sending || !ValidEmail);
                paper.AddComponentParameter(32, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, SendAsync));
                paper.AddAttribute(33, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(34, L["ConfirmReminder"].Value)));
                paper.CloseComponent();
            }));
            builder.CloseComponent();
        }

        if (_Loading || _Sending)
        {
            builder.OpenComponent<MudProgressLinear>(35);
            builder.AddComponentParameter(36, "Color", Color.Primary);
            builder.AddComponentParameter(37, "Indeterminate", true);
            builder.CloseComponent();
        }
    }
}
