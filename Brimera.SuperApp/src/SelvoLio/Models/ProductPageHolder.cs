/*
 * Drives a paged grid of product cells. A fixed RowLength by ColLength matrix of ProductItemHolder
 * cells is built once, and each page of a product page's items is placed into it by row offset.
 * Assigning ProductPage works out MaxPageIndex from the highest item row, then sets
 * CurrentPageIndex. That setter clears every cell, places the items whose Row falls in the current
 * page window, raises the paging notifications and starts an asynchronous stock refresh. Changing
 * CurrentPriceType re-dispatches the same page with the new price type, and the UpPage and
 * DownPage commands move the index within the bounds given by HasUpPage and HasDownPage.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SelvoLio.Models;

public partial class ProductPageHolder : ObservableObject
{
    /// <summary>
    /// Injected services held for the object's lifetime. Four of them (product, system
    /// configuration, product page and product item) are also handed to every cell in the
    /// constructor; the two sales order services are not passed to the cells.
    /// </summary>
    private readonly ProductService _ProductService;
    private readonly SalesOrderService _SalesOrderService;
    private readonly SalesOrderDetailService _SalesOrderDetailService;
    private readonly SystemConfigurationStateService _SystemConfigurationStateService;
    private readonly ProductPageService _ProductPageService;
    private readonly ProductItemService _ProductItemService;

    #region DTO Products

    /// <summary>
    /// The toolkit generates KeyBoardHeight, KeyBoardRowHeight and SubProductPageWidth from these
    /// three fields. The constructor writes the fields directly (550, 92 and 124), so no change
    /// notification fires for those starting values.
    /// </summary>
    [ObservableProperty]
    private int _KeyBoardHeight;

    [ObservableProperty]
    private int _KeyBoardRowHeight;

    [ObservableProperty]
    private int _SubProductPageWidth;


    /// <summary>
    /// Read-only access to the injected services; DispatchProductItems, RefreshStockProperties and
    /// GetProductPageManager go through these properties rather than the fields.
    /// </summary>
    public ProductService ProductService => _ProductService;
    public SalesOrderService SalesOrderService => _SalesOrderService;
    public SalesOrderDetailService SalesOrderDetailService => _SalesOrderDetailService;
    public SystemConfigurationStateService SystemConfigurationStateService => _SystemConfigurationStateService;
    public ProductPageService ProductPageService => _ProductPageService;
    public ProductItemService ProductItemService => _ProductItemService;

    /// <summary>
    /// Grid dimensions, overwritten by the constructor arguments before the matrix is allocated.
    /// They must stay equal to the matrix size: the clearing loop in DispatchProductItems indexes
    /// the matrix by these values while placement uses the matrix's own lengths, and reassigning
    /// them does not resize the matrix.
    /// </summary>
    public int RowLength = 10;
    public int ColLength = 5;
    /// <summary>
    /// Column numbers 0 to 4 exposed as settable properties, matching the five default grid
    /// columns.
    /// </summary>
    public int KeyBoardColumn0 { get; set; } = 0;
    public int KeyBoardColumn1 { get; set; } = 1;
    public int KeyBoardColumn2 { get; set; } = 2;
    public int KeyBoardColumn3 { get; set; } = 3;
    public int KeyBoardColumn4 { get; set; } = 4;

    #region ProductHolders
    /// <summary>
    /// Rebuilt by every DispatchProductItems call: emptied first, then given each cell that
    /// received an item on the current page, in the order the service returns the items.
    /// </summary>
    public ObservableCollection<ProductItemHolder> ProductItemHoldersWithProductItem { get; private set; } = new ObservableCollection<ProductItemHolder>();

    #endregion

    #endregion

    #region Page

    /// <summary>
    /// Starts as a newly constructed ProductPage rather than null, so DispatchProductItems takes
    /// its placement branch even before a page is assigned; the ProductPage setter replaces it and
    /// may set it to null.
    /// </summary>
    private ProductPage _ProductPage = new ProductPage();
    #endregion

    #region Constructors
    /// <summary>
    /// Builds every cell up front, with rowLength and colLength defaulting to 10 and 5. The fifty
    /// shortcut assignments below index rows 0 to 9 and columns 0 to 4 directly. Smaller dimensions
    /// therefore throw IndexOutOfRangeException, and larger ones leave the extra cells reachable
    /// only through ProductItemHolderMatrix and ProductItemHolders.
    /// </summary>
    public ProductPageHolder(
        ProductPageService productPageService,
        ProductItemService productItemService,
        ProductService productService,
        SalesOrderService salesOrderService,
        SalesOrderDetailService salesOrderDetailService,
        SystemConfigurationStateService systemConfigurationStateService,
        int rowLength = 10,
        int colLength = 5
        )
    {
        // Assigned before the matrix is allocated, because the allocation and the fill loops read
        // these fields.
        RowLength = rowLength;
        ColLength = colLength;

        _ProductPageService = productPageService;
        _ProductItemService = productItemService;
        _ProductService = productService;
        _SalesOrderService = salesOrderService;
        _SalesOrderDetailService = salesOrderDetailService;
        _SystemConfigurationStateService = systemConfigurationStateService;

        ProductItemHolderMatrix = new ProductItemHolder[RowLength, ColLength];

        // Flat list filled in row-major order alongside the matrix, so position r * ColLength + c
        // holds cell [r, c]. In the default 10 by 5 grid, cell [2, 3] sits at position 13.
        ProductItemHolders = new ObservableCollection<ProductItemHolder>();
        _KeyBoardHeight = 550;
        _KeyBoardRowHeight = 92;
        _SubProductPageWidth = 124;

        for (int r = 0; r < RowLength; r++)
        {
            for (int c = 0; c < ColLength; c++)
            {
                // Each cell gets its own row and column and a back-reference to this holder. The
                // matrix and the list share the same instance, so a change made to a cell through
                // either is seen through the other.
                ProductItemHolderMatrix[r, c] = new ProductItemHolder(_ProductService, _SystemConfigurationStateService, _ProductPageService, _ProductItemService, r, c, this);
                ProductItemHolders.Add(ProductItemHolderMatrix[r, c]);
            }
        }

        // The shortcut fields point at the same instances as the matrix. They are written
        // directly, bypassing the property setters, so no PropertyChanged fires during
        // construction.
        _ProductItemHolder_0_0 = ProductItemHolderMatrix[0, 0];
        _ProductItemHolder_0_1 = ProductItemHolderMatrix[0, 1];
        _ProductItemHolder_0_2 = ProductItemHolderMatrix[0, 2];
        _ProductItemHolder_0_3 = ProductItemHolderMatrix[0, 3];
        _ProductItemHolder_0_4 = ProductItemHolderMatrix[0, 4];
        _ProductItemHolder_1_0 = ProductItemHolderMatrix[1, 0];
        _ProductItemHolder_1_1 = ProductItemHolderMatrix[1, 1];
        _ProductItemHolder_1_2 = ProductItemHolderMatrix[1, 2];
        _ProductItemHolder_1_3 = ProductItemHolderMatrix[1, 3];
        _ProductItemHolder_1_4 = ProductItemHolderMatrix[1, 4];
        _ProductItemHolder_2_0 = ProductItemHolderMatrix[2, 0];
        _ProductItemHolder_2_1 = ProductItemHolderMatrix[2, 1];
        _ProductItemHolder_2_2 = ProductItemHolderMatrix[2, 2];
        _ProductItemHolder_2_3 = ProductItemHolderMatrix[2, 3];
        _ProductItemHolder_2_4 = ProductItemHolderMatrix[2, 4];
        _ProductItemHolder_3_0 = ProductItemHolderMatrix[3, 0];
        _ProductItemHolder_3_1 = ProductItemHolderMatrix[3, 1];
        _ProductItemHolder_3_2 = ProductItemHolderMatrix[3, 2];
        _ProductItemHolder_3_3 = ProductItemHolderMatrix[3, 3];
        _ProductItemHolder_3_4 = ProductItemHolderMatrix[3, 4];
        _ProductItemHolder_4_0 = ProductItemHolderMatrix[4, 0];
        _ProductItemHolder_4_1 = ProductItemHolderMatrix[4, 1];
        _ProductItemHolder_4_2 = ProductItemHolderMatrix[4, 2];
        _ProductItemHolder_4_3 = ProductItemHolderMatrix[4, 3];
        _ProductItemHolder_4_4 = ProductItemHolderMatrix[4, 4];
        _ProductItemHolder_5_0 = ProductItemHolderMatrix[5, 0];
        _ProductItemHolder_5_1 = ProductItemHolderMatrix[5, 1];
        _ProductItemHolder_5_2 = ProductItemHolderMatrix[5, 2];
        _ProductItemHolder_5_3 = ProductItemHolderMatrix[5, 3];
        _ProductItemHolder_5_4 = ProductItemHolderMatrix[5, 4];
        _ProductItemHolder_6_0 = ProductItemHolderMatrix[6, 0];
        _ProductItemHolder_6_1 = ProductItemHolderMatrix[6, 1];
        _ProductItemHolder_6_2 = ProductItemHolderMatrix[6, 2];
        _ProductItemHolder_6_3 = ProductItemHolderMatrix[6, 3];
        _ProductItemHolder_6_4 = ProductItemHolderMatrix[6, 4];
        _ProductItemHolder_7_0 = ProductItemHolderMatrix[7, 0];
        _ProductItemHolder_7_1 = ProductItemHolderMatrix[7, 1];
        _ProductItemHolder_7_2 = ProductItemHolderMatrix[7, 2];
        _ProductItemHolder_7_3 = ProductItemHolderMatrix[7, 3];
        _ProductItemHolder_7_4 = ProductItemHolderMatrix[7, 4];
        _ProductItemHolder_8_0 = ProductItemHolderMatrix[8, 0];
        _ProductItemHolder_8_1 = ProductItemHolderMatrix[8, 1];
        _ProductItemHolder_8_2 = ProductItemHolderMatrix[8, 2];
        _ProductItemHolder_8_3 = ProductItemHolderMatrix[8, 3];
        _ProductItemHolder_8_4 = ProductItemHolderMatrix[8, 4];
        _ProductItemHolder_9_0 = ProductItemHolderMatrix[9, 0];
        _ProductItemHolder_9_1 = ProductItemHolderMatrix[9, 1];
        _ProductItemHolder_9_2 = ProductItemHolderMatrix[9, 2];
        _ProductItemHolder_9_3 = ProductItemHolderMatrix[9, 3];
        _ProductItemHolder_9_4 = ProductItemHolderMatrix[9, 4];
    }


    /// <summary>
    /// Row-by-column grid of cells, allocated once in the constructor. DispatchProductItems and
    /// LoadProductItemsAsync take the rows-per-page count from its first dimension.
    /// </summary>
    public ProductItemHolder[,] ProductItemHolderMatrix { get; private set; }

    /// <summary>
    /// Every cell in row-major order; RefreshStockProperties searches it by product id and
    /// GetProductItemHoldersOrderByIndex filters or copies it.
    /// </summary>
    public ObservableCollection<ProductItemHolder> ProductItemHolders { get; private set; }

    /// <summary>
    /// Returns a new list on each call. With onlyProductItems true, only cells holding a
    /// ProductItem are kept, sorted by Index. With false, all cells come back in construction order
    /// without sorting.
    /// </summary>
    private List<ProductItemHolder> GetProductItemHoldersOrderByIndex(bool onlyProductItems)
    {
        if (onlyProductItems)
        {
            return ProductItemHolders.Where(it => it.ProductItem is not null).OrderBy(it => it.Index).ToList();
        }
        else
        {
            return ProductItemHolders.ToList();
        }
    }
    #endregion

    #region Properties
    #region Shortcut properties for Target Row*Col matrix access

    #region Row 0

    /// <summary>
    /// Each shortcut property returns the cell at its row and column. Its setter replaces only the
    /// shortcut field and raises PropertyChanged; the matrix and ProductItemHolders keep the
    /// original cell, so dispatching never reaches a replaced value.
    /// </summary>
    public ProductItemHolder ProductItemHolder_0_0 { get => _ProductItemHolder_0_0; set { _ProductItemHolder_0_0 = value; OnPropertyChanged(nameof(ProductItemHolder_0_0)); } }

    public ProductItemHolder ProductItemHolder_0_1 { get => _ProductItemHolder_0_1; set { _ProductItemHolder_0_1 = value; OnPropertyChanged(nameof(ProductItemHolder_0_1)); } }

    public ProductItemHolder ProductItemHolder_0_2 { get => _ProductItemHolder_0_2; set { _ProductItemHolder_0_2 = value; OnPropertyChanged(nameof(ProductItemHolder_0_2)); } }

    public ProductItemHolder ProductItemHolder_0_3 { get => _ProductItemHolder_0_3; set { _ProductItemHolder_0_3 = value; OnPropertyChanged(nameof(ProductItemHolder_0_3)); } }

    public ProductItemHolder ProductItemHolder_0_4 { get => _ProductItemHolder_0_4; set { _ProductItemHolder_0_4 = value; OnPropertyChanged(nameof(ProductItemHolder_0_4)); } }
    #endregion

    #region Row 1

    public ProductItemHolder ProductItemHolder_1_0 { get => _ProductItemHolder_1_0; set { _ProductItemHolder_1_0 = value; OnPropertyChanged(nameof(ProductItemHolder_1_0)); } }

    public ProductItemHolder ProductItemHolder_1_1 { get => _ProductItemHolder_1_1; set { _ProductItemHolder_1_1 = value; OnPropertyChanged(nameof(ProductItemHolder_1_1)); } }

    public ProductItemHolder ProductItemHolder_1_2 { get => _ProductItemHolder_1_2; set { _ProductItemHolder_1_2 = value; OnPropertyChanged(nameof(ProductItemHolder_1_2)); } }

    public ProductItemHolder ProductItemHolder_1_3 { get => _ProductItemHolder_1_3; set { _ProductItemHolder_1_3 = value; OnPropertyChanged(nameof(ProductItemHolder_1_3)); } }

    public ProductItemHolder ProductItemHolder_1_4 { get => _ProductItemHolder_1_4; set { _ProductItemHolder_1_4 = value; OnPropertyChanged(nameof(ProductItemHolder_1_4)); } }
    #endregion

    #region Row 2

    public ProductItemHolder ProductItemHolder_2_0 { get => _ProductItemHolder_2_0; set { _ProductItemHolder_2_0 = value; OnPropertyChanged(nameof(ProductItemHolder_2_0)); } }

    public ProductItemHolder ProductItemHolder_2_1 { get => _ProductItemHolder_2_1; set { _ProductItemHolder_2_1 = value; OnPropertyChanged(nameof(ProductItemHolder_2_1)); } }

    public ProductItemHolder ProductItemHolder_2_2 { get => _ProductItemHolder_2_2; set { _ProductItemHolder_2_2 = value; OnPropertyChanged(nameof(ProductItemHolder_2_2)); } }

    public ProductItemHolder ProductItemHolder_2_3 { get => _ProductItemHolder_2_3; set { _ProductItemHolder_2_3 = value; OnPropertyChanged(nameof(ProductItemHolder_2_3)); } }

    public ProductItemHolder ProductItemHolder_2_4 { get => _ProductItemHolder_2_4; set { _ProductItemHolder_2_4 = value; OnPropertyChanged(nameof(ProductItemHolder_2_4)); } }
    #endregion

    #region Row 3

    public ProductItemHolder ProductItemHolder_3_0 { get => _ProductItemHolder_3_0; set { _ProductItemHolder_3_0 = value; OnPropertyChanged(nameof(ProductItemHolder_3_0)); } }

    public ProductItemHolder ProductItemHolder_3_1 { get => _ProductItemHolder_3_1; set { _ProductItemHolder_3_1 = value; OnPropertyChanged(nameof(ProductItemHolder_3_1)); } }

    public ProductItemHolder ProductItemHolder_3_2 { get => _ProductItemHolder_3_2; set { _ProductItemHolder_3_2 = value; OnPropertyChanged(nameof(ProductItemHolder_3_2)); } }

    public ProductItemHolder ProductItemHolder_3_3 { get => _ProductItemHolder_3_3; set { _ProductItemHolder_3_3 = value; OnPropertyChanged(nameof(ProductItemHolder_3_3)); } }

    public ProductItemHolder ProductItemHolder_3_4 { get => _ProductItemHolder_3_4; set { _ProductItemHolder_3_4 = value; OnPropertyChanged(nameof(ProductItemHolder_3_4)); } }
    #endregion

    #region Row 4

    public ProductItemHolder ProductItemHolder_4_0 { get => _ProductItemHolder_4_0; set { _ProductItemHolder_4_0 = value; OnPropertyChanged(nameof(ProductItemHolder_4_0)); } }

    public ProductItemHolder ProductItemHolder_4_1 { get => _ProductItemHolder_4_1; set { _ProductItemHolder_4_1 = value; OnPropertyChanged(nameof(ProductItemHolder_4_1)); } }

    public ProductItemHolder ProductItemHolder_4_2 { get => _ProductItemHolder_4_2; set { _ProductItemHolder_4_2 = value; OnPropertyChanged(nameof(ProductItemHolder_4_2)); } }

    public ProductItemHolder ProductItemHolder_4_3 { get => _ProductItemHolder_4_3; set { _ProductItemHolder_4_3 = value; OnPropertyChanged(nameof(ProductItemHolder_4_3)); } }

    public ProductItemHolder ProductItemHolder_4_4 { get => _ProductItemHolder_4_4; set { _ProductItemHolder_4_4 = value; OnPropertyChanged(nameof(ProductItemHolder_4_4)); } }
    #endregion

    #region Row 5

    public ProductItemHolder ProductItemHolder_5_0 { get => _ProductItemHolder_5_0; set { _ProductItemHolder_5_0 = value; OnPropertyChanged(nameof(ProductItemHolder_5_0)); } }

    public ProductItemHolder ProductItemHolder_5_1 { get => _ProductItemHolder_5_1; set { _ProductItemHolder_5_1 = value; OnPropertyChanged(nameof(ProductItemHolder_5_1)); } }

    public ProductItemHolder ProductItemHolder_5_2 { get => _ProductItemHolder_5_2; set { _ProductItemHolder_5_2 = value; OnPropertyChanged(nameof(ProductItemHolder_5_2)); } }

    public ProductItemHolder ProductItemHolder_5_3 { get => _ProductItemHolder_5_3; set { _ProductItemHolder_5_3 = value; OnPropertyChanged(nameof(ProductItemHolder_5_3)); } }

    public ProductItemHolder ProductItemHolder_5_4 { get => _ProductItemHolder_5_4; set { _ProductItemHolder_5_4 = value; OnPropertyChanged(nameof(ProductItemHolder_5_4)); } }
    #endregion

    #region Row 6

    public ProductItemHolder ProductItemHolder_6_0 { get => _ProductItemHolder_6_0; set { _ProductItemHolder_6_0 = value; OnPropertyChanged(nameof(ProductItemHolder_6_0)); } }

    public ProductItemHolder ProductItemHolder_6_1 { get => _ProductItemHolder_6_1; set { _ProductItemHolder_6_1 = value; OnPropertyChanged(nameof(ProductItemHolder_6_1)); } }

    public ProductItemHolder ProductItemHolder_6_2 { get => _ProductItemHolder_6_2; set { _ProductItemHolder_6_2 = value; OnPropertyChanged(nameof(ProductItemHolder_6_2)); } }

    public ProductItemHolder ProductItemHolder_6_3 { get => _ProductItemHolder_6_3; set { _ProductItemHolder_6_3 = value; OnPropertyChanged(nameof(ProductItemHolder_6_3)); } }

    public ProductItemHolder ProductItemHolder_6_4 { get => _ProductItemHolder_6_4; set { _ProductItemHolder_6_4 = value; OnPropertyChanged(nameof(ProductItemHolder_6_4)); } }
    #endregion

    #region Row 7

    public ProductItemHolder ProductItemHolder_7_0 { get => _ProductItemHolder_7_0; set { _ProductItemHolder_7_0 = value; OnPropertyChanged(nameof(ProductItemHolder_7_0)); } }

    public ProductItemHolder ProductItemHolder_7_1 { get => _ProductItemHolder_7_1; set { _ProductItemHolder_7_1 = value; OnPropertyChanged(nameof(ProductItemHolder_7_1)); } }

    public ProductItemHolder ProductItemHolder_7_2 { get => _ProductItemHolder_7_2; set { _ProductItemHolder_7_2 = value; OnPropertyChanged(nameof(ProductItemHolder_7_2)); } }

    public ProductItemHolder ProductItemHolder_7_3 { get => _ProductItemHolder_7_3; set { _ProductItemHolder_7_3 = value; OnPropertyChanged(nameof(ProductItemHolder_7_3)); } }

    public ProductItemHolder ProductItemHolder_7_4 { get => _ProductItemHolder_7_4; set { _ProductItemHolder_7_4 = value; OnPropertyChanged(nameof(ProductItemHolder_7_4)); } }
    #endregion

    #region Row 8

    public ProductItemHolder ProductItemHolder_8_0 { get => _ProductItemHolder_8_0; set { _ProductItemHolder_8_0 = value; OnPropertyChanged(nameof(ProductItemHolder_8_0)); } }

    public ProductItemHolder ProductItemHolder_8_1 { get => _ProductItemHolder_8_1; set { _ProductItemHolder_8_1 = value; OnPropertyChanged(nameof(ProductItemHolder_8_1)); } }

    public ProductItemHolder ProductItemHolder_8_2 { get => _ProductItemHolder_8_2; set { _ProductItemHolder_8_2 = value; OnPropertyChanged(nameof(ProductItemHolder_8_2)); } }

    public ProductItemHolder ProductItemHolder_8_3 { get => _ProductItemHolder_8_3; set { _ProductItemHolder_8_3 = value; OnPropertyChanged(nameof(ProductItemHolder_8_3)); } }

    public ProductItemHolder ProductItemHolder_8_4 { get => _ProductItemHolder_8_4; set { _ProductItemHolder_8_4 = value; OnPropertyChanged(nameof(ProductItemHolder_8_4)); } }
    #endregion

    #region Row 9

    public ProductItemHolder ProductItemHolder_9_0 { get => _ProductItemHolder_9_0; set { _ProductItemHolder_9_0 = value; OnPropertyChanged(nameof(ProductItemHolder_9_0)); } }

    public ProductItemHolder ProductItemHolder_9_1 { get => _ProductItemHolder_9_1; set { _ProductItemHolder_9_1 = value; OnPropertyChanged(nameof(ProductItemHolder_9_1)); } }

    public ProductItemHolder ProductItemHolder_9_2 { get => _ProductItemHolder_9_2; set { _ProductItemHolder_9_2 = value; OnPropertyChanged(nameof(ProductItemHolder_9_2)); } }

    public ProductItemHolder ProductItemHolder_9_3 { get => _ProductItemHolder_9_3; set { _ProductItemHolder_9_3 = value; OnPropertyChanged(nameof(ProductItemHolder_9_3)); } }

    public ProductItemHolder ProductItemHolder_9_4 { get => _ProductItemHolder_9_4; set { _ProductItemHolder_9_4 = value; OnPropertyChanged(nameof(ProductItemHolder_9_4)); } }
    #endregion

    #region Shortcut backing fields

    /// <summary>
    /// Backing fields for the shortcut properties, filled in the constructor from
    /// ProductItemHolderMatrix.
    /// </summary>
    private ProductItemHolder _ProductItemHolder_0_0;

    private ProductItemHolder _ProductItemHolder_0_1;

    private ProductItemHolder _ProductItemHolder_0_2;

    private ProductItemHolder _ProductItemHolder_0_3;

    private ProductItemHolder _ProductItemHolder_0_4;

    private ProductItemHolder _ProductItemHolder_1_0;

    private ProductItemHolder _ProductItemHolder_1_1;

    private ProductItemHolder _ProductItemHolder_1_2;

    private ProductItemHolder _ProductItemHolder_1_3;

    private ProductItemHolder _ProductItemHolder_1_4;

    private ProductItemHolder _ProductItemHolder_2_0;

    private ProductItemHolder _ProductItemHolder_2_1;

    private ProductItemHolder _ProductItemHolder_2_2;

    private ProductItemHolder _ProductItemHolder_2_3;

    private ProductItemHolder _ProductItemHolder_2_4;

    private ProductItemHolder _ProductItemHolder_3_0;

    private ProductItemHolder _ProductItemHolder_3_1;

    private ProductItemHolder _ProductItemHolder_3_2;

    private ProductItemHolder _ProductItemHolder_3_3;

    private ProductItemHolder _ProductItemHolder_3_4;

    private ProductItemHolder _ProductItemHolder_4_0;

    private ProductItemHolder _ProductItemHolder_4_1;

    private ProductItemHolder _ProductItemHolder_4_2;

    private ProductItemHolder _ProductItemHolder_4_3;

    private ProductItemHolder _ProductItemHolder_4_4;

    private ProductItemHolder _ProductItemHolder_5_0;

    private ProductItemHolder _ProductItemHolder_5_1;

    private ProductItemHolder _ProductItemHolder_5_2;

    private ProductItemHolder _ProductItemHolder_5_3;

    private ProductItemHolder _ProductItemHolder_5_4;

    private ProductItemHolder _ProductItemHolder_6_0;

    private ProductItemHolder _ProductItemHolder_6_1;

    private ProductItemHolder _ProductItemHolder_6_2;

    private ProductItemHolder _ProductItemHolder_6_3;

    private ProductItemHolder _ProductItemHolder_6_4;

    private ProductItemHolder _ProductItemHolder_7_0;

    private ProductItemHolder _ProductItemHolder_7_1;

    private ProductItemHolder _ProductItemHolder_7_2;

    private ProductItemHolder _ProductItemHolder_7_3;

    private ProductItemHolder _ProductItemHolder_7_4;

    private ProductItemHolder _ProductItemHolder_8_0;

    private ProductItemHolder _ProductItemHolder_8_1;

    private ProductItemHolder _ProductItemHolder_8_2;

    private ProductItemHolder _ProductItemHolder_8_3;

    private ProductItemHolder _ProductItemHolder_8_4;

    private ProductItemHolder _ProductItemHolder_9_0;

    private ProductItemHolder _ProductItemHolder_9_1;

    private ProductItemHolder _ProductItemHolder_9_2;

    private ProductItemHolder _ProductItemHolder_9_3;

    private ProductItemHolder _ProductItemHolder_9_4;
    #endregion
    #endregion
    /// <summary>
    /// True when a page with items lies below the current one, or when CanDownPage allows paging on
    /// up to index 5 (PageCount - 1) even past the last page with items. Example: with MaxPageIndex
    /// 1, CanDownPage true and index 3, the result is still true because 3 &lt; 5.
    /// </summary>
    public bool HasDownPage => CurrentPageIndex < MaxPageIndex || (CanDownPage && CurrentPageIndex < PageCount - 1);
    /// <summary>
    /// Index 0 is the first page, so any higher index has a page above it.
    /// </summary>
    public bool HasUpPage => CurrentPageIndex > 0;

    // SetInitialPriceType changes the price type without calling DispatchProductItems
    internal void SetInitialPriceType(int priceType) { _CurrentPriceType = priceType; OnPropertyChanged(nameof(CurrentPriceType)); OnPropertyChanged(nameof(DisplayedPriceType)); OnPropertyChanged(nameof(IsStandardPriceType)); }

    /// <summary>
    /// Backing value for CurrentPriceType, passed to every cell's Clear and RefreshProperties call
    /// during dispatch.
    /// </summary>
    private int _CurrentPriceType;
    public int CurrentPriceType
    {
        get => _CurrentPriceType;
        // Order matters here: the field must hold the new type before DispatchProductItems runs,
        // because dispatch reads CurrentPriceType for every cell it clears and fills.
        set { SetInitialPriceType(value); DispatchProductItems(); }
    }

    private bool _CanDownPage;
    /// <summary>
    /// When set, PageCount is fixed at 6 and HasDownPage allows indexes up to 5 even beyond
    /// MaxPageIndex. The setter announces only CanDownPage; HasDownPage, PageCount and
    /// DownPageNumber are announced again only when CurrentPageIndex is next set.
    /// </summary>
    public bool CanDownPage
    {
        get => _CanDownPage;
        set
        {
            _CanDownPage = value;
            OnPropertyChanged(nameof(CanDownPage));
        }
    }

    /// <summary>
    /// Asks the system configuration service for the product page configuration on every call;
    /// nothing is cached here.
    /// </summary>
    public ProductPageConfigurationStateManager GetProductPageManager()
    {
        return SystemConfigurationStateService.GetProductPageSystemConfiguration();
    }

    // Navigation Page
    private int _CurrentPageIndex;
    /// <summary>
    /// No range check is made, so any int is accepted. Every set, even to the same value,
    /// re-dispatches the grid, announces all paging properties and starts a stock refresh.
    /// </summary>
    public int CurrentPageIndex
    {
        get => _CurrentPageIndex;
        set
        {
            _CurrentPageIndex = value;
            // Dispatch runs before the notifications, so by the time listeners hear about the new
            // index the cells already hold its items.
            DispatchProductItems();
            OnPropertyChanged(nameof(CurrentPageIndex));
            OnPropertyChanged(nameof(HasUpPage));
            OnPropertyChanged(nameof(HasDownPage));
            OnPropertyChanged(nameof(UpPageNumber));
            OnPropertyChanged(nameof(DownPageNumber));
            OnPropertyChanged(nameof(CurrentPageNumber));
            OnPropertyChanged(nameof(PageCount));
            // Started without being awaited (async void). It runs after dispatch, so the cells it
            // searches already hold the new page's items.
            RefreshStockProperties();
        }
    }

    /// <summary>
    /// One-based number of the page above, which works out to CurrentPageIndex itself. Example:
    /// index 3 (page 4) gives 3, while index 0 would give 0 and is raised to 1.
    /// </summary>
    public int UpPageNumber
    {
        get
        {
            var upPageNumber = (CurrentPageIndex - 1) + 1;
            return upPageNumber == 0 ? 1 : upPageNumber;
        }
    }

    /// <summary>
    /// One-based number of the page below, CurrentPageIndex + 2, capped at 6 when CanDownPage is
    /// set and at PageCount otherwise. Example: index 1 with PageCount 3 gives 3, and index 2 gives
    /// 4, which is capped to 3.
    /// </summary>
    public int DownPageNumber
    {
        get
        {
            var downPageNumber = (CurrentPageIndex + 1) + 1;
            if (CanDownPage)
                return downPageNumber >= 6 ? 6 : downPageNumber;
            else
                return downPageNumber >= PageCount ? PageCount : downPageNumber;
        }
    }

    /// <summary>
    /// Six pages when CanDownPage is set; otherwise one page per index up to MaxPageIndex, so
    /// MaxPageIndex 2 gives 3.
    /// </summary>
    public int PageCount
    {
        get
        {
            if (CanDownPage)
            {
                return 6;
            }
            else
            {
                return MaxPageIndex + 1;
            }
        }
    }

    /// <summary>
    /// One-based page number for display.
    /// </summary>
    public int CurrentPageNumber => CurrentPageIndex + 1;

    /// <summary>
    /// Highest page index that holds items, computed by LoadProductItemsAsync. It can be set from
    /// outside, and changes to it raise no notification.
    /// </summary>
    public int MaxPageIndex { get; set; }

    /// <summary>
    /// Refreshes the stock-related properties on all product item holders for the current page by fetching the latest product lines from the server.
    /// </summary>
    public async void RefreshStockProperties()
    {
        // Because the method is async void, no caller can observe an exception escaping it, so the
        // whole body sits inside the try.
        try
        {
            // refreshStock is passed as false. The returned lines supply the stock quantity,
            // pending orders and out-of-stock action for each product.
            var productLineResult = await SalesOrderService.GetProductLinesAsync(refreshStock: false);
            if (productLineResult?.ProductLines != null)
            {
                foreach (var pl in productLineResult.ProductLines)
                {
                    // Lines not bound to stock are skipped, so their cells keep whatever stock
                    // values they already had.
                    if (!pl.IsStockBinding) continue;
                    // Only the first cell whose ProductItem has this product id is updated, so a
                    // product shown in two cells gets new values in one of them. Cells without a
                    // ProductItem never match, because of the null-conditional.
                    var piH = ProductItemHolders.Where(piH => piH.ProductItem?.ProductId == pl.ProductId).FirstOrDefault();
                    if (piH?.ProductItem != null)
                    {
                        // pendingCount is fixed at 0, so PendingOrdersQty receives the line's
                        // value unchanged.
                        decimal pendingCount = 0;
                        piH.ProductItem.QtyInStock = pl.QtyInStock;
                        piH.ProductItem.PendingOrdersQty = pl.PendingOrdersQty + pendingCount;
                        piH.ProductItem.OutOfStockAction = pl.OutOfStockAction;
                        // The item's fields are written first, so the cell's own refresh reads the
                        // new values.
                        piH.RefreshStockProperties();
                    }
                }
            }
        }
        catch
        {
            // If we fail to get stock data, we will just leave the existing values
        }
    }

    /// <summary>
    /// Redraws the grid for CurrentPageIndex. Item rows are absolute across all pages, and the page
    /// window covers rows CurrentPageIndex * rows up to, but not including, that value plus rows.
    /// Example: with 10 rows per page and index 2, items with Row 20 to 29 are shown, and an item
    /// at Row 23, Column 4 lands in cell [3, 4].
    /// </summary>
    public void DispatchProductItems()
    {
        // Moves the ProductItems of the current page to their respective positions in the product item holder matrix
        ProductItemHoldersWithProductItem.Clear();

        // Clear
        for (int i = 0; i < RowLength; i++)
        {
            for (int j = 0; j < ColLength; j++)
            {
                var productItemHolder = ProductItemHolderMatrix[i, j];
                if (productItemHolder != null)
                {
                    // Every cell is cleared with the current price type first, so cells with no
                    // item on this page come up empty rather than showing the previous page's
                    // items.
                    productItemHolder.Clear(CurrentPriceType);
                }
            }
        }

        // With a null page the grid is only cleared.
        if (ProductPage != null)
        {
            // Items are fetched from the service again on every dispatch.
            var productItems = ProductItemService.GetProductItems(_ProductPage);

            var rows = ProductItemHolderMatrix.GetLength(0);
            var cols = ProductItemHolderMatrix.GetLength(1);
            // First absolute row of this page, and first row of the next page, which is excluded
            // from the window.
            int currentPageRowIndex = CurrentPageIndex * rows;
            int currentPageRowLowerIndex = CurrentPageIndex * rows + rows;

            foreach (var productItem in productItems)
            {
                if (productItem.Row >= currentPageRowIndex && productItem.Row < currentPageRowLowerIndex)
                {
                    // Converts the absolute row into a matrix row from 0 to rows - 1.
                    var r = productItem.Row - (CurrentPageIndex * rows);

                    // Given the window test, r is below rows on every pass. The column test drops
                    // items whose Column lies outside the grid, such as Column 5 when there are 5
                    // columns.
                    if (r < rows && productItem.Column < cols)
                    {
                        // An exception from one cell's refresh is ignored, so the remaining items
                        // on the page still get placed.
                        try
                        {
                            ProductItemHolderMatrix[r, productItem.Column].RefreshProperties(productItem, CurrentPriceType);
                        }
                        catch (Exception)
                        {
                        }
                        // The cell is added once per placed item. If two items share a cell, that
                        // cell is listed twice and the later item's refresh is the one that took
                        // effect last.
                        ProductItemHoldersWithProductItem.Add(ProductItemHolderMatrix[r, productItem.Column]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Assigning a page loads it. A different instance jumps back to page index 0, while
    /// reassigning the same instance reloads its items and stays on the current index. Assigning
    /// null stores null without touching the cells, which keep their contents until the next
    /// dispatch clears them.
    /// </summary>
    public ProductPage? ProductPage
    {
        get { return _ProductPage; }
        set
        {
            // Reference equality decides whether this counts as a new page, regardless of the
            // page's contents.
            var changedPage = !ReferenceEquals(_ProductPage, value);

            _ProductPage = value;
            if (_ProductPage != null)
                LoadProductItemsAsync(changedPage);
            OnPropertyChanged(nameof(ProductPage));
        }
    }

    /// <summary>
    /// Runs synchronously and returns nothing. It finds the highest item Row, turns it into a row
    /// count, divides that by the rows per page rounding up, and subtracts one to get MaxPageIndex.
    /// </summary>
    private void LoadProductItemsAsync(bool gotoPageIndex0)
    {
        var productItems = ProductItemService.GetProductItems(_ProductPage);
        var rows = ProductItemHolderMatrix.GetLength(0);

        // Starts at 0, so an empty item list and items all on row 0 both count as one row.
        var lastIndex = 0;
        foreach (var productItem in productItems)
        {
            if (productItem.Row > lastIndex)
                lastIndex = productItem.Row;
        }
        lastIndex++;
        // Ceiling division minus one. With 10 rows per page, a highest Row of 23 gives a count of
        // 24 and 24 / 10 = 2 with a remainder, so MaxPageIndex is 2. A highest Row of 19 gives 20,
        // so 2 - 1 = 1. No items gives a count of 1, so MaxPageIndex is 0.
        MaxPageIndex = (lastIndex / rows) + (lastIndex % rows == 0 ? -1 : 0);
        // Setting CurrentPageIndex, even to its own value, is what triggers dispatch and the
        // notifications. When the same page is reloaded with fewer pages, the old index is kept
        // and is not clamped to the new MaxPageIndex.
        if (gotoPageIndex0)
            CurrentPageIndex = 0;
        else
            CurrentPageIndex = CurrentPageIndex;
    }
    #endregion

    #region IsVisible
    private bool _IsVisible;

    /// <summary>
    /// Raises PropertyChanged only when the value actually changes.
    /// </summary>
    public bool IsVisible
    {
        get { return _IsVisible; }
        set
        {
            if (_IsVisible == value)
                return;
            _IsVisible = value;
            OnPropertyChanged(nameof(IsVisible));
        }
    }
    #endregion

    #region UpPage / DownPage commands
    /// <summary>
    /// The toolkit generates UpPageCommand from this method. At index 0 it does nothing; otherwise
    /// it steps back one page through the CurrentPageIndex setter, which redraws the grid.
    /// </summary>
    [RelayCommand]
    public void UpPage()
    {
        if (HasUpPage)
            CurrentPageIndex = CurrentPageIndex - 1;
    }

    /// <summary>
    /// The toolkit generates DownPageCommand from this method. It moves forward only while
    /// HasDownPage holds, so the index stops at MaxPageIndex, or at the larger of MaxPageIndex and
    /// 5 when CanDownPage is set.
    /// </summary>
    [RelayCommand]
    public void DownPage()
    {
        if (HasDownPage)
            CurrentPageIndex = CurrentPageIndex + 1;
    }
    #endregion
}
