/*
 * Asks for back-office credentials only when the current business context lacks a web API user
 * name or password, then completes the workflow. The login dialog's result decides whether the
 * caller's callback is reached through FinalStep or CancelStep.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Brimera.ApplicationObjects;
using SelvoLio.Views;
using System;
using System.Diagnostics.CodeAnalysis;

namespace SelvoLio.ViewModels
{
    public partial class BOConnectionWorkFlow : WorkFlowBase
    {
        [ObservableProperty]
        private BasePageViewModel _ViewModel;

        public BOConnectionWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel) : base(viewModelService)
        {
            _ViewModel = viewModel;
        }

        protected override void Execute(Action<bool?> callback)
        {
            // Either value being null or empty triggers the login dialog; when both are set, the
            // workflow finishes at once.
            if ((string.IsNullOrEmpty(BusinessContext.Current.WebApiUserName) || string.IsNullOrEmpty(BusinessContext.Current.WebApiPassword)))
            {
                LoginStep(callback);
            }
            else
            {
                FinalStep(callback);
            }
        }

        public void LoginStep(Action<bool?> callback)
        {
            // Only a true result proceeds; false or null (a bool? result) goes to CancelStep with
            // the same callback.
            ViewModelService.ShowCarreBOLoginDialog(
                "Connexion",
                "Entrer vos identifiants BO",
                dialogResult => { if (dialogResult == true) { FinalStep(callback); } else { CancelStep(callback); } });

        }
    }
}
