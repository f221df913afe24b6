using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    /// <summary>
    /// Formulaire dialog du profil de la machine de pos
    /// </summary>
    public partial class PosMachineProfilFormDialog : ContentPage
    {
        #region UI

        /// <summary>
        /// Binds every control to PosMachineProfilFormDialogModel by path (its properties are
        /// generated, which the binding generator cannot see). The bindings
        /// resolve against the page's BindingContext, so nothing shows until that context is a
        /// PosMachineProfilFormDialogModel. The three tab buttons share SelectTabCommand, so the
        /// tab each one picks must come from its CommandParameter, which is not set here. Each tab
        /// indicator and its content panel bind to the same flag (IsGeneralSelected,
        /// IsManagerSelected, IsOtherSelected), so the highlighted tab and the visible panel always
        /// match. The application switches bind through PosMachineProfil.PosMachineApplication1, so
        /// a null profile or application object leaves those switches at their default value.
        /// Reveal and Expanded both run ShowOptionsCommand, so either button changes
        /// OptionsVisible, which controls whether Options is shown. The title and the New label
        /// both read Title, so one change updates both.
        /// </summary>
        private void InitializeBindings()
        {
            #region Profil

            // TITLE
            this.SetBinding(TitleProperty, new Binding(nameof(PosMachineProfilFormDialogModel.Title)));

            // VALID COMMAND
            Valid.SetBinding(Button.CommandProperty, nameof(PosMachineProfilFormDialogModel.ValidCommand));

            // NEW FORM
            New.SetBinding(Label.TextProperty, new Binding(nameof(PosMachineProfilFormDialogModel.Title)));

            // VIEW MODEL NAME COMMAND
            ViewModelName.SetBinding(Button.CommandProperty, nameof(PosMachineProfilFormDialogModel.DisplayViewModelNameCommand));

            // REVEAL COMMAND
            Reveal.SetBinding(Button.CommandProperty, nameof(PosMachineProfilFormDialogModel.ShowOptionsCommand));

            // GENERAL TAB
            GeneralTabIndicator.SetBinding(VisualElement.IsVisibleProperty, static (PosMachineProfilFormDialogModel vm) => vm.IsGeneralSelected);

            // GENERAL TAB COMMAND
            GeneralTab.SetBinding(Button.CommandProperty, nameof(PosMachineProfilFormDialogModel.SelectTabCommand));

            // MANAGER TAB
            ManagerTabIndicator.SetBinding(VisualElement.IsVisibleProperty, static (PosMachineProfilFormDialogModel vm) => vm.IsManagerSelected);

            // MANAGER TAB COMMAND
            ManagerTab.SetBinding(Button.CommandProperty, nameof(PosMachineProfilFormDialogModel.SelectTabCommand));

            // OTHER TAB
            OtherTabIndicator.SetBinding(VisualElement.IsVisibleProperty, static (PosMachineProfilFormDialogModel vm) => vm.IsOtherSelected);

            // OTHER TAB COMMAND
            OtherTab.SetBinding(Button.CommandProperty, nameof(PosMachineProfilFormDialogModel.SelectTabCommand));

            // GENERAL CONTENT
            GeneralContent.SetBinding(VisualElement.IsVisibleProperty, static (PosMachineProfilFormDialogModel vm) => vm.IsGeneralSelected);

            // PROFILE NAME
            ProfileName.SetBinding(InputView.TextProperty, new Binding("PosMachineProfil.Name"));

            // PROFILE DESCRIPTION
            ProfileDescription.SetBinding(InputView.TextProperty, new Binding("PosMachineProfil.Description"));

            #endregion

            #region Applications

            // MANAGER CONTENT
            ManagerContent.SetBinding(VisualElement.IsVisibleProperty, static (PosMachineProfilFormDialogModel vm) => vm.IsManagerSelected);

            // Application product admin
            ProductAdminAppSwitch.SetBinding(Switch.IsToggledProperty, new Binding("PosMachineProfil.PosMachineApplication1.ProductAdminApp"));

            // Application cash counter
            CashCounterAppSwitch.SetBinding(Switch.IsToggledProperty, new Binding("PosMachineProfil.PosMachineApplication1.CashCounterApp"));

            // Application developper
            DevelopperAppSwitch.SetBinding(Switch.IsToggledProperty, new Binding("PosMachineProfil.PosMachineApplication1.DevelopperApp"));

            // Application customer management
            CustomerManagementAppSwitch.SetBinding(Switch.IsToggledProperty, new Binding("PosMachineProfil.PosMachineApplication1.CustomerManagementApp"));

            // Application pos
            PosAppSwitch.SetBinding(Switch.IsToggledProperty, new Binding("PosMachineProfil.PosMachineApplication1.PosApp"));

            // Application user admin
            UserAdminAppSwitch.SetBinding(Switch.IsToggledProperty, new Binding("PosMachineProfil.PosMachineApplication1.UserAdminApp"));

            // OTHER CONTENT
            OtherContent.SetBinding(VisualElement.IsVisibleProperty, static (PosMachineProfilFormDialogModel vm) => vm.IsOtherSelected);

            #endregion

            #region Command Bar

            // Options
            Options.SetBinding(VisualElement.IsVisibleProperty, static (PosMachineProfilFormDialogModel vm) => vm.OptionsVisible);

            // EXPANDED
            Expanded.SetBinding(Button.CommandProperty, nameof(PosMachineProfilFormDialogModel.ShowOptionsCommand));

            // CANCEL
            Cancel.SetBinding(Button.CommandProperty, nameof(PosMachineProfilFormDialogModel.CancelCommand));

            #endregion
        }

        #endregion
    }
}
