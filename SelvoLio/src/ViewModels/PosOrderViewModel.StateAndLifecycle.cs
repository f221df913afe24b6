#define TRACE
#if DEBUG
#define DEBUG
#endif
#nullable enable

using Brimera.Objects;
using Brimera.Objects.Extensions;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;
using System.Collections.ObjectModel;

namespace SelvoLio.ViewModels
{
    public partial class PosOrderViewModel : BasePosPageViewModel
    {

        [ObservableProperty]
        private ObservableCollection<PosProductPageModel> _ProductPageModels = [];

        [ObservableProperty]
        private ObservableCollection<PosSalesOrderDetailModel> _CartItems = [];

        [ObservableProperty]
        private ObservableCollection<PosSalesOrderItemModel> _CartDisplayItems = [];

        [ObservableProperty]
        private IReadOnlyList<PosProductPageModel> _SubProductPageModels = [];

        [ObservableProperty]
        private ObservableCollection<PosProductItemModel> _ProductItemModels = [];


        [ObservableProperty]
        private bool _IsCompactMode = true;

        [ObservableProperty]
        private string _SearchText = string.Empty;

        private SalesOrder[] _PendingSalesOrders = [];

        [ObservableProperty]
        private string _L1LeftText = "BIENVENUE";

        [ObservableProperty]
        private string _L1RightText = "";

        [ObservableProperty]
        private string _L2LeftText = "CAISSE";

        [ObservableProperty]
        private string _L2RightText = "";

        [ObservableProperty]
        private string _DisplayedPriceType = "NORMAL";

        [ObservableProperty]
        private string _CurrentDateTimeString = DateTime.Now.ToString("dd/MM/yyyy HH:mm");
        [ObservableProperty]
        private ObservableCollection<TaxLine> _TaxLines = [];


        private string _LineAuthorizedBy = string.Empty;

        private IReadOnlyDictionary<Guid, IReadOnlyList<Product>> _AutomaticMenu =
            new Dictionary<Guid, IReadOnlyList<Product>>();

        [ObservableProperty]
        private PriceTypeMode _CurrentPriceType = PriceTypeMode.NORMAL;

        [ObservableProperty]
        private string _Value = string.Empty;

        public PosOrderViewModel(ViewModelService viewModelService, ConfigChangeTracker configChangeTracker, IDispatcher dispatcher,
            BlazorHostSession blazorHostSession, Brimera.Objects.Services.BusinessServices.CustomerService customerService,
            SelvoLio.Views.PosHost.PadDialogHost padDialogHost)
            : base(viewModelService, configChangeTracker, dispatcher)
        {
            _BlazorHostSession = blazorHostSession;
            _CustomerService = customerService;
            _PadDialogHost = padDialogHost;
            _L1LeftText = "BIENVENUE";
            _L1RightText = "";
            _L2LeftText = DateTime.Now.ToString("dd/MM/yyyy");
            _L2RightText = DateTime.Now.ToString("HH:mm:ss");
            ProductItemModels.CollectionChanged += (_, _) => OnPropertyChanged(nameof(FilteredProductItemModels));
        }

        public void RefreshCurrentSalesType()
        {
            if (SalesOrder != null)
            {
                CurrentSalesType = ViewModelService.SalesTypeService.GetSalesTypeByCode(SalesOrder.SalesTypeCode);
            }
            if (CurrentSalesType == null)
            {
                CurrentSalesType = ViewModelService.SalesTypeService.GetDefaultSalesType();
            }
        }

        private async Task AddConfiguredProductAsync(AddSalesOrderDetailInfo addInfo, Product product)
        {
            var res = await ViewModelService.SalesOrderDetailService.AddProductsToSalesOrder(new [] { addInfo }, PosContext.OpSalesOrder!, null, null);
            FireAndForget.Forget(RefreshStockProperties());
            RefreshSalesOrderDetailModels();
            if (product.IsSideDishRequired)
            {
                var salesOrderDetail = res.SalesOrderDetails.FirstOrDefault();
                if (salesOrderDetail != null)
                {
                    await ShowExtrasAsync(salesOrderDetail);
                }
            }
        }

        private async Task EditProductAdjective(AddSalesOrderDetailInfo addInfo, Product product, bool isNew)
        {
            var (validated, result) = await ViewModelService.ShowPosDetailAdjectiveOverlayAsync(
                PosContext, PosAppearanceConfig, addInfo, product);

            if (validated && result != null)
            {
                await AddConfiguredProductAsync(result, product);
            }
            else
            {
                if (isNew && OpSalesOrder != null)
                {
                    if (addInfo.SalesOrderDetailIdToReplace != null)
                    {
                        if (OpSalesOrder.SalesOrderDetails.ContainsKey(addInfo.SalesOrderDetailIdToReplace.Value))
                        {
                            var salesOrderDetail = OpSalesOrder.SalesOrderDetails[addInfo.SalesOrderDetailIdToReplace.Value];
                            await ViewModelService.SalesOrderDetailService.DeleteSalesOrderDetailOfflineAsync(OpSalesOrder, salesOrderDetail);
                        }
                    }
                }
                FireAndForget.Forget(RefreshStockProperties());
            }
        }

        private async Task EditProductModifier(AddSalesOrderDetailInfo addInfo, Product product, bool isNew)
        {
            var (validated, result) = await ViewModelService.ShowPosDetailModifierOverlayAsync(PosContext, PosAppearanceConfig, addInfo, product);

            if (validated && result != null)
            {
                await AddConfiguredProductAsync(result, product);
            }
            else
            {
                if (isNew && OpSalesOrder != null)
                {
                    if (addInfo.SalesOrderDetailIdToReplace != null)
                    {
                        if (OpSalesOrder.SalesOrderDetails.ContainsKey(addInfo.SalesOrderDetailIdToReplace.Value))
                        {
                            var salesOrderDetail = OpSalesOrder.SalesOrderDetails[addInfo.SalesOrderDetailIdToReplace.Value];
                            await ViewModelService.SalesOrderDetailService.DeleteSalesOrderDetailOfflineAsync(OpSalesOrder, salesOrderDetail);
                        }
                    }
                }
                FireAndForget.Forget(RefreshStockProperties());
            }
        }

        private async Task AddUnitByUnitAsync(AddSalesOrderDetailInfo addInfo, Product product, int count)
        {
            if (product.IsSetRequired)
            {
                var drafts = new List<PosSetDraftEntry>();
                drafts.AddRange(Enumerable.Range(0, count).Select(_ => NewFormulaEntry(product, addInfo, 1d)));
                drafts.AddRange(ExistingFormulaEntries(null));
                await ShowSetSessionAsync(drafts);
            }
            else
            {
                int unit = 0;
                while (unit < count && PosContext?.OpSalesOrder != null)
                {
                    var (validated, result) = await ViewModelService.ShowPosDetailAdjectiveOverlayAsync(PosContext, PosAppearanceConfig, addInfo.Clone(), product);
                    if (!validated || result == null)
                    {
                        break;
                    }

                    await AddConfiguredProductAsync(result, product);
                    unit++;
                }
            }
        }

        public override void Loaded()
        {
            FireAndForget.Forget(LoadedAsync());
        }

        private async Task LoadedAsync()
        {
            base.Loaded();
            PosContext ??= new();

            await RefreshPosOrderMenuAsync();
            StartDisplayClock();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            ViewModelService.ConfigDataStore.ProductsRefreshed -= OnProductsRefreshed;
            ViewModelService.ConfigDataStore.ProductsRefreshed += OnProductsRefreshed;
            RefreshTilePrices(null); // au retour d'un autre écran : reprend tout ce qui a changé entre-temps
            RefreshCurrentSalesType();
            RefreshSalesOrderDetailModels();
            StartDisplayClock();
        }
        public override void OnDisappearing()
        {
            _ClockGeneration++;
            ViewModelService.ConfigDataStore.ProductsRefreshed -= OnProductsRefreshed;
            base.OnDisappearing();
        }

        private void OnProductsRefreshed(IReadOnlyCollection<Guid> productIds)
        {
            RefreshTilePrices(productIds.ToHashSet());
        }

        /// <summary>Met à jour le prix (si modifié) affiché sur chaque tuile, sans recréer le
        /// modèle — `null` = tout rafraîchir.</summary>
        private void RefreshTilePrices(HashSet<Guid>? ids)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var tm in ProductItemModels)
                {
                    if (tm.ProductItem.ProductId is not { } pid ||
                        (ids != null && !ids.Contains(pid))) continue;
                    var p = ViewModelService.ProductService.GetProduct(pid);
                    if (p == null) continue;
                    var unitPrice = p.GetUnitPrice(tm.PriceType);
                    if (tm.UnitPrice != unitPrice)
                    {
                        tm.UnitPrice = unitPrice;
                        tm.UnitPriceString = Brimera.ApplicationObjects.SystemConfig.FormatAmount(unitPrice);
                    }
                }
            });
        }
        private void StartDisplayClock()
        {
            int generation = ++_ClockGeneration;
            Dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (generation != _ClockGeneration) return false;
                L1LeftText      = "BIENVENUE";
                L1RightText     = "";
                L2LeftText      = DateTime.Now.ToString("dd/MM/yyyy");
                L2RightText     = DateTime.Now.ToString("HH:mm:ss");
                CurrentDateTimeString = DateTime.Now.ToString("dd/MM/yyyy HH:mm");
                return true;
            });
        }

        public async Task InitOpSalesOrder(bool forceDirect = false)
        {
            if (PosContext?.OpSalesOrder != null) return;

            PosContext = new PosContext();

            var defaultType = ViewModelService.SalesTypeService.GetSalesTypeByCode("SP") ??
                              new SalesType();
            if (forceDirect == true)
            {
                var currentSeller = ViewModelService.UserService.GetCurrentUserLogin();
                var posMachineSalesOrderName = ViewModelService.PosMachineService.ComputeDefaultSalesOrderName(defaultType);

                var salesOrder = ViewModelService.SalesOrderService.NewSalesOrderOffline(defaultType, currentSeller, 0, null,
                    posMachineSalesOrderName);

                OpSalesOrder = new OpSalesOrder(salesOrder);
                return;
            }

            var workflow = new PosNewSalesOrderWorkflow(defaultType, this, string.Empty);
            var tcs= new TaskCompletionSource<bool?>();
            workflow.Run(result => { tcs.TrySetResult(result); });
            var ok = await tcs.Task;
            if (ok == true && workflow.OpSalesOrder != null)
            {
                OpSalesOrder = workflow.OpSalesOrder;
            }
        }

        /// <summary>Start a new empty order of the given sales type instead of the default
        /// type.</summary>
        [RelayCommand]
        private async Task NewSalesOrderOfType(string salesTypeCode)
        {
            var type = ViewModelService.SalesTypeService.GetSalesTypeByCode(salesTypeCode);
            if (type == null)
            {
                ViewModelService.ShowInfoDialog("INFORMATION", $"TYPE DE VENTE {salesTypeCode} NON CONFIGURE", "OK");
                return;
            }

            PosContext = new PosContext();
            var workflow = new PosNewSalesOrderWorkflow(type, this, string.Empty);
            var tcs = new TaskCompletionSource<bool?>();
            workflow.Run(result => { tcs.TrySetResult(result); });
            var ok = await tcs.Task;
            if (ok == true && workflow.OpSalesOrder != null)
            {
                OpSalesOrder = workflow.OpSalesOrder;
            }
        }

        public OpSalesOrder? OpSalesOrder
        {
            get => PosContext?.OpSalesOrder;
            set
            {
                if (PosContext != null && PosContext.OpSalesOrder != value)
                {
                    PosContext.OpSalesOrder = value;
                    OnPropertyChanged(nameof(OpSalesOrder));
                    OnPropertyChanged(nameof(SalesOrder));
                    OnPropertyChanged(nameof(HasPendingKitchenReprints));

                    RefreshCurrentSalesType();
                    RefreshSalesOrderDetailModels();
                }
            }
        }

        public SalesOrder? SalesOrder => OpSalesOrder?.SalesOrder;

        protected override void InternalOnPosContextChanged(PosContext? value)
        {
            base.InternalOnPosContextChanged(value);
            OnPropertyChanged(nameof(OpSalesOrder));
            OnPropertyChanged(nameof(SalesOrder));
            OnPropertyChanged(nameof(TotalQuantity));
            OnPropertyChanged(nameof(SubTotal));
            OnPropertyChanged(nameof(TotalDiscount));
            OnPropertyChanged(nameof(TotalDue));
            OnPropertyChanged(nameof(TotalRemainDue));
            OnPropertyChanged(nameof(DisplayDiscount));

            RefreshCurrentSalesType();
            var oldCurPageType = CurrentPageType;
            if (CurrentSalesType != null)
            {
                RefreshPricing(CurrentSalesType);
            }

            if (_HasLoadedMenuOnce && CurrentPageType != oldCurPageType)
                RefreshProductPageAsync();

            RefreshSalesOrderDetailModels();
        }

        public SalesOrder[] PendingSalesOrders
        {
            get => _PendingSalesOrders;

            set
            {
                if (value != null && SalesOrder != null && SalesOrder.Status != ESalesStatus.Completed)
                {
                    var is_set = false;
                    foreach (SalesOrder salesOrder in value)
                    {
                        if (salesOrder.SalesOrderId == SalesOrder.SalesOrderId)
                        {
                            is_set = true;
                            break;
                        }
                    }

                    if (is_set == false)
                    {
                        _PendingSalesOrders = new SalesOrder[value.Length + 1];
                        Array.Copy(value, _PendingSalesOrders, value.Length);
                        _PendingSalesOrders[^1] = SalesOrder;
                    }
                    else
                    {
                        _PendingSalesOrders = value;
                    }
                }
                else if (value == null)
                    _PendingSalesOrders = [];
                else _PendingSalesOrders = value;

                OnPropertyChanged(nameof(PendingSalesOrders));
            }
        }

        public bool IsUserCanOrder => SecurityCheckWorkflow.CanOrder(this.ViewModelService);

        public User CurrentUserLogin => ViewModelService.UserService.GetCurrentUser() ?? new User();

        public bool IsAdmin => CurrentUserLogin.HasRole(Role.Admin);

        private readonly SemaphoreSlim _StockVerification = new(1, 1);

        private bool IsPerUserUsing => GetDefaultSalesType()?.CashInMode == CashInMode.PerUser;

        private void RefreshPendingSalesOrders(Action<SalesOrder[]> callback, bool enableAutoEdit)
        {
            CallApiAsync(
                 () => ViewModelService.SalesOrderService.GetActiveSalesOrdersApiAsync(),
                 "RefreshPendingSalesOrders",
                 (data) =>
                 {
                     // Quotations are bookings, not payable orders: they stay out of the pending list.
                     callback(data.Where(order => !QuotationRules.IsQuotation(order)).ToArray());
                 },
                 (errorMessage, exception) =>
                 {
                     FireAndForget.DispatchSafe(Dispatcher, async () =>
                     {
                         await ViewModelService.ShowMessageBoxOverlayAsync(
                             MessageBoxType.Error,
                             "ERREUR CONNEXION",
                             "SERVEUR INACCESSIBLE, IMPOSSIBLE D'OUVRIR LA COMMANDE",
                             null,
                             "OK",
                             null,
                             PosAppearanceConfig.General.Palette);
                         RefreshPendingSalesOrders(callback, enableAutoEdit);
                     });
                 },
                 true);
        }

        private readonly Dictionary<Guid, DepositSalesOrderWorkflow> _DepositWorkflows = new();

        private readonly Dictionary<Guid, string> _BatchReasons = new();

        private readonly Dictionary<string, bool> _RewardAvailability = new();

        private readonly Dictionary<(Guid OrderId, Guid SalesOrderDetailId), KitchenLineReprint> _KitchenLineReprints = new();

    }
}
