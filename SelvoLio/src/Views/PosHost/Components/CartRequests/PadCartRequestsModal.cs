/*
 * Lists the pending cart requests and lets the cashier take or refuse each one. LoadAsync fills
 * _Carts when the component initialises. AcceptAsync and RefuseAsync send the server a
 * CartInfoTransaction built by Transaction for the chosen cart. BuildRenderTree draws a PadModal
 * whose body shows the message, an empty note, or one row per cart. _IsBusy disables every row
 * button, and _Message stays until a successful load clears it; taking hands the order to
 * OnAccepted, refusing reloads the list.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Models;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.PosHost.Components.CartRequests
{
    /// <summary>
    /// Les demandes de panier des terminaux externes (/Cart/List) : PRENDRE accepte la demande et la rend à la caisse
    /// (OnAccepted, avec son origine pour pouvoir la remettre en attente), REFUSER la rejette. Un échec affiche le
    /// message du serveur.
    /// </summary>
    public class PadCartRequestsModal : ComponentBase
    {
        [Parameter, EditorRequired] public PosOrderViewModel Vm { get; set; } = default!;
        [Parameter] public EventCallback OnBack { get; set; }
        [Parameter] public EventCallback<(SalesOrderMobileObject Order, CartRequestOrigin Origin)> OnAccepted { get; set; }

        /// <summary>
        /// Starts empty, and LoadAsync sets busy before its first await, so the first render shows
        /// neither rows nor the empty note.
        /// </summary>
        private SalesOrder[] _Carts = [];
        private bool _IsBusy;
        private string? _Message;

        protected override Task OnInitializedAsync() => LoadAsync();

        private async Task LoadAsync()
        {
            _IsBusy = true;
            var result = await Vm.ViewModelService.SalesOrderService.GetCartRequestsAsync(new CartFilter());
            // A failed read empties the list, and a success with null data counts as no requests.
            // The message follows the same split and falls back to a fixed text when the server
            // gives none.
            _Carts = result.IsSuccess ? result.Data ?? [] : [];
            _Message = result.IsSuccess ? null : result.ErrorMessage ?? "LES DEMANDES N'ONT PAS PU ÊTRE LUES.";
            _IsBusy = false;
        }

        private Brimera.Dtos.CartInfoTransaction Transaction(SalesOrder cart) => new()
        {
            SalesOrderId = cart.SalesOrderId,
            UserLogin = Vm.ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty,
            MachineName = Vm.ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty
        };

        private async Task AcceptAsync(SalesOrder cart)
        {
            _IsBusy = true;
            var result = await Vm.ViewModelService.SalesOrderService.AcceptCartAsync(Transaction(cart));
            // Busy is cleared before the outcome is checked, so the buttons come back on both
            // failure and success. No reload follows here, so the rows stay as they were.
            _IsBusy = false;
            // A success with no order inside counts as a failure, since the origin below needs
            // that order's id.
            if (!result.IsSuccess || result.Data?.SalesOrder == null)
            {
                _Message = result.ErrorMessage ?? "LA DEMANDE N'A PAS PU ÊTRE PRISE.";
                return;
            }
            // The first id is the order the server returned and the second is the request's own
            // id; the last argument is false.
            var origin = new CartRequestOrigin(result.Data.SalesOrder.SalesOrderId, cart.SalesOrderId, cart.DisplayName, false);
            await OnAccepted.InvokeAsync((result.Data, origin));
        }

        private async Task RefuseAsync(SalesOrder cart)
        {
            _IsBusy = true;
            var result = await Vm.ViewModelService.SalesOrderService.RefuseCartAsync(Transaction(cart));
            // Refusal fails on a failed call, or when the data's ResultCode is not OK. A success
            // with null data does not match the pattern, so it goes on to the reload.
            if (!result.IsSuccess || result.Data is { ResultCode: not Brimera.Dtos.CartDocumentResultCodes.OK })
            {
                _IsBusy = false;
                // The message in the returned data comes first, then the call's error message,
                // then a fixed text.
                _Message = result.Data?.Message ?? result.ErrorMessage ?? "LA DEMANDE N'A PAS PU ÊTRE REFUSÉE.";
                return;
            }
            // On success busy stays set until LoadAsync clears it, and the reload also clears any
            // earlier message.
            await LoadAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PadModal>(0);
            builder.AddComponentParameter(1, "Form", PadModal.EForm.Card);
            builder.AddComponentParameter(2, "ZIndex", 9000);
            builder.AddComponentParameter(3, "PanelClass", "pcr-panel");
            builder.AddComponentParameter(4, "OnVeilClick", OnBack);
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(b =>
            {
                b.AddMarkupContent(6, Styles);
                b.OpenElement(7, "header");
                b.AddAttribute(8, "class", "pcr-bar");
                b.AddMarkupContent(9, "<b>DEMANDES</b>");
                b.OpenElement(10, "button");
                b.AddAttribute(11, "type", "button");
                b.AddAttribute(12, "onclick", OnBack);
                b.AddContent(13, "✕");
                b.CloseElement();
                b.CloseElement();
                if (_Message != null)
                {
                    b.OpenElement(14, "p");
                    b.AddAttribute(15, "class", "pcr-msg");
                    b.AddContent(16, _Message);
                    b.CloseElement();
                }
                // The empty note is hidden while busy, so it does not show while a load or an
                // action runs.
                if (!_IsBusy && _Carts.Length == 0)
                {
                    b.AddMarkupContent(17, "<p class=\"pcr-empty\">AUCUNE DEMANDE EN ATTENTE</p>");
                }
                foreach (var cart in _Carts)
                {
                    b.OpenElement(18, "div");
                    // Keying rows by SalesOrderId ties each row's elements to its cart when a
                    // reload removes a request.
                    b.SetKey(cart.SalesOrderId);
                    b.AddAttribute(19, "class", "pcr-row");
                    b.OpenElement(20, "span");
                    b.AddContent(21, $"{cart.DisplayName} · {cart.CreatePosMachineName} · {cart.CreateDate:HH:mm}");
                    b.CloseElement();
                    b.OpenElement(22, "strong");
                    b.AddContent(23, SystemConfig.FormatAmount(cart.TotalDue));
                    b.CloseElement();
                    b.OpenElement(24, "button");
                    b.AddAttribute(25, "type", "button");
                    b.AddAttribute(26, "disabled", _IsBusy);
                    b.AddAttribute(27, "onclick", EventCallback.Factory.Create(this, () => RefuseAsync(cart)));
                    b.AddContent(28, "REFUSER");
                    b.CloseElement();
                    b.OpenElement(29, "button");
                    b.AddAttribute(30, "type", "button");
                    b.AddAttribute(31, "class", "pcr-take");
                    b.AddAttribute(32, "disabled", _IsBusy);
                    b.AddAttribute(33, "onclick", EventCallback.Factory.Create(this, () => AcceptAsync(cart)));
                    b.AddContent(34, "PRENDRE");
                    b.CloseElement();
                    b.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

        private const string Styles = @"<style>
.pcr-panel { display: flex; flex-direction: column; min-width: 360px; max-height: 90vh; overflow-y: auto; }
.pcr-bar { display: flex; align-items: center; justify-content: space-between; height: 56px; padding: 0 12px; background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); }
.pcr-bar button { border: 0; background: transparent; color: inherit; font-size: 24px; }
.pcr-row { display: flex; align-items: center; gap: 8px; padding: 8px 12px; border-bottom: 1px solid #ddd; }
.pcr-row span { flex: 1; min-width: 0; overflow: hidden; text-overflow: ellipsis; white-space: nowrap; }
.pcr-row button { min-height: 44px; padding: 0 12px; border: 0; border-radius: var(--pad-radius, 12px); background: #ddd; font: inherit; }
.pcr-row .pcr-take { background: var(--p-accent, #2f6fed); color: #fff; }
.pcr-msg { margin: 8px 12px; color: #c0392b; }
.pcr-empty { padding: 24px; text-align: center; color: #888; }
</style>";
    }
}
