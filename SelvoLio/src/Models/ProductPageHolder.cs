/*
 * Manages a grid of product cells that is paged over a product page's items, and keeps each cell's
 * price type and stock figures current for data binding. Setting ProductPage fetches the page's
 * items, works out how many pages they span, and sets CurrentPageIndex. Each CurrentPageIndex
 * change runs DispatchProductItems, which clears every cell and fills the cells whose items fall
 * inside the current band of rows. It then raises change notifications for the paging properties
 * and starts a stock refresh without awaiting it. UpPage and DownPage move one page at a time,
 * guarded by HasUpPage and HasDownPage, and the fixed ProductItemHolder_r_c properties expose
 * single cells to bindings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;

namespace SelvoLio.Models
{
    public partial class ProductPageHolder : ObservableObject
    {
        /// <summary>
        /// The services are passed in once through the constructor and never replaced; the
        /// constructor hands four of them to every cell it creates.
        /// </summary>
        public ProductPageService ProductPageService => _ProductPageService;
        public ProductItemService ProductItemService => _ProductItemService;
        private readonly ProductPageService _ProductPageService;
        private readonly ProductItemService _ProductItemService;
        public ProductService ProductService => _ProductService;
        private readonly ProductService _ProductService;
        public SalesOrderService SalesOrderService => _SalesOrderService;
        private readonly SalesOrderService _SalesOrderService;
        public SalesOrderDetailService SalesOrderDetailService => _SalesOrderDetailService;
        private readonly SalesOrderDetailService _SalesOrderDetailService;
        public SystemConfigurationStateService SystemConfigurationStateService => _SystemConfigurationStateService;
        private readonly SystemConfigurationStateService _SystemConfigurationStateService;

        /// <summary>
        /// These set the grid size used by the constructor and by the clearing loop in
        /// DispatchProductItems. The matrix is allocated only once, so changing these fields later
        /// no longer matches its real dimensions.
        /// </summary>
        public int RowLength = 10;
        public int ColLength = 5;

        /// <summary>
        /// The CommunityToolkit generator turns these fields into KeyBoardHeight and
        /// KeyBoardRowHeight properties that raise change notifications. The constructor gives them
        /// their starting values.
        /// </summary>
        [ObservableProperty] int keyBoardHeight;
        [ObservableProperty] int keyBoardRowHeight;

        /// <summary>
        /// These hold the fixed values 0 to 4, one per column of the default grid width.
        /// </summary>
        public int KeyBoardColumn0 { get; set; }
        public int KeyBoardColumn1 { get; set; } = 1;
        public int KeyBoardColumn2 { get; set; } = 2;
        public int KeyBoardColumn3 { get; set; } = 3;
        public int KeyBoardColumn4 { get; set; } = 4;

        /// <summary>
        /// This becomes the generated SubProductPageWidth property; the constructor sets its
        /// starting value.
        /// </summary>
        [ObservableProperty] int subProductPageWidth;

        /// <summary>
        /// The matrix is indexed [row, column] in page-local coordinates, so row 0 is the first row
        /// of the current page and not of the whole product page.
        /// </summary>
        public ProductItemHolder[,] ProductItemHolderMatrix { get; private set; }
        /// <summary>
        /// This holds every cell in row-major order, filled once in the constructor. It includes
        /// cells with no product.
        /// </summary>
        public ObservableCollection<ProductItemHolder> ProductItemHolders { get; private set; }
        /// <summary>
        /// This is rebuilt by each DispatchProductItems call and lists only the cells that received
        /// an item on the current page.
        /// </summary>
        public ObservableCollection<ProductItemHolder> ProductItemHoldersWithProductItem { get; private set; } = new ObservableCollection<ProductItemHolder>();

        /// <summary>
        /// Returns a new list each call, so callers can change it without affecting
        /// ProductItemHolders.
        /// </summary>
        private System.Collections.Generic.List<ProductItemHolder> GetProductItemHoldersOrderByIndex(bool onlyProductItems)
        {
            if (onlyProductItems)
            {
                // Only cells that currently hold a product are kept, sorted by their Index.
                return ProductItemHolders.Where(it => it.ProductItem != null).OrderBy(it => it.Index).ToList();
            }
            else
            {
                // This branch keeps the constructor's row-major order and does not sort by Index.
                return ProductItemHolders.ToList();
            }
        }

        /// <summary>
        /// When false, RefreshStockProperties returns at once, so page changes stop updating stock
        /// figures.
        /// </summary>
        public bool IsStockRefreshEnabled { get; set; } = true;

        ProductItemHolder _ProductItemHolder_0_0;
        /// <summary>
        /// Each ProductItemHolder_r_c property is bound to one fixed matrix cell by the
        /// constructor. Setting one raises its own change notification but does not change the
        /// matrix.
        /// </summary>
        public ProductItemHolder ProductItemHolder_0_0
        {
            get { return _ProductItemHolder_0_0; }
            set { _ProductItemHolder_0_0 = value; OnPropertyChanged(nameof(ProductItemHolder_0_0)); }
        }
        ProductItemHolder _ProductItemHolder_0_1;
        public ProductItemHolder ProductItemHolder_0_1
        {
            get { return _ProductItemHolder_0_1; }
            set { _ProductItemHolder_0_1 = value; OnPropertyChanged(nameof(ProductItemHolder_0_1)); }
        }
        ProductItemHolder _ProductItemHolder_0_2;
        public ProductItemHolder ProductItemHolder_0_2
        {
            get { return _ProductItemHolder_0_2; }
            set { _ProductItemHolder_0_2 = value; OnPropertyChanged(nameof(ProductItemHolder_0_2)); }
        }
        ProductItemHolder _ProductItemHolder_0_3;
        public ProductItemHolder ProductItemHolder_0_3
        {
            get { return _ProductItemHolder_0_3; }
            set { _ProductItemHolder_0_3 = value; OnPropertyChanged(nameof(ProductItemHolder_0_3)); }
        }
        ProductItemHolder _ProductItemHolder_0_4;
        public ProductItemHolder ProductItemHolder_0_4
        {
            get { return _ProductItemHolder_0_4; }
            set { _ProductItemHolder_0_4 = value; OnPropertyChanged(nameof(ProductItemHolder_0_4)); }
        }
        ProductItemHolder _ProductItemHolder_1_0;
        public ProductItemHolder ProductItemHolder_1_0
        {
            get { return _ProductItemHolder_1_0; }
            set { _ProductItemHolder_1_0 = value; OnPropertyChanged(nameof(ProductItemHolder_1_0)); }
        }
        ProductItemHolder _ProductItemHolder_1_1;
        public ProductItemHolder ProductItemHolder_1_1
        {
            get { return _ProductItemHolder_1_1; }
            set { _ProductItemHolder_1_1 = value; OnPropertyChanged(nameof(ProductItemHolder_1_1)); }
        }
        ProductItemHolder _ProductItemHolder_1_2;
        public ProductItemHolder ProductItemHolder_1_2
        {
            get { return _ProductItemHolder_1_2; }
            set { _ProductItemHolder_1_2 = value; OnPropertyChanged(nameof(ProductItemHolder_1_2)); }
        }
        ProductItemHolder _ProductItemHolder_1_3;
        public ProductItemHolder ProductItemHolder_1_3
        {
            get { return _ProductItemHolder_1_3; }
            set { _ProductItemHolder_1_3 = value; OnPropertyChanged(nameof(ProductItemHolder_1_3)); }
        }
        ProductItemHolder _ProductItemHolder_1_4;
        public ProductItemHolder ProductItemHolder_1_4
        {
            get { return _ProductItemHolder_1_4; }
            set { _ProductItemHolder_1_4 = value; OnPropertyChanged(nameof(ProductItemHolder_1_4)); }
        }
        ProductItemHolder _ProductItemHolder_2_0;
        public ProductItemHolder ProductItemHolder_2_0
        {
            get { return _ProductItemHolder_2_0; }
            set { _ProductItemHolder_2_0 = value; OnPropertyChanged(nameof(ProductItemHolder_2_0)); }
        }
        ProductItemHolder _ProductItemHolder_2_1;
        public ProductItemHolder ProductItemHolder_2_1
        {
            get { return _ProductItemHolder_2_1; }
            set { _ProductItemHolder_2_1 = value; OnPropertyChanged(nameof(ProductItemHolder_2_1)); }
        }
        ProductItemHolder _ProductItemHolder_2_2;
        public ProductItemHolder ProductItemHolder_2_2
        {
            get { return _ProductItemHolder_2_2; }
            set { _ProductItemHolder_2_2 = value; OnPropertyChanged(nameof(ProductItemHolder_2_2)); }
        }
        ProductItemHolder _ProductItemHolder_2_3;
        public ProductItemHolder ProductItemHolder_2_3
        {
            get { return _ProductItemHolder_2_3; }
            set { _ProductItemHolder_2_3 = value; OnPropertyChanged(nameof(ProductItemHolder_2_3)); }
        }
        ProductItemHolder _ProductItemHolder_2_4;
        public ProductItemHolder ProductItemHolder_2_4
        {
            get { return _ProductItemHolder_2_4; }
            set { _ProductItemHolder_2_4 = value; OnPropertyChanged(nameof(ProductItemHolder_2_4)); }
        }
        ProductItemHolder _ProductItemHolder_3_0;
        public ProductItemHolder ProductItemHolder_3_0
        {
            get { return _ProductItemHolder_3_0; }
            set { _ProductItemHolder_3_0 = value; OnPropertyChanged(nameof(ProductItemHolder_3_0)); }
        }
        ProductItemHolder _ProductItemHolder_3_1;
        public ProductItemHolder ProductItemHolder_3_1
        {
            get { return _ProductItemHolder_3_1; }
            set { _ProductItemHolder_3_1 = value; OnPropertyChanged(nameof(ProductItemHolder_3_1)); }
        }
        ProductItemHolder _ProductItemHolder_3_2;
        public ProductItemHolder ProductItemHolder_3_2
        {
            get { return _ProductItemHolder_3_2; }
            set { _ProductItemHolder_3_2 = value; OnPropertyChanged(nameof(ProductItemHolder_3_2)); }
        }
        ProductItemHolder _ProductItemHolder_3_3;
        public ProductItemHolder ProductItemHolder_3_3
        {
            get { return _ProductItemHolder_3_3; }
            set { _ProductItemHolder_3_3 = value; OnPropertyChanged(nameof(ProductItemHolder_3_3)); }
        }
        ProductItemHolder _ProductItemHolder_3_4;
        public ProductItemHolder ProductItemHolder_3_4
        {
            get { return _ProductItemHolder_3_4; }
            set { _ProductItemHolder_3_4 = value; OnPropertyChanged(nameof(ProductItemHolder_3_4)); }
        }
        ProductItemHolder _ProductItemHolder_4_0;
        public ProductItemHolder ProductItemHolder_4_0
        {
            get { return _ProductItemHolder_4_0; }
            set { _ProductItemHolder_4_0 = value; OnPropertyChanged(nameof(ProductItemHolder_4_0)); }
        }
        ProductItemHolder _ProductItemHolder_4_1;
        public ProductItemHolder ProductItemHolder_4_1
        {
            get { return _ProductItemHolder_4_1; }
            set { _ProductItemHolder_4_1 = value; OnPropertyChanged(nameof(ProductItemHolder_4_1)); }
        }
        ProductItemHolder _ProductItemHolder_4_2;
        public ProductItemHolder ProductItemHolder_4_2
        {
            get { return _ProductItemHolder_4_2; }
            set { _ProductItemHolder_4_2 = value; OnPropertyChanged(nameof(ProductItemHolder_4_2)); }
        }
        ProductItemHolder _ProductItemHolder_4_3;
        public ProductItemHolder ProductItemHolder_4_3
        {
            get { return _ProductItemHolder_4_3; }
            set { _ProductItemHolder_4_3 = value; OnPropertyChanged(nameof(ProductItemHolder_4_3)); }
        }
        ProductItemHolder _ProductItemHolder_4_4;
        public ProductItemHolder ProductItemHolder_4_4
        {
            get { return _ProductItemHolder_4_4; }
            set { _ProductItemHolder_4_4 = value; OnPropertyChanged(nameof(ProductItemHolder_4_4)); }
        }
        ProductItemHolder _ProductItemHolder_5_0;
        public ProductItemHolder ProductItemHolder_5_0
        {
            get { return _ProductItemHolder_5_0; }
            set { _ProductItemHolder_5_0 = value; OnPropertyChanged(nameof(ProductItemHolder_5_0)); }
        }
        ProductItemHolder _ProductItemHolder_5_1;
        public ProductItemHolder ProductItemHolder_5_1
        {
            get { return _ProductItemHolder_5_1; }
            set { _ProductItemHolder_5_1 = value; OnPropertyChanged(nameof(ProductItemHolder_5_1)); }
        }
        ProductItemHolder _ProductItemHolder_5_2;
        public ProductItemHolder ProductItemHolder_5_2
        {
            get { return _ProductItemHolder_5_2; }
            set { _ProductItemHolder_5_2 = value; OnPropertyChanged(nameof(ProductItemHolder_5_2)); }
        }
        ProductItemHolder _ProductItemHolder_5_3;
        public ProductItemHolder ProductItemHolder_5_3
        {
            get { return _ProductItemHolder_5_3; }
            set { _ProductItemHolder_5_3 = value; OnPropertyChanged(nameof(ProductItemHolder_5_3)); }
        }
        ProductItemHolder _ProductItemHolder_5_4;
        public ProductItemHolder ProductItemHolder_5_4
        {
            get { return _ProductItemHolder_5_4; }
            set { _ProductItemHolder_5_4 = value; OnPropertyChanged(nameof(ProductItemHolder_5_4)); }
        }
        ProductItemHolder _ProductItemHolder_6_0;
        public ProductItemHolder ProductItemHolder_6_0
        {
            get { return _ProductItemHolder_6_0; }
            set { _ProductItemHolder_6_0 = value; OnPropertyChanged(nameof(ProductItemHolder_6_0)); }
        }
        ProductItemHolder _ProductItemHolder_6_1;
        public ProductItemHolder ProductItemHolder_6_1
        {
            get { return _ProductItemHolder_6_1; }
            set { _ProductItemHolder_6_1 = value; OnPropertyChanged(nameof(ProductItemHolder_6_1)); }
        }
        ProductItemHolder _ProductItemHolder_6_2;
        public ProductItemHolder ProductItemHolder_6_2
        {
            get { return _ProductItemHolder_6_2; }
            set { _ProductItemHolder_6_2 = value; OnPropertyChanged(nameof(ProductItemHolder_6_2)); }
        }
        ProductItemHolder _ProductItemHolder_6_3;
        public ProductItemHolder ProductItemHolder_6_3
        {
            get { return _ProductItemHolder_6_3; }
            set { _ProductItemHolder_6_3 = value; OnPropertyChanged(nameof(ProductItemHolder_6_3)); }
        }
        ProductItemHolder _ProductItemHolder_6_4;
        public ProductItemHolder ProductItemHolder_6_4
        {
            get { return _ProductItemHolder_6_4; }
            set { _ProductItemHolder_6_4 = value; OnPropertyChanged(nameof(ProductItemHolder_6_4)); }
        }
        ProductItemHolder _ProductItemHolder_7_0;
        public ProductItemHolder ProductItemHolder_7_0
        {
            get { return _ProductItemHolder_7_0; }
            set { _ProductItemHolder_7_0 = value; OnPropertyChanged(nameof(ProductItemHolder_7_0)); }
        }
        ProductItemHolder _ProductItemHolder_7_1;
        public ProductItemHolder ProductItemHolder_7_1
        {
            get { return _ProductItemHolder_7_1; }
            set { _ProductItemHolder_7_1 = value; OnPropertyChanged(nameof(ProductItemHolder_7_1)); }
        }
        ProductItemHolder _ProductItemHolder_7_2;
        public ProductItemHolder ProductItemHolder_7_2
        {
            get { return _ProductItemHolder_7_2; }
            set { _ProductItemHolder_7_2 = value; OnPropertyChanged(nameof(ProductItemHolder_7_2)); }
        }
        ProductItemHolder _ProductItemHolder_7_3;
        public ProductItemHolder ProductItemHolder_7_3
        {
            get { return _ProductItemHolder_7_3; }
            set { _ProductItemHolder_7_3 = value; OnPropertyChanged(nameof(ProductItemHolder_7_3)); }
        }
        ProductItemHolder _ProductItemHolder_7_4;
        public ProductItemHolder ProductItemHolder_7_4
        {
            get { return _ProductItemHolder_7_4; }
            set { _ProductItemHolder_7_4 = value; OnPropertyChanged(nameof(ProductItemHolder_7_4)); }
        }
        ProductItemHolder _ProductItemHolder_8_0;
        public ProductItemHolder ProductItemHolder_8_0
        {
            get { return _ProductItemHolder_8_0; }
            set { _ProductItemHolder_8_0 = value; OnPropertyChanged(nameof(ProductItemHolder_8_0)); }
        }
        ProductItemHolder _ProductItemHolder_8_1;
        public ProductItemHolder ProductItemHolder_8_1
        {
            get { return _ProductItemHolder_8_1; }
            set { _ProductItemHolder_8_1 = value; OnPropertyChanged(nameof(ProductItemHolder_8_1)); }
        }
        ProductItemHolder _ProductItemHolder_8_2;
        public ProductItemHolder ProductItemHolder_8_2
        {
            get { return _ProductItemHolder_8_2; }
            set { _ProductItemHolder_8_2 = value; OnPropertyChanged(nameof(ProductItemHolder_8_2)); }
        }
        ProductItemHolder _ProductItemHolder_8_3;
        public ProductItemHolder ProductItemHolder_8_3
        {
            get { return _ProductItemHolder_8_3; }
            set { _ProductItemHolder_8_3 = value; OnPropertyChanged(nameof(ProductItemHolder_8_3)); }
        }
        ProductItemHolder _ProductItemHolder_8_4;
        public ProductItemHolder ProductItemHolder_8_4
        {
            get { return _ProductItemHolder_8_4; }
            set { _ProductItemHolder_8_4 = value; OnPropertyChanged(nameof(ProductItemHolder_8_4)); }
        }
        ProductItemHolder _ProductItemHolder_9_0;
        public ProductItemHolder ProductItemHolder_9_0
        {
            get { return _ProductItemHolder_9_0; }
            set { _ProductItemHolder_9_0 = value; OnPropertyChanged(nameof(ProductItemHolder_9_0)); }
        }
        ProductItemHolder _ProductItemHolder_9_1;
        public ProductItemHolder ProductItemHolder_9_1
        {
            get { return _ProductItemHolder_9_1; }
            set { _ProductItemHolder_9_1 = value; OnPropertyChanged(nameof(ProductItemHolder_9_1)); }
        }
        ProductItemHolder _ProductItemHolder_9_2;
        public ProductItemHolder ProductItemHolder_9_2
        {
            get { return _ProductItemHolder_9_2; }
            set { _ProductItemHolder_9_2 = value; OnPropertyChanged(nameof(ProductItemHolder_9_2)); }
        }
        ProductItemHolder _ProductItemHolder_9_3;
        public ProductItemHolder ProductItemHolder_9_3
        {
            get { return _ProductItemHolder_9_3; }
            set { _ProductItemHolder_9_3 = value; OnPropertyChanged(nameof(ProductItemHolder_9_3)); }
        }
        ProductItemHolder _ProductItemHolder_9_4;
        public ProductItemHolder ProductItemHolder_9_4
        {
            get { return _ProductItemHolder_9_4; }
            set { _ProductItemHolder_9_4 = value; OnPropertyChanged(nameof(ProductItemHolder_9_4)); }
        }

        /// <summary>
        /// Paging down is allowed while real rows remain beyond this page. When CanDownPage is on,
        /// it is also allowed up to the last of the fixed 6 pages, even if those pages are empty.
        /// Example: MaxPageIndex 0, CanDownPage true, index 4 gives 4 &lt; 5, which is true.
        /// </summary>
        public bool HasDownPage => CurrentPageIndex < MaxPageIndex || (CanDownPage && CurrentPageIndex < PageCount - 1);
        /// <summary>
        /// Page 0 is the first page, so any higher index can go back.
        /// </summary>
        public bool HasUpPage => CurrentPageIndex > 0;

        /// Positionne _CurrentPriceType sans déclencher DispatchProductItems.
        internal void SetInitialPriceType(int priceType)
        {
            // The CurrentPriceType setter also comes through here, so the stored value and its
            // notification are always set before any dispatch.
            _CurrentPriceType = priceType;
            OnPropertyChanged(nameof(CurrentPriceType));
        }

        int _CurrentPriceType;
        public int CurrentPriceType
        {
            get { return _CurrentPriceType; }
            // The value is stored first because DispatchProductItems passes CurrentPriceType to
            // every cell it clears or fills.
            set { SetInitialPriceType(value); DispatchProductItems(); }
        }

        bool _CanDownPage;
        /// <summary>
        /// Only CanDownPage itself is announced here. HasDownPage, PageCount and DownPageNumber are
        /// announced again the next time CurrentPageIndex is set.
        /// </summary>
        public bool CanDownPage
        {
            get { return this._CanDownPage; }
            set
            {
                _CanDownPage = value;
                OnPropertyChanged(nameof(CanDownPage));
            }
        }

        /// <summary>
        /// Reads the product-page settings from the configuration service on every call; nothing is
        /// cached here.
        /// </summary>
        public ProductPageConfigurationStateManager GetProductPageManager()
        {
            return SystemConfigurationStateService.GetProductPageSystemConfiguration();
        }

        int _CurrentPageIndex;
        /// <summary>
        /// The value is not clamped; UpPage and DownPage do the range checks. Assigning the same
        /// value again still reloads the cells, which LoadProductItemsAsync relies on.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return this._CurrentPageIndex; }
            set
            {
                // The field must be stored before dispatching, because DispatchProductItems uses
                // it to choose which rows to show.
                _CurrentPageIndex = value;

                DispatchProductItems();

                OnPropertyChanged(nameof(CurrentPageIndex));
                OnPropertyChanged(nameof(HasUpPage));
                OnPropertyChanged(nameof(HasDownPage));
                OnPropertyChanged(nameof(UpPageNumber));
                OnPropertyChanged(nameof(DownPageNumber));
                OnPropertyChanged(nameof(CurrentPageNumber));
                // PageCount is announced here as well, because LoadProductItemsAsync changes
                // MaxPageIndex just before setting this property.
                OnPropertyChanged(nameof(PageCount));
                // The refresh runs after the cells are filled, so it sees the products of the new
                // page. It is not awaited, so the setter returns before stock data arrives.
                FireAndForget.Forget(RefreshStockProperties(), "CurrentPageIndex");
            }
        }

        /// <summary>
        /// This returns the 1-based number of the previous page, which equals the current
        /// zero-based index. On the first page it falls back to 1. Example: index 3 gives 3, which
        /// is page index 2; index 0 gives 1.
        /// </summary>
        public int UpPageNumber
        {
            get
            {
                int i = (this._CurrentPageIndex - 1) + 1;
                if (i == 0)
                {
                    return 1;
                }
                else
                {
                    return i;
                }
            }
        }

        /// <summary>
        /// This returns the 1-based number of the next page, capped at the last page. Example:
        /// index 0 with MaxPageIndex 2 gives 2; index 2 gives 4, which is capped to PageCount 3.
        /// With CanDownPage on, the cap is 6.
        /// </summary>
        public int DownPageNumber
        {
            get
            {
                int i = (this._CurrentPageIndex + 1) + 1;
                if (CanDownPage)
                {
                    if (i < 6) return i;
                    else return 6;
                }
                else
                {
                    if (i < PageCount) return i;
                    else return PageCount;
                }
            }
        }

        /// <summary>
        /// With CanDownPage on, the count is fixed at 6 whatever the items are. Otherwise it is
        /// derived from the item rows.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (CanDownPage) return 6;
                return this.MaxPageIndex + 1;
            }
        }

        public int CurrentPageNumber
        {
            get { return _CurrentPageIndex + 1; }
        }

        /// <summary>
        /// This is set by LoadProductItemsAsync from the highest item row. It is 0 for an empty
        /// page.
        /// </summary>
        public int MaxPageIndex { get; set; }

        /// <summary>
        /// Pulls the current product lines from the sales order service and copies their stock
        /// figures into the matching cells. Any exception is swallowed, so a failed call leaves the
        /// cells' stock values unchanged.
        /// </summary>
        public async System.Threading.Tasks.Task RefreshStockProperties()
        {
            if (!IsStockRefreshEnabled)
            {
                return;
            }
            try
            {
                // The call is awaited, so cells may have been refilled for another page by the
                // time the results are applied.
                var result = await SalesOrderService.GetProductLinesAsync(false);
                if (result != null && result.ProductLines != null)
                {
                    foreach (var pl in result.ProductLines)
                    {
                        // Only lines marked as stock-bound update the cells.
                        if (pl.IsStockBinding)
                        {
                            // All cells are searched in row-major order, and only the first cell
                            // holding that product is updated. A product shown in two cells
                            // updates only its earliest one.
                            var piH = ProductItemHolders.Where(it => it.ProductItem != null && it.ProductItem.ProductId == pl.ProductId).FirstOrDefault();
                            if (piH != null && piH.ProductItem != null)
                            {
                                decimal decValue = 0;
                                // The three stock fields are copied onto the shared ProductItem
                                // before the cell is asked to refresh. This ordering lets the
                                // cell's own refresh read the new values.
                                piH.ProductItem.QtyInStock = pl.QtyInStock;
                                piH.ProductItem.PendingOrdersQty = pl.PendingOrdersQty + decValue;
                                piH.ProductItem.OutOfStockAction = pl.OutOfStockAction;
                                piH.RefreshStockProperties();
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// This is non-null only while LoadProductItemsAsync runs, so the dispatch it triggers
        /// reuses the list already fetched instead of calling GetProductItems a second time.
        /// </summary>
        IEnumerable<ProductItem> _PendingProductItems;

        /// <summary>
        /// Clears the whole grid, then places each item of the current page into its cell. Items
        /// outside the page's row band, or beyond the column count, are skipped.
        /// </summary>
        public void DispatchProductItems()
        {
            // The list is emptied first so it never holds cells from the previous page.
            this.ProductItemHoldersWithProductItem.Clear();
            // Every cell is reset with the current price type, including cells that will stay
            // empty.
            for (int iRow = 0; iRow < this.RowLength; iRow++)
            {
                for (int iCol = 0; iCol < this.ColLength; iCol++)
                {
                    var productItemHolder = this.ProductItemHolderMatrix[iRow, iCol];
                    if (productItemHolder != null) productItemHolder.Clear(this.CurrentPriceType);
                }
            }

            // With no page, the grid stays fully cleared.
            if (ProductPage != null)
            {
                // Outside a load, the items are fetched again from the service on every page
                // change.
                var productItems = _PendingProductItems
                    ?? ProductItemService.GetProductItems(_ProductPage);

                var rows = ProductItemHolderMatrix.GetLength(0);
                var cols = ProductItemHolderMatrix.GetLength(1);

                // Example with 10 rows per page: page index 1 shows item rows 10 to 19. Row 15
                // lands in local row 5.
                int minPageRow = CurrentPageIndex * rows;
                int maxPageRow = (CurrentPageIndex * rows) + rows;

                // Items are applied in the order the service returns them. If two items share a
                // cell, the later one overwrites the earlier.
                foreach (var productItem in productItems)
                {
                    // Filter out items not visible on the current page
                    if (productItem.Row < minPageRow || productItem.Row >= maxPageRow) continue;

                    var row = productItem.Row - (CurrentPageIndex * rows);
                    if (row >= (rows)) continue;
                    // Items whose column is past the grid's width are dropped without error.
                    if (productItem.Column >= cols) continue;

                    // If a cell fails to refresh, the exception is ignored and the remaining items
                    // are still placed.
                    try
                    {
                        ProductItemHolderMatrix[row, productItem.Column].RefreshProperties(productItem, this.CurrentPriceType);
                    }
                    catch (Exception)
                    {

                    }
                    // The cell is added even when its refresh threw. A cell hit by two items is
                    // added twice.
                    this.ProductItemHoldersWithProductItem.Add(ProductItemHolderMatrix[row, productItem.Column]);
                }
            }
        }

        /// <summary>
        /// The starting value is an empty ProductPage, so ProductPage is not null before the first
        /// assignment.
        /// </summary>
        ProductPage _ProductPage = new ProductPage();
        public ProductPage ProductPage
        {
            get { return _ProductPage; }
            set
            {
                // A different page restarts at page index 0. Assigning the same instance again
                // reloads its items but keeps the current page.
                bool gotoPageIndex0 = _ProductPage != value;
                _ProductPage = value;

                // Assigning null stores it without reloading, so the cells keep what they showed
                // until the next dispatch.
                if (_ProductPage != null)
                {
                    LoadProductItemsAsync(gotoPageIndex0);
                }
                OnPropertyChanged(nameof(ProductPage));
            }
        }

        /// <summary>
        /// Charge de façon synchrone les items de la page, calcule MaxPageIndex
        /// puis affiche la première page ou la page courante.
        /// </summary>
        void LoadProductItemsAsync(bool gotoPageIndex0)
        {
            // This call is synchronous, so the items are in hand before paging is worked out.
            var productItems = ProductItemService.GetProductItems(_ProductPage);

            var rows = ProductItemHolderMatrix.GetLength(0);
            // maxRow holds the highest item row and then becomes the row count after the
            // increment. An empty list, or only row 0, gives a count of 1.
            int maxRow = 0;
            foreach (var pI in productItems)
            {
                if (pI.Row > maxRow)
                {
                    maxRow = pI.Row;
                }
            }
            maxRow++;
            // This is the row count divided by rows per page, rounded up, minus one. Example with
            // 10 rows: highest row 9 gives 10, so 1 - 1 = 0. Highest row 10 gives 11, so 1 + 0 =
            // 1. Highest row 23 gives 24, so 2.
            MaxPageIndex = maxRow / rows + (maxRow % rows == 0 ? -1 : 0);

            // This must be set before CurrentPageIndex is assigned, because that assignment runs
            // DispatchProductItems, which reads it.
            _PendingProductItems = productItems;
            try
            {
                if (gotoPageIndex0)
                {
                    CurrentPageIndex = 0;
                }
                else
                {
                    // Assigning the property to itself runs the setter, which redraws the current
                    // page with the new items and raises the notifications.
                    CurrentPageIndex = CurrentPageIndex;
                }
            }
            finally
            {
                // It is reset even if the dispatch throws, so later page changes fetch fresh items
                // instead of reusing this list.
                _PendingProductItems = null;
            }
        }

        bool _IsVisible;
        /// <summary>
        /// A notification is raised only when the value actually changes.
        /// </summary>
        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                if (_IsVisible == value) return;
                _IsVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// The CommunityToolkit generator exposes this method as UpPageCommand.
        /// </summary>
        [RelayCommand]
        public void UpPage()
        {
            // Without the guard the index could go negative, because the setter does not clamp.
            if (HasUpPage)
            {
                CurrentPageIndex--;
            }
        }

        /// <summary>
        /// The CommunityToolkit generator exposes this method as DownPageCommand.
        /// </summary>
        [RelayCommand]
        public void DownPage()
        {
            // Goes through the setter, so one step triggers a dispatch and a stock refresh.
            if (HasDownPage)
            {
                CurrentPageIndex++;
            }
        }


        /// <summary>
        /// The dimensions default to 10 by 5. The services must be ready before ProductPage is
        /// first set, because loading and dispatching call them.
        /// </summary>
        public ProductPageHolder(
            ProductPageService productPageService,
            ProductItemService productItemService,
            ProductService productService,
            SalesOrderService salesOrderService,
            SalesOrderDetailService salesOrderDetailService,
            SystemConfigurationStateService systemConfigurationStateService, int rowLength = 10, int colLength = 5)
        {
            RowLength = rowLength;
            ColLength = colLength;

            _ProductPageService = productPageService;
            _ProductItemService = productItemService;
            _ProductService = productService;
            _SalesOrderService = salesOrderService;
            _SalesOrderDetailService = salesOrderDetailService;
            _SystemConfigurationStateService = systemConfigurationStateService;
            // The matrix size is fixed here. Changing RowLength or ColLength later does not resize
            // it.
            ProductItemHolderMatrix = new ProductItemHolder[RowLength, ColLength];
            this.ProductItemHolders = new ObservableCollection<ProductItemHolder>();
            // These are starting values for the generated layout properties.
            KeyBoardHeight = 550;
            KeyBoardRowHeight = 92;

            this.SubProductPageWidth = 124;

            // Each cell receives its own row and column, shared services, and a reference to this
            // holder. The same instances go into both the matrix and ProductItemHolders, so both
            // views refer to the same objects.
            for (int iRow = 0; iRow < RowLength; iRow++)
            {
                for (int iCol = 0; iCol < ColLength; iCol++)
                {
                    ProductItemHolderMatrix[iRow, iCol] = new ProductItemHolder(_ProductService, _SystemConfigurationStateService, _ProductPageService, _ProductItemService, iRow, iCol, this);
                    ProductItemHolders.Add(ProductItemHolderMatrix[iRow, iCol]);
                }
            }

            // These assignments read fixed indices up to [9, 4]. A grid smaller than 10 by 5 makes
            // the constructor throw IndexOutOfRangeException, and cells beyond that size get no
            // named property.
            ProductItemHolder_0_0 = ProductItemHolderMatrix[0, 0];
            ProductItemHolder_0_1 = ProductItemHolderMatrix[0, 1];
            ProductItemHolder_0_2 = ProductItemHolderMatrix[0, 2];
            ProductItemHolder_0_3 = ProductItemHolderMatrix[0, 3];
            ProductItemHolder_0_4 = ProductItemHolderMatrix[0, 4];
            ProductItemHolder_1_0 = ProductItemHolderMatrix[1, 0];
            ProductItemHolder_1_1 = ProductItemHolderMatrix[1, 1];
            ProductItemHolder_1_2 = ProductItemHolderMatrix[1, 2];
            ProductItemHolder_1_3 = ProductItemHolderMatrix[1, 3];
            ProductItemHolder_1_4 = ProductItemHolderMatrix[1, 4];
            ProductItemHolder_2_0 = ProductItemHolderMatrix[2, 0];
            ProductItemHolder_2_1 = ProductItemHolderMatrix[2, 1];
            ProductItemHolder_2_2 = ProductItemHolderMatrix[2, 2];
            ProductItemHolder_2_3 = ProductItemHolderMatrix[2, 3];
            ProductItemHolder_2_4 = ProductItemHolderMatrix[2, 4];
            ProductItemHolder_3_0 = ProductItemHolderMatrix[3, 0];
            ProductItemHolder_3_1 = ProductItemHolderMatrix[3, 1];
            ProductItemHolder_3_2 = ProductItemHolderMatrix[3, 2];
            ProductItemHolder_3_3 = ProductItemHolderMatrix[3, 3];
            ProductItemHolder_3_4 = ProductItemHolderMatrix[3, 4];
            ProductItemHolder_4_0 = ProductItemHolderMatrix[4, 0];
            ProductItemHolder_4_1 = ProductItemHolderMatrix[4, 1];
            ProductItemHolder_4_2 = ProductItemHolderMatrix[4, 2];
            ProductItemHolder_4_3 = ProductItemHolderMatrix[4, 3];
            ProductItemHolder_4_4 = ProductItemHolderMatrix[4, 4];
            ProductItemHolder_5_0 = ProductItemHolderMatrix[5, 0];
            ProductItemHolder_5_1 = ProductItemHolderMatrix[5, 1];
            ProductItemHolder_5_2 = ProductItemHolderMatrix[5, 2];
            ProductItemHolder_5_3 = ProductItemHolderMatrix[5, 3];
            ProductItemHolder_5_4 = ProductItemHolderMatrix[5, 4];
            ProductItemHolder_6_0 = ProductItemHolderMatrix[6, 0];
            ProductItemHolder_6_1 = ProductItemHolderMatrix[6, 1];
            ProductItemHolder_6_2 = ProductItemHolderMatrix[6, 2];
            ProductItemHolder_6_3 = ProductItemHolderMatrix[6, 3];
            ProductItemHolder_6_4 = ProductItemHolderMatrix[6, 4];
            ProductItemHolder_7_0 = ProductItemHolderMatrix[7, 0];
            ProductItemHolder_7_1 = ProductItemHolderMatrix[7, 1];
            ProductItemHolder_7_2 = ProductItemHolderMatrix[7, 2];
            ProductItemHolder_7_3 = ProductItemHolderMatrix[7, 3];
            ProductItemHolder_7_4 = ProductItemHolderMatrix[7, 4];
            ProductItemHolder_8_0 = ProductItemHolderMatrix[8, 0];
            ProductItemHolder_8_1 = ProductItemHolderMatrix[8, 1];
            ProductItemHolder_8_2 = ProductItemHolderMatrix[8, 2];
            ProductItemHolder_8_3 = ProductItemHolderMatrix[8, 3];
            ProductItemHolder_8_4 = ProductItemHolderMatrix[8, 4];
            ProductItemHolder_9_0 = ProductItemHolderMatrix[9, 0];
            ProductItemHolder_9_1 = ProductItemHolderMatrix[9, 1];
            ProductItemHolder_9_2 = ProductItemHolderMatrix[9, 2];
            ProductItemHolder_9_3 = ProductItemHolderMatrix[9, 3];
            ProductItemHolder_9_4 = ProductItemHolderMatrix[9, 4];
        }
    }
}
