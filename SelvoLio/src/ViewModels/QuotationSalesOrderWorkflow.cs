/*
 * Saves the open order as a quotation through the till, without printing, after a licence check.
 * PostStepAsync posts the order, unclosed, with SaveQuotation and the chosen end date, and retries
 * while the user agrees. It cancels on a failed post or on any result other than 0 or 1. When the
 * till returns a quotation number, that number, its date and its duration are written back into
 * the open order before FinalStep.
 */
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Views;

namespace SelvoLio.ViewModels;

// Devis d'une commande en cours : enregistré par la caisse, sans impression.
public class QuotationSalesOrderWorkflow : BaseBusinessWorkFlow
{
    /// <summary>
    /// Set by the constructor. PostStepAsync dereferences it without a null check.
    /// </summary>
    private readonly OpSalesOrder _OpSalesOrder;

    /// <summary>
    /// Set only by the constructor and sent unchanged as QuotationEndDate.
    /// </summary>
    private DateTime _QuotationEndDate;

    public QuotationSalesOrderWorkflow(ViewModelService viewModelService, OpSalesOrder opSalesOrder, DateTime quotationEndDate) : base(viewModelService)
    {
        _OpSalesOrder = opSalesOrder;
        _QuotationEndDate = quotationEndDate;
    }

    protected override void Execute(Action<bool?> callback)
    {
        if (!ViewModelService.PosMachineService.IsValid())
        {
            CancelStep(callback, "Licence invalide");
            return;
        }

        FireAndForget.Forget(PostStepAsync(callback), callback, "Execute");
    }

    private async System.Threading.Tasks.Task PostStepAsync(Action<bool?> callback)
    {
        try
        {
            SalesOrderMobileObject mobileObject = _OpSalesOrder.ToSalesOrderMobileObject();
            mobileObject.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
            mobileObject.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();
            mobileObject.CloseSalesOrder = false;
            mobileObject.IsMergeMode = false;
            mobileObject.PrintNote = false;
            mobileObject.ProfilId = ViewModelService.PosMachineService.GetPreparationProfilId(_OpSalesOrder.SalesOrder);
            mobileObject.SaveQuotation = true;
            mobileObject.QuotationEndDate = _QuotationEndDate;
            mobileObject.WithMobileNoteTextItems = true;

            ApiResult<SalesOrderMobileObject> result = await ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(mobileObject, false);
            // The same object is resent each time; a failure the user stops retrying falls into
            // the check below.
            while (!result.IsSuccess && await AskRetryAsync("Le devis", result.ErrorMessage))
            {
                result = await ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(mobileObject, false);
            }

            if (!result.IsSuccess || result.Data == null)
            {
                // AskRetryAsync a déjà parlé.
                CancelStep(callback);
                return;
            }

            // 0 and 1 go on. Any other code shows the till's refusal and cancels, leaving the open
            // order's quotation fields unchanged.
            switch (result.Data.Result)
            {
                case 0:
                case 1:
                    break;
                default:
                    await ShowRefusedAsync("Le devis", result.Data.Result, result.Data.ErrorMessage);
                    CancelStep(callback);
                    return;
            }

            // La caisse renvoie le numéro qu'elle vient d'attribuer : on l'écrit dans la
            // commande ouverte.
            SalesOrder server = result.Data.SalesOrder;
            // A missing or empty number leaves the local order as it was, and the workflow still
            // ends with FinalStep.
            if (server != null && !string.IsNullOrEmpty(server.QuotationNumber))
            {
                _OpSalesOrder.SalesOrder.QuotationNumber = server.QuotationNumber;
                _OpSalesOrder.SalesOrder.QuotationDate = server.QuotationDate;
                _OpSalesOrder.SalesOrder.QuotationDurationInDays = server.QuotationDurationInDays;
            }

            FinalStep(callback);
        }
        catch (Exception ex)
        {
            CancelStep(callback, ex.Message);
        }
    }
}
