/*
 * Runs a SecurityCheckWorkflow with one requirement, the CancelSalesOrder function lock, on the
 * given page view model, passing IsAdmin through and handing it the caller's callback unchanged,
 * so the result reaches the caller as that workflow reports it.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.Permissions;
using SelvoLio.ViewModels;
using SelvoLio.Views;

namespace LorvoDex.ViewModel
{
    public class CheckAdminFunctionSecurityWorkflow :  BaseBusinessWorkFlow
    {
        public CheckAdminFunctionSecurityWorkflow(string title, bool isAdmin, BaseBusinessPageViewModel pageViewModel) : base(pageViewModel.ViewModelService)
        {
            PageViewModel = pageViewModel;
            Title = title;
            IsAdmin = isAdmin;
        }

        protected override void Execute(Action<bool?> callback)
        {
            // Options are fetched on each Execute, so the lock reflects the configuration at run
            // time rather than at construction.
            var options = this.ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options;
            new SecurityCheckWorkflow(this.PageViewModel, this.Title, null, [new SecurityRequirement(null, FunctionSecurityLock.CancelSalesOrder(options), true)], this.IsAdmin, false, null, null, true).Run(callback);
        }

        private string Title { get; set; }

        private bool IsAdmin { get; set; }

        public BaseBusinessPageViewModel PageViewModel { get; private set; }
    }
}
