/*
 * Declares an abstract dialog view model that adds nothing of its own: it only passes the
 * ViewModelService to BaseBusinessPageViewModel and inherits all of that class's page behaviour.
 */
using System.Collections.Immutable;
using Brimera.Objects;
using Brimera.Objects.Services;
using MudBlazor;
using SelvoLio.Views;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Classe de base du Page view model
    /// </summary>
    public abstract class BaseBusinessDialogViewModel : BaseBusinessPageViewModel
    {
        #region Constructors

        public BaseBusinessDialogViewModel(ViewModelService viewModelService) : base(viewModelService)
        {
        }

        #endregion
    }    
}
