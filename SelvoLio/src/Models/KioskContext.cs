using Brimera.Objects;
using Brimera.Objects.Custom.LittleBill;
using Customer = Brimera.Objects.Custom.LittleBill.Customer;
using Brimera.Objects.Kiosk;
using SelvoLio.Services.Nepting;
using System.Collections.Generic;

namespace SelvoLio.Models
{
    // The behavior/appearance is already controlled by the KioskConfig object stored in the in memory cache,
    // and one may wonder why a KioskContext is needed since config is loaded one per terminal anyway.
    // The reason is that the config provides the default behavior and appearance and some pages will override it.
    // (ex: IntroductionPage may want to hide all buttons even when the config settings shows them,
    // or the final completion page which must never allow users to cancel the order and remove all of it)
    public class KioskContext : BaseObject
    {
        /// <summary>
        /// Each setter below raises a change event only when the value actually differs, so bound
        /// views are not refreshed when the same value is assigned again.
        /// </summary>
        private OpSalesOrder _OpSalesOrder;
        private bool _IsAccessibilityMode = false;
        private Customer _Customer = null;
        private int _LittleBillPointsSpent = 0;
        /// <summary>
        /// Null until a print attempt records a result, so views can tell "not tried yet" apart
        /// from success (false) and failure (true).
        /// </summary>
        private bool? _IsPrintingFailed = null;
        /// <summary>
        /// Same three states as IsPrintingFailed: null until a sync attempt records a result.
        /// </summary>
        private bool? _IsSynchronisationFailed = null;
        /// <summary>
        /// Null until the order reaches a completion scenario.
        /// </summary>
        private EOrderCompletedScenario? _OrderCompletedScenario = null;
        private NepTransactionResult _NeptingTxResult;
        private bool _IsLeftPageLayout = true;

        /// <summary>
        /// Keyed by string, so applying a second offer under an existing key replaces the first
        /// rather than adding a duplicate.
        /// </summary>
        public Dictionary<string, Offer> AppliedOffers { get; } = new Dictionary<string, Offer>();

        public KioskContext() {}

        public OpSalesOrder OpSalesOrder
        {
            get => this._OpSalesOrder;
            set
            {
                if (this._OpSalesOrder != value)
                {
                    this._OpSalesOrder = value;
                    this.NotifyPropertyChanged(nameof(this.OpSalesOrder));
                }
            }
        }

        public bool IsAccessibilityMode
        {
            get => this._IsAccessibilityMode;
            set
            {
                if (this._IsAccessibilityMode != value)
                {
                    this._IsAccessibilityMode = value;
                    this.NotifyPropertyChanged(nameof(this.IsAccessibilityMode));
                    // OverlayVerticalOrientation is derived from this flag and has no setter of
                    // its own, so its change event must be raised here or bound overlays keep
                    // their old alignment.
                    this.NotifyPropertyChanged(nameof(this.OverlayVerticalOrientation));
                }
            }
        }

        public Customer Customer
        {
            get => this._Customer;
            set
            {
                if (this._Customer != value)
                {
                    this._Customer = value;
                    this.NotifyPropertyChanged(nameof(this.Customer));
                }
            }
        }

        /// <summary>
        /// In accessibility mode the overlay sits at the top; otherwise it is centred.
        /// </summary>
        public EVerticalAlignment OverlayVerticalOrientation => this.IsAccessibilityMode
            ? EVerticalAlignment.Top : EVerticalAlignment.Center;

        public int LittleBillPointsSpent
        {
            get => this._LittleBillPointsSpent;
            set
            {
                if (this._LittleBillPointsSpent != value)
                {
                    this._LittleBillPointsSpent = value;
                    this.NotifyPropertyChanged(nameof(this.LittleBillPointsSpent));
                }
            }
        }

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

        /// <summary>
        /// Not observable: replacing this list raises no change event, so bound views do not
        /// refresh on their own.
        /// </summary>
        public List<TextItem> ReceiptTextItems { get; set; }

        // The receipt kept when the order sync failed after the payment, printed by PrintFallbackReceipt.
        public List<TextItem> FallbackReceiptTextItems { get; set; }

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

        /// <summary>
        /// The current number of times the upsell package was displayed.
        /// </summary>
        public int CheckoutUpSellDisplayCount { get; set; }

    }
}
