/*
 * Backs a dialog of actions for a single key on a product page grid. Each command either opens a
 * follow-up dialog or workflow, or acts at once. On success it updates
 * ProductItemHolder.ProductItem, closes the dialog and reports through Callback with a success
 * flag, an EKeyMenu value naming the kind of change, and the same holder, so the caller decides
 * how to redraw or move keys. Success paths close the dialog before invoking the callback, and
 * several of them call RefreshProperties so the holder reflects its new item. Deletion calls one
 * of two APIs depending on the page type, and a failure brings up a retry-or-abort prompt.
 */
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class KeyMenuFormDialogModel : BaseBusinessDialogViewModel
{
    #region Observables properties

    /// <summary>
    /// The CommunityToolkit generator turns each field here into a public property with change
    /// notification, for example Title from _title.
    /// </summary>
    [ObservableProperty]
    private LayoutOptions _verticalOptions;

    [ObservableProperty]
    private string _title;

    [ObservableProperty]
    private string _message;

    [ObservableProperty]
    private bool _isKeyExisting;

    /// <summary>
    /// The key being edited; commands replace or modify its ProductItem and hand this same instance
    /// back through Callback.
    /// </summary>
    [ObservableProperty]
    private ProductItemHolder _productItemHolder;

    /// <summary>
    /// The page the key belongs to; it supplies the page id for new items, the page type used to
    /// filter link targets, and the choice of delete API.
    /// </summary>
    [ObservableProperty]
    private ProductPage _productPage;
    #endregion

    #region Constructor(s)
    /// <summary>
    /// Assigns the backing fields directly, so no property change notifications are raised during
    /// construction.
    /// </summary>
    public KeyMenuFormDialogModel(ViewModelService viewModelService, string title, string message, bool isKeyExisting, ProductItemHolder productItemHolder, ProductPage productPage)
        : base(viewModelService)
    {
        _title = title;
        _message = message;
        _isKeyExisting = isKeyExisting;
        _productItemHolder = productItemHolder;
        _productPage = productPage;
        _verticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }
    #endregion

    #region Public properties
    /// <summary>
    /// The first argument is false only from Cancel and true otherwise. EKeyMenu is Add for new or
    /// existing products, OneMoveOnly after a copy, ManyMove for a move, Delete after a deletion or
    /// an aborted one, and Normal for the rest. When null, results are dropped.
    /// </summary>
    public Action<bool?, EKeyMenu, ProductItemHolder>? Callback { get; set; }
    #endregion

    #region Commands

    /// <summary>
    /// Closes the dialog, then reports no change with EKeyMenu.Normal and the untouched holder.
    /// </summary>
    [RelayCommand]
    private async Task Cancel()
    {
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(false, EKeyMenu.Normal, ProductItemHolder);
    }

    [RelayCommand]
    private void AddExistingProduct()
    {
        ViewModelService.ShowEntryProductDialog($"Choisir produit existant", string.Empty, async (dialogResult, products) =>
        {
            // Only the first selected product is used and any others are ignored; a null or empty
            // selection leaves the key unchanged and the dialog open.
            var product = products?.FirstOrDefault();
            if (dialogResult == true && product is not null)
            {
                // The new item keeps the holder's current Row and Column, so the key stays in
                // place on this page.
                var productItem = Brimera.Objects.Services.BusinessServices.ProductItemService.ProductToProductItem(product, ProductPage.ProductPageId, ProductItemHolder.Row, ProductItemHolder.Column);
                ProductItemHolder.ProductItem = productItem;
                ProductItemHolder.RefreshProperties(ProductItemHolder.ProductItem, 0);
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, EKeyMenu.Add, ProductItemHolder);
            }
        });
    }

    [RelayCommand]
    private void ProductPageToProductItemHolder()
    {
        // Only pages with the same PageType as the current page are offered, and each choice
        // carries its ProductPage in Tag so the handler can read its id.
        IEnumerable<ChoiceItem> choices = ViewModelService.ProductPageService.GetProductPages()
                                    .Where(it => it.PageType == ProductPage.PageType)
                                    .ToList()
                                    .Select(it => new ChoiceItem { Name = it.Name, Value = it.Name, Tag = it });

        ViewModelService.ShowChoiceDialog("Choisir une page", string.Empty, string.Empty, choices, 2, async (dialogResult, value) =>
        {
            if (dialogResult == true && value is not null && value.Tag is not null)
            {
                // Replaces the key's item with a new one that only links to the chosen page,
                // discarding any product previously on the key.
                ProductItemHolder.ProductItem = new ProductItem
                {
                    LinkedProductPageId = ((ProductPage)value.Tag).ProductPageId
                };
                ProductItemHolder.RefreshProperties(ProductItemHolder.ProductItem, 0);
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, EKeyMenu.Normal, ProductItemHolder);
            }
        });
    }

    [RelayCommand]
    private void AddProduct()
    {
        // A null product starts creation from scratch; the holder is only updated when the
        // workflow reports true.
        var wf = new CreateProductWorkFlow(ViewModelService, null, this);
        wf.Run(async result =>
        {
            if (result == true)
            {
                {
                    // The workflow's CreateProductRequest is read after it succeeds, and the
                    // created product is converted into an item at the key's current position.
                    var productItem = Brimera.Objects.Services.BusinessServices.ProductItemService.ProductToProductItem(wf.CreateProductRequest!.ProductToCreate, ProductPage.ProductPageId, ProductItemHolder.Row, ProductItemHolder.Column);
                    ProductItemHolder.ProductItem = productItem;
                    ProductItemHolder.RefreshProperties(ProductItemHolder.ProductItem, 0);
                    await ViewModelService.CloseDialogAsync();
                    Callback?.Invoke(true, EKeyMenu.Add, ProductItemHolder);
                }
            }
        });
    }

    [RelayCommand]
    private void CopyProduct()
    {
        // Nothing happens when the key is empty or its item has no ProductId, so a page-link key
        // cannot be copied.
        if (ProductItemHolder.ProductItem is not null)
        {
            if (ProductItemHolder.ProductItem.ProductId is not null)
            {
                var product = ViewModelService.ProductService.GetProduct(ProductItemHolder.ProductItem.ProductId.Value);
                // Passes the existing product to the workflow as its starting point; the result
                // replaces this key's item like AddProduct does, but is reported as OneMoveOnly.
                var wf = new CreateProductWorkFlow(ViewModelService, product, this);
                wf.Run(async result =>
                {
                    if (result == true)
                    {
                        {
                            var productItem = Brimera.Objects.Services.BusinessServices.ProductItemService.ProductToProductItem(wf.CreateProductRequest!.ProductToCreate, ProductPage.ProductPageId, ProductItemHolder.Row, ProductItemHolder.Column);
                            ProductItemHolder.ProductItem = productItem;
                            ProductItemHolder.RefreshProperties(ProductItemHolder.ProductItem, 0);
                            await ViewModelService.CloseDialogAsync();
                            Callback?.Invoke(true, EKeyMenu.OneMoveOnly, ProductItemHolder);
                        }
                    }
                });
            }
        }
    }

    [RelayCommand]
    private void MoveProductItem()
    {
        // The close is not awaited, so the callback can run while the dialog is still closing; the
        // holder itself is left unchanged for the caller to move.
        ViewModelService.CloseDialogAsync();
        Callback?.Invoke(true, EKeyMenu.ManyMove, ProductItemHolder);
    }

    [RelayCommand]
    private void DeleteProductItem()
    {
        if (ProductItemHolder.ProductItem is not null)
        {
            // Only a key that holds an item can be deleted; otherwise the command does nothing.
            DeleteProductItem(ProductItemHolder.ProductItem);
        }
    }

    [RelayCommand]
    private void ChooseWidth()
    {
        var choices = new[]
        {
            new ChoiceItem { Name = "1 touche", Value = "1" },
            new ChoiceItem { Name = "2 touches", Value = "2" },
            new ChoiceItem { Name = "3 touches", Value = "3" },
            new ChoiceItem { Name = "4 touches", Value = "4" },
            new ChoiceItem { Name = "5 touches", Value = "5" }
        };
        ViewModelService.ShowChoiceDialog("Choisir largeur touche", string.Empty, string.Empty, choices, 1, async (dialogResult, value) =>
        {
            if (dialogResult == true && value is not null && value.Value is not null && ProductItemHolder.ProductItem is not null)
            {
                // The value comes from the fixed list above, so parsing cannot fail; for example
                // "3 touches" sets ColumnSpan to 3. Only the span changes, and RefreshProperties
                // is not called here.
                ProductItemHolder.ProductItem.ColumnSpan = int.Parse(value.Value);
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, EKeyMenu.Normal, ProductItemHolder);
            }
        });
    }

    [RelayCommand]
    private void ChooseFont()
    {
        var choices = new[]
        {
            new ChoiceItem { Name = "8", Value = "8" },
            new ChoiceItem { Name = "10", Value = "10" },
            new ChoiceItem { Name = "12", Value = "12" },
            new ChoiceItem { Name = "14", Value = "14" },
            new ChoiceItem { Name = "16", Value = "16" },
            new ChoiceItem { Name = "18", Value = "18" },
            new ChoiceItem { Name = "20", Value = "20" },
            new ChoiceItem { Name = "24", Value = "24" },
            new ChoiceItem { Name = "36", Value = "36" },
            new ChoiceItem { Name = "48", Value = "48" }
        };
        ViewModelService.ShowChoiceDialog("Choisir la police", string.Empty, string.Empty, choices, 1, async (dialogResult, value) =>
        {
            if (dialogResult == true && value is not null && value.Value is not null && ProductItemHolder.ProductItem is not null)
            {
                // Stores the chosen size as an int, for example "14" becomes FontSize 14.
                ProductItemHolder.ProductItem.FontSize = int.Parse(value.Value);
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, EKeyMenu.Normal, ProductItemHolder);
            }
        });
    }

    [RelayCommand]
    private void FixTarification()
    {
        // The stored number is the Value string, not the position in the list: "Prix 3" stores 7
        // and "Normal" stores 0.
        var choices = new[]
        {
            new ChoiceItem { Name = "Normal", Value = "0" },
            new ChoiceItem { Name = "Prix 1", Value = "1" },
            new ChoiceItem { Name = "Prix 2", Value = "2" },
            new ChoiceItem { Name = "Prix 3", Value = "7" },
            new ChoiceItem { Name = "Prix 4", Value = "8" },
            new ChoiceItem { Name = "Prix 5", Value = "9" }
        };
        ViewModelService.ShowChoiceDialog("Choisir le type de tarification", string.Empty, string.Empty, choices, 1, async (dialogResult, value) =>
        {
            if (dialogResult == true && value is not null && value.Value is not null && ProductItemHolder.ProductItem is not null)
            {
                ProductItemHolder.ProductItem.PriceType = int.Parse(value.Value);
                // The same parsed value is passed to RefreshProperties as well as stored in
                // PriceType, unlike the other paths, which pass 0.
                ProductItemHolder.RefreshProperties(ProductItemHolder.ProductItem, int.Parse(value.Value));
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, EKeyMenu.Normal, ProductItemHolder);
            }
        });
    }

    [RelayCommand]
    private void ChooseHeight()
    {
        var choices = new[]
        {
            new ChoiceItem { Name = "1 touche", Value = "1" },
            new ChoiceItem { Name = "2 touches", Value = "2" },
            new ChoiceItem { Name = "3 touches", Value = "3" },
            new ChoiceItem { Name = "4 touches", Value = "4" },
            new ChoiceItem { Name = "5 touches", Value = "5" },
            new ChoiceItem { Name = "6 touches", Value = "6" },
            new ChoiceItem { Name = "7 touches", Value = "7" },
            new ChoiceItem { Name = "8 touches", Value = "8" },
            new ChoiceItem { Name = "9 touches", Value = "9" },
            new ChoiceItem { Name = "10 touches", Value = "10" }
        };
        ViewModelService.ShowChoiceDialog("Choisir hauteur touche", string.Empty, string.Empty, choices, 1, async (dialogResult, value) =>
        {
            if (dialogResult == true && value is not null && value.Value is not null && ProductItemHolder.ProductItem is not null)
            {
                // For example "10 touches" sets RowSpan to 10.
                ProductItemHolder.ProductItem.RowSpan = int.Parse(value.Value);
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, EKeyMenu.Normal, ProductItemHolder);
            }
        });
    }

    [RelayCommand]
    private void ModifyProduct()
    {
        // The form only opens for a key whose item points to a product that the service returns;
        // otherwise the command does nothing.
        Product? product = null;
        if (ProductItemHolder.ProductItem is not null)
        {
            if (ProductItemHolder.ProductItem.ProductId is not null)
            {
                product = ViewModelService.ProductService.GetProduct(ProductItemHolder.ProductItem.ProductId.Value);
            }
        }
        if (product is not null)
        {
            // The holder is not modified here. After the form is confirmed with a non-null value,
            // the dialog closes and the caller is told to refresh with Normal.
            ViewModelService.ShowProductFormDialog(product.Name, product, async (dialogResult, value) =>
            {
                if (dialogResult == true && value is not null)
                {
                    await ViewModelService.CloseDialogAsync();
                    Callback?.Invoke(true, EKeyMenu.Normal, ProductItemHolder);
                }
            });
        }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Because this method is async void, callers cannot await it or catch its exceptions. Standard
    /// pages delete through the keyboards API and other pages through the sets API; the two
    /// branches are otherwise identical.
    /// </summary>
    private async void DeleteProductItem(ProductItem productItem)
    {
        if (ProductPage.IsStandardPageType)
        {
            await this.CallApiAsync(() => ViewModelService.ProductItemService.DeleteProductItemFromKeyboardsApiAsync(productItem), nameof(DeleteProductItem),
            async data =>
            {
                // The dialog closes only when the API returns true; a false result leaves it open
                // with no callback.
                if (data)
                {
                    await ViewModelService.CloseDialogAsync();
                    Callback?.Invoke(true, EKeyMenu.Delete, ProductItemHolder);
                }
            },
            (errorMessage, error) =>
            {
                // A true answer retries by calling this method again with the same item, which
                // starts a new API call and can prompt again on repeated failure. False aborts,
                // and a null answer does nothing and keeps the dialog open.
                ConfirmRetryAbord(AppRes.ConfirmRetry,
                    errorMessage,
                    error,
                    async result =>
                    {
                        // Retry
                        if (result == true)
                        {
                            DeleteProductItem(productItem);
                        }
                        else
                        {
                            // Abord
                            if (result == false)
                            {
                                {
                                    // Aborting still reports true with EKeyMenu.Delete, so the
                                    // caller treats the key as deleted even though the API call
                                    // failed.
                                    await ViewModelService.CloseDialogAsync();
                                    Callback?.Invoke(true, EKeyMenu.Delete, ProductItemHolder);
                                }
                            }
                        }
                    });
            }, true, AppRes.Processing);
        }
        else
        {
            await this.CallApiAsync(() => ViewModelService.ProductItemService.DeleteProductItemFromSetsApiAsync(productItem), nameof(DeleteProductItem),
            async data =>
            {
                if (data)
                {
                    await ViewModelService.CloseDialogAsync();
                    Callback?.Invoke(true, EKeyMenu.Delete, ProductItemHolder);
                }
            },
            (errorMessage, error) =>
            {
                ConfirmRetryAbord(AppRes.ConfirmRetry,
                    errorMessage,
                    error,
                    async result =>
                    {
                        // Retry
                        if (result == true)
                        {
                            DeleteProductItem(productItem);
                        }
                        else
                        {
                            // Abord
                            if (result == false)
                            {
                                {
                                    await ViewModelService.CloseDialogAsync();
                                    Callback?.Invoke(true, EKeyMenu.Delete, ProductItemHolder);
                                }
                            }
                        }
                    });
            }, true, AppRes.Processing);
        }
    }
    #endregion
}
