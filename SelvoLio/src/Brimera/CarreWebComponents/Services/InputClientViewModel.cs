/*
 * Adds compilation-wide global usings and a view model whose constructor passes its menu view
 * model and HTTP client to BaseViewModel.
 */
global using CommunityToolkit.Mvvm.Input;
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.Services
{
    public interface IInputClientViewModel
    {
        void HandleCatalogMsg(bool entry);
    }

    public partial class InputClientViewModel : BaseViewModel, IInputClientViewModel
    {


        /// <summary>
        /// Keeps no field of its own; the base class receives both dependencies.
        /// </summary>
        public InputClientViewModel(
            MenuViewModel menuViewModel,
            IApisHttpClient apisHttpClient) : base(menuViewModel, apisHttpClient)
        {

        }
    }
}
