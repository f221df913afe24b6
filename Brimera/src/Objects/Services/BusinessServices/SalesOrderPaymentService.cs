/*
 * Builds payment records for a sales order and passes payment queries and credit-note checks to
 * SalesOrderPaymentApiService. AddPaymentToSalesOrder gets a base payment from
 * NewPaymentToSalesOrderOffline and sets the caller's quantity, extra info, tip, barcode,
 * operation code and receipt commands on it. It then appends the payment to the order's
 * SalesOrderPayments list in memory, with no API call on that path. Creation and modification
 * stamps come from the config data store's server clock.
 */
using Brimera.Objects.Services;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.BusinessServices
{
    public class SalesOrderPaymentService
    {
        readonly ConfigDataStore _ConfigDataStore;
        readonly SalesOrderPaymentApiService _ApiService;
        readonly PosMachineService _PosMachineService;
        private readonly UserService _UserService;

        public SalesOrderPaymentService(ConfigDataStore configDataStore, SalesOrderPaymentApiService apiService, PosMachineService posMachineService, UserService userService)
        {
            this._ConfigDataStore = configDataStore;
            this._ApiService = apiService;
            this._UserService = userService;
            this._PosMachineService = posMachineService;
        }

        /// <summary>
        /// Returns the API service's task directly, without awaiting it.
        /// </summary>
        public System.Threading.Tasks.Task<ApiResult<SalesOrderPayment[]>> GetSalesOrderPaymentsApiAsync(Guid salesOrderId)
        {
            return this._ApiService.GetSalesOrderPaymentsApiAsync(salesOrderId);
        }

        public System.Threading.Tasks.Task<ApiResult<SalesOrderPayment[]>> GetClosedSalesOrderPaymentsApiAsync(ClosedSalesOrderFilter filter)
        {
            return this._ApiService.GetClosedSalesOrderPaymentsApiAsync(filter);
        }

        public void Refresh(SalesOrderPayment salesOrderPayment)
        {
        }


        public SalesOrderPayment NewPaymentToSalesOrderOffline(string type, decimal value)
        {
            SalesOrderPayment wSalesOrderPayment = new SalesOrderPayment();
            wSalesOrderPayment.Type = type;
            // The label is derived from the payment type combined with the payment operation type.
            wSalesOrderPayment.PaymentLabel = SalesOrderPayment.GetPaymentLabel(type, SalesOrderPayment.OperationTypePayment);
            // Defaults to one unit; AddPaymentToSalesOrder replaces it with its qty argument.
            wSalesOrderPayment.Qty = 1;
            wSalesOrderPayment.Value = value;

            // A single server-time read feeds both stamps, so a new payment's created and modified
            // dates are equal.
            wSalesOrderPayment.xModifiedDate = wSalesOrderPayment.CreateDate = _ConfigDataStore.Context.ServerDateTimeNow;
 

            return wSalesOrderPayment;

        }

        public bool DeletePaymentToSalesOrderOffline(Guid salesOrderPaymentId, bool forceDelete)
        {
            return true;
        }


        public void AddPaymentToSalesOrder(OpSalesOrder opSalesOrder, string type, decimal value, string additionalInfo, string barCode, int qty = 1, string? operationCode = null, string? transactionReceiptCmds = null, decimal? tipValue = null)
        {
            var wSalesOrderPayment = NewPaymentToSalesOrderOffline(type, value);
            wSalesOrderPayment.Qty = qty;
            wSalesOrderPayment.AdditionalInfo = additionalInfo;
            wSalesOrderPayment.TipValue = tipValue;
            wSalesOrderPayment.BarCode = barCode;
            wSalesOrderPayment.OperationCode = operationCode;
            wSalesOrderPayment.TransactionReceiptCmds = transactionReceiptCmds;

            // Appends without checking for an existing payment, so two calls with the same
            // arguments add two entries.
            opSalesOrder.SalesOrderPayments.Add(wSalesOrderPayment);

        }

        public Task<ApiResult<decimal>> CheckCreditNoteAsync(string barCode, string businessEntityBrimeraCode)
        {
            // Packs the barcode and business entity code into a CreditNoteCheckRequest and hands
            // the pending API result to the caller.
            return _ApiService.CheckCreditNoteApiAsync(new CreditNoteCheckRequest()
            {
                BarCode = barCode,
                BusinessEntityBrimeraCode = businessEntityBrimeraCode
            });
        }
    }
}
