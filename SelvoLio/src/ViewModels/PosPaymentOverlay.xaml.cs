/*
 * Handles a click on a grouped payment line in the payment overlay. Certain payment types and
 * operation kinds are refused with an error box. Any other line goes to
 * SalesOrderPaymentRemoval.PickRemovable, which looks for a single payment in SalesOrderPayments
 * to delete. SalesOrderPayments, DeleteSalesOrderPayment and ColorPalette come from other parts of
 * this partial view-model.
 */
using Brimera.ApplicationObjects;
using SelvoLio.Views;
using Brimera.Objects;
using System;
using System.Threading.Tasks;
using SelvoLio.Models;
using SelvoLio.Services;
using RenriLia.Plus.ApiClient;

namespace SelvoLio.ViewModels
{
    public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
    {

        /// <summary>
        /// Nothing is returned, so the outcome shows only through a message box or the changed
        /// payment list.
        /// </summary>
        public async Task OnValueButtonClickedAsync(ValueGroupedSalesOrderPayment valueGroupedsalesOrderPayment)
        {
            // The checks run in order and the first match wins. Type is tested before
            // AdditionalInfo, so a line of type "WEB" gets the web message even if its
            // AdditionalInfo is also a blocked operation kind.
            if (valueGroupedsalesOrderPayment.Type == "AVANCE")
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "ERREUR", "IMPOSSIBLE SUR OPERATION AVANCE", string.Empty, "OK", null, ColorPalette);
            }
            else if (valueGroupedsalesOrderPayment.Type == "CARTE KDO")
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "ERREUR", "IMPOSSIBLE SUR CARTE CADEAU", string.Empty, "OK", null, ColorPalette);
            }
            else if (valueGroupedsalesOrderPayment.Type == "CL")
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "ERREUR", "IMPOSSIBLE SUR OPERATION CLIENT", string.Empty, "OK", null, ColorPalette);
            }
            else if (valueGroupedsalesOrderPayment.Type == "A FACTURER")
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "ERREUR", "IMPOSSIBLE SUR ENCOURS CLIENT", string.Empty, "OK", null, ColorPalette);
            }
            else if (valueGroupedsalesOrderPayment.Type == "WEB")
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "ERREUR", "IMPOSSIBLE SUR PAIEMENT WEB", string.Empty, "OK", null, ColorPalette);
            }
            else if (valueGroupedsalesOrderPayment.AdditionalInfo == SalesOrderPayment.OperationTypePmsTransfer)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "ERREUR", "IMPOSSIBLE SUR OPERATION TRANSFERT HOTEL", string.Empty, "OK", null, ColorPalette);
            }
            else if (valueGroupedsalesOrderPayment.AdditionalInfo == SalesOrderPayment.OperationTypePayDesk)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "ERREUR", "IMPOSSIBLE SUR OPERATION PAYDESK", string.Empty, "OK", null, ColorPalette);
            }
            else if (valueGroupedsalesOrderPayment.AdditionalInfo == SalesOrderPayment.OperationTypeCashAutomate)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "ERREUR", "IMPOSSIBLE SUR OPERATION MONNAYEUR", string.Empty, "OK", null, ColorPalette);
            }
            else
            {
                // The match uses the line's Type and Value. The out flag is read below only when
                // no payment comes back.
                var removable = SalesOrderPaymentRemoval.PickRemovable(
                    SalesOrderPayments,
                    valueGroupedsalesOrderPayment.Type,
                    valueGroupedsalesOrderPayment.Value,
                    out bool isApprovedByTerminal);

                // If PickRemovable returns null and the flag is false, the click ends with no
                // message.
                if (removable != null)
                {
                    DeleteSalesOrderPayment(removable, true);
                }
                else if (isApprovedByTerminal)
                {
                    // Unlike the earlier errors, which are French only, this message follows the
                    // current language, with English for anything other than FrFr.
                    bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.FrFr;
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error,
                        fr ? "ERREUR" : "ERROR",
                        fr ? "IMPOSSIBLE SUR PAIEMENT VALIDÉ AU TERMINAL" : "NOT POSSIBLE ON A PAYMENT APPROVED BY THE TERMINAL",
                        fr ? "LE CLIENT A ÉTÉ DÉBITÉ : PAS D'ANNULATION POSSIBLE ICI" : "THE CUSTOMER HAS BEEN CHARGED: IT CANNOT BE CANCELLED HERE",
                        "OK", null, ColorPalette);
                }
            }
        }


    }
}
