using SelvoLio.Resources.Languages;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// ViewModel for the sales type list page.
    /// Handles display of sales types and opening of the edit dialog.
    /// </summary>
    public partial class SalesTypeListViewModel : BaseBusinessPageViewModel
    {
        /// <summary>
        /// Gets the sales type service for data access operations.
        /// </summary>

        private readonly SalesTypeService _SalesTypeService;
        /// <summary>
        /// Gets the sales type service for data access operations.
        /// </summary>
        public SalesTypeService SalesTypeService => _SalesTypeService;

        /// <summary>
        /// Gets or sets the currently selected sales type.
        /// </summary>
        [ObservableProperty]
        private SalesType? _SelectSalesType;

        /// <summary>
        /// Gets or sets the collection of sales types displayed in the list.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<SalesType> _SalesTypes = new ObservableCollection<SalesType>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SalesTypeListViewModel"/> class.
        /// </summary>
        /// <param name="viewModelService">The view model service.</param>
        /// <param name="salesTypeService">The sales type service.</param>
        public SalesTypeListViewModel(Views.ViewModelService viewModelService, SalesTypeService salesTypeService) : base(viewModelService)
        {
            _SalesTypeService = salesTypeService;
        }



        /// <summary>
        /// Override of the method called when the page is loaded.
        /// </summary>
        public override void Loaded()
        {
            base.Loaded();
            // Runs after the base load so base state is ready before the list is filled.
            RefreshSalesType();
        }

        /// <summary>
        /// Rebuilds the list from the service on every load, so edits made elsewhere show up; the
        /// clear comes first so entries are never duplicated.
        /// </summary>
        private void RefreshSalesType()
        {
            SalesTypes.Clear();
            var liste = SalesTypeService.GetSalesTypes();
            // A null result leaves the list empty rather than throwing.
            if (liste != null)
            {
                foreach (var salesType in liste)
                {
                    SalesTypes.Add(salesType);
                }              

            }
        }

        /// <summary>
        /// Command to navigate backward to the previous page.
        /// </summary>
        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }

        /// <summary>
        /// Command to edit an existing sales type.
        /// </summary>
        [RelayCommand]
        private async Task EditSalesType(SalesType selectedSalesType)
        {
            // Prefer the explicit selection when the command is invoked.
            if (selectedSalesType is null)
                return;

            // Update underlying model selection first
            SelectSalesType = selectedSalesType;

            // Show the sales type form dialog.
            await ViewModelService.ShowSalesTypeFormDialog(SelectSalesType.Name,SelectSalesType, static (dialogResult, value) =>
            {
                // The result is ignored here, so the list is not refreshed after the dialog
                // closes.
                if (dialogResult == true)
                {
                }              
            });
        }



    }
}
