/*
 * Holds the state of one point-of-sale order as bindable properties: the sales order, where its
 * cart came from, the print and sync outcome flags, the completion scenario, payment refusal
 * details and the payment terminal result. The backed properties raise NotifyPropertyChanged only
 * when the new value differs from the stored one, so assigning the same value again leaves
 * bindings alone. The auto-properties raise no notification at all, so a view bound to them won't
 * refresh when they change.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using SelvoLio.Services.Nepting;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace SelvoLio.Models
{
    public class PosContext : BaseObject
    {
        private OpSalesOrder _OpSalesOrder;
        /// <summary>
        /// Being nullable, these flags carry three states, and null is kept apart from an explicit
        /// false.
        /// </summary>
        private bool? _IsPrintingFailed = null;
        private bool? _IsSynchronisationFailed = null;
        private EOrderCompletedScenario? _OrderCompletedScenario = null;
        private string _PaymentRefusal = null;
        private NepTransactionResult _NeptingTxResult;
        private bool _IsLeftPageLayout = true;
        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        public string ReceiptSharedPrinterId { get; set; } = string.Empty;
        /// <summary>In partial payment mode, cash may settle the whole rest of the order.</summary>
        public bool AddOrderCashAllowed { get; set; }

        public PosContext() {}

        public OpSalesOrder OpSalesOrder
        {
            get => this._OpSalesOrder;
            set
            {
                // The inequality check before assigning is what stops repeated assignments of the
                // same order from firing change notifications.
                if (this._OpSalesOrder != value)
                {
                    this._OpSalesOrder = value;
                    this.NotifyPropertyChanged(nameof(this.OpSalesOrder));
                }
            }
        }

        /// <summary>
        /// Stays null until assigned; replacing it means assigning a whole new record, since the
        /// record's fields can't be changed in place.
        /// </summary>
        public CartRequestOrigin CartRequest { get; set; }

        public bool IsLeftPageLayout
        {
            get => this._IsLeftPageLayout;
            set
            {
                if (this._IsLeftPageLayout != value)
                {
                    this._IsLeftPageLayout = value;
                    this.NotifyPropertyChanged(nameof(this.IsLeftPageLayout));
                }
            }
        }

        public bool? IsPrintingFailed
        {
            get => this._IsPrintingFailed;
            set
            {
                if (this._IsPrintingFailed != value)
                {
                    this._IsPrintingFailed = value;
                    this.NotifyPropertyChanged(nameof(this.IsPrintingFailed));
                }
            }
        }

        public bool? IsSynchronisationFailed
        {
            get => this._IsSynchronisationFailed;
            set
            {
                if (this._IsSynchronisationFailed != value)
                {
                    this._IsSynchronisationFailed = value;
                    this.NotifyPropertyChanged(nameof(this.IsSynchronisationFailed));
                }
            }
        }

        public List<TextItem> ReceiptTextItems { get; set; }

        public bool IsReceiptSentToServer { get; set; }

        public bool IsBankReceiptPrinted { get; set; }

        public EOrderCompletedScenario? OrderCompletedScenario
        {
            get => this._OrderCompletedScenario;
            set
            {
                if (this._OrderCompletedScenario != value)
                {
                    this._OrderCompletedScenario = value;
                    this.NotifyPropertyChanged(nameof(this.OrderCompletedScenario));
                }
            }
        }

        /// <summary>
        /// Defaults to zero until a value is stored.
        /// </summary>
        public decimal RefusalKeptCardAmount { get; set; }

        public string PaymentRefusal
        {
            get => this._PaymentRefusal;
            set
            {
                // String inequality compares contents, so assigning an equal refusal text raises
                // no notification.
                if (this._PaymentRefusal != value)
                {
                    this._PaymentRefusal = value;
                    this.NotifyPropertyChanged(nameof(this.PaymentRefusal));
                }
            }
        }

        public NepTransactionResult NeptingTxResult
        {
            get => this._NeptingTxResult;
            set
            {
                if (this._NeptingTxResult != value)
                {
                    this._NeptingTxResult = value;
                    this.NotifyPropertyChanged(nameof(this.NeptingTxResult));
                }
            }
        }

    }

    /// <summary>
    /// Positional record, so two instances are equal when all four fields match, and its members
    /// are init-only.
    /// </summary>
    public sealed record CartRequestOrigin(Guid SalesOrderId, Guid CartId, string CartName, bool IsReadOnly);
}
