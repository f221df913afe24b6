/*
 * Removes a product after confirmation, choosing the path by its status. An active product gets a
 * delete prompt and a delete call. Any other status gets a deactivate prompt, then the product is
 * marked deactivated and saved. Each path is a confirm step followed by an API step that ends in
 * FinalStep on success. On failure it shows a retry prompt that either re-runs the same API step
 * or cancels. The callback given to Execute is threaded through every step and is finally passed
 * to FinalStep or CancelStep.
 */
using Brimera.Objects;
using Brimera.Objects.Permissions;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels
{
    public partial class DeleteProductWorkFlow : BaseBusinessWorkFlow
    {
        /// <summary>
        /// productToDelete must not be null, since Execute reads its ProductStatus without a check.
        /// </summary>
        public DeleteProductWorkFlow(ViewModelService viewModelService, Product productToDelete, BasePageViewModel viewModel) : base(viewModelService)
        {
            ViewModel = viewModel;

            _ProductToDelete = productToDelete;
        }

        public BasePageViewModel ViewModel { get; private set; }

        [ObservableProperty]
        private Product _ProductToDelete;

        protected override void Execute(Action<bool?> callback)
        {
            // Only the Active status leads to deletion; every other status value takes the
            // deactivate path.
            if(ProductToDelete.ProductStatus == EProductStatus.Active)
            {
                ConfirmDeleteStep(callback);
            }
            else
            {
                ConfirmDeactivateStep(callback);
            }
        }

        private void ConfirmDeactivateStep(Action<bool?> callback)
        {
            ViewModelService.ShowConfirmDialog(ProductToDelete.Name, "Le produit a été vendu, désactiver le produit?", null, AppRes.Cancel, AppRes.Valid, 
            async (dialogResult) =>
            {
                // Only a true result goes on to the API step; cancel or a null result ends the
                // workflow through CancelStep.
                if(dialogResult == true)
                {
                    await DeactivateStep(callback);
                    return;
                }

                CancelStep(callback);
            });
        }

        private async Task DeactivateStep(Action<bool?> callback)
        {
            // The ProductEdit permission is passed to Observe, tagged with the action name, before
            // any API call is made.
            ViewModelService.UserPermissions.Observe(UserPermission.ProductEdit, true, "Product.Deactivate");

            await CallApiAsync(
               apiCall: () =>
                        {
                            // Product.Deactivate runs inside the API lambda, so each retry applies
                            // it again to the same instance before saving.
                            Product.Deactivate(ProductToDelete);
                            return ViewModelService.ProductService.SaveProductApiAsync(ProductToDelete);
                        },
               callMethodName: "DeactivateStep",
               onSuccess: (data) =>
               {
                   FinalStep(callback);
               },
               onFailure: (errorMessage, error) =>
               {
                   // A yes re-enters DeactivateStep and awaits it; any other answer cancels the
                   // workflow.
                   ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false,
                            async (result) =>
                             {
                                 if (result == true)
                                 {
                                     await DeactivateStep(callback);
                                     return;
                                 }

                                 CancelStep(callback);
                             });
               },
               isBusy: true, busyMessage:AppRes.Processing
            );
        }

        private void ConfirmDeleteStep(Action<bool?> callback)
        {
            ViewModelService.ShowConfirmDialog(ProductToDelete.Name, "Supprimer le produit?", null, AppRes.Cancel, AppRes.Valid, 
            async (dialogResult) =>
            {
                if(dialogResult == true)
                {
                    await DeleteStep(callback);
                    return;
                }

                CancelStep(callback);
            });
        }

        private async Task DeleteStep(Action<bool?> callback)
        {
            ViewModelService.UserPermissions.Observe(UserPermission.ProductEdit, true, "Product.Delete");

            // Deletion sends the passed-in instance unchanged, whereas the deactivate path
            // modifies it first.
            await CallApiAsync(
               apiCall: () => ViewModelService.ProductService.DeleteProductApiAsync(ProductToDelete),
               callMethodName: "DeleteStep",
               onSuccess: (data) =>
               {
                   FinalStep(callback);
               },
               onFailure: (errorMessage, error) =>
               {
                   // A yes re-enters DeleteStep with the same product and callback; any other
                   // answer cancels.
                   ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false,
                            async (result) =>
                             {
                                 if (result == true)
                                 {
                                     await DeleteStep(callback);
                                     return;
                                 }

                                 CancelStep(callback);
                             });
               },
               isBusy: true, busyMessage:AppRes.Processing
            );
        }


    }
}
