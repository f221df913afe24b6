/*
 * Backs a product edit dialog: it holds the Product being edited, exposes commands that open
 * pickers and write the picked values onto it, and reports the outcome through Callback once the
 * dialog closes. After Loaded subscribes to the product's PropertyChanged, any edit sets
 * HasChanges. Cancel uses that flag to decide whether to ask for confirmation and have the server
 * discard changes, and CloseDialog resets it and unsubscribes. Valid saves through ProductService
 * and closes with the server's copy. Supplier edits are saved at once and, like the modifier
 * dialog, swap in a returned product through ReplaceProduct so the change subscription follows the
 * live instance. Adjective category strings get a trailing comma when WithAdjectivesControl is off
 * and lose it when on; RecomputeAdjectivesCategories writes that form and
 * RefreshAdjectivesControls reads it back.
 */
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Extensions;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using SelvoLio.Views.Products.Admin.ProductForm;

namespace SelvoLio.ViewModels
{
    public partial class ProductFormDialogModel : BaseBusinessDialogViewModel
    {
        #region fields
        /// <summary>
        /// Set once in the constructor and reached through the private wrapper properties below.
        /// The product service does save, cancel and supplier saves, while the supplier and brand
        /// services only resolve the current links during Loaded.
        /// </summary>
        readonly ProductService _ProductService;
        readonly SupplierService _SupplierService;
        readonly BrandService _BrandService;
        /// <summary>
        /// The product under edit. Assigning a new instance runs OnProductChanged, but the
        /// PropertyChanged subscription that drives HasChanges must be moved by hand, as
        /// ReplaceProduct does.
        /// </summary>
        [ObservableProperty]
        Product _Product;
        [ObservableProperty]
        string _Title;
        /// <summary>
        /// Resolved from Product.BrandId in Loaded and set by SelectBrand; its name is the
        /// preselected entry in the brand picker.
        /// </summary>
        [ObservableProperty]
        Brand? _SelectedBrand;
        [ObservableProperty]
        bool _OptionsVisible;
        /// <summary>
        /// Filled from SupplierService by product id in Loaded, then replaced or emptied by
        /// SelectSuppliers; its contents are what SaveProductSuppliers sends.
        /// </summary>
        [ObservableProperty]
        List<Supplier> _SelectedSuppliers = new();
        /// <summary>
        /// Replaced in Loaded by the pricing manager configuration; the initial instance only
        /// serves until then.
        /// </summary>
        [ObservableProperty]
        PricingOptions _PricingOptions = new();
        /// <summary>
        /// Display text for Product.Allergens, recomputed whenever the allergen list is edited or
        /// the Product instance is replaced.
        /// </summary>
        [ObservableProperty]
        string _AllergensString = string.Empty;

        /// <summary>
        /// Each change raises notifications for all eight IsXTabSelected properties, so every bound
        /// tab view re-evaluates together; the value is set through SelectTab.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsGeneralTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsAdvancedTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsProductionTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsTicketingTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsPropertiesTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsAppearanceTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsFidelityTabSelected))]
        [NotifyPropertyChangedFor(nameof(IsWebTabSelected))]
        TabSelection _SelectedTab;

        /// <summary>
        /// Set by any property change on the subscribed product and cleared by CloseDialog; Cancel
        /// reads it to skip the confirmation and server cancel when nothing was edited.
        /// </summary>
        [ObservableProperty]
        bool _HasChanges;

        /// <summary>
        /// The declared order fixes the underlying values, General 0 up to Ticketing 7. That
        /// matters because SelectTab's parse also accepts numeric strings, so "2" selects
        /// Production.
        /// </summary>
        public enum TabSelection
        {
            General,
            Advanced,
            Production,
            Appearance,
            Fidelity,
            Web,
            Properties,
            Ticketing,
        }
        #endregion

        #region ProductService
        ProductService ProductService { get { return _ProductService; } }
        #endregion

        #region SupplierService
        SupplierService SupplierService { get { return _SupplierService; } }
        #endregion

        #region BrandService
        BrandService BrandService { get { return _BrandService; } }
        #endregion
        #region Printers keys

        /// <summary>
        /// The printer keys re-expose the converter's static keys as instance properties so the
        /// view can bind to them as command parameters or converter inputs.
        /// </summary>
        public string Kitchen1Key => PrinterNameConverter.Kitchen1Key;

        public string Kitchen2Key => PrinterNameConverter.Kitchen2Key;

        public string Kitchen3Key => PrinterNameConverter.Kitchen3Key;

        public string Kitchen4Key => PrinterNameConverter.Kitchen4Key;

        public string Bar1Key => PrinterNameConverter.Bar1Key;

        public string Bar2Key => PrinterNameConverter.Bar2Key;

        public string Bar3Key => PrinterNameConverter.Bar3Key;

        public string Bar4Key => PrinterNameConverter.Bar4Key;

        public string Prepa1Key => PrinterNameConverter.Prepa1Key;

        public string Prepa2Key => PrinterNameConverter.Prepa2Key;

        public string Prepa3Key => PrinterNameConverter.Prepa3Key;

        public string Prepa4Key => PrinterNameConverter.Prepa4Key;

        #endregion

        #region IsFidVisible
        /// <summary>
        /// Evaluated on each read and never notified, so bindings only see a change when the dialog
        /// is rebuilt. It needs the licence flag, a known POS machine and that machine's
        /// SpecialOffers flag all at once.
        /// </summary>
        public bool IsFidVisible => ServerLicence.IsFidSystemDeblocked && ServerPosMachine != null && ServerPosMachine.SpecialOffers;

        #endregion

        #region Options
        /// <summary>
        /// Display / Hide options
        /// </summary>
        [RelayCommand]
        void Options()
        {
            OptionsVisible = !OptionsVisible;
        }
        #endregion

        #region WithAdjectivesControl
        bool _WithAdjectivesControl = false;
        /// <summary>
        /// Hand-written rather than generated so that a real change also reshapes the adjective
        /// category strings; assigning the same value does nothing.
        /// </summary>
        public bool WithAdjectivesControl
        {
            get
            {
                return _WithAdjectivesControl;
            }
            set
            {
                if (_WithAdjectivesControl != value)
                {
                    _WithAdjectivesControl = value;
                    OnPropertyChanged(nameof(WithAdjectivesControl));

                    // Runs after the notification, so bound controls see the new mode before the
                    // product's category strings are rewritten, which in turn marks HasChanges if
                    // the product is subscribed.
                    RecomputeAdjectivesCategories();
                }
            }
        }
        #endregion
        #region Callback
        /// <summary>
        /// Invoked by CloseDialog after the dialog has closed, with the result flag and the
        /// server's product, or null after a delete.
        /// </summary>
        public Action<bool?, Product?> Callback { get; set; }
        #endregion

        #region Tabs visibility
        public bool IsGeneralTabSelected => SelectedTab == TabSelection.General;

        public bool IsAdvancedTabSelected => SelectedTab == TabSelection.Advanced;

        public bool IsProductionTabSelected => SelectedTab == TabSelection.Production;

        public bool IsTicketingTabSelected => SelectedTab == TabSelection.Ticketing;

        public bool IsPropertiesTabSelected => SelectedTab == TabSelection.Properties;

        public bool IsAppearanceTabSelected => SelectedTab == TabSelection.Appearance;

        public bool IsFidelityTabSelected => SelectedTab == TabSelection.Fidelity;

        public bool IsWebTabSelected => SelectedTab == TabSelection.Web;

        #endregion

        #region SelectTab
        [RelayCommand]
        public void SelectTab(string name)
        {
            // Enum.TryParse here is case-sensitive, so "general" is ignored and the tab stays put,
            // while "Advanced" or a numeric string such as "1" selects Advanced.
            if (Enum.TryParse<TabSelection>(name, out var choice))
            {
                SelectedTab = choice;
            }
        }
        #endregion

        /// <summary>
        /// Both flags read the business configuration afresh on every access; they are not cached
        /// or notified.
        /// </summary>
        public bool IsOffLevelVisible => ViewModelService.SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration().Data.UseComputedLevel;

        public bool IsProductConfigurationEnabled => ViewModelService.SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration().Data.IsProductConfigurationEnabled;

        #region TogglePromtTare
        [RelayCommand]
        public void TogglePromtTare()
        {
            Product.IsPromptTare = !Product.IsPromptTare;
        }
        #endregion

        #region SelectTare
        [RelayCommand]
        public void SelectTare()
        {
            // The input dialog opens with the current tare, 0 when unset. The result is checked
            // only when the dialog returned true.
            ViewModelService.ShowNumberInputDialog("Tare", "Entrer la tare en gramme (0-9999g)", Product.Tare.GetValueOrDefault().ToString(), false, false, false, async (dialogResult, value) =>
             {
                 if (dialogResult.GetValueOrDefault())
                 {
                     // The cast truncates toward zero, so an entry of 250.7 is stored as 250 and
                     // 9999.9 still passes as 9999.
                     var ivalue = (int)(value.GetValueOrDefault());
                     if (ivalue >= 0 && ivalue <= 9999)
                     {
                         Product.Tare = ivalue;
                     }
                     else
                     {
                         // Out-of-range input leaves Tare untouched and shows a two-second popup
                         // echoing the truncated value, for example 12000.
                         ViewModelService.ShowPopupAsync($"La tare doit être comprise entre 0 et 9999g.\n({ivalue})", 2000, "#323232", "White");
                     }
                 }
             });
        }
        #endregion

        /// <summary>
        /// Only stores its arguments and prepares the allergen text; change tracking and lookups
        /// wait for Loaded, so the dialog is not fully initialised until the view calls it.
        /// </summary>
        public ProductFormDialogModel(ViewModelService viewModelService,
                                    ProductService productService,
                                    SupplierService supplierService,
                                    BrandService brandService,
                                    string title,
                                    Product product) : base(viewModelService)
        {
            _ProductService = productService;
            _SupplierService = supplierService;
            _BrandService = brandService;
            Title = title;
            Product = product;
            // Needed so AllergensString is ready before the view binds.
            RefreshAllergensString();
        }

        public override void Loaded()
        {
            base.Loaded();
            // Subscribes before the refresh calls below, so any rewrite of category strings by
            // RefreshAdjectivesControls already counts as a change and sets HasChanges.
            Product.PropertyChanged += Product_PropertyChanged;
            PricingOptions = ViewModelService.SystemConfigurationStateService.GetPricingManagerSystemConfiguration().PricingOptions;
            RefreshSelectedSuppliers();
            RefreshSelectedBrand();
            // May switch WithAdjectivesControl on, whose setter then strips trailing commas from
            // all three category strings.
            RefreshAdjectivesControls();
        }

        private void Product_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property on the product counts, whatever its old value; nothing compares against
            // the loaded state.
            HasChanges = true;
        }

        void RefreshSelectedBrand()
        {
            // A product with no brand clears the selection rather than keeping one from an earlier
            // product.
            if (!Product.BrandId.HasValue)
            {
                SelectedBrand = null;
                return;
            }
            SelectedBrand = BrandService.GetBrand(Product.BrandId.Value);
        }

        void RefreshSelectedSuppliers()
        {
            // Queries by the product's id, so the list reflects the supplier links as stored on
            // the server, not unsaved picks.
            SelectedSuppliers = SupplierService.GetSuppliers(new()
            {
                ProductId = Product.ProductId
            });
        }

        [RelayCommand]
        public void Delete()
        {
            // The workflow handles confirmation and deletion itself and receives this view model
            // as a third argument; only a true result closes the dialog.
            new DeleteProductWorkFlow(ViewModelService, Product, this).Run(async (result) =>
             {
                 if (result == true)
                 {
                     // Closes with a false result and a null product so the caller can tell a
                     // deletion apart from a save or cancel.
                     await CloseDialog(false, null);
                 }
             });
        }

        #region Cancel
        [RelayCommand]
        async Task Cancel()
        {
            // Without edits no server call is made, and the dialog closes with a true result and
            // the current, unchanged product.
            if (!HasChanges)
            {
                await CloseDialog(true, Product);
                return;
            }
            // Only an explicit true from the confirmation goes on to the server cancel; any other
            // answer keeps the dialog open with the edits intact.
            await ViewModelService.ShowConfirmDialog(Product.Name, "Voulez-vous vraiment abandonner les changements?", null, AppRes.No, AppRes.Yes, async confirmResult =>
            {
                if (confirmResult == true)
                {
                    await ExecuteCancel();
                }
            });
        }
        private async Task ExecuteCancel()
        {
            // Asks the server to drop pending changes for this product and closes with the product
            // it returns, so the caller gets the restored version.
            await CallApiAsync<Product>(() => ProductService.CancelChangesApiAsync(Product),
              "Cancel", async (Product data) =>
              {
                  await CloseDialog(true, data);
              }, (string errorMessage, Exception error) =>
              {
                  // A retry answer of true re-enters Cancel, which checks HasChanges and asks for
                  // confirmation again. False closes with a false result and the local product,
                  // and null leaves the dialog open.
                  ConfirmRetryAbord(AppRes.ConfirmRetry, errorMessage, error, async result =>
                  {
                      if (result == true)
                      {
                          await Cancel();
                      }
                      else if (result == false)
                      {
                          await CloseDialog(false, Product);
                      }
                  });
              }, true, AppRes.Processing);
        }

        private async Task CloseDialog(bool dialogResult, Product? newVersion)
        {
            // Clearing the flag and unsubscribing before the swap means the incoming product is
            // not tracked and later edits to it cannot set HasChanges.
            HasChanges = false;
            Product.PropertyChanged -= Product_PropertyChanged;
            // A null version, as after a delete, keeps the current product on this view model.
            if (newVersion != null) Product = newVersion;
            await ViewModelService.CloseDialogAsync();
            // Runs after the dialog has been closed, so the caller's reaction happens with the
            // dialog already gone.
            Callback?.Invoke(dialogResult, newVersion);
        }
        #endregion

        #region SelectTaxRate
        [RelayCommand]
        public async Task SelectTaxRate()
        {
            // Lists only active taxes other than the empty tax, sorted by rate then code. A rate
            // of 0.2 is labelled with its "P2" form, such as 20.00 % in a French culture.
            var choiceItems = ViewModelService.TaxService
                .GetTaxes()
                .Where(it => it.IsActive && it.TaxId != Tax.EmptyTaxId)
                .OrderBy(it => it.Value)
                .ThenBy(it => it.Code)
                .Select(it => new ChoiceItem()
                {
                    Value = it.Code,
                    Name = it.Name + " : " + it.Value.ToString("P2"),
                    Tag = it
                }).ToList();
            // Puts a Sale entry first. Its tag is a new Tax carrying only the empty tax id, so
            // picking it stores that id plus the default code and value of a new Tax.
            choiceItems.Insert(0, new ChoiceItem()
            {
                Value = string.Empty,
                Name = ProductFormRes.Sale,
                Tag = new Tax { TaxId = Tax.EmptyTaxId }
            });
            // The current tax code is the value to preselect; the callback needs confirmation, a
            // choice, its value and its tag before it writes anything.
            await ViewModelService.ShowChoiceDialog(ProductFormRes.SelectTaxTitle, null, Product.TaxCode, choiceItems, 1, (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null && choice.Value != null && choice.Tag != null)
                {
                    // Id, code and rate are copied together so DisplayTaxRate and later saves see
                    // a consistent tax.
                    Product.DefaultTaxId = ((Tax)choice.Tag).TaxId;
                    Product.TaxCode = ((Tax)choice.Tag).Code;
                    Product.TaxRate = ((Tax)choice.Tag).Value;
                    // DisplayTaxRate is computed from Product and not raised by it, so it has to
                    // be notified here for the label to refresh.
                    OnPropertyChanged(nameof(DisplayTaxRate));
                }
                else
                {
                    Console.WriteLine("SelectTaxRate, dialogResult == false || choice == null");
                }
            });
        }
        #endregion

        #region DisplayTaxRate
        public string DisplayTaxRate
        {
            get
            {
                // The empty tax id shows the Sale label instead of a rate; any other tax shows its
                // rate, with a missing rate shown as 0 in the "P2" percent format.
                if (Product.DefaultTaxId == Tax.EmptyTaxId) return ProductFormRes.Sale;
                return $"{Product.TaxRate.GetValueOrDefault():P2}";
            }
        }
        #endregion

        #region SelectSideDishProductPageName
        [RelayCommand]
        public async Task SelectSideDishProductPageName()
        {
            // Each page becomes a choice whose value is its id and whose label is its name. The
            // empty choice is put first so the field can be cleared.
            var pages = ViewModelService.ProductPageService.GetSideDishProductPages();
            var items = new List<ChoiceItem>();
            foreach (var page in pages)
            {
                var item = new ChoiceItem()
                {
                    Name = page.Name,
                    Value = page.ProductPageId.ToString()
                };
                items.Add(item);
            }
            items.Insert(0, ChoiceItem.EmptyChoice);
            await ViewModelService.ShowChoiceDialog(ProductFormRes.SelectSidedishePageTitle, null, Product.SideDishProductPageName, items, 1, (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null && choice.Name != null)
                {
                    // Stores the page name, not the id. A choice with a null name leaves the field
                    // unchanged.
                    Product.SideDishProductPageName = choice.Name;
                }
            });
        }
        #endregion

        #region SelectSuppliers
        [RelayCommand]
        public async Task SelectSuppliers()
        {
            // Options come from the configuration store's supplier list. An option is preselected
            // when SelectedSuppliers contains that supplier object as judged by List.Contains.
            var selectableSuppliers = ViewModelService.ConfigDataStore.GetConfigObject().Suppliers.Select(it => new SelectableItem()
            {
                Value = it.Name,
                Name = it.Name,
                Tag = it,
                IsSelected = SelectedSuppliers.Contains(it)
            }).ToList();

            await ViewModelService.ShowMultiSelectionDialog(Product.Name, "Choisir un ou plusieurs fournisseurs", selectableSuppliers, 1, (dialogResult, selectedItems) =>
            {
                if (dialogResult == true && selectedItems != null)
                {
                    // Keeps only items still marked selected whose tag is a Supplier, so untagged
                    // or unticked entries are dropped.
                    var suppliers = selectedItems.Where(it => it.IsSelected && it.Tag is Supplier).Select(it => (Supplier)it.Tag).ToList();
                    if (suppliers is not null && suppliers.Count > 0)
                    {
                        SelectedSuppliers = suppliers;
                    }
                    else
                    {
                        // Empties the existing list in place rather than assigning a new one, so
                        // the SelectedSuppliers property itself is not reassigned.
                        SelectedSuppliers.Clear();
                    }
                    // Supplier links are saved at once, not with Valid, and cancelling the dialog
                    // later does not undo them.
                    SaveProductSuppliers();
                }
            });
        }

        /// <summary>
        /// Sends the current product together with the selected suppliers and swaps in the product
        /// the server returns.
        /// </summary>
        private async void SaveProductSuppliers()
        {
            ProductSuppliers payload = new()
            {
                Product = this.Product,
                Suppliers = SelectedSuppliers.ToArray()
            };
            await CallApiAsync<ProductSuppliers>(() => ProductService.SaveProductSuppliersApiAsync(payload),
              "Valid", (ProductSuppliers data) =>
              {
                  ReplaceProduct(data.Product);
              }, (string errorMessage, Exception error) =>
              {
                  // A confirmed retry re-runs the whole save with the current SelectedSuppliers;
                  // declining leaves the local selection unsaved.
                  ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, (result) => { if (result == true) SaveProductSuppliers(); });
              }, true, AppRes.Processing);
        }

        /// <summary>
        /// Moves the change subscription from the old instance to the new one. Without the first
        /// step the old object would keep setting HasChanges; without the last, edits to the new
        /// one would go unnoticed. The swap itself does not set HasChanges.
        /// </summary>
        private void ReplaceProduct(Product newProduct)
        {
            Product.PropertyChanged -= Product_PropertyChanged;
            Product = newProduct;
            Product.PropertyChanged += Product_PropertyChanged;
        }
        #endregion SelectSuppliers

        #region SelectBrand
        [RelayCommand]
        public async Task SelectBrand()
        {
            // Options come from the configuration store's brand list, keyed and labelled by brand
            // name, and the current brand's name is preselected.
            var choiceItems = ViewModelService.ConfigDataStore.GetConfigObject().Brands.Select(it => new ChoiceItem()
            {
                Value = it.Name,
                Name = it.Name,
                Tag = it,
            }).ToList();

            await ViewModelService.ShowChoiceDialog(Product.Name, "Choisir une marque", SelectedBrand?.Name, choiceItems, 1, (dialogResult, choice) =>
            {
                if (dialogResult == true)
                {
                    if (choice != null)
                    {
                        // The tag is the Brand from the store, so SelectedBrand and BrandId stay
                        // consistent with it.
                        SelectedBrand = (Brand)choice.Tag;
                        Product.BrandId = SelectedBrand.BrandId;
                    }
                    else
                    {
                        // A confirmed dialog with no choice clears the product's brand id.
                        Product.BrandId = null;
                    }
                }
            });
        }
        #endregion SelectBrand

        #region SelectPropertyType
        [RelayCommand]
        public async Task SelectPropertyType()
        {
            var item1 = new ChoiceItem()
            {
                Name = ProductFormRes.Product,
                Value = "701"
            };
            var item2 = new ChoiceItem()
            {
                Name = ProductFormRes.Merchandise,
                Value = "707"
            };
            var item3 = new ChoiceItem()
            {
                Name = ProductFormRes.Service,
                Value = "706"
            };
            // The current accounting group code is preselected. A confirmed choice with a value
            // overwrites the code; anything else only writes a console line.
            await ViewModelService.ShowChoiceDialog(ProductFormRes.SelectPropertyTypeTitle, null, Product.AccountingAccountGroupCode, [item1,item2,item3], 1, (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null && choice.Value != null)
                {
                    Product.AccountingAccountGroupCode = choice.Value;
                }
                else
                {
                    Console.WriteLine("SelectPropertyType, dialogResult == false || choice == null");
                }
            });
        }
        #endregion

        #region SelectSubCategory
        [RelayCommand]
        public async Task SelectSubCategory()
        {
            // Both a category and a sub-category must come back; the two names and the
            // sub-category id are then written together.
            await ViewModelService.ShowSelectCategoryDialog(Product.Name, Product.ProductCategoryName, Product.ProductSubCategoryName, true, (dialogResult, choiceCategory, choiceSubCategory) =>
            {
                if (dialogResult == true && choiceSubCategory != null && choiceCategory != null)
                {
                    Product.ProductCategoryName = choiceCategory.Name;
                    Product.ProductSubCategoryName = choiceSubCategory.Name;
                    Product.ProductSubCategoryId = choiceSubCategory.ProductSubCategoryId;
                }
            });
        }
        #endregion

        #region Valid
        [RelayCommand]
        public async Task Valid()
        {
            // Saves the whole product and, on success, closes with the server's copy so the caller
            // receives the stored version.
            await CallApiAsync<Product>(() => ProductService.SaveProductApiAsync(Product),
              "Valid", async (Product data) =>
              {
                  await CloseDialog(true, data);
              }, (string errorMessage, Exception error) =>
              {
                  // A confirmed retry calls Valid again with the product as it is now; declining
                  // leaves the dialog open with its edits.
                  ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) => { if (result == true) await Valid(); });
              }, true, AppRes.Processing);
        }
        #endregion

        #region SelectCustomProductImage

  
        [RelayCommand]
        private async Task SelectCustomProductImage()
        {
            // Picks from the "ProductMin" blob set and stores the blob code in ImageSource, the
            // same field SelectProductImage fills with a touch-image name, so the later pick wins.
            await ViewModelService.ShowBlobDataSelectDialog("ProductMin", (dialogResult, blobData) =>
            {
                if (dialogResult && blobData != null)
                {
                    Product.ImageSource = blobData.Code;
                }
            }).ConfigureAwait(false);
        }
        #endregion

        #region SelectProductImage
        [RelayCommand]
        private async Task SelectProductImage()
        {
            // Opens on the current ImageSource and replaces it with the chosen touch image's name
            // only when confirmed.
            await ViewModelService.ShowTouchImageSelectDialog(Product.ImageSource, "product", (dialogResult, touchImage) =>
            {
                if (dialogResult && touchImage != null)
                {
                    Product.ImageSource = touchImage.Name;
                }
            }).ConfigureAwait(false);
        }
        #endregion

        #region SelectProductImageNormal
        [RelayCommand]
        private async Task SelectProductImageNormal()
        {
            // The "ProductNormal" blob set feeds ImagePath, a separate field from ImageSource;
            // RemoveProductImageNormal blanks it with an empty string rather than null.
            await ViewModelService.ShowBlobDataSelectDialog("ProductNormal", (dialogResult, blobData) =>
            {
                if (dialogResult && blobData != null)
                {
                    Product.ImagePath = blobData.Code;
                }
            }).ConfigureAwait(false);
        }

        [RelayCommand]
        private void RemoveProductImageNormal()
        {
            Product.ImagePath = string.Empty;
        }
        #endregion

        #region SelectUnitCode
        [RelayCommand]
        private async Task SelectUnitCode()
        {
            // The unit list is fixed to eight codes, each shown and stored as the same text.
            var itemKg = new ChoiceItem()
            {
                Name = "kg",
                Value = "kg",
            };
            var itemPc = new ChoiceItem()
            {
                Name = "pc",
                Value = "pc",
            };
            var itemBt = new ChoiceItem()
            {
                Name = "bt",
                Value = "bt",
            };
            var itemL = new ChoiceItem()
            {
                Name = "L",
                Value = "L",
            };
            var itemCl = new ChoiceItem()
            {
                Name = "Cl",
                Value = "Cl",
            };
            var itemMl = new ChoiceItem()
            {
                Name = "Ml",
                Value = "Ml",
            };
            var itemM = new ChoiceItem()
            {
                Name = "M",
                Value = "M",
            };
            var itemCm = new ChoiceItem()
            {
                Name = "cm",
                Value = "cm",
            };
            // The current unit code is preselected, and a confirmed choice with a value replaces
            // it.
            await ViewModelService.ShowChoiceDialog(ProductFormRes.SelectUnitTitle, null, Product.UnitCode, [itemKg, itemPc, itemBt,itemL,itemCl,itemMl,itemM,itemCm], 1, (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null && choice.Value != null)
                {
                    Product.UnitCode = choice.Value;
                }
                else
                {
                    Console.WriteLine("SelectUnitCode, dialogResult == false || choice == null");
                }
            });
        }
        #endregion
        /// <summary>
        /// Each of these commands takes a command parameter and compares it with "true" exactly and
        /// case-sensitively, so "True", "1" or null all store false.
        /// </summary>
        [RelayCommand]
        public void SelectPrintProductVoucher(string choice)
        {
            Product.PrintProductVoucher = choice == "true";
        }
        [RelayCommand]
        public void SelectIsVoucherSplitQty(string choice)
        {
            Product.IsVoucherSplitQty = choice == "true";
        }
        [RelayCommand]
        public void SelectPrintLabel(string choice)
        {
            Product.PrintLabel = choice == "true";
        }
        [RelayCommand]
        public void SelectIsLabelSplitQty(string choice)
        {
            Product.IsLabelSplitQty = choice == "true";
        }
        [RelayCommand]
        public void SelectIsActive(string choice)
        {
            Product.IsActive = choice == "true";
        }
        [RelayCommand]
        public void SelectIsFree(string choice)
        {
            Product.IsFree = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPriceRequired(string choice)
        {
            Product.IsPriceRequired = choice == "true";
        }
        [RelayCommand]
        public void SelectIsUsedForGuestCount(string choice)
        {
            Product.IsUsedForGuestCount = choice == "true";
        }
        [RelayCommand]
        public void SelectIsReadBalanceRequired(string choice)
        {
            Product.IsReadBalanceRequired = choice == "true";
        }
        [RelayCommand]
        public void SelectIsAttachedProduct(string choice)
        {
            Product.IsAttachedProduct = choice == "true";
        }
        [RelayCommand]
        public void SelectIsSideDishRequired(string choice)
        { 
            Product.IsSideDishRequired = choice == "true";
        }
        [RelayCommand]
        public void SelectIsConfigurationRequired(string choice)
        {
            Product.IsConfigurationRequired = choice == "true";
        }
        [RelayCommand]
        public void SelectIsModifierRequired(string choice)
        {
            Product.IsModifierRequired = choice == "true";
        }
        [RelayCommand]
        public void SelectIsAdjectiveRequired(string choice)
        {
            Product.IsAdjectiveRequired = choice == "true";
        }
        [RelayCommand]
        public void SelectIsAdjective2Required(string choice)
        {
            Product.IsAdjective2Required = choice == "true";
        }
        [RelayCommand]
        public void SelectIsAdjective3Required(string choice)
        {
            Product.IsAdjective3Required = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPromptTare(string choice)
        {
            Product.IsPromptTare = choice == "true";
        }
        [RelayCommand]
        public void SelectUseFidCoeff(string choice)
        {
            Product.UseFidCoeff = choice == "true";
        }
        [RelayCommand]
        public void SelectWithAdjectivesControl(string choice)
        {
            // Routes through the property setter, so a real change also rewrites the adjective
            // category strings.
            WithAdjectivesControl = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnKitchenPrinter1(string choice)
        {
            Product.IsPrintOnKitchenPrinter1 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnKitchenPrinter2(string choice)
        {
            Product.IsPrintOnKitchenPrinter2 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnKitchenPrinter3(string choice)
        {
            Product.IsPrintOnKitchenPrinter3 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnKitchenPrinter4(string choice)
        {
            Product.IsPrintOnKitchenPrinter4 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnBarPrinter1(string choice)
        {
            Product.IsPrintOnBarPrinter1 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnBarPrinter2(string choice)
        {
            Product.IsPrintOnBarPrinter2 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnBarPrinter3(string choice)
        {
            Product.IsPrintOnBarPrinter3 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnBarPrinter4(string choice)
        {
            Product.IsPrintOnBarPrinter4 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnPrepaPrinter1(string choice)
        {
            Product.IsPrintOnPrepaPrinter1 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnPrepaPrinter2(string choice)
        {
            Product.IsPrintOnPrepaPrinter2 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnPrepaPrinter3(string choice)
        {
            Product.IsPrintOnPrepaPrinter3 = choice == "true";
        }
        [RelayCommand]
        public void SelectIsPrintOnPrepaPrinter4(string choice)
        {
            Product.IsPrintOnPrepaPrinter4 = choice == "true";
        }

        #region SelectAffectedLevel
        [RelayCommand]
        private async Task SelectAffectedLevel()
        {
            // Each tag carries the level number, with -1 standing for no level. The labels for
            // levels 1 to 6 fill that number into the ProductFormRes.LevelFollow pattern.
            var itemUndefined = new ChoiceItem()
            {
                Name = ProductFormRes.LevelNone,
                Value = "undefined",
                Tag = -1
            };
            var itemLevel0 = new ChoiceItem()
            {
                Name = ProductFormRes.LevelDirect,
                Value = "direct",
                Tag = 0
            };
            var itemLevel1 = new ChoiceItem()
            {
                Name = string.Format(ProductFormRes.LevelFollow, "1"),
                Value = "following1",
                Tag = 1
            };
            var itemLevel2 = new ChoiceItem()
            {
                Name = string.Format(ProductFormRes.LevelFollow, "2"),
                Value = "following2",
                Tag = 2
            };
            var itemLevel3 = new ChoiceItem()
            {
                Name = string.Format(ProductFormRes.LevelFollow, "3"),
                Value = "following3",
                Tag = 3
            };
            var itemLevel4 = new ChoiceItem()
            {
                Name = string.Format(ProductFormRes.LevelFollow, "4"),
                Value = "following4",
                Tag = 4
            };
            var itemLevel5 = new ChoiceItem()
            {
                Name = string.Format(ProductFormRes.LevelFollow, "5"),
                Value = "following5",
                Tag = 5
            };
            var itemLevel6 = new ChoiceItem()
            {
                Name = string.Format(ProductFormRes.LevelFollow, "6"),
                Value = "following6",
                Tag = 6
            };
            var levelToLevelNameConverter = new LevelToLevelNameConverter();
            // The converter turns the current AffectedLevel into the string used to preselect an
            // entry; a non-string result falls back to an empty string.
            var value = levelToLevelNameConverter.Convert(Product.AffectedLevel, typeof(string), null, CultureInfo.CurrentCulture) as string ?? string.Empty;
            await ViewModelService.ShowChoiceDialog(ProductFormRes.SelectLevelTitle, null,
               value,
               [itemUndefined, itemLevel0, itemLevel1, itemLevel2, itemLevel3, itemLevel4, itemLevel5, itemLevel6], 1, (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null && choice.Tag != null)
                {
                    // The -1 tag clears AffectedLevel to null; any other tag is stored as is, so
                    // picking the level 3 entry stores 3.
                    if ((int)choice.Tag != -1)
                    {
                        Product.AffectedLevel = (int)choice.Tag;
                    }
                    else
                    {
                        Product.AffectedLevel = null;
                    }
                }
                else
                {
                    Console.WriteLine("SelectAffectedLevel, dialogResult == false || choice == null");
                }
            });
        }
        #endregion

        #region SelectConfigurationGroupName
        [RelayCommand]
        public void SelectConfigurationGroupName()
        {
            // Offers every distinct non-empty group name found on products in the configuration
            // store, sorted, with the empty choice placed first.
            var choices = ViewModelService.ConfigDataStore.GetConfigObject().Products.Where(p => !string.IsNullOrEmpty(p.GroupName)).Select(p => p.GroupName).Distinct().OrderBy(it => it).ToArray().Select(it => new ChoiceItem() { Value = it, Name = it }).ToList();
            choices.Insert(0, ChoiceItem.EmptyChoice);
            // Any confirmed choice, including the empty one, is written as its value.
            ViewModelService.ShowChoiceDialog("Décliné", "Choisir le groupe de déclinaison",
                Product.ConfigurationGroupName, choices, 1, (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null)
                {
                    Product.ConfigurationGroupName = choice.Value;
                }
            });
        }
        #endregion

        #region SelectDuration
        [RelayCommand]
        public void SelectDuration()
        {
            // A confirmed dialog with no number clears Duration to null; otherwise the number is
            // stored as a decimal.
            ViewModelService.ShowNumberInputDialog("Validité", "Entrer la validité du bon en jour", Product.Duration.GetValueOrDefault().ToString(), false, false, false, (dialogResult, value) =>
            {
                if (dialogResult.GetValueOrDefault())
                {
                    var number = value.GetValueOrDefault();
                    Product.Duration = value == null ? null : (decimal)number;
                }
            });
        }
        #endregion

        #region SelectIsKeepPrintLocationIfSideDish
        [RelayCommand]
        public void SelectIsKeepPrintLocationIfSideDish(string choice)
        {
            Product.IsKeepPrintLocationIfSideDish = choice == "true";
        }
        #endregion
        #region SelectIsSendStatusToReady
        [RelayCommand]
        public void SelectIsSendStatusToReady(string choice)
        {
            Product.IsSendStatusToReady = choice == "true";
        }
        #endregion SelectIsSendStatusToReady

        #region SelectAdjectiveCategory
        [RelayCommand]
        private async Task SelectAdjectiveCategory()
        {
            // All three category pickers share this pattern: the stored string is split on commas
            // to preselect entries, then the answer is written back and reformatted.
            var categories = ViewModelService.ProductAdjectiveService.GetCategories(false);
            var selected = new List<string>();
            if (!string.IsNullOrWhiteSpace(Product.AdjectiveCategory))
            {
                // RemoveEmptyEntries drops the empty piece left by a trailing comma, so "A,B,"
                // preselects just A and B.
                selected.AddRange(Product.AdjectiveCategory.Split([","], StringSplitOptions.RemoveEmptyEntries));
            }
            await ViewModelService.ShowMultiSelectionListDialog("Commentaires", "Choisir 1 ou plusieurs catégories de commentaire",
                categories, selected, multipleSelect: false, false, (dialogResult, selectedItems) =>
                {
                    if (dialogResult == true && selectedItems != null)
                    {
                        // No pick clears the field, one pick is stored as is, and several are
                        // joined with commas, for example A and B give "A,B".
                        if (selectedItems.Count == 0)
                        {
                            Product.AdjectiveCategory = null;
                        }
                        else if (selectedItems.Count == 1)
                        {
                            Product.AdjectiveCategory = selectedItems[0];
                        }
                        else
                        {
                            Product.AdjectiveCategory = string.Join(",", selectedItems.ToArray());
                        }
                        // Restores the trailing-comma form when the control is off, turning "A,B"
                        // into "A,B,".
                        RecomputeAdjectivesCategories();
                    }
                }, 10);
        }
        #endregion

        #region SelectAdjective2Category
        [RelayCommand]
        private async Task SelectAdjective2Category()
        {
            // Same flow as the first category, applied to AdjectiveCategory2.
            var categories = ViewModelService.ProductAdjectiveService.GetCategories(false);
            var selected = new List<string>();
            if (!string.IsNullOrWhiteSpace(Product.AdjectiveCategory2))
            {
                selected.AddRange(Product.AdjectiveCategory2.Split([","], StringSplitOptions.RemoveEmptyEntries));
            }
            await ViewModelService.ShowMultiSelectionListDialog("Commentaires", "Choisir 1 ou plusieurs catégories de commentaire",
                categories, selected, multipleSelect: false, false, (dialogResult, selectedItems) =>
                {
                    if (dialogResult == true && selectedItems != null)
                    {
                        if (selectedItems.Count == 0)
                        {
                            Product.AdjectiveCategory2 = null;
                        }
                        else if (selectedItems.Count == 1)
                        {
                            Product.AdjectiveCategory2 = selectedItems[0];
                        }
                        else
                        {
                            Product.AdjectiveCategory2 = string.Join(",", selectedItems.ToArray());
                        }
                        RecomputeAdjectivesCategories();
                    }
                }, 10);
        }
        #endregion

        #region SelectAdjective3Category
        [RelayCommand]
        private async Task SelectAdjective3Category()
        {
            // Same flow as the first category, applied to AdjectiveCategory3.
            var categories = ViewModelService.ProductAdjectiveService.GetCategories(false);
            var selected = new List<string>();
            if (!string.IsNullOrWhiteSpace(Product.AdjectiveCategory3))
            {
                selected.AddRange(Product.AdjectiveCategory3.Split([","], StringSplitOptions.RemoveEmptyEntries));
            }
            await ViewModelService.ShowMultiSelectionListDialog("Commentaires", "Choisir 1 ou plusieurs catégories de commentaire",
                categories, selected, multipleSelect: false, false, (dialogResult, selectedItems) =>
                {
                    if (dialogResult == true && selectedItems != null)
                    {
                        if (selectedItems.Count == 0)
                        {
                            Product.AdjectiveCategory3 = null;
                        }
                        else if (selectedItems.Count == 1)
                        {
                            Product.AdjectiveCategory3 = selectedItems[0];
                        }
                        else
                        {
                            Product.AdjectiveCategory3 = string.Join(",", selectedItems.ToArray());
                        }
                        RecomputeAdjectivesCategories();
                    }
                }, 10);
        }
        #endregion

        /// <summary>
        /// Keeps the three category strings in the form the current mode expects: with control on,
        /// one trailing comma is removed; with it off, one is appended. Blank or null strings are
        /// left alone.
        /// </summary>
        void RecomputeAdjectivesCategories()
        {
            if (Product != null)
            {
                if (_WithAdjectivesControl)
                {
                    // Removes a single character only, so "A,B" stays as it is and "A,," becomes
                    // "A,".
                    if (!string.IsNullOrWhiteSpace(Product.AdjectiveCategory3) && Product.AdjectiveCategory3.EndsWith(","))
                    {
                        Product.AdjectiveCategory3 = Product.AdjectiveCategory3.Remove(Product.AdjectiveCategory3.Length - 1, 1);
                    }
                    if (!string.IsNullOrWhiteSpace(Product.AdjectiveCategory2) && Product.AdjectiveCategory2.EndsWith(","))
                    {
                        Product.AdjectiveCategory2 = Product.AdjectiveCategory2.Remove(Product.AdjectiveCategory2.Length - 1, 1);
                    }
                    if (!string.IsNullOrWhiteSpace(Product.AdjectiveCategory) && Product.AdjectiveCategory.EndsWith(","))
                    {
                        Product.AdjectiveCategory = Product.AdjectiveCategory.Remove(Product.AdjectiveCategory.Length - 1, 1);
                    }
                }
                else
                {
                    // With control off, "Sauces" becomes "Sauces,", while "Sauces," is left
                    // unchanged.
                    if (!string.IsNullOrWhiteSpace(Product.AdjectiveCategory3) && !Product.AdjectiveCategory3.EndsWith(","))
                    {
                        Product.AdjectiveCategory3 += ",";
                    }
                    if (!string.IsNullOrWhiteSpace(Product.AdjectiveCategory2) && !Product.AdjectiveCategory2.EndsWith(","))
                    {
                        Product.AdjectiveCategory2 += ",";
                    }
                    if (!string.IsNullOrWhiteSpace(Product.AdjectiveCategory) && !Product.AdjectiveCategory.EndsWith(","))
                    {
                        Product.AdjectiveCategory += ",";
                    }
                }
            }
        }

        /// <summary>
        /// Infers the mode on load from the stored strings: any non-null category without a
        /// trailing comma turns the control on. Once it is on, the later checks are skipped.
        /// </summary>
        void RefreshAdjectivesControls()
        {
            if (!WithAdjectivesControl && Product.AdjectiveCategory != null)
            {
                // For example "A," keeps the control off, while a second category of "B" switches
                // it on, and the setter then strips the comma from "A," as well.
                WithAdjectivesControl = !Product.AdjectiveCategory.EndsWith(",");
            }
            if (!WithAdjectivesControl && Product.AdjectiveCategory2 != null)
            {
                WithAdjectivesControl = !Product.AdjectiveCategory2.EndsWith(",");
            }
            if (!WithAdjectivesControl && Product.AdjectiveCategory3 != null)
            {
                WithAdjectivesControl = !Product.AdjectiveCategory3.EndsWith(",");
            }
        }

        #region ShowProductModifierOpeAdmin
        [RelayCommand]
        async Task ShowProductModifierOpeAdmin()
        {
            // Replaces the product with the edited copy returned by the modifier dialog, moving
            // the change subscription along with it.
            await ViewModelService.ShowProductModifierOpeAdminDialog("Option produit", Product, (dialogResult, value) =>
             {
                 if (dialogResult && value != null)
                 {
                     ReplaceProduct(value);
                 }
             }).ConfigureAwait(false);
        }
        #endregion

        #region SelectAllergen
        [RelayCommand]
        async Task SelectAllergen()
        {
            // The stored allergen string is parsed into codes so each allergen option can show as
            // ticked when its code is present.
            var allergenNum = Allergen.GetAllergensNum(Product.Allergens);
            var allergens = Allergen.GetAll().Select(it => new SelectableItem()
            {
                Name = it.Name,
                AdditionalInfo = it.Description,
                ImageSource = it.ImagePath,
                Tag = (int)it.Code,
                IsSelected = allergenNum.Contains((int)it.Code)
            }).ToList();
            await ViewModelService.ShowMultiSelectionDialog("Sélectionner les allergènes", null, allergens, 1, (dialogResult, selectedItems) =>
             {
                 if (dialogResult == true && selectedItems != null)
                 {
                     // Joins the integer tag of every returned item with a non-null tag, so codes
                     // 3 and 7 give "3,7". The display text is then refreshed from that string.
                     Product.Allergens = string.Join(",", selectedItems.Where(it => it.Tag != null).Select(it => (int)it.Tag));
                     RefreshAllergensString();
                 }
             });
        }
        #endregion

        void RefreshAllergensString()
        {
            AllergensString = Allergen.GetAllergensString(Product.Allergens);
        }

        #region SelectProductTraduction
        [RelayCommand]
        async Task SelectProductTraduction()
        {
            // Passes the product to the translation dialog; the callback ignores its result, so
            // anything applied happens inside that dialog.
            await ViewModelService.ShowProductTraductionDialog(Product, (bool dialogResult, Product product) =>
             {
             }).ConfigureAwait(false);
        }
        #endregion

        #region OnProductChanged
        /// <summary>
        /// Generated hook for each Product assignment, keeping AllergensString in step when
        /// ReplaceProduct or CloseDialog swaps the instance.
        /// </summary>
        partial void OnProductChanged(Product value)
        {
            RefreshAllergensString();
        }
        #endregion

        #region SelectProductForeColor
        [RelayCommand]
        async Task SelectProductForeColor()
        {
            // The fore and back colour pickers open on the current colour and apply only a
            // confirmed, non-null result.
            await ViewModelService.ShowColorSelectDialog("Sélectionner la couleur de police", Product.ForeColor, (dialogResult, color) =>
            {
                if (dialogResult && color != null)
                {
                    Product.ForeColor = color;
                }
            });
        }
        #endregion
        #region SelectProductBackColor
        [RelayCommand]
        async Task SelectProductBackColor()
        {
            await ViewModelService.ShowColorSelectDialog("Sélectionner la couleur de fond", Product.BackColor, (dialogResult, color) =>
            {
                if (dialogResult && color != null)
                {
                    Product.BackColor = color;
                }
            });
        }
        #endregion

    }
}
