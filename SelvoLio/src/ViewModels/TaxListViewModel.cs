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
    /// ViewModel for the tax list page.
    /// Handles display of taxes and opening of the add and edit dialogs.
    /// </summary>
    public partial class TaxListViewModel : BaseBusinessPageViewModel
    {
        /// <summary>
        /// Gets the tax service for data access operations.
        /// </summary>

        private readonly TaxService _TaxService;
        /// <summary>
        /// Gets the tax service for data access operations.
        /// </summary>
        public TaxService TaxService => _TaxService;
        /// <summary>
        /// Gets or sets the currently selected tax.
        /// </summary>
        [ObservableProperty]
        private Tax? _SelectTax;


        /// <summary>
        /// Gets or sets the collection of taxes displayed in the list.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<Tax> _Taxes = new ObservableCollection<Tax>();


        /// <summary>
        /// Gets or sets whether the options panel is visible.
        /// </summary>
        [ObservableProperty]
        private bool _OptionsVisible;


        /// <summary>
        /// Initializes a new instance of the <see cref="TaxListViewModel"/> class.
        /// </summary>
        /// <param name="viewModelService">The view model service.</param>
        /// <param name="taxService">The tax service.</param>
        public TaxListViewModel(Views.ViewModelService viewModelService, TaxService taxService) : base(viewModelService)
        {
            _TaxService = taxService;
        }



        /// <summary>
        /// Override of the method called when the page is loaded.
        /// </summary>
        public override void Loaded()
        {
            base.Loaded();
            RefreshTaxes();
        }

        /// <summary>
        /// Reloads from the service after each dialog, so the list matches what the back end kept.
        /// </summary>
        private void RefreshTaxes()
        {
            Taxes.Clear();
            // A null result leaves the list empty.
            var liste = TaxService.GetTaxes();
            if (liste != null)
            {
                foreach (var tax in liste)
                {
                    Taxes.Add(tax);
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
        /// Command to show or hide options panel in the page.
        /// </summary>
        [RelayCommand]
        private void ShowOptions()
        {
            // Toggles, so the same command both opens and closes the panel.
            OptionsVisible = !OptionsVisible;
        }

        /// <summary>
        /// Command to add a new Tax 
        /// </summary>
        [RelayCommand]
        private void AddTax()
        {
            // This instance is only a placeholder, because the dialog builds its own new tax when
            // asked to create one.
            var tax = new Tax();
            ViewModelService.ShowTaxFormDialog(SelvoLio.Views.Settings.Tax.TaxRes.AddTax, tax, true, (dialogResult, value) =>
            {
                // The list is refreshed whenever a tax comes back, whether the dialog was saved or
                // cancelled.
                if (value != null)
                {
                   RefreshTaxes();
                }
            });

            // Runs as soon as the dialog is shown, since the call is not awaited, hiding the panel
            // behind it.
            OptionsVisible = false;
        }


        /// <summary>
        /// Command to edit an existing tax.
        /// </summary>
        [RelayCommand]
        private async Task EditTax(Tax selectedTax)
        {
            // Prefer the explicit selection when the command is invoked.
            if (selectedTax is null)
                return;

            // Update underlying model selection first
            SelectTax = selectedTax;

            // Show the tax form dialog for the selected tax.
            await ViewModelService.ShowTaxFormDialog(SelvoLio.Views.Settings.Tax.TaxRes.Tax + " : " + SelectTax.Name, SelectTax, false, (dialogResult, value) =>
            {
                // Refreshes whatever the result, since a cancel can also bring back a tax from the
                // back end.
                RefreshTaxes();
            });
        }



    }
}
