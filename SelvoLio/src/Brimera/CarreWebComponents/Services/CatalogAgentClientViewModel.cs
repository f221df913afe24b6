/*
 * Global usings here apply to every file in the compilation. The class below gets its menu view
 * model and HTTP client from its constructor and passes both to BaseViewModel.
 */
global using CarreCatalog.Models;
global using CarreCatalog.Services;
global using CommunityToolkit.Mvvm.Input;
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.Services
{
    public interface ICatalogAgentClientViewModel
    {
        /// <summary>
        /// The flag passed in as entry is left to each implementer to interpret.
        /// </summary>
        void HandleCatalogMsg(bool entry);
    }

    public partial class CatalogAgentClientViewModel : BaseViewModel, ICatalogAgentClientViewModel
    {


        /// <summary>
        /// Forwards both dependencies unchanged to BaseViewModel and keeps no copy of them here.
        /// </summary>
        public CatalogAgentClientViewModel(
            MenuViewModel menuViewModel,
            IApisHttpClient apisHttpClient) : base(menuViewModel, apisHttpClient)
        {

        }
    }
}
