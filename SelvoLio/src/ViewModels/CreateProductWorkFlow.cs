/*
 * Builds a new product, either from scratch or as a copy of an existing one, by running a chain of
 * steps: prepare a draft, ask for a name, ask for a unit price, then send a create request. Each
 * step starts the next one only on a positive dialog result. It hands that task to
 * FireAndForget.Forget with the same callback rather than awaiting it, and any refusal or failed
 * fetch ends in CancelStep. The draft lives in CreateProductRequest.ProductToCreate, which every
 * step reads and overwrites. The product the server returns replaces the draft before FinalStep.
 */
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using AppProduct = Brimera.Objects.Product;
using Brimera.TechnicalServices;

namespace SelvoLio.ViewModels
{
    public partial class CreateProductWorkFlow : BaseBusinessWorkFlow
    {
        /// <summary>
        /// productToCopy may be null, which selects the from-scratch branch in RunAsync. The
        /// request object is created here so every step writes into the same ProductToCreate.
        /// </summary>
        public CreateProductWorkFlow(ViewModelService viewModelService, Product productToCopy, BasePageViewModel viewModel) : base(viewModelService)
        {
            ViewModel = viewModel;

            _ProductToCopy = productToCopy;
            _CreateProductRequest = new CreateProductRequest();
        }

        public BasePageViewModel ViewModel { get; private set; }

        [ObservableProperty]
        private AppProduct _ProductToCopy;

        [ObservableProperty]
        private CreateProductRequest _CreateProductRequest;

        /// <summary>
        /// Returns at once; the workflow goes on in RunAsync and reports its outcome only through
        /// the callback.
        /// </summary>
        protected override void Execute(Action<bool?> callback)
        {
            FireAndForget.Forget(RunAsync(callback), callback, "Execute");
        }

        private async Task RunAsync(Action<bool?> callback)
        {
            // When a source product is given, its server copy is fetched, not the passed-in
            // instance. If the fetch fails or returns no data, the workflow ends through CancelStep
            // and the name step does not run.
            if (ProductToCopy != null)
            {
                var getServerProductResult = await ViewModelService.ProductService.GetServerProduct(ProductToCopy.ProductId);
                if (getServerProductResult.IsSuccess && getServerProductResult.Data != null)
                {
                    // The fetched product becomes the draft and gets a fresh Guid, so the copy is
                    // a distinct product. Name and internal code are cleared so the name dialog
                    // opens empty, and the three dates are reset to now.
                    CreateProductRequest.ProductToCreate = getServerProductResult.Data;
                    CreateProductRequest.ProductToCreate.ProductId = Guid.NewGuid();
                    CreateProductRequest.ProductToCreate.Name = string.Empty;
                    CreateProductRequest.ProductToCreate.InternalCode = string.Empty;
                    CreateProductRequest.ProductToCreate.CreateDate = DateTime.Now;
                    CreateProductRequest.ProductToCreate.xModifiedDate = DateTime.Now;
                    CreateProductRequest.ProductToCreate.ModifiedDate = DateTime.Now;
                }
                else
                {
                    CancelStep(callback);
                    return;
                }
            }
            else
            {
                // The default draft is an active stock product with the no-subcategory id, the
                // empty tax id, a fresh id and all three dates set to now.
                CreateProductRequest.ProductToCreate = new Product
                {
                    ProductId = Guid.NewGuid(),
                    ProductType = EProductType.Stock,
                    IsActive = true,
                    ProductSubCategoryId = ProductSubCategory.NoProductSubCategoryId,
                    DefaultTaxId = Brimera.Objects.Tax.EmptyTaxId,
                    CreateDate = DateTime.Now, xModifiedDate = DateTime.Now, ModifiedDate = DateTime.Now,
                };
            }

            // The name step runs only after a draft exists, because its dialog is pre-filled from
            // ProductToCreate.Name.
            FireAndForget.Forget(SelectProductNameStep(callback), callback, "RunAsync");
        }


        private async Task SelectProductNameStep(Action<bool?> callback)
        {
            await ViewModelService.ShowEntryInputDialog(
                "Nouveau produit",
                "Entrez le nom du nouveau produit",
                CreateProductRequest.ProductToCreate.Name,
                ESystemKeyboardType.Text,
                (dialogResult, productName) =>
                {
                    // Cancel, a null result, or a blank or whitespace-only name all end through
                    // CancelStep. An accepted name is trimmed, so "  Café  " is stored as "Café".
                    if (dialogResult == true && !string.IsNullOrWhiteSpace(productName))
                    {
                        CreateProductRequest.ProductToCreate.Name = productName.Trim();
                        FireAndForget.Forget(SelectProductUnitPriceStep(callback), callback, "SelectProductNameStep");
                        return;

                    }
                    CancelStep(callback);
                });
        }

        private async Task SelectProductUnitPriceStep(Action<bool?> callback)
        {
            // The dialog is titled with the chosen name and pre-filled with the current standard
            // price as text. For a copy, that is the price fetched from the server.
            await ViewModelService.ShowCalculatorDialog(
                CreateProductRequest.ProductToCreate.Name,
                "Entrez le prix unitaire",
                CreateProductRequest.ProductToCreate.StandardUnitSellPrice.ToString(),
                 (dialogResult, unitPrice) =>
                 {
                     // A confirmed value is cast to decimal and written to all six sell price
                     // fields. For example, 12.5 leaves standard, high, low and prices 3 to 5 all
                     // at 12.5.
                     if (dialogResult == true && unitPrice.HasValue)
                     {
                         CreateProductRequest.ProductToCreate.StandardUnitSellPrice = (decimal)unitPrice.Value;
                         CreateProductRequest.ProductToCreate.HighUnitSellPrice = (decimal)unitPrice.Value;
                         CreateProductRequest.ProductToCreate.LowUnitSellPrice = (decimal)unitPrice.Value;

                         CreateProductRequest.ProductToCreate.UnitSellPrice3 = (decimal)unitPrice.Value;
                         CreateProductRequest.ProductToCreate.UnitSellPrice4 = (decimal)unitPrice.Value;
                         CreateProductRequest.ProductToCreate.UnitSellPrice5 = (decimal)unitPrice.Value;

                         FireAndForget.Forget(CreateStep(callback), callback, "SelectProductUnitPriceStep");
                         return;
                     }
                     CancelStep(callback);
                 }
                );
        }


        private async Task CreateStep(Action<bool?> callback)
        {
            // Both request flags are set again on every attempt, including retries started from
            // the failure handler.
            CreateProductRequest.WithProductSet = true;
            CreateProductRequest.WithRecipe = false;


            await CallApiAsync(
               apiCall: () => ViewModelService.ProductService.CreateProductApiAsync(CreateProductRequest),
               callMethodName: "CreateStep",
               onSuccess: (data) =>
               {
                   // The server's product replaces the draft before FinalStep, so anything reading
                   // ProductToCreate afterwards sees the returned version.
                   CreateProductRequest.ProductToCreate = data;
                   FinalStep(callback);
               },
               onFailure: (errorMessage, error) =>
               {
                   // On failure the user is asked whether to retry. A yes restarts CreateStep with
                   // the same request and callback; any other answer cancels.
                   ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false,
                            (result) =>
                             {
                                 if (result == true)
                                 {
                                     FireAndForget.Forget(CreateStep(callback), callback, "CreateStep");
                                     return;
                                 }

                                 CancelStep(callback);
                             });
               },
               isBusy: true, busyMessage: AppRes.Loading
            );
        }


    }
}
